/*
 * Wraps a SOAP content web service behind synchronous calls for syncing content, meta definitions,
 * live values and documents. Each public method turns library content into service DTOs, runs one
 * private async method through AsyncInline.Run, and turns the reply back into library objects with
 * ContentDeSerializer. The private async methods lazily create one shared WCF client through
 * InitContentClient and await a task wrapper that turns the client's completion event into a Task.
 * Callers first run Initialize with settings, which fixes the endpoint URL, binding and timeout,
 * and then SetToken; requests then carry the application, context and token. Errors funnel through
 * ThrowServiceException into token, timeout or unavailable exceptions, and Stop drops the client
 * so that the next call rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.Classes;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using CYVIVEX.WinX.DataService.Util;
using CYVIVEX.WinX.Library.LiveValues;
using CYVIVEX.Service;
namespace CYVIVEX.WinX.DataService
{
    /// <summary>
    /// Keeps one lazily built service client plus the application, context and token that requests
    /// carry. InitContentClient reads the configuration set by Initialize only when it builds that
    /// client, so settings changed afterwards take effect only after Stop has cleared the client.
    /// </summary>
    public class DataServiceSyncHandler : ServiceSyncHandlerBase, IDataServiceSyncHandler, IDisposable
    {
        private object lockObject;
        #region Constructor
        /// <summary>
        /// Stop sets this flag, and both Initialize overloads and InitContentClient clear it again,
        /// so any service call made after Stop resets it. Within this class only DownloadDocument
        /// reads it, and that method returns null while the flag is set.
        /// </summary>
        private bool stopped = false;
        public DataServiceSyncHandler()
        {
            lockObject = new object();
        }

 

        #endregion

        #region Properties

        private string Application { get; set; }
        private string Context { get; set; }
        /// <summary>
        /// Set through SetToken and sent with each later request, either as an argument of the
        /// generated request or, for uploads, as an HTTP header.
        /// </summary>
        private string Token { get; set; }
        private IDataFactory DataFactory { get; set; }
        /// <summary>
        /// Chosen in Initialize: the secure service configuration selects
        /// BasicHttpBinding_CYVIVEXContent1, and every other value selects the plain
        /// BasicHttpBinding_CYVIVEXContent.
        /// </summary>
        Win8.DataService.CYVIVEXContentServiceReference.CYVIVEXContentClient.EndpointConfiguration EndpointConfig { get; set; }
        /// <summary>
        /// Built in Initialize from the settings. InitContentClient reads it to pick the client
        /// class and, when it is non-empty, uses it as the endpoint address.
        /// </summary>
        public string EndPointURL { get; private set; }
        /// <summary>
        /// In seconds; InitContentClient applies it as both the send and the receive timeout of the
        /// binding. It stays 0 when only the string overload of Initialize has run.
        /// </summary>
        private int ConnectionTimeOut { get; set; }

        #endregion

        #region DeSerialization

        /// <summary>
        /// Created by the short Initialize overload from the data factory. Every reply that carries
        /// content goes through it, so Initialize must run before any content call.
        /// </summary>
        private ContentDeSerializer ContentDeSerializer { get; set; }




        #endregion


        /// <summary>
        /// One client shared by all calls. InitContentClient creates it on demand, and Stop drops
        /// it so that the next call builds a fresh one with the current settings.
        /// </summary>
        CYVIVEX.Win8.DataService.CYVIVEXContentServiceReference.CYVIVEXContentClient m_contentClient = null;

        /// <summary>
        /// The private async methods from here to GetLiveValuesAsync share one shape: make sure the
        /// client exists, await the matching task wrapper, and pull the typed result out of the
        /// completed event arguments, with a null response giving a null result. Any exception,
        /// including one the task carries back from the service, goes to ThrowServiceException.
        /// That method always throws, so the return in each catch block only satisfies the
        /// compiler.
        /// </summary>
        private async Task<Service.BCMetaDefinitions> GetMetaDefinitionsV212Async(string app, string context, string token, string version)
        {
            this.InitContentClient();
            try
            {
                Win8.DataService.CYVIVEXContentServiceReference.GetMetaDefinitionsV212CompletedEventArgs response = await GetMetaDefinitionsV212AsyncTask(this.m_contentClient, app, context, token, version);
                Service.BCMetaDefinitions metaDefsV212 = (response != null) ? response.Result.GetMetaDefinitionsV212Result : null;
                return metaDefsV212;
            }
            catch (Exception ex)
            {
                this.ThrowServiceException(ex);
                return null;
            }
        }

        /// <summary>
        /// Asks the service for its version number. GetVersion turns any failure of this call into
        /// 0.
        /// </summary>
        private async Task<int> GetVersionAsync()
        {
            this.InitContentClient();
            try
            {
                Win8.DataService.CYVIVEXContentServiceReference.GetVersionCompletedEventArgs response = await GetVersionTask(this.m_contentClient);
                int version = response.Result.GetVersionResult;
                return version;
            }
            catch (Exception ex)
            {
                this.ThrowServiceException(ex);
                return 0;
            }
        }

        /// <summary>
        /// Sends hierarchy delta arguments (starting point, depths and what the client already
        /// holds) and returns the changed content and relations. GetRootObjects,
        /// GetInfrastructureObjects and GetContentLevels all go through here.
        /// </summary>
        private async Task<Service.DTO.V211.BCHierarchyDeltaShipments> GetHierarchyDeltasV212Async(
              string app, string context, Service.DTO.V211.HierarchyDeltaArguments hdArgs, string token, string version, object userState = null )
        {
            this.InitContentClient();
            try
            {
                Win8.DataService.CYVIVEXContentServiceReference.GetHierarchyDeltasV212CompletedEventArgs response = await GetHierarchyDeltasV212AsyncTask(this.m_contentClient, app, context, hdArgs, token, version, userState);
                Service.DTO.V211.BCHierarchyDeltaShipments deltaContents = (response != null) ? response.Result.GetHierarchyDeltasV212Result : null;
                return deltaContents;
            }
            catch (Exception ex)
            {
                this.ThrowServiceException(ex);
                return null;
            }
        }

        /// <summary>
        /// Sends a tree of content to compare at the given depth and returns the content deltas the
        /// service reports.
        /// </summary>
        private async Task<Service.BCContentDeltaShipments> GetInfrastructureContentDeltasAsync(string app, string context, ObservableCollection<Service.TreeItem<Service.CyvivexContent>> toCompare, string depth, string token, string version)
        {
            this.InitContentClient();
            try
            {
                Win8.DataService.CYVIVEXContentServiceReference.GetInfrastructureContentDeltasCompletedEventArgs response = await GetInfrastructureContentDeltasAsyncTask(this.m_contentClient, app, context, toCompare, depth, token, version);
                Service.BCContentDeltaShipments deltaContents = (response != null) ? response.Result.GetInfrastructureContentDeltasResult : null;
                return deltaContents;
            }
            catch (Exception ex)
            {
                this.ThrowServiceException(ex);
                return null;
            }
        }

        /// <summary>
        /// Sends a batch of changed content and returns the shipments the service answers with;
        /// UpdateContentList deserializes each of them.
        /// </summary>
        private async Task<Service.BCDataShipments> UpdateContentListAsync(string app, string context, ObservableCollection<Service.CyvivexContent> dataShipments, string token)
        {
            this.InitContentClient();
            try
            {
                Win8.DataService.CYVIVEXContentServiceReference.UpdateContentListV212CompletedEventArgs response = await UpdateContentListV212AsyncTask(this.m_contentClient, app, context, dataShipments, token);
                Service.BCDataShipments dataShipment = (response != null) ? response.Result.UpdateContentListV212Result : null;
                return dataShipment;
            }
            catch (Exception ex)
            {
                this.ThrowServiceException(ex);
                return null;
            }
        }

        /// <summary>
        /// Creates one content item under the owner identified by ownerId, which is passed as a
        /// string, and returns the single shipment the service answers with.
        /// </summary>
        private async Task<Service.BCDataShipment> CreateSingleContentAsync(string app, string context, string ownerId, Service.CyvivexContent dataShipment, string token, string version)
        {
            this.InitContentClient();
            try
            {
                Win8.DataService.CYVIVEXContentServiceReference.CreateSingleContentV212CompletedEventArgs response;
                response = await CreateSingleContentV212AsyncTask(this.m_contentClient, app, context, ownerId, dataShipment, token, version);
                Service.BCDataShipment contentV212 = (response != null) ? response.Result.CreateSingleContentV212Result : null;
                return contentV212;
            }
            catch (Exception ex)
            {
                this.ThrowServiceException(ex);
                return null;
            }

        }

        /// <summary>
        /// Returns the raw bytes of the document with the given id, or null when no response came
        /// back.
        /// </summary>
        private async Task<byte[]> DownloadDocumentV212Async(string app, string context, string docId, string token, string version)
        {
            this.InitContentClient();
            try
            {
                Win8.DataService.CYVIVEXContentServiceReference.DownloadDocumentV212CompletedEventArgs response = await DownloadDocumentV212AsyncTask(this.m_contentClient, app, context, docId, token, version);
                byte[] documentV212 = (response != null) ? response.Result.DownloadDocumentV212Result : null;
                return documentV212;
            }
            catch (Exception ex)
            {
                ThrowServiceException(ex);
                return null;
            }
        }

        /// <summary>
        /// Sends the property keys whose live values are wanted and returns the service's list of
        /// values.
        /// </summary>
        private async Task<Service.DTO.V244.BCLiveValues> GetLiveValuesAsync(string app, string context, ObservableCollection<Service.DTO.V244.PropertyKey> args, string token, string version, object userState = null)
        {
            InitContentClient();
            try
            {
                Win8.DataService.CYVIVEXContentServiceReference.GetLiveValuesCompletedEventArgs response = await GetLiveValuesAsyncTask(this.m_contentClient, app, context, args, token, version);
                Service.DTO.V244.BCLiveValues liveValuesData = (response != null) ? response.Result.GetLiveValuesResult : null;
                return liveValuesData;
            }
            catch (Exception ex)
            {
                ThrowServiceException(ex);
                return null;
            }
        }

        #region Task wrappers

        /// <summary>
        /// Each task wrapper adapts the generated client's event-based asynchronous pattern to a
        /// Task. It creates a completion source, subscribes a handler to the completion event, and
        /// only then starts the call. The handler variable is declared as null first so that the
        /// lambda can refer to itself and detach itself from the event, through the last argument
        /// to TaskCompletion. Subscribing before starting means a quick completion cannot fire
        /// before anyone listens.
        /// </summary>
        private static Task<Win8.DataService.CYVIVEXContentServiceReference.GetMetaDefinitionsV212CompletedEventArgs> GetMetaDefinitionsV212AsyncTask(Win8.DataService.CYVIVEXContentServiceReference.CYVIVEXContentClient client, string app, string context, string token, string version)
        {
            var tcs = CreateSource<Win8.DataService.CYVIVEXContentServiceReference.GetMetaDefinitionsV212CompletedEventArgs>();
            EventHandler<Win8.DataService.CYVIVEXContentServiceReference.GetMetaDefinitionsV212CompletedEventArgs> handler = null;
            handler = (sender, e) => TaskCompletion(tcs, e, () => e, () => client.GetMetaDefinitionsV212Completed -= handler);
            client.GetMetaDefinitionsV212Completed += handler;
            var request = new Win8.DataService.CYVIVEXContentServiceReference.GetMetaDefinitionsV212Request(app, context, token, version);
            client.GetMetaDefinitionsV212Async(request);
            return tcs.Task;
        }

        /// <summary>
        /// Same event-to-Task pattern, with an empty request.
        /// </summary>
        private static Task<Win8.DataService.CYVIVEXContentServiceReference.GetVersionCompletedEventArgs> GetVersionTask(Win8.DataService.CYVIVEXContentServiceReference.CYVIVEXContentClient client)
        {
            var tcs = CreateSource<Win8.DataService.CYVIVEXContentServiceReference.GetVersionCompletedEventArgs>();
            EventHandler<Win8.DataService.CYVIVEXContentServiceReference.GetVersionCompletedEventArgs> handler = null;
            handler = (sender, e) => TaskCompletion(tcs, e, () => e, () => client.GetVersionCompleted -= handler);
            client.GetVersionCompleted += handler;
            var request = new Win8.DataService.CYVIVEXContentServiceReference.GetVersionRequest();
            client.GetVersionAsync(request);
            return tcs.Task;
        }

        /// <summary>
        /// Same event-to-Task pattern, for hierarchy deltas.
        /// </summary>
        private static Task<Win8.DataService.CYVIVEXContentServiceReference.GetHierarchyDeltasV212CompletedEventArgs> GetHierarchyDeltasV212AsyncTask(Win8.DataService.CYVIVEXContentServiceReference.CYVIVEXContentClient client, string app, string context, Service.DTO.V211.HierarchyDeltaArguments hdArgs, string token, string version, object userState)
        {
            var tcs = CreateSource<Win8.DataService.CYVIVEXContentServiceReference.GetHierarchyDeltasV212CompletedEventArgs>();
            EventHandler<Win8.DataService.CYVIVEXContentServiceReference.GetHierarchyDeltasV212CompletedEventArgs> handler = null;
            handler = (sender, e) => TaskCompletion(tcs, e, () => e, () => client.GetHierarchyDeltasV212Completed -= handler);
            client.GetHierarchyDeltasV212Completed += handler;
            var request = new Win8.DataService.CYVIVEXContentServiceReference.GetHierarchyDeltasV212Request(app, context, hdArgs, token, version);
            client.GetHierarchyDeltasV212Async(request);
            return tcs.Task;
        }

        /// <summary>
        /// Same event-to-Task pattern, for infrastructure content deltas.
        /// </summary>
        private static Task<Win8.DataService.CYVIVEXContentServiceReference.GetInfrastructureContentDeltasCompletedEventArgs> GetInfrastructureContentDeltasAsyncTask(Win8.DataService.CYVIVEXContentServiceReference.CYVIVEXContentClient client, string app, string context, ObservableCollection<Service.TreeItem<Service.CyvivexContent>> toCompare, string depth, string token, string version)
        {
            var tcs = CreateSource<Win8.DataService.CYVIVEXContentServiceReference.GetInfrastructureContentDeltasCompletedEventArgs>();
            EventHandler<Win8.DataService.CYVIVEXContentServiceReference.GetInfrastructureContentDeltasCompletedEventArgs> handler = null;
            handler = (sender, e) => TaskCompletion(tcs, e, () => e, () => client.GetInfrastructureContentDeltasCompleted -= handler);
            client.GetInfrastructureContentDeltasCompleted += handler;
            var request = new Win8.DataService.CYVIVEXContentServiceReference.GetInfrastructureContentDeltasRequest(app, context, toCompare, depth, token);
            client.GetInfrastructureContentDeltasAsync(request);
            return tcs.Task;
        }

        /// <summary>
        /// Same pattern. This wrapper takes no version argument, so the request is stamped with the
        /// SERVICEVERSION constant, placed after the token and the content list.
        /// </summary>
        private static Task<Win8.DataService.CYVIVEXContentServiceReference.UpdateContentListV212CompletedEventArgs> UpdateContentListV212AsyncTask(Win8.DataService.CYVIVEXContentServiceReference.CYVIVEXContentClient client, string app, string context, ObservableCollection<Service.CyvivexContent> dataShipments, string token)
        {
            var tcs = CreateSource<Win8.DataService.CYVIVEXContentServiceReference.UpdateContentListV212CompletedEventArgs>();
            EventHandler<Win8.DataService.CYVIVEXContentServiceReference.UpdateContentListV212CompletedEventArgs> handler = null;
            handler = (sender, e) => TaskCompletion(tcs, e, () => e, () => client.UpdateContentListV212Completed -= handler);
            client.UpdateContentListV212Completed += handler;
            var request = new Win8.DataService.CYVIVEXContentServiceReference.UpdateContentListV212Request(app, context, token, dataShipments, SERVICEVERSION);
            client.UpdateContentListV212Async(request);
            return tcs.Task;
        }

        /// <summary>
        /// Same pattern. The request constructor takes the token before the content, which differs
        /// from the order of this method's parameters.
        /// </summary>
        private static Task<Win8.DataService.CYVIVEXContentServiceReference.CreateSingleContentV212CompletedEventArgs> CreateSingleContentV212AsyncTask(Win8.DataService.CYVIVEXContentServiceReference.CYVIVEXContentClient client, string app, string context, string ownerId, Service.CyvivexContent dataShipment, string token, string version)
        {
            var tcs = CreateSource<Win8.DataService.CYVIVEXContentServiceReference.CreateSingleContentV212CompletedEventArgs>();
            EventHandler<Win8.DataService.CYVIVEXContentServiceReference.CreateSingleContentV212CompletedEventArgs> handler = null;
            handler = (sender, e) => TaskCompletion(tcs, e, () => e, () => client.CreateSingleContentV212Completed -= handler);
            client.CreateSingleContentV212Completed += handler;
            var request = new Win8.DataService.CYVIVEXContentServiceReference.CreateSingleContentV212Request(app, context, ownerId, token, dataShipment, version);
            client.CreateSingleContentV212Async(request);
            return tcs.Task;
        }

        /// <summary>
        /// Uploads differ from the other calls: the body carries only the file bytes, and the app,
        /// context, token, document id and file type travel as HTTP request headers. The headers
        /// are attached through an OperationContextScope over the client's channel. That scope
        /// applies outgoing message properties only to calls started inside it, so the
        /// UploadFileAsync call must stay within the using block.
        /// </summary>
        private static Task<Win8.DataService.CYVIVEXContentServiceReference.UploadFileCompletedEventArgs> CreateUploadFileAsyncTask(Win8.DataService.CYVIVEXContentServiceReference.CYVIVEXContentClient client, byte[] streamData, string docId, string fileType, string app, string context, string token)
        {
            var tcs = CreateSource<Win8.DataService.CYVIVEXContentServiceReference.UploadFileCompletedEventArgs>();
            EventHandler<Win8.DataService.CYVIVEXContentServiceReference.UploadFileCompletedEventArgs> handler = null;
            handler = (sender, e) => TaskCompletion(tcs, e, () => e, () => client.UploadFileCompleted -= handler);
            client.UploadFileCompleted += handler;
            using (new OperationContextScope(client.InnerChannel))
            {
                HttpRequestMessageProperty requestProperty = new HttpRequestMessageProperty();
                requestProperty.Headers[APP_HEADER] = app;
                requestProperty.Headers[CONTEXT_HEADER] = context;
                requestProperty.Headers[AUTHTOKEN_HEADER] = token;
                requestProperty.Headers[DOCUMENTID_HEADER] = docId;
                // Any file-type filter that contains the JPEG pattern is sent as exactly that
                // pattern. For example, "Images|*.jpg;*.jpeg" becomes "*.jpg;*.jpeg", while any
                // other value, such as "*.png", is sent unchanged.
                if (fileType.Contains("*.jpg;*.jpeg"))
                {
                    requestProperty.Headers[FILETYPE_HEADER] = "*.jpg;*.jpeg";
                }
                else
                {
                    requestProperty.Headers[FILETYPE_HEADER] = fileType;
                }
                // Registers the header bag under the HTTP request property name, which is where
                // the HTTP transport looks for extra headers on the outgoing request.
                OperationContext.Current.OutgoingMessageProperties.Add(HttpRequestMessageProperty.Name, requestProperty);
                var request = new Win8.DataService.CYVIVEXContentServiceReference.UploadFileRequest(streamData);
                client.UploadFileAsync(request);
            }
            return tcs.Task;
        }

        /// <summary>
        /// Same event-to-Task pattern, for document downloads.
        /// </summary>
        private static Task<Win8.DataService.CYVIVEXContentServiceReference.DownloadDocumentV212CompletedEventArgs> DownloadDocumentV212AsyncTask(Win8.DataService.CYVIVEXContentServiceReference.CYVIVEXContentClient client, string app, string context, string docId, string token, string version)
        {
            var tcs = CreateSource<Win8.DataService.CYVIVEXContentServiceReference.DownloadDocumentV212CompletedEventArgs>();
            EventHandler<Win8.DataService.CYVIVEXContentServiceReference.DownloadDocumentV212CompletedEventArgs> handler = null;
            handler = (sender, e) => TaskCompletion(tcs, e, () => e, () => client.DownloadDocumentV212Completed -= handler);
            client.DownloadDocumentV212Completed += handler;
            var request = new Win8.DataService.CYVIVEXContentServiceReference.DownloadDocumentV212Request(app, context, docId, token, version);
            client.DownloadDocumentV212Async(request);
            return tcs.Task;
        }

        /// <summary>
        /// Same event-to-Task pattern, for live value requests.
        /// </summary>
        private static Task<Win8.DataService.CYVIVEXContentServiceReference.GetLiveValuesCompletedEventArgs> GetLiveValuesAsyncTask(Win8.DataService.CYVIVEXContentServiceReference.CYVIVEXContentClient client, string app, string context, ObservableCollection<Service.DTO.V244.PropertyKey> args, string token, string version)
        {
            var tcs = CreateSource<Win8.DataService.CYVIVEXContentServiceReference.GetLiveValuesCompletedEventArgs>();
            EventHandler<Win8.DataService.CYVIVEXContentServiceReference.GetLiveValuesCompletedEventArgs> handler = null;
            handler = (sender, e) => TaskCompletion(tcs, e, () => e, () => client.GetLiveValuesCompleted -= handler);
            client.GetLiveValuesCompleted += handler;
            var request = new Win8.DataService.CYVIVEXContentServiceReference.GetLiveValuesRequest(app, context, args, token, version);
            client.GetLiveValuesAsync(request);
            return tcs.Task;
        }

        #endregion

        #region Initialize

        /// <summary>
        /// Sets up everything InitContentClient needs; with null settings, only the stopped flag is
        /// cleared and nothing else changes. Because the client is built lazily and then kept,
        /// calling this again does not affect a client that already exists until Stop clears it.
        /// </summary>
        public virtual void Initialize(IDataServiceSettings settings)
        {
            stopped = false;
            if (settings != null)
            {
                // Runs the shorter overload first, which also builds a new ContentDeSerializer
                // from the factory in the settings.
                Initialize(settings.Application, settings.Context, settings.DataFactory);
                this.EndPointURL =
                    string.Format("{0}://{1}:{2}/{3}/{4}",
                    settings.ContentProtocol.ToLower().Trim(new char[] { '/', ':', ' ' }),
                    settings.ContentServer.Trim(new char[] { '/', ':', ' ' }),
                    settings.ContentPort.ToString(),
                    settings.ContentService.Trim(new char[] { '/', ':', ' ' }),
                    settings.ContentServiceConfig == ServiceConfig.Secure ? "SOAP11" : "SOAP"
                    );
                this.EndpointConfig = settings.ContentServiceConfig == ServiceConfig.Secure ? Win8.DataService.CYVIVEXContentServiceReference.CYVIVEXContentClient.EndpointConfiguration.BasicHttpBinding_CYVIVEXContent1 : Win8.DataService.CYVIVEXContentServiceReference.CYVIVEXContentClient.EndpointConfiguration.BasicHttpBinding_CYVIVEXContent;
                this.ConnectionTimeOut = settings.ConnectionTimeOut;

            }
        }

        /// <summary>
        /// Stores the application and context that requests carry. It also replaces the
        /// deserializer that turns service content into library objects, giving the new one the
        /// data factory and initializing it with null.
        /// </summary>
        public virtual void Initialize(string application, string context, IDataFactory dataFactory)
        {
            stopped = false;
            Application = application;
            Context = context;
            ContentDeSerializer = new ContentDeSerializer(dataFactory);
            ContentDeSerializer.Initialize(null);
        }

        #endregion

        #region InitContentClient
        /// <summary>
        /// Builds the shared client once and leaves an existing one untouched. EndPointURL is read
        /// before the emptiness check below, so Initialize with settings has to have run first. The
        /// prefix test is case-insensitive on both sides: URLs starting with NONSECURE_URLPREFIX
        /// get the non-secure client class, and all others get the secure one. Both are built with
        /// the chosen endpoint configuration, and a non-empty EndPointURL then replaces the address
        /// that configuration gives.
        /// </summary>
        void InitContentClient()
        {
            // Any call that reaches the service clears the stop flag, so a single Stop blocks
            // DownloadDocument only until the next call.
            stopped = false;
            if (m_contentClient == null)
            {
                if (EndPointURL.ToLower().StartsWith(NONSECURE_URLPREFIX.ToLower()))
                {
                    m_contentClient = new CYVIVEX.Win8.DataService.CYVIVEXContentServiceReference.CYVIVEXContentClient_NonSecure(EndpointConfig);
                }
                else
                    m_contentClient = new CYVIVEX.Win8.DataService.CYVIVEXContentServiceReference.CYVIVEXContentClient_Secure(EndpointConfig);

                // ConnectionTimeOut counts seconds; for example, 30 gives a 30-second limit both
                // for sending and for waiting on the reply.
                m_contentClient.Endpoint.Binding.ReceiveTimeout = TimeSpan.FromSeconds(ConnectionTimeOut);
                m_contentClient.Endpoint.Binding.SendTimeout = TimeSpan.FromSeconds(ConnectionTimeOut);

                if (!string.IsNullOrEmpty(EndPointURL))
                {
                    m_contentClient.Endpoint.Address = new System.ServiceModel.EndpointAddress(EndPointURL);
                }
            }
        }
        #endregion

        /// <summary>
        /// Stored for later requests only; the existing client is not rebuilt.
        /// </summary>
        public virtual void SetToken(string token)
        {
            Token = token;
        }

        /// <summary>
        /// Fetches the meta definitions synchronously and runs them through
        /// DeserializeMetaDefinitions. A null reply leaves the empty list, while a reply that fails
        /// a deserializer stage yields null.
        /// </summary>
        public virtual IList<IMetaDefinition> GetMetaDefinitions()
        {
            List<IMetaDefinition> metaDefinitions = new List<IMetaDefinition>();
            try
            {
                // AsyncInline.Run takes a delegate that starts the async call and returns that
                // call's result, so this public method stays synchronous.
                var taskresult = AsyncInline.Run<Service.BCMetaDefinitions>(() => GetMetaDefinitionsV212Async(Application, Context, Token, SERVICEVERSION));

                if (taskresult != null)
                {
                    metaDefinitions = DeserializeMetaDefinitions(taskresult);
                }
            }
            catch (Exception ex)
            {
                metaDefinitions = null;
                // Maps the inner exception of the one caught here. ThrowServiceException throws in
                // every case, so this branch never returns.
                ThrowServiceException(ex.InnerException);
            }

            return metaDefinitions;
        }
       

        /// <summary>
        /// Any failure, including the mapped service exceptions thrown inside GetVersionAsync, is
        /// reported as version 0 rather than thrown.
        /// </summary>
        public virtual int GetVersion()
        {
            try
            {
                return AsyncInline.Run<int>(() => GetVersionAsync());
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Asks for the top of the hierarchy: the root as starting point, one level of children and
        /// no parents. The content and relations in knownContent are serialized into the arguments
        /// for the service to compare against, and the reply becomes a delta of changed content and
        /// relations. A null reply, or one whose OK flag is false, gives back an empty delta rather
        /// than null.
        /// </summary>
        public virtual IServiceContentLevelDelta GetRootObjects(IServiceContentLevelDelta knownContent)
        {
            CYVIVEX.WinX.Library.Interfaces.IServiceContentLevelDelta result = new ServiceContentLevelDelta();

            Service.DTO.V211.HierarchyDeltaArguments hdArgs = new Service.DTO.V211.HierarchyDeltaArguments()
            {
                StartingPoint = new Service.DTO.V211.HierarchyRoot(),
                ChildrenDepth = 1,
                ParentDepth = 0,
                KnownContents = CYVIVEX.WinX.DataService.ContentSerializer.SerializeServiceContent(knownContent),
                KnownRelations = CYVIVEX.WinX.DataService.ContentSerializer.SerializeServiceRelations(knownContent)
            };

            try
            {
                var taskresult = AsyncInline.Run<Service.DTO.V211.BCHierarchyDeltaShipments>(() => GetHierarchyDeltasV212Async(Application, Context, hdArgs, Token, SERVICEVERSION));
                if (taskresult != null && taskresult.OK)
                {
                    result = HierarchyDeltaToServiceContent(taskresult, knownContent);
                }
            }
            catch (Exception ex)
            {
                result = null;
                ThrowServiceException(ex.InnerException);
            }

            return result;

        }

        /// <summary>
        /// Builds a relation list from a flat list of known content: one infrastructure relation
        /// naming each item, followed by a parent-child relation for each child UID that is itself
        /// in the list. For content A with children B and C, and B with none, the result is
        /// Infra(A), A→B, Infra(B); C is left out because it is not known. Each element must
        /// implement IWinXContent, since the second loop casts every item to it.
        /// </summary>
        private ObservableCollection<Service.DTO.V211.TreeItemRelationBase> TempConvertToKnownRelations(IList<IContent> knownContent)
        {
            ObservableCollection<Service.DTO.V211.TreeItemRelationBase> contentRelations = new ObservableCollection<Service.DTO.V211.TreeItemRelationBase>();

            // Collected first so that a child listed after its parent is still recognized.
            var encounteredContent = new HashSet<Guid>();
            if (knownContent != null)
            {
                foreach (var ct in knownContent)
                {
                    encounteredContent.Add(ct.UID);
                }

                foreach (IWinXContent iwct in knownContent)
                {
                    Service.DTO.V211.InfrastructureTreeItemRelation parentContentRelation = new Service.DTO.V211.InfrastructureTreeItemRelation(iwct.UID);
                    contentRelations.Add(parentContentRelation);
                    foreach (var child in iwct.ChildUIDs)
                    {
                        if (encounteredContent.Contains(child.Guid) == true)
                        {
                            Service.DTO.V211.TreeItemRelation childContentRelation = new Service.DTO.V211.TreeItemRelation(iwct.UID, child.Guid);
                            contentRelations.Add(childContentRelation);
                        }
                    }
                }
            }
            return contentRelations;
        }
        /// <summary>
        /// Same request as GetRootObjects, but starting from the infrastructure node instead of the
        /// root. It asks for one level of children and no parents, and returns an empty delta when
        /// the reply is null or not OK.
        /// </summary>
        public virtual IServiceContentLevelDelta GetInfrastructureObjects(IServiceContentLevelDelta knownContent)
        {
            CYVIVEX.WinX.Library.Interfaces.IServiceContentLevelDelta result = new ServiceContentLevelDelta();

            Service.DTO.V211.HierarchyDeltaArguments hdArgs = new Service.DTO.V211.HierarchyDeltaArguments()
            {
                StartingPoint = new Service.DTO.V211.HierarchyInfrastructure(),
                ChildrenDepth = 1,
                ParentDepth = 0,
                KnownContents = CYVIVEX.WinX.DataService.ContentSerializer.SerializeServiceContent(knownContent),
                KnownRelations = CYVIVEX.WinX.DataService.ContentSerializer.SerializeServiceRelations(knownContent)
            };

            try
            {
                var taskresult = AsyncInline.Run<Service.DTO.V211.BCHierarchyDeltaShipments>(() => GetHierarchyDeltasV212Async(Application, Context, hdArgs, Token, SERVICEVERSION));
                if (taskresult != null && taskresult.OK)
                {
                    result = HierarchyDeltaToServiceContent(taskresult, knownContent);
                }
            }
            catch (Exception ex)
            {
                result = null;
                ThrowServiceException(ex.InnerException);
            }

            return result;

        }

    
     
        /// <summary>
        /// General form of the two methods above. It starts at the content with the given UID and
        /// passes childDepth and parentDepth straight through as the children and parent depths.
        /// The known content is serialized the same way, and a null or not-OK reply gives an empty
        /// delta.
        /// </summary>
        public IServiceContentLevelDelta GetContentLevels(Guid startingPoint, int childDepth, int parentDepth, IServiceContentLevelDelta knownContent)
        {
            CYVIVEX.WinX.Library.Interfaces.IServiceContentLevelDelta result = new ServiceContentLevelDelta();
            Service.DTO.V211.HierarchyDeltaArguments hdArgs = new Service.DTO.V211.HierarchyDeltaArguments()
            {
                StartingPoint = new Service.DTO.V211.HierarchyStartingPoint(startingPoint),
                ChildrenDepth = childDepth,
                ParentDepth = parentDepth,
                KnownContents = CYVIVEX.WinX.DataService.ContentSerializer.SerializeServiceContent(knownContent),
                KnownRelations = CYVIVEX.WinX.DataService.ContentSerializer.SerializeServiceRelations(knownContent)
            };
            try
            {
                var taskresult = AsyncInline.Run<Service.DTO.V211.BCHierarchyDeltaShipments>(() => GetHierarchyDeltasV212Async(Application, Context, hdArgs, Token, SERVICEVERSION));
                if (taskresult != null && taskresult.OK)
                {
                    result = HierarchyDeltaToServiceContent(taskresult, knownContent);
                }
            }
            catch (Exception ex)
            {
                result = null;
                // Unlike the two methods above, this passes the caught exception itself, so any
                // AggregateException is unwrapped inside ThrowServiceException.
                this.ThrowServiceException(ex);
            }

            return result;
        }

        /// <summary>
        /// Builds one property key per requested key, fetches their values, and pairs each returned
        /// value with its requesting key by content id and meta property id before converting it.
        /// Null keys send no request and return null, and a null reply or value list also gives
        /// null. If no value matches a key, the result is an empty list. Values with no content id,
        /// with no matching key, or that convert to null are dropped.
        /// </summary>
        public List<ILiveValueItem> GetLiveValues(ILiveValueKey[] keys)
        {
            Service.DTO.V244.BCLiveValues serviceLiveValues = null;
            try
            {
                var requests = new ObservableCollection<Service.DTO.V244.PropertyKey>();
                if (keys != null)
                {
                    foreach (var key in keys)
                    {
                        requests.Add(new Service.DTO.V244.PropertyKey() { ContentID = key.ContentID, MetaPropertyID = key.MetaPropertyID });
                    }
                    // Sent even for an empty key array, in which case the service receives an
                    // empty collection.
                    serviceLiveValues = AsyncInline.Run<Service.DTO.V244.BCLiveValues>(() => GetLiveValuesAsync(Application, Context, requests, Token, SERVICEVERSION));
                }
            }
            catch (Exception ex)
            {
                serviceLiveValues = null;
                ThrowServiceException(ex);
            }
            if (serviceLiveValues != null && serviceLiveValues.Values != null)
            {
                var result = new List<ILiveValueItem>();
                foreach (var item in serviceLiveValues.Values)
                {
                    if (item.ContentID != null)
                    {
                        ILiveValueKey key;
                        // ContentID is nullable in the service DTO, which is why it is checked
                        // above and why Value is read here.
                        if (TryGetLiveValueKey(keys, item.ContentID.Value, item.MetaPropertyID, out key))
                        {
                            var itemValue = this.ContentDeSerializer.ConvertToValueItem(item, key);
                            if (itemValue != null)
                            {
                                result.Add(itemValue);
                            }
                        }
                    }
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// Linear search for the first key that matches both ids, so pairing n returned values with
        /// m keys costs up to n times m comparisons. With duplicate keys, the earliest one is used.
        /// </summary>
        private bool TryGetLiveValueKey(ILiveValueKey[] keys, Guid contentUID, Guid metaPropUID, out ILiveValueKey key)
        {
            key = null;
            if (keys != null)
            {
                foreach (var item in keys)
                {
                    if (item.MetaPropertyID.Equals(metaPropUID) && item.ContentID.Equals(contentUID))
                    {
                        key = item;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Sends all the given content as deltas (property values serialized with deltaSync true)
        /// in one call. Every returned shipment is wrapped as a response with NoError, in the
        /// service's order. There is no catch here: service errors are mapped inside
        /// UpdateContentListAsync and reach the caller as thrown there.
        /// </summary>
        public IList<IResponseContent> UpdateContentList(IList<IContent> updatedContents)
        {
            List<IResponseContent> result = new List<IResponseContent>();

            Service.BCDataShipments dataShipments = AsyncInline.Run<Service.BCDataShipments>(() => UpdateContentListAsync(Application, Context, ConvertContents(updatedContents, true), Token));
            if (dataShipments.Data != null)
            {
                foreach (Service.CyvivexContent content in dataShipments.Data)
                {
                    result.Add(new ResponseContent()
                    {
                        Content = ContentDeSerializer.Deserialize(content),
                        ServiceError = DataServiceError.NoError
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the shipment from the new content with full property values (deltaSync false) and
        /// without IsDeleted, then sends it under the owner. The response carries the deserialized
        /// reply data, with NoError when the reply's OK flag is true and Unknown_ServerError
        /// otherwise. Both outcomes return a response instead of throwing.
        /// </summary>
        public IResponseContent CreateSingleContent(Guid ownerID, IContent newContent)
        {
            ResponseContent result = new ResponseContent();
            Service.CyvivexContent newContentShipment = new Service.CyvivexContent()
            {
                MetaClassID = newContent.MetaUID,
                UID = newContent.UID,
                PropertyValues = CYVIVEX.WinX.DataService.ContentSerializer.SerializeServiceContentPropertyValues(newContent, false),
                Version = newContent.Version,
            };

            try
            {
                Service.BCDataShipment serverData = AsyncInline.Run<Service.BCDataShipment>(() => CreateSingleContentAsync(Application, Context, ownerID.ToString(), newContentShipment, Token, SERVICEVERSION));
                result.Content = ContentDeSerializer.Deserialize(serverData.Data);
                if (serverData.OK == true) result.ServiceError = DataServiceError.NoError; else result.ServiceError = DataServiceError.Unknown_ServerError;
            }
            catch (Exception ex)
            {
                // ThrowServiceException always throws, so result is never returned along this
                // path.
                ThrowServiceException(ex);
            }
            return result;

        }

        /// <summary>
        /// Returns null at once while stopped, without touching the client. Otherwise it downloads
        /// the bytes using the string form of the document id, and failures are mapped and thrown.
        /// </summary>
        public byte[] DownloadDocument(Guid documentId, Guid taskId)
        {
            if (!stopped)
            {
                byte[] result = null;
                try
                {
                    result = AsyncInline.Run<byte[]>(() => DownloadDocumentV212Async(Application, Context, documentId.ToString(), Token, SERVICEVERSION));
                }
                catch (Exception ex)
                {
                    ThrowServiceException(ex);
                }
                return result;
            }
            else return null;
        }

        /// <summary>
        /// Runs the upload and turns the service reply into a response: the returned data is
        /// deserialized, and the reply's OK flag maps to NoError or else to Unknown_ServerError.
        /// Failures go to ThrowServiceException, which always throws, so the closing null return
        /// only satisfies the compiler.
        /// </summary>
        public IResponseContent UploadDocument(Guid documentId, string fileType, byte[] stream, Guid taskId)
        {
            try
            {
                Win8.DataService.CYVIVEXContentServiceReference.UploadFileCompletedEventArgs taskresult = AsyncInline.Run<Win8.DataService.CYVIVEXContentServiceReference.UploadFileCompletedEventArgs>(() => UploadDocumentAsync(documentId, fileType, stream, taskId));
                return new ResponseContent()
                {
                    Content = ContentDeSerializer.Deserialize(taskresult.Result.UploadFileResult.Data),
                    ServiceError = taskresult.Result.UploadFileResult.OK ? DataServiceError.NoError : DataServiceError.Unknown_ServerError
                };
            }
            catch (Exception ex)
            {
                this.ThrowServiceException(ex);
            }

            return null;
        }

        /// <summary>
        /// Makes sure a client exists, then hands it the file bytes plus the ids and credentials
        /// that CreateUploadFileAsyncTask moves into HTTP headers. It is protected, unlike the
        /// other async helpers, so derived classes can await the upload directly.
        /// </summary>
        protected async Task<Win8.DataService.CYVIVEXContentServiceReference.UploadFileCompletedEventArgs> UploadDocumentAsync(Guid documentId, string fileType, byte[] stream, Guid taskId)
        {
            Win8.DataService.CYVIVEXContentServiceReference.UploadFileCompletedEventArgs response = null;
            if (m_contentClient == null)
            {
                InitContentClient();
            }
            try
            {
                response = await CreateUploadFileAsyncTask(this.m_contentClient, stream, documentId.ToString(), fileType, this.Application, this.Context, this.Token);
            }
            catch (Exception ex)
            {
                this.ThrowServiceException(ex);
            }
            return (response != null) ? response : null;
        }


        /// <summary>
        /// Translates a hierarchy reply into a library delta. Changed items not marked deleted are
        /// deserialized fresh. A deleted item is not deserialized; instead it is looked up by UID
        /// in knownContent, and each known match is re-added flagged as deleted. So a deletion of
        /// content the caller did not hold, or any deletion when knownContent is null, adds
        /// nothing. Each relation's type follows its runtime class.
        /// </summary>
        private IServiceContentLevelDelta HierarchyDeltaToServiceContent(Service.DTO.V211.BCHierarchyDeltaShipments input, IServiceContentLevelDelta knownContent)
        {
            CYVIVEX.WinX.Library.Interfaces.IServiceContentLevelDelta result = new CYVIVEX.WinX.Library.Classes.ServiceContentLevelDelta();
            var contentDelta = input;
            foreach (var upd in contentDelta.ChangedContent)
            {
                if (upd.IsDeleted == false)
                {
                    IServiceContent sc = new ServiceContent();
                    sc.Content = ContentDeSerializer.Deserialize(upd);
                    sc.IsDeleted = false;
                    result.Contents.Add(sc);
                }
                else
                {
                    if (knownContent != null)
                    {
                        foreach (var content in knownContent.Contents)
                        {
                            if (content.Content.UID == upd.UID)
                            {
                                IServiceContent sc = new ServiceContent();
                                sc.Content = content.Content;
                                sc.IsDeleted = true;
                                result.Contents.Add(sc);
                            }
                        }
                    }
                }
            }
            if (contentDelta != null)
            {
                foreach (Service.DTO.V211.TreeItemRelation rel in contentDelta.ChangedRelations)
                {
                    ServiceRelationType rt = ServiceRelationType.Content;
                    // RootTreeItemRelation is tested before InfrastructureTreeItemRelation, and
                    // anything else stays a plain content relation. Each relation keeps its
                    // parent, child and deleted flag.
                    if (rel is Service.DTO.V211.RootTreeItemRelation) rt = ServiceRelationType.Root;
                    else if (rel is Service.DTO.V211.InfrastructureTreeItemRelation) rt = ServiceRelationType.Infrastructure;
                    result.Relations.Add(new ServiceRelation(rt, rel.Parent, rel.Child, rel.IsDeleted));
                }
            }

            return result;
        }



        /// <summary>
        /// Converts each input in order, passing deltaSync on to the property serializer.
        /// </summary>
        private ObservableCollection<Service.CyvivexContent> ConvertContents(IList<IContent> inputContents, bool deltaSync)
        {
            var outputContents = new ObservableCollection<Service.CyvivexContent>();
            foreach (var inputContent in inputContents)
            {
                outputContents.Add(ConvertContent(inputContent, deltaSync));
            }
            return outputContents;
        }

        /// <summary>
        /// Copies the identity, meta class, version and deleted flag; only the property values
        /// depend on deltaSync.
        /// </summary>
        private Service.CyvivexContent ConvertContent(IContent inputContent, bool deltaSync)
        {
            Service.CyvivexContent retvalues =
                new Service.CyvivexContent()
                {
                    MetaClassID = inputContent.MetaUID,
                    UID = inputContent.UID,
                    PropertyValues = CYVIVEX.WinX.DataService.ContentSerializer.SerializeServiceContentPropertyValues(inputContent, deltaSync),
                    Version = inputContent.Version,
                    IsDeleted = inputContent.IsDeleted
                };
            return retvalues;
        }
        /// <summary>
        /// Runs three deserializers as a chain: the selective lists come first, they feed the meta
        /// property deserializer, and that one feeds the definition deserializer, here the V250
        /// variant. Each stage must report Initialized before the next one is used. If the input is
        /// null or any stage is not initialized, the result is null. The method is static, so it
        /// needs no handler instance.
        /// </summary>
        public static List<IMetaDefinition> DeserializeMetaDefinitions(Service.BCMetaDefinitions metaDefinitions)
        {

            SelectiveListDeserializer selectiveListDeserializer = new SelectiveListDeserializer();
            MetaPropertyDeSerializer metaPropertyDeSerializer = new MetaPropertyDeSerializer();
            DefinitionDeSerializer definitionDeSerializer = new DefinitionDeserializer_V250(); 

            if (metaDefinitions != null && selectiveListDeserializer.Initialized())
            {
                var selectiveLists = selectiveListDeserializer.Deserialize(metaDefinitions.SelectiveLists);
                metaPropertyDeSerializer.Initialize(selectiveLists);
                if (metaPropertyDeSerializer.Initialized())
                {
                    definitionDeSerializer.Initialize(metaPropertyDeSerializer);
                    if (definitionDeSerializer.Initialized())
                    {
                        return definitionDeSerializer.Deserialize(metaDefinitions.Data);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Unwraps one level of AggregateException to choose the category, then throws one of three
        /// service exceptions carrying the caught exception's inner exception. It never returns,
        /// which is why its callers follow it with placeholder returns.
        /// </summary>
        private void ThrowServiceException(Exception ex)
        {
            var aggregateException = ex as AggregateException;
            var e = aggregateException != null ? ex.InnerException : ex;

            // An exception that is already mapped is wrapped again as the same type, so repeated
            // passes through here keep the category.
            // The service answers an invalid token with HTTP 401: .NET's WCF client raises it as a
            // MessageSecurityException, Mono's as a WebException carrying the 401 response.
            if (e is System.ServiceModel.Security.MessageSecurityException || e is TokenExpiredException
                || ((e as System.Net.WebException)?.Response as System.Net.HttpWebResponse)?.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                throw new TokenExpiredException("Invalid token.", ex.InnerException);
            }
            else if (e is System.TimeoutException || e is WebServiceTimeoutException)
            {
                // Both the framework's TimeoutException and an already mapped timeout land here.
                throw new WebServiceTimeoutException("Webservice timeout.", ex.InnerException);
            }
            else
            {
                // Every other failure is reported as the service being unreachable.
                throw new WebServiceUnavailableException("Webservice could not be reached", ex.InnerException);
            }
        }       

        /// <summary>
        /// Reports the service as online without contacting it.
        /// </summary>
        public bool ServiceIsOnline()
        {
            return true;
        }

        /// <summary>
        /// Disposing only performs Stop, so the handler can still be initialized and used again
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// Marks the handler stopped and drops the shared client. The next call through
        /// InitContentClient builds a new client from the current settings and clears the flag
        /// again.
        /// </summary>
        public void Stop()
        {
            stopped = true;
            m_contentClient = null;
        }

    }


}
