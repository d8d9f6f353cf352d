/*
 * Formats a log message with the caller's line, member name and file path, which the compiler
 * fills in through the caller-info attributes. It can also append the current stack trace.
 */
using System;
using System.Runtime.CompilerServices;

namespace CYVIVEX.Kernel
{
    public class LogEnricher
    {
        public static string EnrichLogMessage(string message, [CallerLineNumber] int lineNumber = 0,
       [CallerFilePath] string sourceFilePath = "",
       [CallerMemberName] string caller = null,
       bool addStackTrace = false)
        {
            string enreagedMsg = $"{"Message: "}{message}{Environment.NewLine}  at line {lineNumber} ({caller}) in {sourceFilePath}{Environment.NewLine}";
            if (addStackTrace)
            {
                // The stack trace is captured inside this method, so it includes this call as well
                // as the caller's frames.
                enreagedMsg = enreagedMsg + $"{"StackTrace:"}{Environment.NewLine}{Environment.StackTrace}";
            }
            return enreagedMsg;
        }
    }
}
