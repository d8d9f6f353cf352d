/*
 * Wraps the event-based calls of the generated content service client in tasks, giving the sync
 * handler one private async wrapper per operation. Each wrapper first builds the shared
 * m_contentClient through InitContentClient when it is null. It then awaits the matching static
 * helper and takes the operation-specific result out of the completed event args. Any exception
 * goes to ThrowServiceException. Each helper creates a completion source, subscribes a Completed
 * handler that can unsubscribe itself, and only then starts the call, so the handler is in place
 * before the client can raise the event. The upload helper also attaches its metadata as HTTP
 * headers inside an OperationContextScope.
 */
using System;
using System.Net;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.ServiceModel;
using System.ServiceModel.Channels;

using CYVIVEX.DataService.CYVIVEXContentServiceReference;
using UploadFileCompletedEventArgs = CYVIVEX.DataService.CYVIVEXContentServiceReference.UploadFileCompletedEventArgs;

namespace CYVIVEX.DataService
{
    public partial class DataServiceSyncHandler
    {
        /// <summary>
        /// Get the complete MetaDefinitions (and the Token if this is a new connection)
        /// </summary>
        /// <returns></returns>
        private async Task<Service.BCMetaDefinitions> GetMetaDefinitionsV212Async(string app, string context, string token, string version)
        {
            // The client is created lazily and shared by every call on this handler.
            // InitContentClient reads EndPointURL, EndpointConfig and ConnectionTimeOut, so
            // Initialize(IDataServiceSettings) must have run before the first wrapper call.
            if (this.m_contentClient == null)
            {
                this.InitContentClient();
            }

            try
            {
                var mdresult = await DataServiceSyncHandler.GetMetaDefinitionsV212AsyncTask(this.m_contentClient, app, context, token, version);
                // Null event args give null. Otherwise the typed V212 result is taken from the
                // generated response wrapper inside the args.
                return mdresult != null ? mdresult.Result.GetMetaDefinitionsV212Result : null;
            }
            catch (Exception ex)
            {
                // ThrowServiceException throws on every branch, so the return null below is never
                // reached at run time.
                this.ThrowServiceException(ex);
            }
            return null;
        }

        /// <summary>
        /// Get the current version of the service
        /// </summary>
        /// <returns></returns>
        private async Task<int> GetVersionAsync()
        {
            if (this.m_contentClient == null)
            {
                this.InitContentClient();
            }

            try
            {
                var mdresult = await DataServiceSyncHandler.GetVersionTask(this.m_contentClient);
                // There is no null check on the args here, unlike the other wrappers. Any
                // exception from this method, including the mapped one, is turned into 0 by the
                // public GetVersion.
                return mdresult.Result.GetVersionResult;
            }
            catch (Exception ex)
            {
                this.ThrowServiceException(ex);
            }
            return 0;

        }

        /// <summary>
        /// Serves all three hierarchy queries in DataServiceSyncHandler.cs: root, infrastructure
        /// and an explicit starting point. They differ only in the hdArgs they build.
        /// </summary>
        private async Task<Service.DTO.V211.BCHierarchyDeltaShipments> GetHierarchyDeltasV212Async(string app, string context, Service.DTO.V211.HierarchyDeltaArguments hdArgs, string token, string version, object userState)
        {
            if (this.m_contentClient == null)
            {
                this.InitContentClient();
            }

            try
            {
                var mdresult =
                     await DataServiceSyncHandler.GetHierarchyDeltasV212AsyncTask(this.m_contentClient, app, context, hdArgs, token, version, userState);

                return mdresult != null ? mdresult.Result.GetHierarchyDeltasV212Result : null;
            }
            catch (Exception ex)
            {
                this.ThrowServiceException(ex);
            }
            return null;
        }

