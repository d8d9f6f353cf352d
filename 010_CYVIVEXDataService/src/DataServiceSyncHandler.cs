/*
 * Presents the content service as a synchronous data service. Each public operation converts
 * library content into service DTOs, obtains the result of the matching private async wrapper
 * through TaskUtils.RunSync, and converts the response back through ContentDeSerializer.
 * Initialize(IDataServiceSettings) has to run before the first request, because it sets the
 * endpoint URL, binding configuration and timeout that InitContentClient reads when it lazily
 * builds the shared client. Failures are mapped by ThrowServiceException onto token-expired,
 * timeout, missing-meta-definition or unavailable exceptions; GetVersion instead returns 0. Stop
 * and Dispose drop the client, and the next wrapper call recreates it and clears the stopped flag.
 */
using System;
using System.Net;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.ServiceModel;
using System.ServiceModel.Channels;

using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.LiveValues;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Library.Enum;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library.Classes.Utils;
using CYVIVEX.Service;

using CYVIVEX.DataService.CYVIVEXContentServiceReference;
using CYVIVEX.Service.DTO.V211;
using CYVIVEX.Service.DTO.V212;
using CYVIVEX.Service.DTO.V244;
using CYVIVEX.Service.DTO.V250;
using CyvivexContent = CYVIVEX.Service.CyvivexContent;
using UploadFileCompletedEventArgs = CYVIVEX.DataService.CYVIVEXContentServiceReference.UploadFileCompletedEventArgs;
using ContentDeSerializer = CYVIVEX.DataService.Serialization.ContentDeSerializer;

namespace CYVIVEX.DataService
{
    public partial class DataServiceSyncHandler : ServiceSyncHandlerBase, IDataServiceSyncHandler, IDisposable
    {
        #region fields

        private object lockObject;
        /// <summary>
        /// Set by Stop and cleared by both Initialize overloads and by InitContentClient. Only
        /// DownloadDocument reads it, and it returns null while the flag is set.
        /// </summary>
        private bool stopped;
        /// <summary>
        /// Shared generated client, created on first use by any async wrapper and discarded by
        /// Stop.
        /// </summary>
        private CYVIVEXContentClient m_contentClient;

        #endregion

        public DataServiceSyncHandler()
        {
            this.lockObject = new object();
        }

        #region properties

        private string Application { get; set; }

        private string Context { get; set; }

        private string Token { get; set; }

        private IDataFactory DataFactory { get; set; }

        private CYVIVEXContentClient.EndpointConfiguration EndpointConfig { get; set; }

        /// <summary>
        /// Full service address built by Initialize(IDataServiceSettings). InitContentClient uses
        /// its prefix to choose the client class and uses the whole value as the endpoint address.
        /// </summary>
        public string EndPointURL { get; private set; }

        private int ConnectionTimeOut { get; set; }

        private ContentDeSerializer ContentDeSerializer { get; set; }
        #endregion

        #region StartStop

        public virtual void Initialize(IDataServiceSettings settings)
        {
            this.stopped = false;

            if (settings != null)
            {
                this.Initialize(settings.Application, settings.Context, settings.DataFactory);

                EndPointURL = String.Format("{0}://{1}:{2}/{3}/{4}",
                    settings.ContentProtocol.ToLower().Trim(new char[] { '/', ':', ' ' }),
                    settings.ContentServer.Trim(new char[] { '/', ':', ' ' }),
                    settings.ContentPort.ToString(),
                    settings.ContentService.Trim(new char[] { '/', ':', ' ' }),
                    settings.ContentServiceConfig == ServiceConfig.NonSecure ? "SOAP11" : "SOAP");

                // The binding configuration follows the same secure/non-secure choice that picked
                // the URL suffix.
                EndpointConfig = settings.ContentServiceConfig == ServiceConfig.NonSecure ?
                    CYVIVEXContentClient.EndpointConfiguration.NETHttpBinding_NonSecureCYVIVEXContent : CYVIVEXContentClient.EndpointConfiguration.NETHttpBinding_SecureCYVIVEXContent;

                // The value is in seconds. It is applied to the send and receive timeouts only
                // when the client is created, so a new value takes effect only after Stop has
                // dropped the current client.
                this.ConnectionTimeOut = settings.ConnectionTimeOut;
            }
        }

