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
        BackgroundOnServer = 10
    }
}
