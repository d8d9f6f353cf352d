/*
 * Base for log sinks: each instance listens to LoggingHub.LogMessage from construction until
 * Dispose, and writes every event its IsLogEventRelevant accepts through WriteNewLine, as text
 * from GetMessageFromLogEvent.
 */
using System;

using CYVIVEX.Kernel.Utils;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Logging
{
    public abstract class Logger : IDisposable
    {      
        public Logger()
        {
            LoggingHub.LogMessage += OnLogEvent;
          
        }

        public void Dispose()
        {
            // Until this runs, the static event keeps a reference to the logger, so it stays alive
            // and keeps writing.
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
