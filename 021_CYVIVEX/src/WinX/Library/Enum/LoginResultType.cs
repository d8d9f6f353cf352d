namespace CYVIVEX.WinX.Library.Enum
{
    /// <summary>
    /// Undefined is -1, so Ok starts at 0.
    /// </summary>
    public enum LoginResultType
    {
        Undefined = -1,
        Ok,
        Failed,
        Offline,
        Demo
    }
}
