/*
 * Runs one sign-in request as a fixed sequence. A result object for the caller's service version
 * is created, and the client address is checked against the failed sign-in watchdog. The subclass
 * then builds session information from its request data, failures are logged and counted against
 * the client address, and the session outcome is copied into the result. Subclasses supply only
 * the service version and the session information. The shared USAM service decides the error code,
 * and the optional ArchonHandler supplies the sync threshold for unlicensed sessions.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Web;
using CYVIVEX.Archon;
using CYVIVEX.Kernel;
using CYVIVEX.Service.DTO.V223;
using CYVIVEX.Service.Tool;

namespace CYVIVEX.Service
{
    public abstract class AuthenticationProcessor
    {
        public AuthenticationProcessor(USAM_V220 usamService)
        {
            Service = usamService ?? throw new ArgumentNullException(nameof(usamService));
        }

        protected USAM_V220 Service { get; set; }
        /// <summary>
        /// Set by the caller after construction and may stay null; subclasses pass it on into the
        /// session request, and TransferSessionInfoToResult uses the default threshold without it.
        /// </summary>
        public ArchonHandler ArchonHandler { get; set; }

        public virtual AuthenticationResult Authenticate()
        {
            AuthenticationResult result = DataFactory.CreateAuthenticationResult(ServiceVersion());

            // The sign-in watchdog of the client's address: refused after too many failed sign-ins, else let through after
            // a delay that grows with its failures.
            if (!SecurityMeasures.Instance.PerformSecurityMeasures(ClientAddress()))
            {
                // A refused address gets ServiceUnavailable before any session is created, so no
                // credentials are checked and no further failure is counted.
                result.ErrorCode = (Int32)AuthenticationErrorCode.ServiceUnavailable;
                return result;
            }

            var sessionInfo = CreateSessionInformation();
            if (sessionInfo != null)
            {
                // Runs before the transfer so that a failed sign-in is already counted against the
                // address when the result goes back.
                ProcessSessionInformation(sessionInfo);

                TransferSessionInfoToResult(sessionInfo, result);
            }
            else
            {
                // A null session info means the subclass could not start a session (an invalid SSO
                // processor or no session manager), and that is reported as invalid input.
                result.ErrorCode = (Int32)MSGS.MSG_201_INVALID_INPUT;
            }

            return result;
        }

        protected void TransferSessionInfoToResult(CreateSessionInformation info, AuthenticationResult result)
        {
            if (result != null && info != null)
            {
                // Only the extended result type carries licensing fields; older result versions
                // get just the token and the error code.
                if (result is DTO.V480.AuthenticationResult rExtended)
                {
                    rExtended.Licensed = info.Licensed;
                    if (!info.Licensed)
                    {
                        // Each unlicensed sign-in fetches the threshold from the Archon service,
                        // which itself returns 50 when its request fails.
                        rExtended.SyncThreshold = ArchonHandler != null ? ArchonHandler.GetSyncThreshold() : ArchonHandler.DEFAUL_SYNC_THRESHOLD;
                    }
                }

                if (info != null && info.OK)
                {
                    result.Token = info.Token.ToString();
                }

                // The service maps the session flags to a single code; MSG_0000_DEBUG_OUTPUT is
                // the code treated as success in the log below.
                result.ErrorCode = Service.DetermineErrorCode(info);

                if (result.ErrorCode == (Int32)MSGS.MSG_0000_DEBUG_OUTPUT)
                    CYVIVEXKernel.LogDebugOutput(System.Reflection.MethodBase.GetCurrentMethod(), (Int32)MSGS.MSG_310_AUTH_END_OK_V223, "Authenticate_V223: OK", null);
                else
                    CYVIVEXKernel.LogDebugOutput(System.Reflection.MethodBase.GetCurrentMethod(), (Int32)MSGS.MSG_311_AUTH_END_ERROR_V223, $"Authenticate_V223 - ERROR: ErrorCode={result.ErrorCode}", null);
            }
        }

        protected virtual void ProcessSessionInformation(CreateSessionInformation info)
        {
            if (info == null)
            {
                CYVIVEXKernel.LogDebugOutput(System.Reflection.MethodBase.GetCurrentMethod(), (Int32)MSGS.MSG_305_AUTH_NO_TOKEN_ERROR, "GetAuthenticationToken - ERROR: info == null", null);
                return;
            }

            if (!info.OK)
            {
                string message = string.Format("GetAuthenticationToken - ERROR: info.ok == false, satelliteok = {0}, satelliteactive = {2}, loginok = {1}, PasswordProtectionFailed = {3}", info.SatelliteOK, info.LoginOK, info.SatelliteBlocked, info.PasswordProtectionFailed);
                CYVIVEXKernel.LogDebugOutput(System.Reflection.MethodBase.GetCurrentMethod(), (Int32)MSGS.MSG_300_AUTH_NO_TOKEN_WARN, message, null);
                // Only sessions that came back not OK are counted; a null info is logged above but
                // not counted against the address.
                SecurityMeasures.Instance.HandleFailedAuthenticationAttempt(ClientAddress());
            }
        }

        /// <summary>
        /// The address of the client whose request is answered (the operation's remote endpoint); null outside a request.
        /// </summary>
        private static string ClientAddress()
        {
            object endpoint = null;
            OperationContext context = OperationContext.Current;
            if (context != null && context.IncomingMessageProperties != null)
            {
                context.IncomingMessageProperties.TryGetValue(RemoteEndpointMessageProperty.Name, out endpoint);
            }
            return (endpoint as RemoteEndpointMessageProperty)?.Address;
        }

        protected abstract ServiceVersions ServiceVersion();

        protected abstract CreateSessionInformation CreateSessionInformation();
    }
}