        /// <summary>
        /// The whole batch of converted contents goes out in one request. The service version comes
        /// from SERVICEVERSION inside the helper rather than from a parameter.
        /// </summary>
        private async Task<Service.BCDataShipments> UpdateContentListAsync(string app, string context, ObservableCollection<Service.CyvivexContent> dataShipments, string token)
        {
            if (this.m_contentClient == null)
            {
                this.InitContentClient();
            }

            try
            {
                var mdresult = await DataServiceSyncHandler.UpdateContentListV212AsyncTask(this.m_contentClient, app, context, dataShipments, token);
                return mdresult != null ? mdresult.Result.UpdateContentListV212Result : null;
            }
            catch (Exception ex)
            {
                this.ThrowServiceException(ex);
            }
            return null;
        }

        /// <summary>
        /// ownerId arrives as a string; CreateSingleContent converts its Guid with ToString()
        /// before calling.
        /// </summary>
        private async Task<Service.BCDataShipment> CreateSingleContentAsync(string app, string context, string ownerId, Service.CyvivexContent dataShipment, string token, string version)
        {
            if (this.m_contentClient == null)
            {
                this.InitContentClient();
            }

            try
            {
                var mdresult = await DataServiceSyncHandler.CreateSingleContentV212AsyncTask(this.m_contentClient, app, context, ownerId, dataShipment, token, version);
                return mdresult != null ? mdresult.Result.CreateSingleContentV212Result : null;
            }
            catch (Exception ex)
            {
                this.ThrowServiceException(ex);
            }
            return null;
        }

        /// <summary>
        /// Yields the raw document bytes from the response, or null when no event args came back.
        /// </summary>
        private async Task<byte[]> DownloadDocumentV212Async(string app, string context, string docId, string token, string version)
        {
            if (this.m_contentClient == null)
            {
                this.InitContentClient();
            }

            try
            {
                var mdresult = await DataServiceSyncHandler.DownloadDocumentV212AsyncTask(this.m_contentClient, app, context, docId, token, version);
                return mdresult != null ? mdresult.Result.DownloadDocumentV212Result : null;
            }
            catch (Exception ex)
            {
                this.ThrowServiceException(ex);
            }
            return null;
        }

        /// <summary>
        /// The helper matches completions to its own per-call state object, so concurrent
        /// live-value requests on the shared client each resolve their own task.
        /// </summary>
        private async Task<Service.DTO.V244.BCLiveValues> GetLiveValuesAsync(
            string app,
            string context,
            ObservableCollection<Service.DTO.V244.PropertyKey> args,
            string token,
            string version,
            object userState)
        {
            if (this.m_contentClient == null)
            {
                this.InitContentClient();
            }

            try
            {
                var mdresult =
                    await DataServiceSyncHandler.GetLiveValuesAsyncTask(this.m_contentClient, app, context, args, token, version);

                return mdresult != null ? mdresult.Result.GetLiveValuesResult : null;
            }
            catch (Exception ex)
            {
                this.ThrowServiceException(ex);
            }
            return null;
        }


        #region Errror

        #endregion

        #region AsyncTasks

        /// <summary>
        /// The handler is subscribed before the request is started, so it is attached whenever the
        /// client raises GetMetaDefinitionsV212Completed.
        /// </summary>
        static Task<GetMetaDefinitionsV212CompletedEventArgs> GetMetaDefinitionsV212AsyncTask(
            CYVIVEXContentClient client, string app, string context, string token, string version)
        {
            var tcs = CreateSource<GetMetaDefinitionsV212CompletedEventArgs>();

            // handler is declared as null first so that the lambda can refer to itself in the
            // detach callback it passes to TaskCompletion.
            EventHandler<GetMetaDefinitionsV212CompletedEventArgs> handler = null;
            handler = (sender, e) =>
                    TaskCompletion(tcs, e,
                                   () => { return e; },
                                   () => client.GetMetaDefinitionsV212Completed -= handler);
            client.GetMetaDefinitionsV212Completed += handler;

            GetMetaDefinitionsV212Request request = new GetMetaDefinitionsV212Request(app, context, token, version);
            client.GetMetaDefinitionsV212Async(request);
            return tcs.Task;
        }