        /// <summary>
        /// This overload sets application, context and deserializer but no endpoint. Used on its
        /// own, it leaves InitContentClient without a URL to build from.
        /// </summary>
        public virtual void Initialize(string application, string context, IDataFactory dataFactory)
        {
            this.stopped = false;

            this.Application = application;
            this.Context = context;
            
            // A new deserializer is built from the given factory on every initialization,
            // replacing any earlier one.
            this.ContentDeSerializer = new ContentDeSerializer(dataFactory);
            this.ContentDeSerializer.Initialize(null);
        }

        /// <summary>
        /// The client class is chosen from the URL prefix and the binding configuration from the
        /// settings' ServiceConfig. The two are set independently, and the method does nothing when
        /// a client already exists.
        /// </summary>
        private void InitContentClient()
        {
            this.stopped = false;

            if (this.m_contentClient == null)
            {
                // The prefix test ignores case. EndPointURL must already be set, since calling
                // ToLower on a null URL throws.
                if (this.EndPointURL.ToLower().StartsWith(NONSECURE_URLPREFIX.ToLower()))
                {
                    this.m_contentClient = new CYVIVEXContentClient_NonSecure(this.EndpointConfig);
                }
                else
                {
                    this.m_contentClient = new CYVIVEXContentClient_Secure(this.EndpointConfig);
                }

                // With a ConnectionTimeOut of 0, for example when Initialize ran with null
                // settings, both timeouts become TimeSpan.Zero.
                this.m_contentClient.Endpoint.Binding.ReceiveTimeout = TimeSpan.FromSeconds(this.ConnectionTimeOut);
                this.m_contentClient.Endpoint.Binding.SendTimeout = TimeSpan.FromSeconds(this.ConnectionTimeOut);
                
                if (!string.IsNullOrEmpty(this.EndPointURL))
                {
                    // The built URL replaces whatever address the chosen endpoint configuration
                    // carries.
                    this.m_contentClient.Endpoint.Address = new EndpointAddress(this.EndPointURL);
                }
            }
        }
        #endregion

        #region Token
        /// <summary>
        /// The token is read anew on every later request, so a new token takes effect on the next
        /// call without recreating the client.
        /// </summary>
        public virtual void SetToken(string token)
        {
            this.Token = token;
        }
        #endregion

        #region Content --------------------------------------------------------------------------------

        /// <summary>
        /// Get the complete MetaDefinitions (and the Token if this is a new connection)
        /// </summary>
        /// <returns></returns>
        public virtual IList<CYVIVEX.Abstract.Content.IMetaDefinition> GetMetaDefinitions()
        {
            // Starts as an empty list, so a null response from the service yields an empty list.
            // Only a failed deserialization chain gives null.
            List<CYVIVEX.Abstract.Content.IMetaDefinition> definitions = new List<IMetaDefinition>();

            try
            {
                BCMetaDefinitions shipmentMetaDefinitions = TaskUtils.RunSync(() => GetMetaDefinitionsV212Async(this.Application, this.Context, this.Token, SERVICEVERSION));

                if (shipmentMetaDefinitions != null)
                {
                    definitions = DeserializeMetaDefinitions(shipmentMetaDefinitions);
                }
            }
            catch (Exception ex)
            {
                definitions = null;
                // ThrowServiceException always throws, so the null assigned above is never
                // returned to the caller.
                ThrowServiceException(ex);
            }

            return definitions;
        }

