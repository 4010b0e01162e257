/*
 * Exercises both logging entry points against one directory, taken from the first argument or
 * defaulting to "logs". An instance Logger writes info, warning and caught-error entries. The
 * static LogFile is then pointed at the same directory and adds plain, client-scoped and exception
 * entries.
 */
using System;
using System.IO;
using Common.SimpleLogger;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string dir = args.Length > 0 ? args[0] : "logs";

            Logger logger = new Logger(dir, "example");
            logger.Info("Example started");
            logger.Warning("This is a warning");
            try
            {
                // The file is expected to be absent, so the read throws and supplies a real
                // exception to log.
                File.ReadAllText(Path.Combine(dir, "missing.txt"));
            }
            catch (Exception ex)
            {
                logger.Error("Reading a missing file", ex);
            }

            // LogFile is configured through static state, so the directory must be assigned before
            // its AddLog calls.
            LogFile.LOGS_DIR = dir;
            LogFile.AddLog("A line from LogFile.AddLog");
            LogFile.AddLog2("A line for client 42", "client-42");
            try
            {
                int.Parse("not a number");
            }
            catch (Exception ex)
            {
                LogFile.AddLogEx(ex, "1");
            }

            Console.WriteLine("Logs written to " + Path.GetFullPath(dir));
        }
    }
}
