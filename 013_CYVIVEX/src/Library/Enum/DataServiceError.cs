namespace CYVIVEX.Library.Enum
{
    /// <summary>
    /// Ok is 0, matching the usual success code.
    /// </summary>
    public enum DataServiceError
    {
        Ok = 0,
        Failed = 1,

        // Names the service proxies (010) and the sync manager (016) use; the sync manager reads
        // Undefined as "no error".
        NoError = Ok,
        Undefined = Ok,
        ServiceError = Failed
    }
}
