/*
 * Six severities numbered 0 to 5, with Info sharing Information's value.
 */
using Serilog;
using Serilog.Events;

namespace CYVIVEX.Kernel.Logging
{
    public enum LogEventLevel
    {
        Verbose,
        Debug,
        Information,
        Warning,
        Error,
        Fatal,
        Info = Information
    }
}
