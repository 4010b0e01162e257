/*
 * Carries one log message and an error flag to subscribers of a LogEventHandler; both values are
 * fixed at construction and read-only afterwards.
 */
using System;

namespace Common.SimpleLogger.Events
{
    public delegate void LogEventHandler(object sender, LogEvent e);

    public class LogEvent : EventArgs
    {
        public string Message { get; private set; } = string.Empty;
        public bool IsError { get; private set; } = false;

        public LogEvent(string msg, bool is_error)
        {
            Message = msg;
            IsError = is_error;
        }
    }
}
