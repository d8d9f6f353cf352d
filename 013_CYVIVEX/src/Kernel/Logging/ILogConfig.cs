/*
 * Log severity levels, in which DEBUG is an alias equal to Debug, plus settings for sync logging
 * and the log folder paths.
 */
namespace CYVIVEX.Kernel.Logging
{
    public enum LogLevel {
        Debug,
        Warn,
        Error,
        Critical,

        DEBUG = Debug
    }

    public interface ILogConfig
    {
        bool EnableSyncLogging { get; }
        string SyncLogFolderPath { get; }
        string LogFolderContainerPath { get; }
    }
}
