/*
 * Declares read-only logging settings: whether sync logging is on, and the paths of the log
 * folders.
 */
namespace CYVIVEX.Kernel.Logging
{
    public interface ILogConfig
    {
        bool EnableSyncLogging { get; }   
        string LogFolderContainerPath { get; }    
        string SyncLogFolderPath { get; }
    }
}
