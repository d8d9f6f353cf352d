/*
 * Static publish point for log entries. The Log overloads wrap the message, level and optional
 * method name in LoggingServiceEventArgs, or pass any EventArgs through, and raise LogMessage to
 * every subscriber.
 */
using System;

namespace CYVIVEX.Kernel.Logging
{
    public static class LoggingHub
    {
        public delegate void LoggingServiceHandler(object sender, EventArgs e);
        public static event LoggingServiceHandler LogMessage;

        public static void Log(object sender, string method, string message, LogLevel level)
        {
            OnLogMessage(sender, new LoggingServiceEventArgs { LogLevel = level, Message = message, MethodName = method });
        }

        public static void Log(object sender, string message, LogLevel level)
        {
            OnLogMessage(sender, new LoggingServiceEventArgs { LogLevel = level, Message = message });
        }

        public static void Log(object sender, EventArgs e)
        {
            OnLogMessage(sender, e);
        }

        private static void OnLogMessage(object sender, EventArgs e)
        {
            // With no subscriber the entry is dropped. Handlers run synchronously on the caller's
            // thread, so a handler that throws passes the exception to the Log caller.
            if (LogMessage != null)
            {
                LogMessage(sender, e);
            }
        }
    }
}
