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

        // Names the data provider (009) and the sync manager (016) use: OfflineToOnline reads
        // from the service but commits only when forced.
        FullSync = Online,
        OfflineOnly = Offline,
        OfflineToOnline = Manual,
        // Name the MRO manager (017) uses in the same place where the older MRO manager reads Offline.
        syncMode = Offline
    }
}
