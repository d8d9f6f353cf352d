namespace CYVIVEX.DataProvider
{
    /// <summary>
    /// Configuration values needed by the DataApi. 
    /// An instance is handed over to the DataProvider - (dependency injection)
    /// </summary>
    public class DataProviderSettings : SyncHandler.SyncHandlerSettings
    {
        /// <summary>
        /// Adds no values of its own; every setting is inherited from SyncHandlerSettings.
        /// </summary>
        public DataProviderSettings()
        {
        }
    }
}
