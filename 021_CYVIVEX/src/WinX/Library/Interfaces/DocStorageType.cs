namespace CYVIVEX.WinX.Library.Interfaces
{
    /// <summary>
    /// Where a document is stored; None means it has no storage.
    /// </summary>
    public enum DocStorageType
    {
        None,
        Offline,
        Online,
        Protected,

        // Names the data provider (020) uses.
        PROTECTED = Protected,
        UNSPECIFIED = None
    }
}
