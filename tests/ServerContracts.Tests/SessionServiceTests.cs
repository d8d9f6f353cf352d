/*
 * Hosts a WCF service on a free loopback port that imitates the session service, then drives
 * USAMInvoker against it. It covers registration, token creation, token validation and
 * termination, and finally calls made after the host is closed. The contract reuses the client's
 * SOAP actions so the invoker's messages reach these methods. A single service instance lets the
 * test read what registration stored.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using CYVIVEX.Kernel;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V220;
using Xunit;
using AuthenticationResult = CYVIVEX.Service.DTO.V223.AuthenticationResult;

namespace CYVIVEX.Tests.ServerContracts
{
    public class SessionServiceTests
    {
        /// <summary>The session service's operations as the service (002) answers them, under the client's actions.</summary>
        [ServiceContract]
        public interface IUsamService
        {
            /// <summary>
            /// Action and ReplyAction must match the ones the invoker sends and expects, or the
            /// message does not reach this method.
            /// </summary>
            [OperationContract(Action = "http://tempuri.org/IUSAM_V250/RegisterSessionV250", ReplyAction = "http://tempuri.org/IUSAM_V250/RegisterSessionV250Response")]
            RegisterSessionInformation RegisterSessionV250(string satellite, string login, string domain, string tenantUID, ClientInformation clientInfo);

            [OperationContract(Action = "http://tempuri.org/IUSAM_V223/Authenticate_V223", ReplyAction = "http://tempuri.org/IUSAM_V223/Authenticate_V223Response")]
            AuthenticationResult Authenticate_V223();

            [OperationContract(Action = "http://tempuri.org/IUSAM_V220/TokenValidity", ReplyAction = "http://tempuri.org/IUSAM_V220/TokenValidityResponse")]
            SessionInformation TokenValidity(string token);
        }

        class Session : IUBIKSession
        {
            public Guid UID { get; set; }
            public Guid? LoginID { get; set; }
            public Guid? SatelliteID { get; set; }
            public bool AdminSession { get; set; }
        }

        /// <summary>
        /// ServiceHost only accepts an already constructed object with InstanceContextMode.Single.
        /// This is also why ClientName, set during a call, is visible through the test's own
        /// reference.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        class UsamService : IUsamService
        {
            public static readonly Guid SessionId = Guid.NewGuid(), LoginId = Guid.NewGuid();
            public string ClientName;

            public RegisterSessionInformation RegisterSessionV250(string satellite, string login, string domain, string tenantUID, ClientInformation clientInfo)
            {
                // Joins name and version, e.g. "studio" and 4.8 give "studio 4.8", so the
                // assertion shows that both reached the service.
                ClientName = clientInfo.ClientName + " " + clientInfo.KernelVersion;
                return new RegisterSessionInformation(new Session { UID = SessionId, LoginID = LoginId });
            }

            public AuthenticationResult Authenticate_V223()
            {
                // The credentials arrive as HTTP request headers, not as operation parameters. The
                // check passes only for the exact three header values the first CreateToken call
                // sends.
                var headers = ((HttpRequestMessageProperty)OperationContext.Current.IncomingMessageProperties[HttpRequestMessageProperty.Name]).Headers;
                bool ok = headers["loginName"] == "anna" && headers["password"] == "secret" && headers["deviceName"] == "tablet-7";
                return ok ? new AuthenticationResult { Token = SessionId.ToString() } : new AuthenticationResult { ErrorCode = 1 };
            }

            /// <summary>
            /// An unknown token yields null, which the invoker is expected to hand back unchanged.
            /// </summary>
            public SessionInformation TokenValidity(string token) => token != SessionId.ToString() ? null : new SessionInformation
            {
                Session = new CyvivexSession(new Session { UID = SessionId, LoginID = LoginId }),
                Application = "MRO", TokenValidity = (int)CYVIVEX.Kernel.TokenValidity.ok, GeoData = new GeoData { Lat = 48.2, Lon = 16.4 }
            };
        }

        class Client : IClientInformation
        {
            public Version GetKernelVersion() => new Version(4, 8);
            public Version GetCustomizingVersion() => null;
            public string ClientName => "studio";
        }

        /// <summary>
        /// Takes a free port the same way LocalListener does: bind port 0, read the port, release
        /// it.
        /// </summary>
        static string FreeUrl()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port + "/USAM.svc";
        }

        [Fact]
        public void Invoker_RegistersAuthenticatesAndChecksTokens_AgainstTheSessionService()
        {
            string url = FreeUrl();
            var service = new UsamService();
            var host = new ServiceHost(service);
            // SecurityMode.None keeps the binding on plain HTTP without message security, matching
            // the http address.
            host.AddServiceEndpoint(typeof(IUsamService), new WSHttpBinding(SecurityMode.None), url);
            host.Open();
            try
            {
                var invoker = new USAMInvoker(url);
                IUBIKSession session = invoker.RegisterSession("tablet-7", "anna", null, null, new Client());
                Assert.Equal(new object[] { UsamService.SessionId, UsamService.LoginId }, new object[] { session.UID, session.LoginID });
                Assert.Equal("studio 4.8", service.ClientName);

                // On success CreateToken returns the service's Token. With a wrong password the
                // service sends only an error code, and the invoker returns null.
                Assert.Equal(UsamService.SessionId.ToString(), invoker.CreateToken("tablet-7", "anna", "secret", "MRO", "PLANT", null, "480"));
                Assert.Null(invoker.CreateToken("tablet-7", "anna", "wrong", "MRO", "PLANT", null, "480"));

                SessionInformation info = invoker.TokenValidity(UsamService.SessionId.ToString());
                Assert.Equal(new object[] { UsamService.SessionId, "MRO", 48.2 }, new object[] { info.Session.UID, info.Application, info.GeoData.Lat });
                Assert.Null(invoker.TokenValidity("unknown"));
                // Only an admin session may end sessions; the service is not asked otherwise.
                Assert.False(invoker.TerminateCyvivexSession("t", new Session { UID = UsamService.SessionId }));
            }
            finally
            {
                host.Close();
            }
            // With the service gone every call answers empty instead of throwing.
            var dead = new USAMInvoker(url);
            Assert.Null(dead.TokenValidity("t"));
            Assert.False(dead.DeRegisterSession(Guid.NewGuid()));
        }
    }
}
