/*
 * Appends timestamped lines to daily text files under LOGS_DIR, and does nothing while that
 * directory does not exist. AddLog writes one flat file per day, and AddLog2 writes into a per-day
 * folder, with an optional per-client subfolder. AddLogEx flattens an exception into text and
 * passes it to AddLog2 without a client id.
 */
using System;
using System.IO;
using System.Text;

namespace Common.SimpleLogger
{
    public static class LogFile
    {
        public static string LOGS_DIR { get; set; } = string.Empty;
        public static string File_Prefix { get; set; } = string.Empty;

        public static void AddLog(string text)
        {
            if (!Directory.Exists(LOGS_DIR))
                return;

            DateTime t = DateTime.Now;
            // Day and month are not zero-padded, so with File_Prefix "A", day 5 of month 3 gives
            // logA_5_3_<year>.txt.
            string path = Path.Combine(LOGS_DIR, string.Format("log{0}_{1}_{2}_{3}.txt", File_Prefix, t.Day, t.Month, t.Year));
            using (StreamWriter file = File.AppendText(path))
            {
                file.WriteLine(string.Format("{0}, {1}", DateTime.Now, text));
            }
        }

        public static void AddLog2(string text, string clientId = "")
        {
            if (!Directory.Exists(LOGS_DIR))
                return;

            DateTime dtNow = DateTime.Now;

            // The folder name is zero-padded (05-03-<year>), while the file name inside it is not.
            string pathDir = Path.Combine(LOGS_DIR, dtNow.ToString("dd-MM-yyyy"));
            if (!string.IsNullOrEmpty(clientId))
                pathDir = Path.Combine(pathDir, clientId.ClearPath());
            // Creates the day and client folders as needed; the existence check above covers only
            // LOGS_DIR itself.
            Directory.CreateDirectory(pathDir);

            string filepath = Path.Combine(pathDir, string.Format("log_{0}_{1}_{2}.txt", dtNow.Day, dtNow.Month, dtNow.Year));
            using (StreamWriter file = File.AppendText(filepath))
            {
                file.WriteLine(string.Format("{0}, {1}", dtNow, text));
            }
        }

        public static void AddLogEx(Exception ex, string err_index)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(err_index + ", Message: " + ex.Message + "\n");

            if (ex.InnerException != null)
                sb.Append("InnerEx: " + ex.InnerException.Message + "\n");

            sb.Append("Source: " + ex.Source + "\n");

            if (!string.IsNullOrEmpty(ex.StackTrace))
                sb.Append("StackTrace" + ex.StackTrace + "\n");

            // Only trailing newlines are trimmed, so the stored entry keeps its internal line
            // breaks.
            string MessageToSave = sb.ToString().TrimEnd(new char[] { '\n' });

            AddLog2(MessageToSave);
        }
    }
}
