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
        Demo = 3,

        // Names the service proxies (010), the sync handler (016) and the data provider (009)
        // use; a login that cannot reach the server is an offline login.
        Success = Ok,
        Fail = Failed,
        NetworkError = Offline,
        CONNECTION_ERROR = Offline
    }
}
