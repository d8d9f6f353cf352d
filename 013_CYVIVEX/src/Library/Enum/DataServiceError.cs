namespace CYVIVEX.Library.Enum
{
    /// <summary>
    /// Ok is 0, matching the usual success code.
    /// </summary>
    public enum DataServiceError
    {
        Ok = 0,
        Failed = 1
    }
}
