/*
 * Stands in for the web service inside the test process: a WCF host with a single instance that
 * allows concurrent calls, answering the login and content operations the web client uses.
 * Authenticate_V223 issues tokens T1, T2 and so on. Every content operation except GetVersion
 * checks its token through Admitted and, if refused, answers null with HTTP 401. Shared state is
 * locked because calls run concurrently: Calls under itself, tokens under itself, and Contents,
 * Updates, Uploads and children under Contents. The constructor builds the meta definitions and
 * the objects, then opens SOAP endpoints at the port and paths taken from the appSettings. Tests
 * read Calls entries such as "create:{uid} under {owner}", "update:{uid} {name}", "update:{uid}
 * deleted", "download:{uid}", "meta" and "version".
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.MRO.Classification;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V211;
using AuthenticationErrorCode = CYVIVEX.Service.DTO.V223.AuthenticationErrorCode;
using AuthenticationResult = CYVIVEX.Service.DTO.V223.AuthenticationResult;

namespace CYVIVEX.Tests.WebClient
{
    /// <summary>
    /// WCF dispatches on these Action strings, so the contract name, namespace and actions have to
    /// be exactly what the client sends.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/", Name = "IUSAM")]
    public interface IUsamSide
    {
        [OperationContract(Action = "http://tempuri.org/IUSAM_V223/Authenticate_V223", ReplyAction = "http://tempuri.org/IUSAM_V223/Authenticate_V223Response")]
        AuthenticationResult Authenticate_V223();
    }

    /// <summary>
    /// One interface answers actions of several contract versions, each under the version-named
    /// action its client uses.
    /// </summary>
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

        [OperationContract(Action = "http://tempuri.org/IUBIKContent_V212/DownloadDocumentV212", ReplyAction = "http://tempuri.org/IUBIKContent_V212/DownloadDocumentV212Response")]
        byte[] DownloadDocumentV212(string appName, string contextName, string documentId, string authentication, string version);

        /// <summary>
        /// The message carries only the file's bytes; UploadFile reads the token and the document
        /// ID from HTTP headers.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/IUBIKContent_V211/UploadFile", ReplyAction = "http://tempuri.org/IUBIKContent_V211/UploadFileResponse")]
        BCDataShipment UploadFile(byte[] stream);
    }

    /// <summary>
    /// The web service's side: USAM's header login and the content operations the web client's session calls, at the
    /// SOAP endpoints (the bindings the web client picks from its settings) on 127.0.0.1 at the port and paths of the
    /// test's App.config (the USAM path as the web client derives it). Holds a pump (with a seal, a gasket, a tag carrying ID
    /// marker 42, a valve carrying AR marker 42, an open task, a painting that reports its progress in % and a binder that
    /// counts its documents, holding the manual) and a manual (a file document, so also a document, as the service gives a
    /// class the classifications they derive from) as root objects; Calls lists what reached it, Updates the last shipment
    /// of each object, Uploads the files.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class ServiceSide : IUsamSide, IContentSide, IDisposable
    {
        public const string Password = "secret";
        /// <summary>
        /// Static and made anew at each run, so every ServiceSide and every test in the process
        /// shares the same IDs.
        /// </summary>
        public static readonly Guid PumpClass = Guid.NewGuid(), ManualClass = Guid.NewGuid(), NameId = Guid.NewGuid(), FileTypeId = Guid.NewGuid(),
            PumpId = Guid.NewGuid(), ManualId = Guid.NewGuid(), SealId = Guid.NewGuid(), GasketId = Guid.NewGuid(),
            ValveClass = Guid.NewGuid(), MarkerId = Guid.NewGuid(), ValveId = Guid.NewGuid(),
            TagClass = Guid.NewGuid(), IdMarkerId = Guid.NewGuid(), TagId = Guid.NewGuid(),
            TaskClass = Guid.NewGuid(), AnswerId = Guid.NewGuid(), TaskId = Guid.NewGuid(),
            PaintingClass = Guid.NewGuid(), ProgressId = Guid.NewGuid(), PaintingId = Guid.NewGuid(),
            BinderClass = Guid.NewGuid(), DocCountId = Guid.NewGuid(), BinderId = Guid.NewGuid();
        /// <summary>017's ProgressReportingClassification and ChildInformationProviderClassification (internal there).</summary>
        static readonly Guid ProgressReporting = new Guid("C8A53169-BAD2-436A-AC5D-563DCF15DA61"), ChildInformation = new Guid("AABAF5E1-28D8-4CCC-86FC-C3CC1FA633E2");
        /// <summary>
        /// The only file the service side can send; downloads of any other document answer null.
        /// </summary>
        public static readonly byte[] ManualFile = { 37, 80, 68, 70 };

        readonly ServiceHost host;
        /// <summary>
        /// Every token ever issued; none is removed, so a token stays valid for the service side's
        /// lifetime.
        /// </summary>
        readonly HashSet<string> tokens = new HashSet<string>();
        /// <summary>
        /// Counts issued tokens; the first login gets T1.
        /// </summary>
        int issued;

        public List<string> Calls { get; } = new List<string>();
        /// <summary>
        /// The current objects by UID; creations are added here, while updates go only to Updates.
        /// </summary>
        public Dictionary<Guid, CyvivexContent> Contents { get; } = new Dictionary<Guid, CyvivexContent>();
        public Dictionary<Guid, byte[]> Uploads { get; } = new Dictionary<Guid, byte[]>();
        public Dictionary<Guid, CyvivexContent> Updates { get; } = new Dictionary<Guid, CyvivexContent>();
        readonly Service.MetaDefinition[] definitions;
        /// <summary>
        /// Parent UID to its children's UIDs, as hierarchy requests for a parent answer them.
        /// </summary>
        readonly Dictionary<Guid, List<Guid>> children = new Dictionary<Guid, List<Guid>>();

        public ServiceSide()
        {
            // Order matters: the pump's definition comes first, and that index is relied on when
            // deletion is allowed. Pumps may hold pumps and manuals, and binders hold manuals.
            definitions = new Service.MetaDefinition[]
            {
                Definition(PumpClass, "Pump", new Guid[0], new[] { PumpClass, ManualClass }, Text(NameId, "Name")),
                Definition(ManualClass, "Manual", new[] { FileDocumentClassification.GUID, DocumentClassification.GUID }, new Guid[0], Text(NameId, "Name"), Text(FileTypeId, FileDocumentClassification.FILETYPE_PROPERTY_NAME)),
                Definition(ValveClass, "Valve", new[] { ARMarkerClassification.ARMARKER_UID }, new Guid[0], Text(NameId, "Name"),
                    new Service.DTO.V262.MetaProperty { ID = MarkerId, Name = ARMarkerClassification.ARMARKER_ID_PROPERTY, PropertyType = (int)PropertyTypes.Integer }),
                Definition(TagClass, "Tag", new[] { ObjectWithOpticalCodeClassification.GUID }, new Guid[0], Text(NameId, "Name"),
                    new Service.DTO.V262.MetaProperty { ID = IdMarkerId, Name = ObjectWithOpticalCodeClassification.MARKERID_PROPERTY_NAME, PropertyType = (int)PropertyTypes.Integer }),
                Definition(TaskClass, "Check", new[] { TaskClassification.GUID_V2MRO }, new Guid[0], Text(NameId, "Name"), Text(AnswerId, TaskClassification.VALUE_PROPERTY_NAME)),
                Definition(PaintingClass, "Painting", new[] { ProgressReporting }, new Guid[0], Text(NameId, "Name"),
                    new Service.DTO.V262.MetaProperty { ID = ProgressId, Name = TaskClassification.VALUE_PROPERTY_NAME, PropertyType = (int)PropertyTypes.Double, Unit = "%" }),
                Definition(BinderClass, "Binder", new[] { ChildInformation }, new[] { ManualClass }, Text(NameId, "Name"),
                    new Service.DTO.V262.MetaProperty { ID = DocCountId, Name = "DOCCOUNT", PropertyType = (int)PropertyTypes.Integer })
            };
            // Pumps may be deleted.
            ((Service.DTO.V250.MetaDefinition)definitions[0]).DeleteInfo = (int)Kernel.ACMDeleteConfiguration.Deleteable;
            // The seal and the gasket are of the pump's class too, which is why the gasket may be
            // deleted.
            Add(PumpId, PumpClass, "P-1");
            Add(ManualId, ManualClass, "Manual", "*.pdf");
            Add(SealId, PumpClass, "Seal");
            Add(GasketId, PumpClass, "Gasket");
            Add(ValveId, ValveClass, "V-42");
            // PropertyValues is an array, so each extra value builds a new array with it appended.
            Contents[ValveId].PropertyValues = Contents[ValveId].PropertyValues.Append(new TypePropertyValue<int?> { MetaPropertyID = MarkerId, Value = 42 }).ToArray();
            Add(TagId, TagClass, "T-42");
            Contents[TagId].PropertyValues = Contents[TagId].PropertyValues.Append(new TypePropertyValue<int?> { MetaPropertyID = IdMarkerId, Value = 42 }).ToArray();
            Add(TaskId, TaskClass, "Check seal");
            Contents[TaskId].PropertyValues = Contents[TaskId].PropertyValues.Append(new TypePropertyValue<string> { MetaPropertyID = AnswerId }).ToArray();
            Add(PaintingId, PaintingClass, "Paint casing");
            Contents[PaintingId].PropertyValues = Contents[PaintingId].PropertyValues.Append(new TypePropertyValue<double?> { MetaPropertyID = ProgressId }).ToArray();
            Add(BinderId, BinderClass, "Binder");
            Contents[BinderId].PropertyValues = Contents[BinderId].PropertyValues.Append(new TypePropertyValue<int?> { MetaPropertyID = DocCountId, Value = 1 }).ToArray();
            // The manual is both a root and the binder's child; only the pump and the binder have
            // child lists.
            children[PumpId] = new List<Guid> { SealId, GasketId, ValveId, TagId, TaskId, PaintingId, BinderId };
            children[BinderId] = new List<Guid> { ManualId };

            var settings = ConfigurationManager.AppSettings;
            string content = settings["service:ContentServicePath"];
            // The whole content path is upper-cased and its content-service segment is swapped for
            // the login service's, so the login endpoint's path differs from the content path in
            // case.
            string usam = content.ToUpperInvariant().Replace("/CONTENT/UBIKCONTENT.SVC", "/USAM/USAM.SVC");
            // The base address is on loopback at the configured port; each endpoint adds "/SOAP"
            // to its path.
            host = new ServiceHost(this, new Uri($"http://127.0.0.1:{settings["service:ContentPort"]}/"));
            host.AddServiceEndpoint(typeof(IUsamSide), Soap(), usam + "/SOAP");
            host.AddServiceEndpoint(typeof(IContentSide), Soap(), content + "/SOAP");
            host.Open();
        }

        /// <summary>
        /// Text-encoded SOAP over HTTP; int.MaxValue lifts WCF's default 64 KB limit on incoming
        /// messages, so large uploads fit.
        /// </summary>
        static Binding Soap() => new CustomBinding(new TextMessageEncodingBindingElement(), new HttpTransportBindingElement { MaxReceivedMessageSize = int.MaxValue });

        /// <summary>
        /// Built as the V250 type so DeleteInfo can be set on it later, with V240 as its service
        /// version.
        /// </summary>
        static Service.MetaDefinition Definition(Guid id, string name, Guid[] classifications, Guid[] childClasses, params Service.MetaProperty[] properties) =>
            new Service.DTO.V250.MetaDefinition(ServiceVersions.V240) { ID = id, DisplayString = name, Classifications = classifications, ChildDefinitions = childClasses, MetaProperties = properties };

        /// <summary>
        /// A string property whose description is its own name.
        /// </summary>
        static Service.MetaProperty Text(Guid id, string name) => new Service.DTO.V262.MetaProperty { ID = id, Name = name, Description = name, PropertyType = (int)PropertyTypes.String };

        /// <summary>
        /// Each object starts at version 1 with its name as property and display string; only a
        /// given file type adds the FILETYPE value.
        /// </summary>
        void Add(Guid id, Guid metaClass, string name, string fileType = null)
        {
            var values = new List<PropertyValue> { new TypePropertyValue<string> { MetaPropertyID = NameId, Value = name } };
            if (fileType != null)
                values.Add(new TypePropertyValue<string> { MetaPropertyID = FileTypeId, Value = fileType });
            Contents[id] = new CyvivexContent { UID = id, MetaClassID = metaClass, Version = 1, DisplayStrings = new[] { name }, PropertyValues = values.ToArray() };
        }

        /// <summary>
        /// Matches by prefix and copies under the lock, so callers can go through the result while
        /// new calls arrive; "update:" returns every update, deletions included.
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
        /// The password comes from an HTTP header, not the message body; a wrong one gets error
        /// code 3 and no token. Locking tokens keeps concurrent logins from getting the same
        /// number.
        /// </summary>
        public AuthenticationResult Authenticate_V223()
        {
            var headers = ((HttpRequestMessageProperty)OperationContext.Current.IncomingMessageProperties[HttpRequestMessageProperty.Name]).Headers;
            lock (tokens)
            {
                if (headers["password"] != Password)
                    return new AuthenticationResult { ErrorCode = 3 };
                var token = "T" + ++issued;
                tokens.Add(token);
                return new AuthenticationResult { ErrorCode = (int)AuthenticationErrorCode.NoError, Token = token };
            }
        }

        /// <summary>
        /// An unknown token, null included, sets the response status to 401 and returns false;
        /// callers then answer null.
        /// </summary>
        bool Admitted(string token)
        {
            lock (tokens)
                if (tokens.Contains(token)) return true;
            OperationContext.Current.OutgoingMessageProperties[HttpResponseMessageProperty.Name] =
                new HttpResponseMessageProperty { StatusCode = HttpStatusCode.Unauthorized };
            return false;
        }

        /// <summary>
        /// Needs no token, so it answers even without a login; every call is logged as "version".
        /// </summary>
        public int GetVersion()
        {
            Log("version");
            return 262;
        }

        public BCMetaDefinitions GetMetaDefinitionsV212(string appName, string contextName, string authentication, string version)
        {
            // Logged before the token check, so refused requests count too, unlike the other
            // operations.
            Log("meta");
            return Admitted(authentication) ? new BCMetaDefinitions { OK = true, Data = definitions } : null;
        }

        /// <summary>
        /// No delta is kept: every request answers the full current level. The hierarchy root gives
        /// root relations to the pump and the manual, a starting point with a UID gives that
        /// parent's known children, and anything else, or a parent with no list, gives nothing.
        /// </summary>
        public BCHierarchyDeltaShipments GetHierarchyDeltasV212(string appName, string contextName, HierarchyDeltaArguments args, string authentication, string version)
        {
            if (!Admitted(authentication)) return null;
            var relations = new List<TreeItemRelationBase>();
            var start = args.StartingPoint;
            if (start is HierarchyRoot)
                relations.AddRange(new[] { PumpId, ManualId }.Select(r => new RootTreeItemRelation(r)));
            else if (start is HierarchyStartingPoint point && !(start is HierarchyInfrastructure))
            {
                List<Guid> known;
                lock (Contents)
                    if (children.TryGetValue(point.UID.Value, out known))
                        relations.AddRange(known.Select(c => new TreeItemRelation(point.UID.Value, c)));
            }
            // The content sent back is looked up in Contents for each child relation, so it holds
            // creations but not updates.
            lock (Contents)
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
            // Logged under the UID the client chose, before the object is stamped and stored.
            Log("create:" + dataShipment.UID + " under " + ownerID);
            Stamp(dataShipment);
            lock (Contents)
            {
                Contents[dataShipment.UID] = dataShipment;
                // The new object joins its owner's child list, so the next hierarchy request for
                // the owner lists it.
                children[new Guid(ownerID)].Add(dataShipment.UID);
            }
            // Answers with the stamped object: its version raised and its display string set to
            // its name.
            return new BCDataShipment { OK = true, Data = dataShipment };
        }

        public BCDataShipments UpdateContentListV212(string appName, string contextName, string authentication, CyvivexContent[] dataShipments, string version)
        {
            if (!Admitted(authentication)) return null;
            foreach (var d in dataShipments)
            {
                // An update without a Name value is logged with an empty name, as "update:{uid} ".
                var name = d.PropertyValues.OfType<TypePropertyValue<string>>().FirstOrDefault(p => p.MetaPropertyID == NameId);
                Log("update:" + d.UID + (d.IsDeleted ? " deleted" : " " + name?.Value));
                Stamp(d);
                // Only Updates takes the shipment; Contents keeps the earlier object.
                lock (Contents) Updates[d.UID] = d;
            }
            return new BCDataShipments { OK = true, Data = dataShipments };
        }

        /// <summary>Like the service: a new version, whose display string is its name.</summary>
        static void Stamp(CyvivexContent content)
        {
            // The version rises by one, as a service answer would raise it.
            content.Version++;
            // The display string becomes the Name value, or null when the object has none.
            content.DisplayStrings = new[] { content.PropertyValues.OfType<TypePropertyValue<string>>().FirstOrDefault(p => p.MetaPropertyID == NameId)?.Value };
        }

        public byte[] DownloadDocumentV212(string appName, string contextName, string documentId, string authentication, string version)
        {
            if (!Admitted(authentication)) return null;
            Log("download:" + documentId);
            return new Guid(documentId) == ManualId ? ManualFile : null;
        }

        /// <summary>
        /// The file is stored under the document ID from the header, and the answer is that
        /// document from Contents, so the document has to be created before its file is uploaded.
        /// </summary>
        public BCDataShipment UploadFile(byte[] stream)
        {
            var headers = ((HttpRequestMessageProperty)OperationContext.Current.IncomingMessageProperties[HttpRequestMessageProperty.Name]).Headers;
            if (!Admitted(headers["authentication"])) return null;
            var id = new Guid(headers["documentId"]);
            lock (Contents)
            {
                Uploads[id] = stream;
                return new BCDataShipment { OK = true, Data = Contents[id] };
            }
        }

        /// <summary>
        /// Closing the host ends every endpoint, so later client calls find nothing listening; the
        /// refused-commit tests rely on this.
        /// </summary>
        public void Dispose()
        {
            host.Close();
        }
    }
}
