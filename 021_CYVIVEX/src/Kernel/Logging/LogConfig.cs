/*
 * Default log settings: sync logging is on and logs go in a "Logs" folder under the PCLStorage
 * local storage root. Subclasses can override both.
 */
using PCLStorage;

namespace CYVIVEX.Kernel.Logging
{
    public class LogConfig : ILogConfig
    {
        public const string LOG_FOLDER_NAME = "Logs";

        public virtual bool EnableSyncLogging
        {
            get
            {
                return true;
            }
        }

        public virtual string LogFolderContainerPath
        {
            get
            {
                return FileSystem.Current.LocalStorage.Path;
            }
        }

        /// <summary>
        /// This property is not virtual, but it is built from the virtual container path, so
        /// overriding LogFolderContainerPath moves it too.
        /// </summary>
        public string SyncLogFolderPath
        { 
            get
            {
                return PortablePath.Combine(LogFolderContainerPath, LOG_FOLDER_NAME);
            }
        }
    }
}
