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
        ReadOnly
    }
}
