/*
 * Fixed log event numbers in one consecutive block from 5200 to 5208.
 */
namespace CYVIVEX.Service
{
    /// <summary>
    /// Log ids of the USAM service's session and authentication events.
    /// </summary>
    public static class EventID
    {
        /// <summary>
        /// A new id belongs at 5209; reusing a value would merge two events in the log.
        /// </summary>
        public const int INJECTION_Error = 5200;
        public const int INTERFACE_Error = 5201;
        public const int INTERFACE_NoSessionManager = 5202;
        public const int INTERFACE_Authentication = 5203;
        public const int INTERFACE_AuthenticationOK = 5204;
        public const int INTERFACE_AuthenticationError = 5205;
        public const int INTERFACE_AuthenticationFailed = 5206;
        public const int INTERFACE_InternalAuthenticationOK = 5207;
        public const int INTERFACE_InternalAuthenticationError = 5208;
    }
}
