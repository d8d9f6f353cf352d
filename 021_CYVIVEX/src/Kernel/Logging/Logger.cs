/*
 * Base class for log sinks. Each instance subscribes to LoggingHub's static event when constructed
 * and writes only the events its subclass finds relevant, using ToString unless
 * GetMessageFromLogEvent is overridden.
 */
using System;

namespace CYVIVEX.Kernel.Logging
{
    public abstract class Logger : IDisposable
    {
        public Logger()
        {
            LoggingHub.LogMessage += OnLogEvent;
        }

        /// <summary>
        /// Without Dispose, the static event keeps the logger reachable and it keeps writing.
        /// </summary>
        public void Dispose()
        {
            LoggingHub.LogMessage -= OnLogEvent;
        }

        private void OnLogEvent(object sender, EventArgs e)
        {
            if (IsLogEventRelevant(e))
            {
                WriteNewLine(GetMessageFromLogEvent(e));
            }
        }

        protected virtual string GetMessageFromLogEvent(EventArgs e)
        {
            return e.ToString();
        }

        protected abstract void WriteNewLine(string message);
        protected abstract bool IsLogEventRelevant(EventArgs e);
    }
}
