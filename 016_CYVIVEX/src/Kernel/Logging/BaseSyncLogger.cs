using System;

namespace CYVIVEX.Kernel.Logging
{
    /// <summary>
    /// Base class for synchronization logging classes
    /// </summary>
    public class BaseSyncLogger : FileLogger
    {
        /// <summary>
        /// Every sync logger shares one switch, so turning off sync logging in the log config
        /// silences all derived loggers at once.
        /// </summary>
        protected override bool IsLogEventRelevant(EventArgs e)
        {
            return Kernel.LogConfig.EnableSyncLogging;
        }
    }
}
