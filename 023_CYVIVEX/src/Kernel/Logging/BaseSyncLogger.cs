using CYVIVEX.Kernel;

namespace CYVIVEX.Kernel.Logging
{
    /// <summary>
    /// The common base for sync file loggers. Each event is logged only while sync logging is
    /// switched on in the kernel's log configuration.
    /// </summary>
    public class BaseSyncLogger : FileLogger
    {
        /// <summary>
        /// Checks whether the event needs logging based on the sync logging configuration.
        /// </summary>
        /// <param name="e">The event to check.</param>
        /// <returns>True if the event is relevant.</returns>
        protected override bool IsLogEventRelevant(System.EventArgs e)
        {
            return Kernel.LogConfig.EnableSyncLogging;
        }
    }
}
