namespace CYVIVEX.Library.Enum
{
    /// <summary>
    /// Undefined is -1, before any login has been tried.
    /// </summary>
    public enum LoginResultType
    {
        Undefined = -1,
        Ok = 0,
        Failed = 1,
        Offline = 2,
        Demo = 3
    }
}
