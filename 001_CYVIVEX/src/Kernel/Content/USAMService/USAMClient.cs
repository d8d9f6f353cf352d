using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V220;

namespace CYVIVEX.Kernel.Content.USAMService
{
    /// <summary>
    /// WCF client of the session service (contract IUSAM), with the operations the invoker calls.
    /// </summary>
    internal class USAMClient : ClientBase<IUSAM>
    {
        /// <summary>
        /// Endpoint from the host's configuration (system.serviceModel/client).
        /// </summary>
        public USAMClient(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public USAMClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public SessionInformation[] SessionInformation()
        {
            return Channel.SessionInformation();
        }

        public RegisterSessionInformation RegisterSessionV250(string satellite, string login, string domain, string tenantUID, ClientInformation clientInfo)
        {
            return Channel.RegisterSessionV250(satellite, login, domain, tenantUID, clientInfo);
        }

        public bool DeRegisterSession(string sessionID)
        {
            return Channel.DeRegisterSession(sessionID);
        }

        public SessionInformation TokenValidity(string token)
        {
            return Channel.TokenValidity(token);
        }

        public bool TerminateSession(string sessionToken, string authentication)
        {
            return Channel.TerminateSession(sessionToken, authentication);
        }

        public bool TerminateAllSession(string authentication)
        {
            return Channel.TerminateAllSession(authentication);
        }

        public AuthenticationResult Authenticate_V223()
        {
            return Channel.Authenticate_V223();
        }
    }

    /// <summary>
    /// Creates the session service client. The invoker's endpoint (WSHttpBinding_IUSAM, the
    /// service's SOAP 1.2 endpoint) is built here, with transport security for an https address;
    /// any other endpoint name is read from the host's configuration.
    /// </summary>
    internal static class USAMClient_Secure
    {
        internal static USAMClient CreateClient(string endpointName, string url)
        {
            if (endpointName == USAMInvoker.WS_ENDPOINT_NAME)
            {
                bool secure = url.StartsWith(Uri.UriSchemeHttps + ":", StringComparison.OrdinalIgnoreCase);
                WSHttpBinding binding = new WSHttpBinding(secure ? SecurityMode.Transport : SecurityMode.None) { Name = endpointName };
                return new USAMClient(binding, new EndpointAddress(url));
            }
            return new USAMClient(endpointName, url);
        }
    }
}
