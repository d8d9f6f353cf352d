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
        Demo,

        // Names the WinX service proxies (019) and the sync handler (023) use; a login the server
        // refuses has failed, one that cannot reach the server is an offline login.
        OK = Ok,
        Success = Ok,
        INVALID_CREDENTIALS = Failed,
        CONNECTION_ERROR = Offline,

        // Names the data provider (020) uses: SUCCESS is the successful login; a login that fails
        // inside the client is an outcome of its own.
        SUCCESS = Ok,
        InternalError = 4
    }
}
