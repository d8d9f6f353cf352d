namespace CYVIVEX.Abstract.Content
{
    /// <summary>
    /// Values are spaced by 10, leaving room for new levels between them; Read is 0 and the
    /// default.
    /// </summary>
    public enum LockStatus
    {
        Read = 0,
        ReadWrite = 10,
        UserReadSystemWrite = 20,
        SystemReadUserWrite = 30,
        LOCKED = Read,
        UNLOCKED = ReadWrite,
        // Names the classification part (017) uses.
        Locked = LOCKED,
        Undefined = Read,
        In = UNLOCKED,
        Lock = ReadWrite,
        // Name the WinX classification part (024) uses.
        notLocked = UNLOCKED,
        // Lock kinds the data provider (009) copies values and validation stamps for; the service's codes stop at 30.
        Security = 40,
        Validation = 50,
        // Names the web client (018) uses for a property the user may write (no lock).
        Write = ReadWrite,
        lsNone = ReadWrite,
    }
}
