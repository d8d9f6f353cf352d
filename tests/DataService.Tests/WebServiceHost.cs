/*
 * Stands up an in-process SOAP host that plays both the login service and the content service for
 * the data-service tests. It records what clients send and lets a test steer the replies. A login
 * checks the password header and hands out sequential tokens kept in a shared set. Each content
 * operation first passes through Admitted, which applies the Failure mode set by the test and then
 * answers an unknown token with an empty reply and a 401 status. Expire lets a test revoke a token
 * to force a fresh login.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using CYVIVEX.Service;
using AuthenticationErrorCode = CYVIVEX.Service.DTO.V223.AuthenticationErrorCode;
using AuthenticationResult = CYVIVEX.Service.DTO.V223.AuthenticationResult;

namespace CYVIVEX.Tests.DataService
{
    /// <summary>
    /// The contract Namespace and Name, together with each operation's Action string, must match
    /// what the client proxy sends, or WCF will not dispatch the message to these methods.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/", Name = "IUSAM")]
    public interface IUsamService
    {
        [OperationContract(Action = "http://tempuri.org/IUSAM_V223/Authenticate_V223", ReplyAction = "http://tempuri.org/IUSAM_V223/Authenticate_V223Response")]
        AuthenticationResult Authenticate_V223();
    }

    [ServiceContract(Namespace = "http://tempuri.org/", Name = "IUBIKContent")]
    public interface IContentService
    {
        [OperationContract(Action = "http://tempuri.org/IUBIKContent_V212/GetMetaDefinitionsV212", ReplyAction = "http://tempuri.org/IUBIKContent_V212/GetMetaDefinitionsV212Response")]
        BCMetaDefinitions GetMetaDefinitionsV212(string appName, string contextName, string authentication, string version);

        [OperationContract(Action = "http://tempuri.org/IUBIKContent_V212/CreateSingleContentV212", ReplyAction = "http://tempuri.org/IUBIKContent_V212/CreateSingleContentV212Response")]
        BCDataShipment CreateSingleContentV212(string appName, string contextName, string ownerID, string authentication, CyvivexContent dataShipment, string version);

        [OperationContract(Action = "http://tempuri.org/IUBIKContent_V212/UpdateContentListV212", ReplyAction = "http://tempuri.org/IUBIKContent_V212/UpdateContentListV212Response")]
        BCDataShipments UpdateContentListV212(string appName, string contextName, string authentication, CyvivexContent[] dataShipments, string version);
    }

    /// <summary>
    /// The web service's side for the tests: USAM's header login and the content operations the handlers call, self-hosted on
    /// 127.0.0.1 at the SOAP11 (basicHttp) endpoints of Service/USAM.svc and ContentService/CYVIVEXContent.svc. Like the service,
    /// it answers an unknown token with HTTP 401.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class WebServiceHost : IUsamService, IContentService, IDisposable
    {
        /// <summary>
        /// Only a login whose password header equals this constant gets a token.
        /// </summary>
        public const string Password = "secret";
        /// <summary>
        /// These are relative paths under the base address; the constructor appends /SOAP11 to each
        /// to form the two endpoints.
        /// </summary>
        public const string UsamService = "Service/USAM.svc", ContentService = "ContentService/CYVIVEXContent.svc";

        readonly ServiceHost host;
        /// <summary>
        /// Tokens currently accepted: Authenticate_V223 adds them, Expire removes them and Admitted
        /// reads them, each under a lock on the set itself.
        /// </summary>
        readonly HashSet<string> tokens = new HashSet<string>();
        /// <summary>
        /// Counter behind the token names: the first successful login gets T1, the second T2, and
        /// so on, while failed logins leave it unchanged.
        /// </summary>
        int issued;

        public int Port { get; }
        /// <summary>
        /// Request headers of every login attempt, successful or not, so a test can inspect what
        /// the client sent.
        /// </summary>
        public List<WebHeaderCollection> Logins { get; } = new List<WebHeaderCollection>();
        /// <summary>
        /// Content passed to the create and update operations, in arrival order.
        /// </summary>
        public List<CyvivexContent> Received { get; } = new List<CyvivexContent>();
        public MetaDefinition[] MetaDefinitions { get; set; }
        /// <summary>What the next content call meets: null (an answer), "fault" or "slow".</summary>
        public string Failure { get; set; }
        /// <summary>
        /// When set, a create still records and returns the content but reports OK as false.
        /// </summary>
        public bool RefuseCreate { get; set; }

        public WebServiceHost()
        {
            // Binding to port 0 lets the system pick a free loopback port, and the listener is
            // stopped at once so the service host can claim that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // Passing this instance, together with InstanceContextMode.Single, makes WCF dispatch
            // every call to this same object, so the test and the service share the recording
            // lists and settings.
            host = new ServiceHost(this, new Uri($"http://127.0.0.1:{Port}/"));
            host.AddServiceEndpoint(typeof(IUsamService), new BasicHttpBinding(), UsamService + "/SOAP11");
            host.AddServiceEndpoint(typeof(IContentService), new BasicHttpBinding(), ContentService + "/SOAP11");
            host.Open();
        }

        /// <summary>
        /// The next content call with this token gets a 401; removing a token that is not in the
        /// set does nothing.
        /// </summary>
        public void Expire(string token)
        {
            lock (tokens) tokens.Remove(token);
        }

        public AuthenticationResult Authenticate_V223()
        {
            // The password travels as an HTTP header rather than in the SOAP body, so the raw
            // request headers are read here.
            var headers = ((HttpRequestMessageProperty)OperationContext.Current.IncomingMessageProperties[HttpRequestMessageProperty.Name]).Headers;
            lock (tokens)
            {
                Logins.Add(headers);
                // A missing header reads as null, which also fails the comparison.
                if (headers["password"] != Password)
                {
                    // A failed login gets a non-zero error code and no token, and the counter is
                    // not advanced.
                    return new AuthenticationResult { ErrorCode = 3 };
                }
                var token = "T" + ++issued;
                tokens.Add(token);
                return new AuthenticationResult { ErrorCode = (int)AuthenticationErrorCode.NoError, Token = token };
            }
        }

        /// <summary>
        /// Gate run before every content operation: "fault" throws a SOAP fault before the token is
        /// even checked, while "slow" delays three seconds and then checks the token as usual; an
        /// unknown token returns false so the caller replies null.
        /// </summary>
        bool Admitted(string token)
        {
            if (Failure == "fault")
            {
                throw new FaultException("The content database is not reachable.");
            }
            if (Failure == "slow")
            {
                Thread.Sleep(3000);
            }
            lock (tokens)
            {
                if (tokens.Contains(token)) return true;
            }
            // Setting HttpResponseMessageProperty on the outgoing message is how a WCF operation
            // picks the HTTP status of its reply.
            var response = new HttpResponseMessageProperty { StatusCode = HttpStatusCode.Unauthorized };
            OperationContext.Current.OutgoingMessageProperties[HttpResponseMessageProperty.Name] = response;
            return false;
        }

        public BCMetaDefinitions GetMetaDefinitionsV212(string appName, string contextName, string authentication, string version)
        {
            return Admitted(authentication) ? new BCMetaDefinitions { OK = true, Data = MetaDefinitions } : null;
        }

        public BCDataShipment CreateSingleContentV212(string appName, string contextName, string ownerID, string authentication, CyvivexContent dataShipment, string version)
        {
            if (!Admitted(authentication)) return null;
            Received.Add(dataShipment);
            // The version is raised after recording, so a shipment sent with Version 4 comes back
            // with 5.
            dataShipment.Version++;
            return new BCDataShipment { OK = !RefuseCreate, Data = dataShipment };
        }

        public BCDataShipments UpdateContentListV212(string appName, string contextName, string authentication, CyvivexContent[] dataShipments, string version)
        {
            if (!Admitted(authentication)) return null;
            // Unlike create, the list is returned with versions untouched and OK always true.
            Received.AddRange(dataShipments);
            return new BCDataShipments { OK = true, Data = dataShipments };
        }

        public void Dispose()
        {
            host.Close();
        }
    }
}
