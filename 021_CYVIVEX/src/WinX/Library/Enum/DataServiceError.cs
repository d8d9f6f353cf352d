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
        Unknown_ServerError = Failed
    }
}
