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
        syncMode = Offline
    }
}
