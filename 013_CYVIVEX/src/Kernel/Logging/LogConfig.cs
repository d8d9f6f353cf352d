/*
 * Supplies logging settings: sync logging is on by default, and the sync log folder is a "Logs"
 * subfolder of LogFolderContainerPath, which defaults to the PCLStorage local storage path;
 * subclasses may override both virtual members.
 */
using PCLStorage;

namespace CYVIVEX.Kernel.Logging
{
    public class LogConfig : ILogConfig
    {
        public const string LOG_FOLDER_NAME = "Logs";

        public virtual bool EnableSyncLogging
        {
            get { return true; }
        }

        public virtual string LogFolderContainerPath
        {
            get { return FileSystem.Current.LocalStorage.Path; }
        }

        public string SyncLogFolderPath
        {
            get
            {
                return PortablePath.Combine(LogFolderContainerPath, LOG_FOLDER_NAME);
            }
        }
    }
}
