namespace CYVIVEX.Service
{
    /// <summary>
    /// Message ids the authentication and licence code logs under; each value is the number in its name.
    /// </summary>
    public enum MSGS
    {
        MSG_0000_DEBUG_OUTPUT = 0,
        MSG_201_INVALID_INPUT = 201,
        MSG_210_LO_TRYCREATETOK = 210,
        MSG_300_AUTH_NO_TOKEN_WARN = 300,
        MSG_300_WS_POST_LICENSE = 300,
        MSG_301_WS_GET_LICENSE = 301,
        MSG_302_WS_DELETE_LICENSE = 302,
        MSG_303_WS_DELETE_LICENSES = 303,
        MSG_304_WS_REG_USAM = 304,
        MSG_305_AUTH_NO_TOKEN_ERROR = 305,
        MSG_305_WS_GET_THRESHOLD = 305,
        MSG_306_WS_GET_THRESHOLD_STATUS = 306,
        MSG_310_AUTH_END_OK_V223 = 310,
        MSG_311_AUTH_END_ERROR_V223 = 311,
        MSG_9998_GENERAL_EXCEPTION = 9998,
        MSG_GENERAL_EXCEPTION = MSG_9998_GENERAL_EXCEPTION,
        MSG_9999_UNSPECIFIC = 9999
    }
}
