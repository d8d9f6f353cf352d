/*
 * Defines four log levels with implicit values, from 0 for Debug up to 3 for Critical.
 */
namespace CYVIVEX.Kernel.Logging
{
    public enum LogLevel
    {
        Debug,
        Info,
        Error,
        Critical
    }
}
