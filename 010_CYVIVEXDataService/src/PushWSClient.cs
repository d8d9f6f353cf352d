/*
 * Builds a SOAP client for a push service from optional settings and uses it to fetch push
 * envelopes asynchronously. Initialize composes the endpoint URL from the settings, filling any
 * missing part from the built-in defaults, and then creates the client once. GetPushData depends
 * on that client: before Initialize, or when push is not activated, it returns null without
 * calling the service. The service's event-based completion is turned into an awaitable task, and
 * any failure is rethrown as one of three service exception types.
 */
using System;
using System.Threading.Tasks;
using CYVIVEX.DataService.Serialization;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Library.LiveValues;
using CYVIVEX.Service.DTO.V223;
using CYVIVEX.Service.DTO.V244;

namespace CYVIVEX.DataService
{
    public class PushWSClient : ServiceSyncHandlerBase, IPushWSClient
    {

        #region Constants

        /// <summary>
        /// Defaults used piece by piece whenever the matching setting is null.
        /// </summary>
        private const String HTTPS = "HTTPS";
        private const String SERVER = "127.0.0.1";
        private const Int32 PORT = 777;
        private const String SERVICE = "CYVIVEXPush.svc";
        private const Int32 DEFAULT_CONNECTION_TIMEOUT_S = 20;

        #endregion

        #region Properties

        /// <summary>
        /// Created at most once, by InitPushServiceClient; while it stays null, GetPushData returns
        /// null.
        /// </summary>
        private CYVIVEXPushServiceReference.CYVIVEXPushClient WebserviceClient { get; set; }

        private String EndpointURL { get; set; }

        private CYVIVEXPushServiceReference.CYVIVEXPushClient.EndpointConfiguration EndpointConfig { get; set; }

        private Int32 ConnectionTimeOut { get; set; }

        #endregion

        #region Interface methods

        /// <summary>
        /// Does nothing unless settings exist and ActivatePush is explicitly true, so a null flag
        /// counts as off.
        /// </summary>
        public void Initialize(IPushClientSettings settings)
        {
            if (settings != null
                && settings.ActivatePush != null
                && settings.ActivatePush.Value)
            {
                this.EndpointURL = String.Format("{0}://{1}:{2}/{3}/{4}",
                    (settings.PushProtocol ?? HTTPS).ToLower() != null ? (settings.PushProtocol ?? HTTPS).ToLower().Trim('/', ':', ' ') : null,
                    (settings.PushServer ?? SERVER).Trim('/', ':', ' '),
                    (settings.PushPort ?? PORT).ToString(),
                    (settings.PushService ?? SERVICE).Trim('/', ':', ' '),
                    "SOAP"
                    );

                this.EndpointConfig = CYVIVEXPushServiceReference.CYVIVEXPushClient.EndpointConfiguration.WSHttpBinding_IUBIKPush;
                this.ConnectionTimeOut = DEFAULT_CONNECTION_TIMEOUT_S;

                // EndpointURL, EndpointConfig and ConnectionTimeOut must be set before this call,
                // because the client is built from them.
                this.InitPushServiceClient();
            }
        }

        private void InitPushServiceClient()
        {
            // The null check makes a repeated Initialize keep the first client and its URL.
            if (this.WebserviceClient == null)
            {
                // The comparison ignores case; a URL that does not start with the non-secure
                // prefix, including an empty one, gets the secure client.
                if ((this.EndpointURL ?? "").ToLower().StartsWith(NONSECURE_URLPREFIX.ToLower()))
                {
                    this.WebserviceClient = new CYVIVEXPushServiceReference.CYVIVEXPushClient_NonSecure(this.EndpointConfig);
                }
                else
                {
                    this.WebserviceClient = new CYVIVEXPushServiceReference.CYVIVEXPushClient_Secure(this.EndpointConfig);
                }

                // The same number of seconds applies to both sending and receiving, so with the
                // default each direction times out after 20 seconds.
                this.WebserviceClient.Endpoint.Binding.ReceiveTimeout = TimeSpan.FromSeconds(this.ConnectionTimeOut);
                this.WebserviceClient.Endpoint.Binding.SendTimeout = TimeSpan.FromSeconds(this.ConnectionTimeOut);

                if (!String.IsNullOrEmpty(this.EndpointURL))
                {
                    this.WebserviceClient.Endpoint.Address = new System.ServiceModel.EndpointAddress(this.EndpointURL);
                }
            }
        }

        /// <summary>
        /// Returns null when no client exists or the service result is empty; any failure surfaces
        /// through ThrowServiceException instead.
        /// </summary>
        public async Task<PushEnvelope> GetPushData(Guid? lastKnownPushSequenceId, PushDataArguments arguments, string authToken)
        {
            CYVIVEXPushServiceReference.GetPushDataCompletedEventArgs eventArgs = null;
            EventHandler<CYVIVEXPushServiceReference.GetPushDataCompletedEventArgs> handler = null;

            if (this.WebserviceClient != null)
            {
                try
                {
                    CYVIVEXPushServiceReference.GetPushDataCompletedEventArgs completed = null;
                    var tcs = CreateSource<CYVIVEXPushServiceReference.GetPushDataCompletedEventArgs>();

                    // A new handler is attached on every call and removed again once the call ends;
                    // it settles only on the completion of its own call.
                    object callState = new object();
                    handler = (object sender, CYVIVEXPushServiceReference.GetPushDataCompletedEventArgs e) =>
                    {
                        if (object.ReferenceEquals(e.UserState, callState))
                            TaskCompletion(tcs, e, () => e, null);
                    };
                    this.WebserviceClient.GetPushDataCompleted += handler;

                    // A missing sequence id is sent as null rather than as an empty Guid string.
                    var request = new CYVIVEXPushServiceReference.GetPushDataRequest(authToken, lastKnownPushSequenceId.HasValue ? lastKnownPushSequenceId.ToString() : null, arguments);
                    this.WebserviceClient.GetPushDataAsync(request, callState);

                    // Execution resumes here only once the handler settles the task for this
                    // call's own callState.
                    completed = await tcs.Task;

                    eventArgs = completed;
                }
                catch (Exception ex)
                {
                    // Every branch of ThrowServiceException throws, so the original exception is
                    // replaced by a mapped one and eventArgs stays null.
                    this.ThrowServiceException(ex);
                }
                finally
                {
                    // Removing the handler in finally keeps handlers from earlier calls piling up
                    // on the shared client, whether the call succeeded or failed.
                    if (handler != null)
                    {
                        this.WebserviceClient.GetPushDataCompleted -= handler;
                    }
                }
            }

            return eventArgs?.Result?.GetPushDataResult;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// An AggregateException, as produced by awaited tasks, is unwrapped one level before its
        /// type is tested, so a wrapped timeout still maps to WebServiceTimeoutException.
        /// </summary>
        private void ThrowServiceException(Exception ex)
        {
            Exception innerException = (ex is AggregateException) ? ex.InnerException : ex;

            if (innerException is System.ServiceModel.Security.MessageSecurityException
                || innerException is TokenExpiredException)
            {
                throw new TokenExpiredException("Invalid token.", ex.InnerException);
            }
            else if (innerException is TimeoutException
                || innerException is WebServiceTimeoutException)
            {
                throw new WebServiceTimeoutException("Webservice timeout.", ex.InnerException);
            }
            else
            {
                throw new WebServiceUnavailableException("Webservice could not be reached", ex.InnerException);
            }
        }

        #endregion

    }
}
