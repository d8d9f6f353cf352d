namespace CYVIVEX.WinX.Library.Enum
{
    /// <summary>
    /// How content is synchronised with the server.
    /// </summary>
    public enum SyncMode
    {
        Online,
        Manual,
        Offline,
        Upload,
        ReadOnly,

        // Name the sync handler's settings (023) give their initial mode: online with content and infrastructure.
        ContentAndInfrastructure = Online,

        // Names the search and MRO managers (024) use. Full sync and "all" are the online mode,
        // local and off (the server is never asked) the offline mode; the others are modes of their own.
        FULL = Online,
        Sync_Mode_ALL = Online,
        LOCAL = Offline,
        offline = Offline,
        Off = Offline,
        SEARCH = 5,
        MIXED = 6,
        PROXY = 7,
        Background = 8,
        BackgroundOnClient = 9,
        BackgroundOnServer = 10,

        // Names the data provider (020) uses. Full is the online mode and OfflineFull and
        // ForceOffline (after a failure) the offline mode; uploading data and syncing with the
        // server (writes, no reads) are the upload mode; the two synchronized modes are modes of
        // their own.
        Full = Online,
        OfflineFull = Offline,
        ForceOffline = Offline,
        UploadData = Upload,
        SyncWithServer = Upload,
        Synchonized = 11,
        Synchronized_OLP = 12
    }
}
