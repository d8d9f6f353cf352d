namespace CYVIVEX.WinX.Library.Enum
{
    /// <summary>
    /// Result of a data service call.
    /// </summary>
    public enum DataServiceError
    {
        Ok,
        Failed
    }
}