        /// <summary>
        /// Exceptions raised while subscribing or starting the call are rethrown to the awaiting
        /// wrapper, which passes them on to ThrowServiceException.
        /// </summary>
        static Task<GetVersionCompletedEventArgs> GetVersionTask(
            CYVIVEXContentClient client)
        {
            try
            {
                var tcs = CreateSource<GetVersionCompletedEventArgs>();

                EventHandler<GetVersionCompletedEventArgs> handler = null;
                handler = (sender, e) =>
                        TaskCompletion(tcs, e,
                                       () => { return e; },
                                       () => client.GetVersionCompleted -= handler);
                client.GetVersionCompleted += handler;

                GetVersionRequest request = new GetVersionRequest();
                client.GetVersionAsync(request);
                return tcs.Task;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The request carries app, context, hdArgs, token and version. The completion is matched
        /// only by event subscription, with no per-call state.
        /// </summary>
        static Task<GetHierarchyDeltasV212CompletedEventArgs> GetHierarchyDeltasV212AsyncTask(
            CYVIVEXContentClient client, string app, string context, Service.DTO.V211.HierarchyDeltaArguments hdArgs, string token, string version, object userState)
        {
            try
            {
                var tcs = CreateSource<GetHierarchyDeltasV212CompletedEventArgs>();

                EventHandler<GetHierarchyDeltasV212CompletedEventArgs> handler = null;
                handler = (sender, e) =>
                        TaskCompletion(tcs, e,
                                       () => { return e; },
                                       () => client.GetHierarchyDeltasV212Completed -= handler);
                client.GetHierarchyDeltasV212Completed += handler;

                GetHierarchyDeltasV212Request request = new GetHierarchyDeltasV212Request(app, context, hdArgs, token, version);
                client.GetHierarchyDeltasV212Async(request);
                return tcs.Task;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private static Task<UpdateContentListV212CompletedEventArgs> UpdateContentListV212AsyncTask(
            CYVIVEXContentClient client, string app, string context, ObservableCollection<Service.CyvivexContent> dataShipments, string token)
        {
            var tcs = CreateSource<UpdateContentListV212CompletedEventArgs>();

            EventHandler<UpdateContentListV212CompletedEventArgs> handler = null;
            handler = (sender, e) =>
                    TaskCompletion(tcs, e,
                                   () => { return e; },
                                   () => client.UpdateContentListV212Completed -= handler);
            client.UpdateContentListV212Completed += handler;

            // The request constructor takes the token before the content list, and the version is
            // the SERVICEVERSION constant.
            UpdateContentListV212Request request = new UpdateContentListV212Request(app, context, token, dataShipments, SERVICEVERSION);
            client.UpdateContentListV212Async(request);
            return tcs.Task;
        }

        private static Task<CreateSingleContentV212CompletedEventArgs> CreateSingleContentV212AsyncTask(
            CYVIVEXContentClient client, string app, string context, string ownerId, Service.CyvivexContent dataShipment, string token, string version)
        {
            var tcs = CreateSource<CreateSingleContentV212CompletedEventArgs>();

            EventHandler<CreateSingleContentV212CompletedEventArgs> handler = null;
            handler = (sender, e) =>
                    TaskCompletion(tcs, e,
                                   () => { return e; },
                                   () => client.CreateSingleContentV212Completed -= handler);
            client.CreateSingleContentV212Completed += handler;

            // Here the token comes before the content and the caller's version comes last, which
            // is a different order from the method's parameters.
            CreateSingleContentV212Request request = new CreateSingleContentV212Request(app, context, ownerId, token, dataShipment, version);
            client.CreateSingleContentV212Async(request);
            return tcs.Task;
        }

        /// <summary>
        /// Uploads differ from the other calls: the request body holds only the file bytes, and
        /// application, context, token, document id and file type travel as HTTP request headers.
        /// </summary>
        private static Task<UploadFileCompletedEventArgs> CreateUploadFileAsyncTask(CYVIVEXContentClient client, Byte[] streamData, string docId, string fileType, string app, string context, string token)
        {
            var tcs = CreateSource<UploadFileCompletedEventArgs>();

            EventHandler<UploadFileCompletedEventArgs> handler = null;
            handler = (sender, e) =>
                    TaskCompletion(tcs, e,
                                   () => { return e; },
                                   () => client.UploadFileCompleted -= handler);
            client.UploadFileCompleted += handler;

            // The scope makes an OperationContext for the client's channel current, so the headers
            // registered below apply to the call started inside it. The call has to be started
            // before the scope is disposed.
            using (OperationContextScope scope = new OperationContextScope(client.InnerChannel))
            {
                HttpRequestMessageProperty requestMessage = new HttpRequestMessageProperty();
                requestMessage.Headers[APP_HEADER] = app;
                requestMessage.Headers[CONTEXT_HEADER] = context;
                requestMessage.Headers[AUTHTOKEN_HEADER] = token;
                requestMessage.Headers[DOCUMENTID_HEADER] = docId;

                // fileType must not be null. Any value containing the JPEG pattern is sent as
                // exactly that pattern; for example, '*.png;*.jpg;*.jpeg' is sent as
                // '*.jpg;*.jpeg'.
                if (fileType.Contains("*.jpg;*.jpeg"))
                {
                    requestMessage.Headers[FILETYPE_HEADER] = "a"; // fuer win8 als pic importieren
                    requestMessage.Headers[FILETYPE_HEADER] = "*.jpg;*.jpeg";
                }
                else
                {
                    requestMessage.Headers[FILETYPE_HEADER] = fileType;
                }


                // Registering the property under HttpRequestMessageProperty.Name is what makes the
                // HTTP transport send these headers with the outgoing message.
                OperationContext.Current.OutgoingMessageProperties.Add(HttpRequestMessageProperty.Name, requestMessage);

                UploadFileRequest request = new UploadFileRequest(streamData);
                client.UploadFileAsync(request);
            }

            return tcs.Task;
        }

        private static Task<DownloadDocumentV212CompletedEventArgs> DownloadDocumentV212AsyncTask(
            CYVIVEXContentClient client, string app, string context, string docId, string token, string version)
        {
            var tcs = CreateSource<DownloadDocumentV212CompletedEventArgs>();

            EventHandler<DownloadDocumentV212CompletedEventArgs> handler = null;
            handler = (sender, e) =>
                    TaskCompletion(tcs, e,
                                   () => { return e; },
                                   () => client.DownloadDocumentV212Completed -= handler);
            client.DownloadDocumentV212Completed += handler;

            DownloadDocumentV212Request request = new DownloadDocumentV212Request(app, context, docId, token, version);
            client.DownloadDocumentV212Async(request);
            return tcs.Task;
        }

        private static Task<GetLiveValuesCompletedEventArgs> GetLiveValuesAsyncTask(
            CYVIVEXContentClient client,
            string app,
            string context,
            ObservableCollection<CYVIVEX.Service.DTO.V244.PropertyKey> args,
            string token,
            string version)
        {
            var tcs = CreateSource<GetLiveValuesCompletedEventArgs>();

            // A fresh object identifies this call. Completions for other GetLiveValues calls on
            // the same client carry a different UserState and are ignored by this handler.
            object callState = new object();
            EventHandler<GetLiveValuesCompletedEventArgs> handler = null;
            handler = (sender, e) =>
            {
                if (!object.ReferenceEquals(e.UserState, callState))
                {
                    return;
                }
                // The handler unsubscribes itself only when its own completion arrives, so
                // TaskCompletion gets no detach callback here.
                client.GetLiveValuesCompleted -= handler;
                TaskCompletion(tcs, e,
                               () => { return e; },
                               null);
            };
            client.GetLiveValuesCompleted += handler;

            GetLiveValuesRequest request = new GetLiveValuesRequest(app, context, args, token, version);
            client.GetLiveValuesAsync(request, callState);
            return tcs.Task;
        }

        #endregion
    }
}
