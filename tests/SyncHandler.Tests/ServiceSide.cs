/*
 * Hosts an in-process WCF service on a free loopback port with two SOAP contracts, a login
 * contract and a content contract. The sync tests run against it. A login checks a "password" HTTP
 * header and issues numbered tokens. Every content operation except GetVersion passes the token
 * through Admitted before logging and answering from the public collections the tests fill in.
 * ConcurrencyMode.Multiple lets calls arrive together, so the token set and Calls are only touched
 * under their locks. Dispose closes the host.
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

namespace CYVIVEX.Tests.SyncHandler
{
    /// <summary>
    /// The contract Name and Namespace, not the interface name, give the contract the endpoint
    /// exposes. Each Action and ReplyAction must equal the SOAP action the client sends and
    /// expects.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/", Name = "IUSAM")]
    public interface IUsamSide
    {
        /// <summary>
        /// The operation takes no parameters, because the credentials come in HTTP request headers.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/IUSAM_V223/Authenticate_V223", ReplyAction = "http://tempuri.org/IUSAM_V223/Authenticate_V223Response")]
        AuthenticationResult Authenticate_V223();
    }

    [ServiceContract(Namespace = "http://tempuri.org/", Name = "IUBIKContent")]
    public interface IContentSide
    {
        [OperationContract(Action = "http://tempuri.org/IUBIKContent/GetVersion", ReplyAction = "http://tempuri.org/IUBIKContent/GetVersionResponse")]
        int GetVersion();

        [OperationContract(Action = "http://tempuri.org/IUBIKContent_V212/GetMetaDefinitionsV212", ReplyAction = "http://tempuri.org/IUBIKContent_V212/GetMetaDefinitionsV212Response")]
        BCMetaDefinitions GetMetaDefinitionsV212(string appName, string contextName, string authentication, string version);

        [OperationContract(Action = "http://tempuri.org/IUBIKContent_V212/GetHierarchyDeltasV212", ReplyAction = "http://tempuri.org/IUBIKContent_V212/GetHierarchyDeltasV212Response")]
        BCHierarchyDeltaShipments GetHierarchyDeltasV212(string appName, string contextName, HierarchyDeltaArguments args, string authentication, string version);

        [OperationContract(Action = "http://tempuri.org/IUBIKContent_V212/CreateSingleContentV212", ReplyAction = "http://tempuri.org/IUBIKContent_V212/CreateSingleContentV212Response")]
        BCDataShipment CreateSingleContentV212(string appName, string contextName, string ownerID, string authentication, CyvivexContent dataShipment, string version);

        [OperationContract(Action = "http://tempuri.org/IUBIKContent_V212/UpdateContentListV212", ReplyAction = "http://tempuri.org/IUBIKContent_V212/UpdateContentListV212Response")]
        BCDataShipments UpdateContentListV212(string appName, string contextName, string authentication, CyvivexContent[] dataShipments, string version);

        /// <summary>
        /// The body carries only the raw bytes; the token, the document ID and the file type come
        /// from HTTP headers.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/IUBIKContent_V211/UploadFile", ReplyAction = "http://tempuri.org/IUBIKContent_V211/UploadFileResponse")]
        BCDataShipment UploadFile(byte[] stream);
    }

    /// <summary>
    /// The web service's side for the tests: USAM's header login and the content operations the sync manager calls, on
    /// 127.0.0.1 at the SOAP11 (basicHttp) endpoints. Like the service it answers an unknown token with HTTP 401; while Down,
    /// every content call fails. Calls lists what reached it, in order.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class ServiceSide : IUsamSide, IContentSide, IDisposable
    {
        public const string Password = "secret";
        /// <summary>
        /// Both paths are relative to the host's base address, and the constructor appends
        /// "/SOAP11" to each.
        /// </summary>
        public const string UsamService = "Service/USAM.svc", ContentService = "ContentService/CYVIVEXContent.svc";

        readonly ServiceHost host;
        /// <summary>
        /// The set of live tokens. It is read and changed only under its own lock, which also
        /// guards issued and Logins.
        /// </summary>
        readonly HashSet<string> tokens = new HashSet<string>();
        int issued;

        public int Port { get; }
        public bool Down { get; set; }
        /// <summary>
        /// Headers of every login attempt, including refused ones.
        /// </summary>
        public List<WebHeaderCollection> Logins { get; } = new List<WebHeaderCollection>();
        public List<string> Calls { get; } = new List<string>();
        public MetaDefinition[] Definitions { get; set; }
        /// <summary>
        /// Content served by UID. Every child UID listed in Children must have an entry here, or
        /// the hierarchy call throws when it looks up the child.
        /// </summary>
        public Dictionary<Guid, CyvivexContent> Contents { get; } = new Dictionary<Guid, CyvivexContent>();
        public List<Guid> Roots { get; } = new List<Guid>();
        public Dictionary<Guid, List<Guid>> Children { get; } = new Dictionary<Guid, List<Guid>>();
        public Dictionary<Guid, byte[]> Files { get; } = new Dictionary<Guid, byte[]>();

        /// <summary>
        /// Binding a listener to port 0 lets the system pick a free port. The listener is stopped
        /// to release the port, which the host then opens on.
        /// </summary>
        public ServiceSide()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // Passing an instance to ServiceHost requires InstanceContextMode.Single, so every
            // call is served by this one object and its collections.
            host = new ServiceHost(this, new Uri($"http://127.0.0.1:{Port}/"));
            host.AddServiceEndpoint(typeof(IUsamSide), new BasicHttpBinding(), UsamService + "/SOAP11");
            host.AddServiceEndpoint(typeof(IContentSide), new BasicHttpBinding(), ContentService + "/SOAP11");
            host.Open();
        }

        /// <summary>
        /// Removes a token, so the next call that uses it is answered as an unknown token.
        /// </summary>
        public void Expire(string token)
        {
            lock (tokens) tokens.Remove(token);
        }

        /// <summary>
        /// Matches by prefix, for example "level:" plus a UID or "roots". The array is copied under
        /// the lock, so the caller can use it while calls keep arriving.
        /// </summary>
        public string[] CallsOf(string kind)
        {
            lock (Calls) return Calls.Where(c => c.StartsWith(kind)).ToArray();
        }

        void Log(string call)
        {
            lock (Calls) Calls.Add(call);
        }

        /// <summary>
        /// Reads the HTTP request headers of the current call. OperationContext.Current is set only
        /// inside a service operation.
        /// </summary>
        static WebHeaderCollection Headers() =>
            ((HttpRequestMessageProperty)OperationContext.Current.IncomingMessageProperties[HttpRequestMessageProperty.Name]).Headers;

        public AuthenticationResult Authenticate_V223()
        {
            var headers = Headers();
            lock (tokens)
            {
                Logins.Add(headers);
                // A wrong password gets error code 3 and no token, but the attempt is still
                // recorded above.
                if (headers["password"] != Password)
                {
                    return new AuthenticationResult { ErrorCode = 3 };
                }
                // The counter is incremented before it is joined to the text, so the first token
                // is "T1", then "T2", and so on.
                var token = "T" + ++issued;
                tokens.Add(token);
                return new AuthenticationResult { ErrorCode = (int)AuthenticationErrorCode.NoError, Token = token };
            }
        }

        /// <summary>
        /// Down is checked first, so even a valid token gets a fault then. For an unknown token it
        /// sets HTTP 401 on the reply and returns false, and the callers return null without
        /// logging.
        /// </summary>
        bool Admitted(string token)
        {
            if (Down)
            {
                throw new FaultException("The content database is not reachable.");
            }
            lock (tokens)
            {
                if (tokens.Contains(token)) return true;
            }
            OperationContext.Current.OutgoingMessageProperties[HttpResponseMessageProperty.Name] =
                new HttpResponseMessageProperty { StatusCode = HttpStatusCode.Unauthorized };
            return false;
        }

        /// <summary>
        /// Not token-checked, and logged even while Down, before the fault is thrown.
        /// </summary>
        public int GetVersion()
        {
            Log("version");
            if (Down) throw new FaultException("The content database is not reachable.");
            return 262;
        }

        public BCMetaDefinitions GetMetaDefinitionsV212(string appName, string contextName, string authentication, string version)
        {
            if (!Admitted(authentication)) return null;
            Log("meta");
            return new BCMetaDefinitions { OK = true, Data = Definitions };
        }

        public BCHierarchyDeltaShipments GetHierarchyDeltasV212(string appName, string contextName, HierarchyDeltaArguments args, string authentication, string version)
        {
            if (!Admitted(authentication)) return null;
            var relations = new List<TreeItemRelationBase>();
            // The type of the starting point chooses the answer: the root gives one root relation
            // per entry in Roots, infrastructure gives none, and any other starting point is cast
            // to HierarchyStartingPoint, whose UID names the parent.
            var start = args.StartingPoint;
            if (start is HierarchyRoot)
            {
                Log("roots");
                relations.AddRange(Roots.Select(r => new RootTreeItemRelation(r)));
            }
            else if (start is HierarchyInfrastructure)
            {
                Log("infrastructure");
            }
            else
            {
                var parent = ((HierarchyStartingPoint)start).UID.Value;
                Log("level:" + parent);
                List<Guid> children;
                // A parent with no entry in Children gets an empty level.
                if (Children.TryGetValue(parent, out children))
                    relations.AddRange(children.Select(c => new TreeItemRelation(parent, c)));
            }
            // Content is returned only for parent-child relations, so a root request returns
            // relations and no content.
            return new BCHierarchyDeltaShipments
            {
                OK = true,
                ChangedContent = relations.OfType<TreeItemRelation>().Select(r => Contents[r.Child.Value]).ToArray(),
                ChangedRelations = relations.ToArray()
            };
        }

        public BCDataShipment CreateSingleContentV212(string appName, string contextName, string ownerID, string authentication, CyvivexContent dataShipment, string version)
        {
            if (!Admitted(authentication)) return null;
            Log("create:" + dataShipment.UID + " under " + ownerID);
            // The version goes up on the received shipment, which is also what is returned;
            // Contents is not updated. A shipment sent with version 4 comes back as 5.
            dataShipment.Version++;
            return new BCDataShipment { OK = true, Data = dataShipment };
        }

        public BCDataShipments UpdateContentListV212(string appName, string contextName, string authentication, CyvivexContent[] dataShipments, string version)
        {
            if (!Admitted(authentication)) return null;
            // The UIDs are sorted in the log entry, so it does not depend on the order the client
            // sent them in.
            Log("update:" + string.Join(",", dataShipments.Select(d => d.UID).OrderBy(u => u)));
            foreach (var d in dataShipments) d.Version++;
            return new BCDataShipments { OK = true, Data = dataShipments };
        }

        public BCDataShipment UploadFile(byte[] stream)
        {
            var headers = Headers();
            if (!Admitted(headers["authentication"])) return null;
            // The documentId header must parse as a Guid, and Contents must hold that ID for the
            // reply.
            var id = new Guid(headers["documentId"]);
            Log("upload:" + id + " " + headers["fileType"]);
            Files[id] = stream;
            return new BCDataShipment { OK = true, Data = Contents[id] };
        }

        public void Dispose()
        {
            host.Close();
        }
    }
}
