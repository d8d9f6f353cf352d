/*
 * Hosts a WCF service on a free loopback port that answers the USAM login and the three content
 * operations the WinX handlers call, so the sync tests run over real SOAP and HTTP. A login is
 * checked against the password header and gets a token T1, T2 and so on. Every content call except
 * GetVersion goes through Admitted, which throws while Down and answers 401 for unknown or expired
 * tokens. Tests fill Contents, Roots and Children before the calls and read Logins, Calls and
 * Received afterwards. The single instance serves requests concurrently, so the shared lists and
 * the token set are guarded by locks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V211;
using AuthenticationErrorCode = CYVIVEX.Service.DTO.V223.AuthenticationErrorCode;
using AuthenticationResult = CYVIVEX.Service.DTO.V223.AuthenticationResult;

namespace CYVIVEX.Tests.WinXSync
{
    /// <summary>
    /// The Action strings carry versioned contract names such as IUSAM_V223, so one plain interface
    /// answers the messages the versioned clients send.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/", Name = "IUSAM")]
    public interface IUsamSide
    {
        [OperationContract(Action = "http://tempuri.org/IUSAM_V223/Authenticate_V223", ReplyAction = "http://tempuri.org/IUSAM_V223/Authenticate_V223Response")]
        AuthenticationResult Authenticate_V223();
    }

    [ServiceContract(Namespace = "http://tempuri.org/", Name = "IUBIKContent")]
    public interface IContentSide
    {
        [OperationContract(Action = "http://tempuri.org/IUBIKContent_V212/GetHierarchyDeltasV212", ReplyAction = "http://tempuri.org/IUBIKContent_V212/GetHierarchyDeltasV212Response")]
        BCHierarchyDeltaShipments GetHierarchyDeltasV212(string appName, string contextName, HierarchyDeltaArguments args, string authentication, string version);

        [OperationContract(Action = "http://tempuri.org/IUBIKContent_V212/UpdateContentListV212", ReplyAction = "http://tempuri.org/IUBIKContent_V212/UpdateContentListV212Response")]
        BCDataShipments UpdateContentListV212(string appName, string contextName, string authentication, CyvivexContent[] dataShipments, string version);

        [OperationContract(Action = "http://tempuri.org/IUBIKContent/GetVersion", ReplyAction = "http://tempuri.org/IUBIKContent/GetVersionResponse")]
        int GetVersion();
    }

    /// <summary>
    /// The web service's side: USAM's header login and the content operations the WinX handlers call, on 127.0.0.1 at
    /// the SOAP endpoints (text encoding over http) of Service/USAM.svc and ContentService/CYVIVEXContent.svc. Like the
    /// service it answers an unknown token with HTTP 401; while Down, every content call fails.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class ServiceSide : IUsamSide, IContentSide, IDisposable
    {
        public const string Password = "secret";
        /// <summary>
        /// These are relative to the base address. Each endpoint adds "/SOAP", e.g.
        /// Service/USAM.svc/SOAP.
        /// </summary>
        public const string UsamService = "Service/USAM.svc", ContentService = "ContentService/CYVIVEXContent.svc";

        readonly ServiceHost host;
        /// <summary>
        /// Holds the tokens that are still valid. Expire removes one so the next content call with
        /// it gets 401.
        /// </summary>
        readonly HashSet<string> tokens = new HashSet<string>();
        /// <summary>
        /// Counts successful logins and numbers the tokens, so the first token is T1.
        /// </summary>
        int issued;

        public int Port { get; }
        public bool Down { get; set; }
        /// <summary>
        /// Holds the header set of every login attempt in arrival order, failed ones included,
        /// because they are added before the password check.
        /// </summary>
        public List<WebHeaderCollection> Logins { get; } = new List<WebHeaderCollection>();
        /// <summary>
        /// Entries look like "roots", "level:&lt;uid&gt;/&lt;depth&gt;" or "update:&lt;token&gt;".
        /// CallsOf filters them by this prefix.
        /// </summary>
        public List<string> Calls { get; } = new List<string>();
        public Dictionary<Guid, CyvivexContent> Contents { get; } = new Dictionary<Guid, CyvivexContent>();
        public List<Guid> Roots { get; } = new List<Guid>();
        public Dictionary<Guid, List<Guid>> Children { get; } = new Dictionary<Guid, List<Guid>>();
        public List<CyvivexContent> Received { get; } = new List<CyvivexContent>();

        public ServiceSide()
        {
            // Port 0 lets the OS pick a free port. The listener is stopped again so the
            // ServiceHost can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The host is given this instance, which InstanceContextMode.Single needs, so tests
            // and requests share the same state.
            host = new ServiceHost(this, new Uri($"http://127.0.0.1:{Port}/"));
            host.AddServiceEndpoint(typeof(IUsamSide), Soap(), UsamService + "/SOAP");
            host.AddServiceEndpoint(typeof(IContentSide), Soap(), ContentService + "/SOAP");
            host.Open();
        }

        static Binding Soap() => new CustomBinding(new TextMessageEncodingBindingElement(), new HttpTransportBindingElement());

        public void Expire(string token)
        {
            lock (tokens) tokens.Remove(token);
        }

        public string[] CallsOf(string kind)
        {
            lock (Calls) return Calls.Where(c => c.StartsWith(kind)).ToArray();
        }

        void Log(string call)
        {
            lock (Calls) Calls.Add(call);
        }

        public AuthenticationResult Authenticate_V223()
        {
            // The login data arrives as HTTP request headers, not in the SOAP body.
            var headers = ((HttpRequestMessageProperty)OperationContext.Current.IncomingMessageProperties[HttpRequestMessageProperty.Name]).Headers;
            lock (tokens)
            {
                Logins.Add(headers);
                if (headers["password"] != Password)
                {
                    // A wrong password gets a result with no token, and no token is issued.
                    return new AuthenticationResult { ErrorCode = 3 };
                }
                // The prefix increment makes the first token "T1".
                var token = "T" + ++issued;
                tokens.Add(token);
                return new AuthenticationResult { ErrorCode = (int)AuthenticationErrorCode.NoError, Token = token };
            }
        }

        bool Admitted(string token)
        {
            // Down is checked before the token, so while Down even a valid token gets a fault, not
            // a 401.
            if (Down)
            {
                throw new FaultException("The content database is not reachable.");
            }
            lock (tokens)
            {
                if (tokens.Contains(token)) return true;
            }
            // Sets the HTTP status of the reply to 401 while the operation itself returns null.
            OperationContext.Current.OutgoingMessageProperties[HttpResponseMessageProperty.Name] =
                new HttpResponseMessageProperty { StatusCode = HttpStatusCode.Unauthorized };
            return false;
        }

        public BCHierarchyDeltaShipments GetHierarchyDeltasV212(string appName, string contextName, HierarchyDeltaArguments args, string authentication, string version)
        {
            if (!Admitted(authentication)) return null;
            var contents = new List<Guid>();
            var relations = new List<TreeItemRelationBase>();
            // A HierarchyRoot request returns every root with a root relation. Any other request
            // is a HierarchyStartingPoint with a UID.
            if (args.StartingPoint is HierarchyRoot)
            {
                Log("roots");
                contents.AddRange(Roots);
                relations.AddRange(Roots.Select(r => new RootTreeItemRelation(r)));
            }
            else
            {
                var start = ((HierarchyStartingPoint)args.StartingPoint).UID.Value;
                Log("level:" + start + "/" + args.ChildrenDepth);
                // Depth 0 returns the start content itself with no relations. Any other depth
                // returns only the direct children. A start with no Children entry returns
                // nothing.
                if (args.ChildrenDepth == 0)
                {
                    contents.Add(start);
                }
                else if (Children.ContainsKey(start))
                {
                    contents.AddRange(Children[start]);
                    relations.AddRange(Children[start].Select(c => new TreeItemRelation(start, c)));
                }
            }
            return new BCHierarchyDeltaShipments
            {
                OK = true,
                ChangedContent = contents.Select(c => Contents[c]).ToArray(),
                ChangedRelations = relations.ToArray()
            };
        }

        public BCDataShipments UpdateContentListV212(string appName, string contextName, string authentication, CyvivexContent[] dataShipments, string version)
        {
            if (!Admitted(authentication)) return null;
            Log("update:" + authentication);
            lock (Received) Received.AddRange(dataShipments);
            // The sent values (only the changed ones) replace the stored ones; the whole stored content comes back.
            var stored = dataShipments.Select(d => Contents[d.UID]).ToArray();
            foreach (var d in dataShipments)
            {
                var content = Contents[d.UID];
                // Keeps the stored values whose MetaPropertyID is not among the sent ones, then
                // appends the sent ones. Stored {A, B} with B' sent gives {A, B'}.
                content.PropertyValues = content.PropertyValues.Where(v => d.PropertyValues.All(n => n.MetaPropertyID != v.MetaPropertyID)).Concat(d.PropertyValues).ToArray();
                // Version goes up once per entry in the shipment, so a UID sent twice goes up by
                // two.
                content.Version++;
            }
            return new BCDataShipments { OK = true, Data = stored };
        }

        public int GetVersion()
        {
            // Needs no token and fails only while Down.
            if (Down) throw new FaultException("The content database is not reachable.");
            return 480;
        }

        public void Dispose()
        {
            // Closing the host stops listening on the port.
            host.Close();
        }
    }
}
