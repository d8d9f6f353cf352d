namespace CYVIVEX.Library.Enum
{
    /// <summary>
    /// Numeric values are fixed, so stored settings stay valid.
    /// </summary>
    public enum SyncMode
    {
        Online = 0,
        Manual = 1,
        Offline = 2,
        /// <summary>
        /// The MRO manager (017) computes no display locks while the sync manager is in this mode.
        /// </summary>
        syncMode = 3,

        // Names the data provider (009) and the sync manager (016) use: OfflineToOnline reads
        // from the service but commits only when forced.
        FullSync = Online,
        OfflineOnly = Offline,
        OfflineToOnline = Manual
    }
}
