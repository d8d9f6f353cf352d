/*
 * Implements the V2.1.1 operations for hierarchy deltas, file upload, and updating and creating
 * content, on top of the V2.1.0 implementation. Each operation builds its result shipment, runs
 * InitializeIfNecessary, validates the token through Environment.ValidTokenID to obtain the
 * caller's session, and answers HTTP 401 when the token is rejected; otherwise it resolves the
 * application and context. Written content is converted to CyvivexContent for the requested
 * version, filtered by ViewProvider.EvaluateUserRights before it is returned, and reported to the
 * ViewProvider so the view cache follows the change. Hierarchy deltas go through DetermineChanges,
 * which collects server items from the view cache or by a direct load and then drops what the
 * client already holds. Most operations finish by passing their arguments and result to
 * CyvivexServiceLogger.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Content;
using CYVIVEX.Kernel.Content.Data.Classes;
using CYVIVEX.Service.DTO.V211;

namespace CYVIVEX.Service
{
    /// <summary>
    /// Implementation for the V2.1.1 version of the CYVIVEX services WCF contract
    /// This implementation calls methods of the CYVIVEXEnvironment.
    /// </summary>
    public abstract class CyvivexServiceImplementation_V211 : CyvivexServiceImplementation_V210
    {
        #region Variables
        /// <summary>
        /// These IDs identify each operation in the service call log and are passed as logID to
        /// CyvivexServiceLogger.LogServiceCall.
        /// </summary>
        private static int c_MethodGetContentDeltasV211 = 5100;
        private static int c_MethodUploadFile = 5101;
        private static int c_MethodCreateSingleContent = 5102;
        #endregion Variables

        #region WCF ServiceOperation Implementation

        /// <summary>
        /// Returns only the changed contents and relations for the requested starting point, and OK
        /// becomes true only after both lists are filled. Errors, including the
        /// NullReferenceException that DetermineChanges throws for missing args, are logged and end
        /// up as an Exception error code.
        /// </summary>
        public BCHierarchyDeltaShipments GetHierarchyDeltas(string appName, string contextName, HierarchyDeltaArguments args, string authentication, int version)
        {
            BCHierarchyDeltaShipments result = new BCHierarchyDeltaShipments();
            if (InitializeIfNecessary(result))
            {
                try
                {
                    result.SetEnvironmentInformation(this.Environment);
                    ApplicationContext app = null;
                    Context ctx = null;
                    CYVIVEXSession session = null;
                    // A valid token also makes the caller's session the environment's
                    // ExternalSession.
                    if (Environment.ValidTokenID(authentication, result, out session))
                    {
                        // Get context from request data
                        if (GetApplicationAndContext(appName, contextName, out app, out ctx, result))
                        {
                            List<CyvivexContent> changedContent = null;
                            List<TreeItemRelationBase> changedRelations = null;
                            List<CyvivexContent> serverContents = null;
                            // serverContents is filled but not put into the response.
                            this.DetermineChanges(args, out changedContent, out changedRelations, out serverContents, ctx, version, session);
                            result.ChangedContent = changedContent.ToArray();
                            result.ChangedRelations = changedRelations.ToArray();
                            result.OK = true;
                        }
                    }
                    else
                    {
                        WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Unauthorized;
                    }
                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(825, this, ex);
                    result.SetErrorCode(BroadcastErrorCodes.Exception, ex.Message);
                }
            }
            // Logged on every path, including failed initialization; authentication is not among
            // the logged values.
            CyvivexServiceLogger.LogServiceCall(c_MethodGetContentDeltasV211
                , System.Reflection.MethodBase.GetCurrentMethod()
                , new object[] { appName, contextName, args }
                , result);
            return result;
        }

        /// <summary>
        /// Two loading paths exist. The view cache is used when one exists for the context and
        /// ChildrenDepth is negative; otherwise a direct load runs when ChildrenDepth is
        /// non-negative or the cache is disabled. Example: ChildrenDepth -1 with the cache enabled
        /// but not yet built schedules an update and loads nothing, so both change lists come back
        /// empty. ChildrenDepth 2 always loads directly.
        /// </summary>
        protected virtual void DetermineChanges(HierarchyDeltaArguments args, out List<CyvivexContent> changedContents, out List<TreeItemRelationBase> changedRelations, out List<CyvivexContent> serverContents, Context ctx, int version, CYVIVEXSession session)
        {
            if (args != null && args.StartingPoint != null)
            {
                Dictionary<Guid, CyvivexContent> allItems = null;
                ISet<TreeItemRelation> allRelations = null;

                ViewCacheState cacheState = this.Environment.ViewProvider.GetViewCache(ctx);
                // A missing cache combined with a negative depth on either side schedules a cache
                // update for this context. For example, ParentDepth -1 with ChildrenDepth 3
                // schedules it and still loads directly below.
                if (this.Environment.ViewCacheEnabled && cacheState == null && (args.ChildrenDepth < 0 || args.ParentDepth < 0))
                {
                    this.Environment.ViewProvider.ScheduleViewCacheUpdate(ctx);
                }
                ISet<CyvivexContent> knownContents = null;
                // Take only entries with property values.
                if (args.KnownContents != null && args.KnownContents.Length > 0)
                {
                    knownContents = new HashSet<CyvivexContent>();
                    // Known contents without property values are left out of the set handed to the
                    // loaders, but GetChangedContents still compares against the full
                    // args.KnownContents.
                    knownContents.UnionWith(args.KnownContents.Cast<CyvivexContent>().Where(item => item.PropertyValues != null && item.PropertyValues.Count() > 0));
                }
                if (cacheState != null && args.ChildrenDepth < 0)
                {
                    // ViewData requested with a fully populated ViewCache
                    cacheState.GetViewData((HierarchyStartingPoint)args.StartingPoint, args.ParentDepth, args.ChildrenDepth, ctx.GetGroupRightsEvaluator(), out allItems, out allRelations, knownContents, version, session);
                }
                else
                {
                    // Load directly when the children depth is limited or the ViewCache is disabled.
                    if (args.ChildrenDepth >= 0 || !this.Environment.ViewCacheEnabled)
                    {
                        this.Environment.ViewProvider.CollectServerContentAndRelations((HierarchyStartingPoint)args.StartingPoint, knownContents, args.ChildrenDepth, args.ParentDepth, ctx, out allItems, out allRelations, version, session);
                    }
                }

                // Everything the server found, before the comparison takes out what the client knows.
                serverContents = allItems != null ? allItems.Values.ToList() : new List<CyvivexContent>();
                // Both comparisons remove matched entries from allItems and allRelations in place;
                // when nothing was loaded they return empty lists.
                changedContents = GetChangedContents(args.KnownContents, allItems);
                changedRelations = GetChangedRelations(args.KnownRelations, allRelations);
            }
            else
            {
                // Missing args or StartingPoint reach callers as this exception;
                // GetHierarchyDeltas turns it into an Exception error code.
                throw new NullReferenceException("One of the arguments was null.");
            }
        }

        /// <summary>
        /// Compares client relations against the server set. Matches are removed from
        /// serverRelations, and the remaining client relations are flagged IsDeleted on the
        /// client's own objects. Example: client {A, B} and server {B, C} yield A flagged deleted,
        /// then C. A null server set returns an empty list, so no deletions are reported in that
        /// case.
        /// </summary>
        private List<TreeItemRelationBase> GetChangedRelations(TreeItemRelationBase[] clientRelations, ISet<TreeItemRelation> serverRelations)
        {
            List<TreeItemRelationBase> changedRelation = new List<TreeItemRelationBase>();
            if (serverRelations != null)
            {
                if (clientRelations != null)
                {
                    foreach (TreeItemRelationBase relation in clientRelations)
                    {
                        // Membership uses the set's equality for TreeItemRelation, and the casts
                        // require every client relation to be a TreeItemRelation.
                        if (serverRelations.Contains((TreeItemRelation)relation))
                        {
                            // Nothing to do, relation is up to date.
                            serverRelations.Remove((TreeItemRelation)relation);
                        }
                        else
                        {
                            // Create a deleted entry
                            ((TreeItemRelation)relation).IsDeleted = true;
                            changedRelation.Add(relation);
                        }
                    }
                }
                // Everything left server relations must be changed
                changedRelation.AddRange(serverRelations);
            }
            return changedRelation;
        }

        /// <summary>
        /// Matches by UID and drops server items whose Version equals the client's; everything else
        /// remains. Example: client {X v1, Y v2} and server {X v1, Y v3, Z v1} return Y v3 and Z
        /// v1. Unlike relations, items that only the client has produce no entry. A null server
        /// dictionary yields an empty list.
        /// </summary>
        private List<CyvivexContent> GetChangedContents(CyvivexContent[] clientContent, Dictionary<Guid, CyvivexContent> serverContent)
        {
            List<CyvivexContent> changedContent = new List<CyvivexContent>();
            if (serverContent != null)
            {
                if (clientContent != null)
                {
                    foreach (CyvivexContent content in clientContent)
                    {
                        CyvivexContent matchingContent;
                        if (serverContent.TryGetValue(content.UID, out matchingContent))
                        {
                            if (matchingContent.Version == content.Version)
                            {
                                // No differences found
                                serverContent.Remove(content.UID);
                            }
                        }
                    }
                }
                // Everything left in servercontent has to be added to the changed.
                changedContent.AddRange(serverContent.Values);
            }
            return changedContent;
        }

        /// <summary>
        /// Uploads the specified file into a given document container
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public virtual BCDataShipment UploadFile(Stream stream)
        {
            // Read context from the request headers directly. If there are any errors, this service delivers nothing.
            // because the data shipment will hold the information on what went wrong.
            BCDataShipment result = new BCDataShipment();
            if (InitializeIfNecessary(result))
            {
                result.SetEnvironmentInformation(this.Environment);
                // All request data comes from headers because the body is the raw file stream; a
                // missing header yields null.
                string appName = WebOperationContext.Current.IncomingRequest.Headers[CyvivexServiceImplementation_V211.APP_NAME_HEADER];
                string documentID = WebOperationContext.Current.IncomingRequest.Headers[CyvivexServiceImplementation_V211.DOCUMENT_ID_HEADER];
                string authentication = WebOperationContext.Current.IncomingRequest.Headers[CyvivexServiceImplementation_V211.AUTHENTIFICATION_HEADER];
                string contextName = WebOperationContext.Current.IncomingRequest.Headers[CyvivexServiceImplementation_V211.CONTEXT_NAME_HEADER];
                string filetype = WebOperationContext.Current.IncomingRequest.Headers[CyvivexServiceImplementation_V211.FILE_TYPE_HEADER];
                string versionAsText = WebOperationContext.Current.IncomingRequest.Headers["serviceVersion"];

                int version = 0;
                // A missing or non-numeric serviceVersion header, for example "abc", falls back to
                // GetVersion().
                if (!int.TryParse(versionAsText, out version))
                {
                    version = GetVersion();
                }

                CYVIVEXSession session = null;
                if (Environment.ValidTokenID(authentication, result, out session))
                {
                    ApplicationContext app = null;
                    Context ctx = null;
                    if (GetApplicationAndContext(appName, contextName, out app, out ctx, result))
                    {
                        // A null container leaves Data unset; any error details are whatever was
                        // written into result.
                        ContentClass container = InternalUploadFile(stream, result, documentID, filetype, ctx, session);
                        if (container != null)
                        {
                            CyvivexContent cyvivexContent = CYVIVEXContent.ToCyvivexContent(ctx, container, version);

                            result.Data = cyvivexContent;

                            // Notified after the conversion, so the ViewProvider sees the uploaded
                            // content.
                            Environment.ViewProvider.OnObjectChanged(container, ctx);
                        }
                    }
                }
                else
                {
                    WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Unauthorized;
                }
            }

            // The stream is not logged, so the parameter list is null.
            CyvivexServiceLogger.LogServiceCall(c_MethodUploadFile
                , System.Reflection.MethodBase.GetCurrentMethod()
                , null
                , result);

            return result;
        }

        /// <summary>
        /// Add or changes a number of CyvivexContent items. For each of the changed shipments a single transaction is created. 
        /// </summary>
        /// <param name="appName"></param>
        /// <param name="contextName"></param>
        /// <param name="authentication"></param>
        /// <param name="dataShipments"></param>
        /// <returns>A result structure holding an information weather all updates were successful or not.</returns>
        internal virtual BCDataShipments UpdateContentList(string appName, string contextName, string authentication, CyvivexContent[] dataShipments, int version)
        {
            BCDataShipments result = new BCDataShipments();
            // Logged at entry with ID -99 and no result, with authentication replaced by "***" and
            // the shipments left out; nothing is logged at the end of this method.
            CyvivexServiceLogger.LogServiceCall(-99
                , System.Reflection.MethodBase.GetCurrentMethod()
                , new object[] { appName, contextName, "***" }
                , null);

            if (InitializeIfNecessary(result))
            {
                try
                {
                    // updateObjectLock serializes the whole batch, including the token check,
                    // against other holders of the same lock.
                    lock (updateObjectLock)
                    {
                        result.SetEnvironmentInformation(this.Environment);
                        CYVIVEXSession session = null;
                        if (Environment.ValidTokenID(authentication, result, out session))
                        {
                            ApplicationContext localApp = null;
                            Context localCtx = null;
                            if (GetApplicationAndContext(appName, contextName, out localApp, out localCtx, result))
                            {
                                #region .

                                List<CyvivexContent> updateResults = new List<CyvivexContent>();
                                bool success = true;
                                // Every shipment is processed even after earlier ones failed. OK
                                // ends true only if every diag.Success was true, and SetErrorCodes
                                // runs for each shipment, including successful ones.
                                foreach (CyvivexContent dataShipment in dataShipments)
                                {
                                    UpdateContentDiagnostics diag = UpdateDataShipment(dataShipment, localCtx, session);
                                    if (diag.UpdateContentResult != null)
                                    {
                                        ContentClass changedContent = null;
                                        // Retrieve the ContentClass from the update result or load it from disk.
                                        if (diag.UpdateContentResult.OriginContent is ContentClass)
                                        {
                                            changedContent = diag.UpdateContentResult.OriginContent as ContentClass;
                                        }
                                        else
                                        {
                                            Guid resultGuid = diag.UpdateContentResult.ID;
                                            changedContent = Environment.CYVIVEXDataFactory().ContentObject(resultGuid);
                                        }
                                        // Safety check to avoid exceptions.
                                        CyvivexContent clientContent = CYVIVEXContent.ToCyvivexContent(localCtx, changedContent, version);
                                        if (clientContent != null)
                                        {
                                            // Content the session may not see is left out of Data,
                                            // yet the ViewProvider is still notified below.
                                            if (ViewProvider.EvaluateUserRights(clientContent, session, localCtx.GetGroupRightsEvaluator()))
                                            {
                                                // A successful deletion is sent back flagged
                                                // IsDeleted so the client can drop the item.
                                                if (diag.Success && dataShipment.IsDeleted)
                                                {
                                                    clientContent.IsDeleted = true;
                                                }
                                                updateResults.Add(clientContent);
                                            }
                                        }

                                        // Allow Scheduler and ViewProvider to process the changed entity.
                                        Environment.ViewProvider.OnObjectChanged(changedContent, localCtx);


                                    }
                                    success = success && diag.Success;
                                    result.SetErrorCodes(diag.ErrorCode, diag.ErrorText);
                                }
                                // Return all updated objects
                                result.Data = updateResults.ToArray();
                                result.OK = success;
                                #endregion
                            }
                            else
                            {
                                result.Data = null;
                                result.OK = false;
                                result.SetErrorCode(BroadcastErrorCodes.NullReference, "Finding the Application and Context failed.");
                            }
                        }
                        else
                        {
                            WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Unauthorized;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception from any shipment ends the batch and clears Data, so results
                    // from earlier shipments are not returned.
                    CYVIVEXKernel.LogException(5003, null, ex);
                    result.Data = null;
                    result.OK = false;
                    result.SetErrorCode(BroadcastErrorCodes.Exception, "Exception occured: " + ex.Message);
                }
            }
            else
            {
                result.Data = null;
                result.OK = false;
                result.SetErrorCode(BroadcastErrorCodes.ServiceInitializationFailed, "Initialization failed.");
            }

            return result;
        }

        /// <summary>
        /// Changes a single Cyvivex content. 
        /// </summary>
        /// <param name="appName"></param>
        /// <param name="contextName"></param>
        /// <param name="authentication"></param>
        /// <param name="dataShipment"></param>
        /// <returns>A result structure holding an information weather all updates were successful or not</returns>
        internal virtual BCDataShipment UpdateSingleContent(string appName, string contextName, string authentication, CyvivexContent dataShipment, int version)
        {
            BCDataShipment result = new BCDataShipment();

            if (InitializeIfNecessary(result))
            {
                try
                {
                    result.SetEnvironmentInformation(this.Environment);
                    CYVIVEXSession session = null;
                    if (Environment.ValidTokenID(authentication, result, out session))
                    {
                        ApplicationContext localApp = null;
                        Context localCtx = null;
                        if (GetApplicationAndContext(appName, contextName, out localApp, out localCtx, result))
                        {
                            // Unlike UpdateContentList, the changed object is always reloaded from
                            // the data factory by ID rather than taken from OriginContent.
                            UpdateContentDiagnostics diag = UpdateDataShipment(dataShipment, localCtx, session);
                            CyvivexContent clientContent = null;
                            // Check everything went fine
                            if (diag.UpdateContentResult != null)
                            {
                                // Retrieve the changed object from the database
                                Guid updatedObjectID = diag.UpdateContentResult.ID;
                                ContentClass changedContent = Environment.CYVIVEXDataFactory().ContentObject(updatedObjectID);
                                clientContent = CYVIVEXContent.ToCyvivexContent(localCtx, changedContent, version);
                                // A result the session may not see is returned as null Data, while
                                // OK still follows diag.Success.
                                if (clientContent != null && !ViewProvider.EvaluateUserRights(clientContent, session, localCtx.GetGroupRightsEvaluator()))
                                {
                                    clientContent = null;
                                }

                                Environment.ViewProvider.OnObjectChanged(changedContent, localCtx);
                            }
                            // Set error container
                            result.SetErrorCodes(diag.ErrorCode, diag.ErrorText);
                            // Return the updated object
                            result.Data = clientContent;
                            result.OK = diag.Success;
                        }
                        else
                        {
                            result.Data = null;
                            result.OK = false;
                            result.SetErrorCode(BroadcastErrorCodes.NullReference, "Finding the Application and Context failed.");
                        }
                    }
                    else
                    {
                        WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Unauthorized;
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are reported only through the result.
                    result.Data = null;
                    result.OK = false;
                    result.SetErrorCode(BroadcastErrorCodes.Exception, "Exception occured: " + ex.Message);
                }
            }
            else
            {
                result.Data = null;
                result.OK = false;
                result.SetErrorCode(BroadcastErrorCodes.ServiceInitializationFailed, "Initialization failed.");
            }
            return result;
        }

        /// <summary>
        /// Creates a new instance of the specified meta class with a predefined name in a specified folder.
        /// It also adds the new instance to a vip containers that have the .IsVIPContainer property set to true. 
        /// </summary>
        /// <param name="appName"></param>
        /// <param name="contextName"></param>
        /// <param name="authentication"></param>
        /// <param name="dataShipment"></param>
        /// <returns>The new instance if the creation was successful. Otherwise null.</returns>
        internal virtual BCDataShipment CreateSingleContent(string appName, string contextName, string ownerID, string authentication, CyvivexContent dataShipment, int version)
        {
            BCDataShipment result = new BCDataShipment();
            if (InitializeIfNecessary(result))
            {
                UpdateContentDiagnostics diag = null;
                CreateContentResult creationResult = null;
                try
                {
                    result.SetEnvironmentInformation(this.Environment);
                    // createNewInstanceLock serializes creations, including token validation.
                    lock (createNewInstanceLock)
                    {

                        CYVIVEXSession session = null;
                        if (Environment.ValidTokenID(authentication, result, out session))
                        {
                            // A null shipment or an empty MetaClassID skips creation without
                            // setting an error code; OK then ends false because creationResult
                            // stays null.
                            if (dataShipment != null && !Guid.Empty.Equals(dataShipment.MetaClassID))
                            {
                                ApplicationContext localApp = null;
                                Context localCtx = null;

                                if (GetApplicationAndContext(appName, contextName, out localApp, out localCtx, result))
                                {
                                    // creationResult is passed by ref, so the outcome is still
                                    // available after an exception thrown later in the try block.
                                    ContentClass internalCreatedObject = InternalCreateContent(ownerID, dataShipment, result, ref diag, ref creationResult, localCtx, session);
                                    if (internalCreatedObject != null)
                                    {
                                        CyvivexContent newItem = CYVIVEXContent.ToCyvivexContent(localCtx, internalCreatedObject, version);
                                        // The new item is handed back only when it is visible to
                                        // the session; the ViewProvider learns of it either way.
                                        if (newItem != null && ViewProvider.EvaluateUserRights(newItem, session, localCtx.GetGroupRightsEvaluator()))
                                        {
                                            result.Data = newItem;
                                        }
                                        // Guid.Parse throws FormatException for an ownerID that is
                                        // not a GUID; the catch then records the message.
                                        Environment.ViewProvider.OnObjectCreated(internalCreatedObject, Guid.Parse(ownerID), localCtx);
                                    }
                                }
                            }
                        }
                        else
                        {
                            WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Unauthorized;
                        }
                    }
                }
                catch (Exception ex)
                {
                    BroadcastErrorCodes errorCode = BroadcastErrorCodes.Exception;
                    string errorText = ex.Message;
                    result.SetErrorCode(errorCode, errorText);
                    CYVIVEXKernel.LogException(829, this, ex);
                }
                // OK and Records come from creationResult alone and are evaluated after the catch.
                // A created object yields OK true and Records 1 even if a later step threw;
                // otherwise OK is false and Records 0.
                var success = creationResult?.Created ?? false;
                result.OK = success;
                result.Records = success ? 1 : 0;
            }
            // Authentication is masked as "***".
            CyvivexServiceLogger.LogServiceCall(c_MethodCreateSingleContent
                , System.Reflection.MethodBase.GetCurrentMethod()
                , new object[] { appName, contextName, ownerID, "***", dataShipment }
                , result);
            return result;
        }
        #endregion WCF ServiceOperation Implementation
    }
}
