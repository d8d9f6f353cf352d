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
        ContentAndInfrastructure = Online
    }
}
