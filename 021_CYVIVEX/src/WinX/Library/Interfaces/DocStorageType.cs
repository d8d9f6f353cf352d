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
        Protected
    }
}