        /// <summary>
        /// Get the version of the Cyvivex Content service
        /// </summary>
        /// <returns></returns>
        public virtual int GetVersion()
        {
            try
            {
                // Any failure, including token or timeout errors mapped by ThrowServiceException,
                // reaches the caller as 0.
                return TaskUtils.RunSync(() => GetVersionAsync());
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Get the root objects of the level tree
        /// </summary>
        /// <param name="knownContent"></param>
        /// <returns></returns>
        public virtual IServiceContentLevelDelta GetRootObjects(IServiceContentLevelDelta knownContent)
        {
            IServiceContentLevelDelta deltaContent = new ServiceContentLevelDelta();

            // Asks for one child level below the hierarchy root and no parents. knownContent is
            // serialized into the request and is used again afterwards to resolve deleted
            // contents.
            HierarchyDeltaArguments hdArgs = new CYVIVEX.Service.DTO.V211.HierarchyDeltaArguments()
            {
                StartingPoint = new HierarchyRoot(),
                ChildrenDepth = 1,
                ParentDepth = 0,
                KnownContents = ContentSerializer.SerializeServiceContent(knownContent),
                KnownRelations = ContentSerializer.SerializeServiceRelations(knownContent),
            };

            try
            {
                BCHierarchyDeltaShipments shipmentDelta = TaskUtils.RunSync(() => GetHierarchyDeltasV212Async(Application, Context, hdArgs, this.Token, SERVICEVERSION, null));

                // A null response or one without OK leaves the empty delta created above, not
                // null.
                if (shipmentDelta != null && shipmentDelta.OK)
                {
                    deltaContent = this.HierarchyDeltaToServiceContent(shipmentDelta, knownContent);
                }
            }
            catch (Exception ex)
            {
                deltaContent = null;
                ThrowServiceException(ex);
            }

            return deltaContent;
        }

        /// <summary>
        /// Builds one InfrastructureTreeItemRelation per known content, plus a TreeItemRelation for
        /// each child that is itself known. For example, A with children B and C, where only A and
        /// B are known, gives Infra(A), A→B, Infra(B). Every item must implement IWinXContent or
        /// the cast throws.
        /// </summary>
        private ObservableCollection<TreeItemRelationBase> TempConvertToKnownRelations(IList<IContent> knownContent)
        {
            ObservableCollection<TreeItemRelationBase> relations = new ObservableCollection<TreeItemRelationBase>();

            // alle bekannten ids in HashSet ablegen
            HashSet<Guid> knownIDs = new HashSet<Guid>();
            // IDs are collected in a separate first pass, so a child that appears later in
            // knownContent still counts as known when its parent is processed.
            if (knownContent != null)
            {
                foreach (IContent content in knownContent)
                {
                    knownIDs.Add(content.UID);
                }

                foreach (IContent content in knownContent)
                {
                    IWinXContent winx = (IWinXContent)content;
                    
                    InfrastructureTreeItemRelation childrenRel = new InfrastructureTreeItemRelation(winx.UID);
                    relations.Add(childrenRel);

                    // die unmittelbaren kind-beziehungen nachziehen
                    foreach (Guid childID in winx.ChildUIDs)
                    {
                        if (knownIDs.Contains(childID))
                        {
                            TreeItemRelation rel = new TreeItemRelation(winx.UID, childID);
                            relations.Add(rel);
                        }
                    }
                }
            }

            return relations;
        }

        /// <summary>
        /// Get all the Infrastructure Objects
        /// </summary>
        /// <param name="knownContent"></param>
        /// <returns></returns>
        public virtual IServiceContentLevelDelta GetInfrastructureObjects(IServiceContentLevelDelta knownContent)
        {
            IServiceContentLevelDelta deltaContent = new ServiceContentLevelDelta();

            // Same request shape as GetRootObjects, but it starts at the infrastructure node
            // instead of the root.
            HierarchyDeltaArguments hdArgs = new CYVIVEX.Service.DTO.V211.HierarchyDeltaArguments()
            {
                StartingPoint = new HierarchyInfrastructure(),
                ChildrenDepth = 1,
                ParentDepth = 0,
                KnownContents = ContentSerializer.SerializeServiceContent(knownContent),
                KnownRelations = ContentSerializer.SerializeServiceRelations(knownContent),
            };

            try
            {
                BCHierarchyDeltaShipments shipmentDelta = TaskUtils.RunSync(() => GetHierarchyDeltasV212Async(Application, Context, hdArgs, this.Token, SERVICEVERSION, null));

                if (shipmentDelta != null && shipmentDelta.OK)
                {
                    deltaContent = this.HierarchyDeltaToServiceContent(shipmentDelta, knownContent);
                }
            }
            catch (Exception ex)
            {
                deltaContent = null;
                ThrowServiceException(ex);
            }

            return deltaContent;
        }

        /// <summary>
        /// Get ChilddenLevels from Content relative to knownData
        /// </summary>
        /// <param name="startingPoint"></param>
        /// <param name="childDepth"></param>
        /// <param name="parentDepth"></param>
        /// <param name="knownContent"></param>
        public IServiceContentLevelDelta GetContentLevels(Guid startingPoint, int childDepth, int parentDepth, IServiceContentLevelDelta knownContent)
        {
            IServiceContentLevelDelta deltaContent = new ServiceContentLevelDelta();

            // childDepth and parentDepth are passed through unchecked; the root and infrastructure
            // variants fix them at 1 and 0.
            HierarchyDeltaArguments hdArgs = new CYVIVEX.Service.DTO.V211.HierarchyDeltaArguments()
            {
                StartingPoint = new HierarchyStartingPoint(startingPoint),
                ChildrenDepth = childDepth,
                ParentDepth = parentDepth,
                KnownContents = ContentSerializer.SerializeServiceContent(knownContent),
                KnownRelations = ContentSerializer.SerializeServiceRelations(knownContent),
            };

            try
            {
                BCHierarchyDeltaShipments shipmentDelta = TaskUtils.RunSync(() => GetHierarchyDeltasV212Async(Application, Context, hdArgs, this.Token, SERVICEVERSION, null));

                if (shipmentDelta != null && shipmentDelta.OK)
                {
                    deltaContent = this.HierarchyDeltaToServiceContent(shipmentDelta, knownContent);
                }
            }
            catch (Exception ex)
            {
                deltaContent = null;
                ThrowServiceException(ex);
            }

            return deltaContent;
        }

        /// <summary>
        /// Request a list of live values
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public List<ILiveValueItem> GetLiveValues(ILiveValueKey[] keys)
        {
            BCLiveValues shipLiveValues = null;

            try
            {
                var args = new ObservableCollection<PropertyKey>();
                // With null keys no request is made and the method returns null. An empty array
                // still sends a request with no keys.
                if (keys != null)
                {
                    foreach (var key in keys)
                    {
                        args.Add(new PropertyKey()
                        {
                            ContentID = key.ContentID,
                            MetaPropertyID = key.MetaPropertyID,
                        });
                    }

                    shipLiveValues = TaskUtils.RunSync(() => GetLiveValuesAsync(Application, Context, args, this.Token, SERVICEVERSION, null));
                }
            }
            catch (Exception ex)
            {
                shipLiveValues = null;
                ThrowServiceException(ex);
            }

            // Values whose ContentID is null, or that match no requested key, are skipped. Items
            // the deserializer returns as null are skipped too.
            if (shipLiveValues != null && shipLiveValues.Values != null)
            {
                List<ILiveValueItem> valueItems = new List<ILiveValueItem>();

                foreach (var value in shipLiveValues.Values)
                {
                    if (value.ContentID.HasValue)
                    {
                        ILiveValueKey liveValueKey;
                        if (TryGetLiveValueKey(keys, value.ContentID.Value, value.MetaPropertyID, out liveValueKey))
                        {
                            ILiveValueItem treeLiveValue = this.ContentDeSerializer.ConvertToValueItem(value, liveValueKey);
                            if (treeLiveValue != null)
                            {
                                valueItems.Add(treeLiveValue);
                            }
                        }
                    }
                }
                return valueItems;
            }
            return null;
        }

        /// <summary>
        /// Linear search for the pair (contentUID, metaPropUID). The first match wins, so with
        /// duplicate keys only the first is used, and each lookup costs O(number of keys).
        /// </summary>
        private bool TryGetLiveValueKey(ILiveValueKey[] keys, Guid contentUID, Guid metaPropUID, out ILiveValueKey key)
        {
            key = null;

            if (keys != null)
            {
                foreach (ILiveValueKey storedKey in keys)
                {
                    if (storedKey.MetaPropertyID.Equals(metaPropUID))
                    {
                        if (storedKey.ContentID.Equals(contentUID))
                        {
                            key = storedKey;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Persist updated Data
        /// </summary>
        /// <param name="updatedContents"></param>
        public IList<IResponseContent> UpdateContentList(IList<IContent> updatedContents)
        {
            IList<IResponseContent> responses = new List<IResponseContent>();

            try
            {
                // ConvertContents passes deltaSync true to the property serializer, whereas
                // CreateSingleContent passes false.
                BCDataShipments dataShipments = TaskUtils.RunSync(() => UpdateContentListAsync(Application, Context, ConvertContents(updatedContents, true), Token));

                if (dataShipments.Data != null)
                {
                    // One response is produced per item the service returns, in the service's
                    // order; none is matched back to updatedContents.
                    foreach (CyvivexContent shipContent in dataShipments.Data)
                    {
                        ResponseContent shipResponse = new ResponseContent();

                        // Every returned item carries the error state of the shipment's own OK
                        // flag.
                        responses.Add(new ResponseContent()
                        {
                            Content = this.ContentDeSerializer.Deserialize(shipContent),
                            ServiceError = dataShipments.OK ? DataServiceError.NoError : DataServiceError.ServiceError
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                ThrowServiceException(ex);
            }

            return responses;
        }

        /// <summary>
        /// Create a single IContent-item on the service for further operations
        /// The returned IResponseContent contains the IContent and may contain Serializer-relevant errors or a 
        /// Data-Service specific error code. When successfully, the IContent is already persisted on the service
        /// and does not needto be updated again
        /// </summary>
        /// <param name="ownerID"></param>
        /// <param name="newContent"></param>
        /// <returns></returns>
        public IResponseContent CreateSingleContent(Guid ownerID, IContent newContent)
        {
            ResponseContent responseContent = new ResponseContent();

            // IsDeleted is not copied here, unlike ConvertContent, because the content is being
            // created.
            CyvivexContent newContentShipment = new CyvivexContent()
            {
                MetaClassID = newContent.MetaUID,
                UID = newContent.UID,
                PropertyValues = ContentSerializer.SerializeServiceContentPropertyValues(newContent, false), // this is a new instance, important!
                Version = newContent.Version,
            };

            try
            {
                BCDataShipment shipmentContent = TaskUtils.RunSync(() => CreateSingleContentAsync(this.Application, this.Context, ownerID.ToString(), newContentShipment, this.Token, SERVICEVERSION));
                responseContent.Content = this.ContentDeSerializer.Deserialize(shipmentContent.Data);
                // The Content is deserialized whether or not OK is set, so a failed creation can
                // still carry the returned data.
                responseContent.ServiceError = shipmentContent.OK ? DataServiceError.NoError : DataServiceError.ServiceError;
            }
            catch (Exception ex)
            {
                ThrowServiceException(ex);
            }

            return responseContent;
        }

        #endregion

        #region Document

        /// <summary>
        /// Gets a file by fileID
        /// </summary>
        /// <param name="documentId"></param>
        /// <returns></returns>
        public byte[] DownloadDocument(Guid documentId)
        {
            // While stopped, no request is made and null is returned. Any wrapper call that
            // recreates the client through InitContentClient clears the flag again.
            if (!this.stopped)
            {
                byte[] bytes = null;

                try
                {
                    bytes = TaskUtils.RunSync(() => DownloadDocumentV212Async(Application, Context, documentId.ToString(), this.Token, SERVICEVERSION));
                }
                catch (Exception ex)
                {
                    ThrowServiceException(ex);
                }

                return bytes;
            }
            return null;
        }

        /// <summary>
        /// Uploads a single file. Return the created document (or an error)
        /// </summary>
        /// <param name="documentId"></param>
        /// <param name="fileType"></param>
        /// <param name="stream"></param>
        /// <returns></returns>
        public IResponseContent UploadDocument(Guid documentId, string fileType, byte[] stream)
        {
            try
            {
                var uploadFileComplete = TaskUtils.RunSync(() => UploadDocumentAsync(documentId, fileType, stream));

                // UploadFileResult carries both the returned document data and the OK flag that
                // sets ServiceError.
                return new ResponseContent()
                {
                    Content = this.ContentDeSerializer.Deserialize(uploadFileComplete.Result.UploadFileResult.Data),
                    ServiceError = uploadFileComplete.Result.UploadFileResult.OK ? DataServiceError.NoError : DataServiceError.ServiceError
                };
            }
            catch (Exception ex)
            {
                ThrowServiceException(ex);
            }
            return null;
        }

        /// <summary>
        /// Application, context and token come from this handler's state rather than parameters.
        /// The headers are added by CreateUploadFileAsyncTask.
        /// </summary>
        protected async Task<UploadFileCompletedEventArgs> UploadDocumentAsync(Guid documentId, string fileType, byte[] stream)
        {
            UploadFileCompletedEventArgs content = null;

            if (this.m_contentClient == null)
            {
                this.InitContentClient();
            }

            try
            {
                content = await CreateUploadFileAsyncTask(m_contentClient, stream, documentId.ToString(), fileType, this.Application, this.Context, this.Token);
            }
            catch (Exception ex)
            {
                this.ThrowServiceException(ex);
            }
            return content != null ? content : null;
        }

        #endregion

        #region Hilfsrout


        /// <summary>
        /// Turns the service delta into library form. Changed contents are deserialized, deletions
        /// are reported with the matching known instance, and relations get a type from their
        /// runtime class. Array entries are set to null as they are consumed, so the shipment is
        /// emptied by the conversion.
        /// </summary>
        private IServiceContentLevelDelta HierarchyDeltaToServiceContent(BCHierarchyDeltaShipments shipmentDelta, IServiceContentLevelDelta knownContent)
        {
            IServiceContentLevelDelta deltaContent = new ServiceContentLevelDelta();

            if (shipmentDelta != null)
            {

                // Aktualisierte Objekte
                for (int i = 0; i < shipmentDelta.ChangedContent.Length; i++)
                {
                    CyvivexContent shipCon = shipmentDelta.ChangedContent[i];
                    shipmentDelta.ChangedContent[i] = null;

                    // A deleted content is reported only if knownContent holds an item with its
                    // UID, and it is reported with that known instance. For example, a deleted UID
                    // absent from knownContent produces no entry.
                    if (!shipCon.IsDeleted)
                    {
                        IServiceContent con = new ServiceContent();
                        con.Content = this.ContentDeSerializer.Deserialize(shipCon);
                        con.IsDeleted = false;
                        deltaContent.Contents.Add(con);
                    }
                    else if (knownContent != null)
                    {
                        foreach (IServiceContent item in knownContent.Contents)
                        {
                            if (item.Content.UID == shipCon.UID)
                            {
                                IServiceContent con = new ServiceContent();
                                con.Content = item.Content;
                                con.IsDeleted = true;
                                deltaContent.Contents.Add(con);
                            }
                        }
                    }
                }

                // Aktualisierte Beziehungen
                for (int i = 0; i < shipmentDelta.ChangedRelations.Length; i++)
                {
                    // Relations that are not TreeItemRelation become null through the as-cast and
                    // are dropped.
                    TreeItemRelation shipRel = shipmentDelta.ChangedRelations[i] as TreeItemRelation;
                    shipmentDelta.ChangedRelations[i] = null;

                    if (shipRel != null)
                    {
                        // Subclass checks decide the type, Root first and then Infrastructure. Any
                        // other TreeItemRelation counts as child-to-parent.
                        ServiceRelationType relType = ServiceRelationType.ChildToParent;
                        if (shipRel is RootTreeItemRelation)
                        {
                            relType = ServiceRelationType.Root;
                        }
                        else if (shipRel is InfrastructureTreeItemRelation)
                        {
                            relType = ServiceRelationType.Infrastructure;
                        }
                        deltaContent.Relations.Add(new ServiceRelation(relType, shipRel.Parent, shipRel.Child, shipRel.IsDeleted));
                    }
                }
            }

            return deltaContent;
        }

        private ObservableCollection<CyvivexContent> ConvertContents(IList<IContent> inputContents, bool deltaSync)
        {
            ObservableCollection<CyvivexContent> outputContents = new ObservableCollection<CyvivexContent>();

            // inputContents must not be null. Order is preserved, so the n-th output corresponds
            // to the n-th input.
            foreach (IContent inputContent in inputContents)
            {
                outputContents.Add(this.ConvertContent(inputContent, deltaSync));
            }

            return outputContents;
        }

        private CyvivexContent ConvertContent(IContent inputContent, bool deltaSync)
        {
            return new CyvivexContent()
            {
                MetaClassID = inputContent.MetaUID,
                UID = inputContent.UID,
                PropertyValues = ContentSerializer.SerializeServiceContentPropertyValues(inputContent, deltaSync),
                Version = inputContent.Version,
                IsDeleted = inputContent.IsDeleted,
            };
        }

        /// <summary>
        /// Three-stage chain: selective lists feed the property deserializer, which feeds the V250
        /// definition deserializer. Null input, or any stage reporting not initialized, gives null.
        /// </summary>
        public static List<IMetaDefinition> DeserializeMetaDefinitions(BCMetaDefinitions metaDefinitions)
        {
            SelectiveListDeserializer selDeserializer = new SelectiveListDeserializer();
            MetaPropertyDeSerializer propDeserializer = new MetaPropertyDeSerializer();
            DefinitionDeSerializer defDeserializer = new DefinitionDeserializer_V250();

            if (metaDefinitions != null)
            {
                if (selDeserializer.Initialized())
                {
                    // deserialisier der allgemeinen Listen
                    List<ISelectiveList> selLists = selDeserializer.Deserialize(metaDefinitions.SelectiveLists);

                    // deserialisier der Eigenschaften
                    propDeserializer.Initialize(selLists);
                    if (propDeserializer.Initialized())
                    {
                        // deserialisieren der Definitionen
                        defDeserializer.Initialize(propDeserializer);
                        if (defDeserializer.Initialized())
                        {
                            List<IMetaDefinition> definitions = defDeserializer.Deserialize(metaDefinitions.Data);

                            return definitions;
                        }
                    }
                }
            }
            return null;
        }

        private void ThrowServiceException(Exception ex)
        {
            // Unwraps one level of AggregateException, such as a faulted task's wrapper, and
            // classifies the inner exception. Every branch ends in a throw.
            var exIn = ex is AggregateException ? ex.InnerException : ex;

            // The service answers an invalid token with HTTP 401: .NET's WCF client raises it as a MessageSecurityException,
            // Mono's as a WebException carrying the 401 response.
            if (exIn is System.ServiceModel.Security.MessageSecurityException || exIn is CYVIVEX.Library.Classes.TokenExpiredException
                || ((exIn as WebException)?.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new CYVIVEX.Library.Classes.TokenExpiredException("Invalid token.", ex.InnerException);
            }
            else if (exIn is System.TimeoutException || exIn is CYVIVEX.Library.Classes.WebServiceTimeoutException)
            {
                throw new CYVIVEX.Library.Classes.WebServiceTimeoutException("Webservice timeout.", ex.InnerException);
            }
            else if (exIn is MetaDefMissingException)
            {
                // Rethrown as the same exception object, so callers can catch
                // MetaDefMissingException directly.
                throw exIn;
            }

            // Anything not matched above becomes WebServiceUnavailableException.
            throw new CYVIVEX.Library.Classes.WebServiceUnavailableException("Webservice could not be reached", ex.InnerException);
        }


        /// <summary>
        /// Returns true without contacting the service.
        /// </summary>
        public bool ServiceIsOnline()
        {
            return true;
        }

        #endregion

        #region IDisposable Member

        public void Dispose()
        {
            // Disposing is the same as Stop.
            this.Stop();
        }

        #endregion

        public void Stop()
        {
            // After this, the next wrapper call sees a null client and recreates it through
            // InitContentClient, which also resets stopped.
            this.stopped = true;
            this.m_contentClient = null;
        }
    }
}
