/*
 * One log entry as raised by LoggingHub. MethodName stays null unless the Log overload that takes
 * a method name was used.
 */
using System;

namespace CYVIVEX.Kernel.Logging
{
    public class LoggingServiceEventArgs : EventArgs
    {
        public string Message
        {
            get;
            set;
        }

        public LogLevel LogLevel
        {
            get;
            set;
        }

        public string MethodName
        {
            get;
            set;
        }
    }
}
