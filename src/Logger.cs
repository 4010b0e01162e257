/*
 * Writes leveled log lines to one UTF-8 file per calendar day, in a directory created at
 * construction. Each level method passes its text to WriteFormattedLog, which prefixes a timestamp
 * and a padded level tag. WriteLine then appends the line under a per-instance lock and swallows
 * any I/O failure. The Error overloads for exceptions build a multi-line message first. Derived
 * classes can raise LogEventDelegate through AddEvent, and none of the level methods raises it.
 */
using System;
using System.IO;
using System.Text;
using Common.SimpleLogger.Events;

namespace Common.SimpleLogger
{
    public class Logger
    {
        private const string FILE_EXT = ".log";

        [Flags]
        private enum LogLevel
        {
            TRACE,
            INFO,
            DEBUG,
            WARNING,
            ERROR,
            FATAL
        }

        /// <summary>
        /// Serializes file writes from this instance; separate Logger instances that point at the
        /// same file take separate locks.
        /// </summary>
        private readonly object fileLock = new object();
        private readonly string dir = string.Empty;
        private readonly string fileName = string.Empty;

        private readonly string datetimeFormat;

        public event LogEventHandler LogEventDelegate;

        public Logger(string dir, string fileName)
        {
            // Millisecond-precision timestamp that starts every written line.
            datetimeFormat = "yyyy-MM-dd HH:mm:ss.fff";
            this.dir = dir;
            this.fileName = fileName;

            // Creates the directory and any missing parents, and does nothing if it already
            // exists.
            Directory.CreateDirectory(dir);
        }

        protected virtual void OnLogEvent(LogEvent e)
        {
            LogEventDelegate?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the event through OnLogEvent, so an override of OnLogEvent that skips the base
        /// call stops subscribers from being notified.
        /// </summary>
        protected void AddEvent(string msg, bool is_error)
        {
            LogEvent evt = new LogEvent(msg, is_error);
            this.OnLogEvent(evt);
        }

        public void Debug(string text)
        {
            this.WriteFormattedLog(LogLevel.DEBUG, text);
        }

        public void Error(string text)
        {
            this.WriteFormattedLog(LogLevel.ERROR, text);
        }

        public void Error(Exception ex)
        {
            Error(string.Empty, ex);
        }

        public void Error(string title, Exception ex)
        {
            StringBuilder sb = new StringBuilder();

            // When an inner exception exists, only its message, stack trace and source are logged,
            // and the outer exception's own details are dropped.
            if (ex.InnerException == null)
            {
                sb.Append(ex.Message + "\n");

                if (!string.IsNullOrEmpty(ex.StackTrace))
                    sb.Append("StackTrace: " + ex.StackTrace + "\n");

                if(!string.IsNullOrEmpty(ex.Source))
                    sb.Append("Source: " + ex.Source + "\n");
            }
            else
            {
                sb.Append(ex.InnerException.Message + "\n");

                if (!string.IsNullOrEmpty(ex.InnerException.StackTrace))
                    sb.Append("StackTrace: " + ex.InnerException.StackTrace + "\n");

                if (!string.IsNullOrEmpty(ex.InnerException.Source))
                    sb.Append("Source: " + ex.InnerException.Source + "\n");
            }

            // With title "Sync" and message "Timeout", the entry becomes "Sync - Timeout";
            // trailing newlines are trimmed before writing.
            string MessageToSave = string.IsNullOrEmpty(title)
                ? sb.ToString()
                : $"{title} - {sb}";

            this.WriteFormattedLog(LogLevel.ERROR, MessageToSave.TrimEnd(new char[] { '\n' }));
        }

        public void Fatal(string text)
        {
            this.WriteFormattedLog(LogLevel.FATAL, text);
        }

        public void Info(string text)
        {
            this.WriteFormattedLog(LogLevel.INFO, text);
        }

        public void Trace(string text)
        {
            this.WriteFormattedLog(LogLevel.TRACE, text);
        }

        public void Warning(string text)
        {
            this.WriteFormattedLog(LogLevel.WARNING, text);
        }

        private void WriteLine(string text, bool append = false)
        {
            // Any exception from opening or writing the file is caught and discarded, so logging
            // never throws to the caller, and a line that fails is lost.
            try
            {
                if (string.IsNullOrEmpty(text))
                    return;

                lock (fileLock)
                {
                    // The date is read on every write, so lines logged after midnight go to a new
                    // file; for fileName "app" on day 5 of month 3 the file is
                    // app_05_03_<year>.log.
                    string filepath = Path.Combine(dir, $"{fileName}_{DateTime.Today:dd_MM_yyyy}{FILE_EXT}");
                    // Append defaults to false, which overwrites the day's file; WriteFormattedLog
                    // always passes true.
                    using (StreamWriter sw = new StreamWriter(filepath, append, Encoding.UTF8))
                    {
                        sw.WriteLine(text);
                    }
                }
            }
            catch
            {
            }
        }

        // уровень лога — берём из enum, формат — TIMESTAMP LEVEL text.
        private void WriteFormattedLog(LogLevel level, string text)
        {
            // Every tag is padded to ten characters, so the message text starts in the same column
            // for all levels.
            string levelText = level switch
            {
                LogLevel.TRACE => $"{DateTime.Now.ToString(datetimeFormat)} [TRACE]   ",
                LogLevel.INFO => $"{DateTime.Now.ToString(datetimeFormat)} [INFO]    ",
                LogLevel.DEBUG => $"{DateTime.Now.ToString(datetimeFormat)} [DEBUG]   ",
                LogLevel.WARNING => $"{DateTime.Now.ToString(datetimeFormat)} [WARNING] ",
                LogLevel.ERROR => $"{DateTime.Now.ToString(datetimeFormat)} [ERROR]   ",
                LogLevel.FATAL => $"{DateTime.Now.ToString(datetimeFormat)} [FATAL]   ",
                _ => ""
            };

            this.WriteLine(levelText + text, append: true);
        }
    }
}
