namespace CYVIVEX.WinX.Library.Enum
{
    /// <summary>
    /// Result of a data service call.
    /// </summary>
    public enum DataServiceError
    {
        Ok,
        Failed,

        // Names the WinX service proxies (019) use: no error, and a reply the server marks as not OK.
        NoError = Ok,
        Unknown_ServerError = Failed,

        // Names the data provider (020) uses: None is no error; a version conflict and an expired
        // lock are errors of their own.
        None = Ok,
        WrongVersion = 2,
        LockExpired = 3
    }
}
