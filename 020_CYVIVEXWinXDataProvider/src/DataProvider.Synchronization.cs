#region Using Directives
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using CYVIVEX.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Kernel.Logging;
using CYVIVEX.WinX.DataProvider.Classes.RamCache;
using CYVIVEX.WinX.DataProvider.Interfaces;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.Utility;
using IDataProvider = CYVIVEX.WinX.Library.Interfaces.IDataProvider;

#endregion

namespace CYVIVEX.WinX.DataProvider
{
    public partial class DataProvider : IDataProvider
    {
        #region public Events

        /// <summary>
        /// This Event is called if Data from server was synchronized
        /// </summary>
        public event DataUpdateHandler InfrastructureUpdated;

        /// <summary>
        /// This Event is called if Root Objects are synchronized
        /// </summary>
        public event DataUpdateHandler RootObjectsUpdated;

        /// <summary>
        /// This Event is called by the redlining manager for the current document changed.
        /// </summary>
        public event DataUpdateHandler ContentLevelsUpdated;

        #endregion

        #region Event handling
        /// <summary>
        /// The eventhandler wich handles the datatransmission of the gui requested rootobjects.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The EventArgs.</param>
        private void OnGetRootObjectsTaskCompleted(object sender, SyncHandlerResult e)
        {
            // Only content level replies are handled; any other result type makes this handler do
            // nothing, not even clear an open task.
            SyncHandlerGetContentLevelsResult transmitResult = e as SyncHandlerGetContentLevelsResult;

            IList<Guid> newRootObjectUids = new List<Guid>();
            IList<Guid> removedRootObjectUids = new List<Guid>();


            if (transmitResult != null)
            {
                if (transmitResult.Error == null)
                {
                    IList<IWinXContent> changedContentObjects = new List<IWinXContent>();

                    //Process Transmitted Data
                    foreach (IServiceContent transmittedContentObject in transmitResult.Results.Contents)
                    {
                        // Null entries and entries without content are skipped silently.
                        if (transmittedContentObject != null && transmittedContentObject.Content != null)
                        {
                            if (transmittedContentObject.IsDeleted)
                            {
                                // the received object was deleted
                                removedRootObjectUids.Add(transmittedContentObject.Content.UID);
                                // Deleted objects only leave the root UID list here; their content
                                // objects stay in the RAM cache.
                                m_ramCache.UidLists.RemoveRootObjects(transmittedContentObject.Content.UID);
                            }
                            else
                            {
                                //if the object is a winx content Object proceed it
                                if (transmittedContentObject.Content is WinXContent)
                                {
                                    // handle potential instances in child/parent lists for all transmitted objects
                                    ProcessWinXContentUpdate(transmittedContentObject.Content as WinXContent);

                                    changedContentObjects.Add(transmittedContentObject.Content as WinXContent);
                                    newRootObjectUids.Add(transmittedContentObject.Content.UID);
                                    // Each object is registered as a root in memory at once; the
                                    // database copy of the root list is only written after the
                                    // whole reply is processed.
                                    m_ramCache.UidLists.AddRootObjects(transmittedContentObject.Content.UID);
                                }
                            }
                        }
                    }

                    //save the result in the ram cache
                    this.AddOrReplaceContentObjectsToRamCache(changedContentObjects);

                    ProcessWinXRelationsUpdate(changedContentObjects, transmitResult.Results.Relations);

                    if (UseLocalContentDatabase)
                    {
                        // Content is saved before the root UID lists so the stored UIDs refer to
                        // objects that already exist in the database.
                        m_contentDatabaseService.SaveContentObjects(changedContentObjects);
                        m_contentDatabaseService.RemoveRootObjectUIDs(removedRootObjectUids);
                        m_contentDatabaseService.SaveRootObjectUIDs(newRootObjectUids);
                    }
                    // notify all who have registered at this event. for example GUI elements.
                    this.OnContentChanged(this, new DataProviderContentResult()
                    {
                        ResultList = changedContentObjects,
                        ContentType = ContentType.RootObject,
                        LoadData = false,
                        Sender = transmitResult.TaskId
                    });

                    // The root object flag makes the synchronization step raise RootObjectsUpdated
                    // instead of ContentLevelsUpdated.
                    ProcessDataSynchronization(e, false, true);
                }
                // Runs whether or not the reply carried an error, so a failed request never stays
                // in the open task list.
                m_ramCache.UidLists.RemoveOpenTasks(transmitResult.TaskId);
            }
        }

        /// <summary>
        /// The eventhandler wich handles the datatransmission of the gui requested infrastructure objects.
        /// </summary>
        /// <param name="sender">the sender of the event.</param>
        /// <param name="e">The eventargs</param>
        private void OnGetInfrastructureObjectsTaskCompleted(object sender, SyncHandlerResult e)
        {
            SyncHandlerGetContentLevelsResult transmitResult = e as SyncHandlerGetContentLevelsResult;

            IList<Guid> newInfraObjectUids = new List<Guid>();
            IList<Guid> removedInfraObjectUids = new List<Guid>();
            
            if (transmitResult != null)
            {
                if (transmitResult.Error == null)
                {
                    IList<IWinXContent>  changedContentObjects = new List<IWinXContent>();
                    Dictionary<Guid, List<Guid>> relations = new Dictionary<Guid, List<Guid>>();

                    //Process Transmitted Data
                    foreach (IServiceContent transmittedContentObject in transmitResult.Results.Contents)
                    {
                        if (transmittedContentObject != null && transmittedContentObject.Content != null)
                        {
                            if (transmittedContentObject.IsDeleted)
                            {
                                // the received object was deleted
                                removedInfraObjectUids.Add(transmittedContentObject.Content.UID);
                                m_ramCache.UidLists.RemoveInfrastructureObjects(transmittedContentObject.Content.UID);
                            }
                            else
                            {
                                //if the object is a winx content Object proceed it
                                if (transmittedContentObject.Content is IWinXContent)
                                {
                                    // handle potential instances in child/parent lists for all transmitted objects
                                    ProcessWinXContentUpdate(transmittedContentObject.Content as IWinXContent);

                                    changedContentObjects.Add(transmittedContentObject.Content as IWinXContent);
                                    newInfraObjectUids.Add(transmittedContentObject.Content.UID);
                                    m_ramCache.UidLists.AddInfrastructureObjects(transmittedContentObject.Content.UID);
                                }
                            }
                        }
                    }

                    //Process Transmitted Data
                    this.AddOrReplaceContentObjectsToRamCache(changedContentObjects);
                    ProcessWinXRelationsUpdate(changedContentObjects, transmitResult.Results.Relations);

                    if (UseLocalContentDatabase)
                    {
                        m_contentDatabaseService.SaveContentObjects(changedContentObjects);
                        m_contentDatabaseService.RemoveInfrastructureObjectUIDs(removedInfraObjectUids);
                        m_contentDatabaseService.SaveInfrastructureObjectUIDs(newInfraObjectUids);
                    }

                    //notify all who have registered at this event. for example GUI elements.
                    this.OnContentChanged(this, new DataProviderContentResult
                    {
                        ResultList = changedContentObjects,
                        ContentType = ContentType.Infrastructure,
                        LoadData = false
                    });

                    // Passing false for the root object flag and true for the infrastructure flag
                    // raises InfrastructureUpdated.
                    this.ProcessDataSynchronization(e, false, false, true);

                    // A successful infrastructure reply counts as proof that the connection works.
                    OnConnectionEstablished(this);
                    // Popups are scanned over every infrastructure object now in the cache, not
                    // only the ones in this reply.
                    this.GetPopUpManager().ScanContentListForPopup(this.m_ramCache.ContentObjects.GetContentObjects(this.m_ramCache.UidLists.InfrastructureObjects));
                }
                // Runs for failed replies as well; otherwise the open task list would never empty
                // after an error reply.
                this.m_ramCache.UidLists.RemoveOpenTasks(transmitResult.TaskId);
            }
        }

        /// <summary>
        /// The eventhandler wich handles the datatransmission of the gui requested contentobjects..
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The EventArgs.</param>
        private void OnGetContentLevelsTaskCompleted(object sender, SyncHandlerResult e)
        {
            SyncHandlerGetContentLevelsResult transmitResult = e as SyncHandlerGetContentLevelsResult;

            if (transmitResult != null)
            {
                if (transmitResult.Error == null)
                {
                    IList<IWinXContent> changedContentObjects = new List<IWinXContent>();

                    //Process Transmitted Data
                    foreach (IServiceContent transmittedContentObject in transmitResult.Results.Contents)
                    {
                        //if the object is a winx content Object proceed it.
                        if (transmittedContentObject != null && transmittedContentObject.Content is WinXContent)
                        {
                            // handle potential instances in child/parent lists for all transmitted objects
                            ProcessWinXContentUpdate(transmittedContentObject.Content as WinXContent);

                            (transmittedContentObject.Content as WinXContent).IsDeleted = transmittedContentObject.IsDeleted;

                            changedContentObjects.Add(transmittedContentObject.Content as WinXContent);
                        }
                    }

                    //Process Transmitted Data
                    this.AddOrReplaceContentObjectsToRamCache(changedContentObjects);
                    // The list is replaced by what the relations update returns, so objects it
                    // adds are also saved and reported below.
                    changedContentObjects = ProcessWinXRelationsUpdate(changedContentObjects, transmitResult.Results.Relations);
                    
                    if (transmitResult.IsBranchDownload)
                    {
                        IWinXContent startingObj = this.m_ramCache.ContentObjects.GetContentObject(transmitResult.StartingPoint);
                        if (startingObj != null)
                        {
                            // Marks when the branch was last fetched for offline use. Because the
                            // starting object may not have been in the reply, it is added to the
                            // saved list below so the timestamp persists.
                            startingObj.LastOfflineSync = DateTime.Now;

                            // Prevents saving and reporting the starting object twice if it was
                            // already among the transmitted objects.
                            if (!changedContentObjects.Contains(startingObj))
                            {
                                changedContentObjects.Add(startingObj);
                            }
                        }
                    }
                    
                    if (UseLocalContentDatabase)
                    {
                        m_contentDatabaseService.SaveContentObjects(changedContentObjects);
                    }

                    //notify all who have registered at this event. for example GUI elements.
                    this.OnContentChanged(this, new DataProviderContentResult()
                                               {
                                                   ResultList = changedContentObjects,
                                                   ContentType = ContentType.Container,
                                                   StartingPoint = transmitResult.StartingPoint,
                                                   LoadData = false,
                                                   Sender = transmitResult.TaskId
                                               });

                    this.ProcessDataSynchronization(e, false);
                }
                // The open task must be cleared before the branch download manager is told,
                // whether or not the reply had an error.
                this.m_ramCache.UidLists.RemoveOpenTasks(transmitResult.TaskId);
                if(transmitResult.IsBranchDownload)
                {
                    // The branch download manager is notified even when the reply carried an
                    // error, so it learns of every branch request that ends.
                    BranchDownloadManager.OnBranchDownloaded(transmitResult);
                }
            }
        }

        /// <summary>
        /// The eventhandler wich handles the datatransmission of the commited datachanges.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The EventArgs.</param>
        private void OnUpdateTaskCompleted(object sender, SyncHandlerResult e)
        {
            SyncHandlerUpdateResult transmitResult = e as SyncHandlerUpdateResult;
            // Uses a set, so identical snapshot, type and outcome triples are logged once.
            ISet<Tuple<string, CommitLogArgs.CommitType, bool>> results = new HashSet<Tuple<string, CommitLogArgs.CommitType, bool>>();

            if (transmitResult != null)
            {
                if (transmitResult.Error == null)
                {
                    IList<IWinXContent> changedContentObjects = new List<IWinXContent>();
                    IList<IWinXContent> removedContentObjects = new List<IWinXContent>();

                    //Process Transmitted Data
                    foreach (IResponseContent serviceContent in transmitResult.Results)
                    {
                        if (serviceContent.Content is IWinXContent)
                        {
                            bool success = false;
                            switch (serviceContent.ServiceError)
                            {
                                // A version conflict leaves the object in the changed list and
                                // unchanged in the cache; only the commit log records the failure.
                                case DataServiceError.WrongVersion:
                                    {
                                        break;
                                    }
                                case DataServiceError.None:
                                    {
                                        // handle potential instances in child/parent lists for all transmitted objects                                    
                                        ProcessWinXContentUpdate(serviceContent.Content as IWinXContent);
                                        // Objects the server accepted are no longer pending
                                        // upload, whether they were deleted or updated.
                                        m_ramCache.UidLists.RemoveChangedObjects(serviceContent.Content.UID);

                                        if (serviceContent.Content.IsDeleted)
                                        {
                                            removedContentObjects.Add(serviceContent.Content as IWinXContent);
                                        }
                                        else
                                        {
                                            changedContentObjects.Add(serviceContent.Content as IWinXContent);
                                        }
                                        success = true;
                                        break;
                                    }
                            }

                            string snapshot;
                            // Objects with no snapshot, or a null snapshot, produce no commit log
                            // entry.
                            if (transmitResult.CommitSnapshots.TryGetValue(serviceContent.Content.UID, out snapshot))
                            {
                                if (snapshot != null)
                                {
                                    results.Add(new Tuple<string, CommitLogArgs.CommitType, bool>(snapshot, CommitLogArgs.CommitType.Update, success));
                                }
                            }
                        }
                    }

                    // Deleted objects leave the local cache before the changed ones are written
                    // back, so a removed object cannot be added again by the bulk replace.
                    foreach (IWinXContent removedContentObject in removedContentObjects)
                    {
                        RemoveFromLocalCache(removedContentObject);
                    }

                    this.AddOrReplaceContentObjectsToRamCache(changedContentObjects);
                    if (UseLocalContentDatabase)
                    {
                        m_contentDatabaseService.SaveContentObjects(changedContentObjects);
                    }

                    // Listeners receive updated and deleted objects in one list; the deleted ones
                    // can be told apart by their IsDeleted flag.
                    var removedAndchanged = new List<IWinXContent>();
                    removedAndchanged.AddRange(changedContentObjects);
                    removedAndchanged.AddRange(removedContentObjects);

                    //notify all who have registered at this event. for example GUI elements.
                    this.OnContentChanged(this, new DataProviderContentResult
                                               {
                                                   ResultList = removedAndchanged,
                                                   ContentType = ContentType.Container,
                                                   LoadData = false,
                                                   Sender = transmitResult.TaskId
                                               });

                    this.ProcessDataSynchronization(e, false);
                }
                else
                {
                    //copy the raw results to the local collection in case of error
                    foreach (var rawResult in transmitResult.CommitSnapshots)
                    {
                        // When the whole request failed, every snapshot sent with it is logged as
                        // failed, because no per-object result exists.
                        results.Add(new Tuple<string, CommitLogArgs.CommitType, bool>(rawResult.Value, CommitLogArgs.CommitType.Update, false));
                    }
                }

                this.m_ramCache.UidLists.RemoveOpenTasks(transmitResult.TaskId);
                // Commit results are logged even when the request failed, after the open task is
                // cleared.
                LogCommitResults(results);
            }
        }

        /// <summary>
        /// The eventhandler wich handles the datatransmission of the commited content.
        /// </summary>
        /// <param name="sender">the sender of the event.</param>
        /// <param name="e">The eventargs.</param>
        private void OnCreateTaskCompleted(object sender, SyncHandlerResult e)
        {
            SyncHandlerCreateResult transmitResult = e as SyncHandlerCreateResult;

            if (transmitResult != null)
            {
                bool success = false;
                // Success needs all three conditions: no transport error, a result present, and no
                // service error on that result.
                if (transmitResult.Error == null && transmitResult.Result != null && transmitResult.Result.ServiceError == DataServiceError.None)
                {
                    Debug.WriteLine("DataProvider.OnCreateTaskCompleted. result != null");
                    // All ok, value was created - but now we have to change the property VERSION of the 
                    // existing one

                    IWinXContent content = transmitResult.Result.Content as WinXContent;
                    if (content != null)
                    {
                        // The locally created object is still stored under the temporary ID it had
                        // before the server assigned one.
                        IWinXContent objectAlreadyLocallyAvailable = m_ramCache.ContentObjects.GetContentObject(transmitResult.OldID);
                        if (objectAlreadyLocallyAvailable != null)
                        {
                            ProcessWinXContentUpdate(content, transmitResult.OldID);

                            IList<IWinXContent> changedContentObjects = null;
                            // Guid could change
                            if (transmitResult.OldID != content.UID)
                            {
                                //swap child parent references to the new obj Guid
                                changedContentObjects = SwapChildAndParentUIDInRAMCache(transmitResult.OldID, content.UID);
                            }

                            // remove it now with the old guid
                            m_ramCache.ContentObjects.RemoveContentObject(transmitResult.OldID);
                            m_ramCache.UidLists.RemoveChangedObjects(transmitResult.OldID);

                            if (UseLocalContentDatabase)
                            {
                                // Signals that the database is about to change before the old row
                                // is removed and the new one saved.
                                OnDatabaseStateChanged(true);

                                m_contentDatabaseService.RemoveContentObjects(new[] { transmitResult.OldID } );
                                if (changedContentObjects != null)
                                {
                                    m_contentDatabaseService.SaveContentObjects(changedContentObjects);
                                }
                            }
                        }

                        // add to ramCache and set IsChanged Value to false
                        this.AddOrReplaceContentObjectToRamCache(content);
                        
                        // Runs even when no local copy existed, so the temporary ID always leaves
                        // the created list.
                        m_ramCache.UidLists.RemoveCreatedObjects(transmitResult.OldID);
                        // remove from waitinglist for success                        
                        lock (m_waitingForCreationOnServer)
                        {
                            // Both waiting lists are locked because other threads also change
                            // them.
                            m_waitingForCreationOnServer.Remove(transmitResult.OldID);
                        }

                        lock (m_itemsToCreateInManualMode)
                        {
                            m_itemsToCreateInManualMode.Remove(transmitResult.OldID);
                        }

                        if (UseLocalContentDatabase)
                        {
                            m_contentDatabaseService.SaveContentObjects(new[] { content });
                        }

                        // A document picked while the object was still local was queued under the
                        // temporary ID; it is uploaded now against the server GUID.
                        if (m_ramCache.UidLists.DocumentsToUpload.Contains(transmitResult.OldID))
                        {
                            UploadLocalDocumentToWebService(content.UID, transmitResult.OldID);
                        }

                        // Children could not be created while their parent existed only locally;
                        // now that the parent has a server GUID they are sent.
                        CommitUncommitedChildren(content);

                        //notify all who have registered at this event
                        OnContentCreated(this, new DataProviderCreateResult
                                                {
                                                    Result = content,
                                                    OldID = transmitResult.OldID,
                                                    LoadData = false
                                                });

                        ProcessDataSynchronization(e, false);
                    }
                    // Counts as success even if the returned content was not WinXContent and
                    // nothing was stored.
                    success = true;
                }
                else
                {
                    // On failure the object is taken off the waiting list so a later submit can
                    // try it again; it stays in the created list.
                    lock (m_waitingForCreationOnServer)
                    {
                        m_waitingForCreationOnServer.Remove(transmitResult.OldID);
                    }
                }

                //remove from opentask ..
                this.m_ramCache.UidLists.RemoveOpenTasks(transmitResult.TaskId);

                var results = new HashSet<Tuple<string, CommitLogArgs.CommitType, bool>>();
                // The snapshot is logged as an Update commit type even though this is a creation.
                results.Add(new Tuple<string, CommitLogArgs.CommitType, bool>(transmitResult.CommitSnapshot, CommitLogArgs.CommitType.Update, success));

                LogCommitResults(results);
            }
        }

        /// <summary>
        /// Uploads all children of the newCreatedParent which have to be uploaded and are not yet uploaded.
        /// </summary>
        /// <param name="newCreatedParent">The parent.</param>
        private void CommitUncommitedChildren(IWinXContent newCreatedParent)
        {
            // Only children still in the created list are sent. In manual mode a child must also
            // have been chosen for creation explicitly.
            foreach (IServiceGuid childUid in newCreatedParent.ChildUIDs)
            {
                // get all children which are not synced and should be uploaded depending on the mode
                if (m_ramCache.UidLists.CreatedObjects.Contains(childUid.Guid))
                {
                    bool createContent = true;
                    if (SyncMode == SyncMode.Manual)
                    {
                        createContent = m_itemsToCreateInManualMode.Contains(childUid.Guid);
                    }

                    if (createContent)
                    {
                        IWinXContent childContent = m_ramCache.ContentObjects.GetContentObject(childUid.Guid);
                        if (childContent != null)
                        {
                            InternalUploadNewContentObject(childContent, newCreatedParent.UID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The eventhandler wich handles the datatransmission of the requested document.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The EventArgs.</param>
        private void OnLoadDocumentTaskCompleted(object sender, SyncHandlerResult e)
        {
            SyncHandlerDownloadDocumentResult transmitResult = e as SyncHandlerDownloadDocumentResult;

            // Replies with an empty document ID are ignored entirely, including removing the open
            // task.
            if (transmitResult != null && transmitResult.DocumentID != Guid.Empty)
            {
                if (transmitResult.Error == null)
                {
                    IWinXContent documentObj = m_ramCache.ContentObjects.GetContentObject(transmitResult.DocumentID);
                    if ((documentObj != null) && (IsFileDocumentObject(documentObj)))
                    {
                        if (transmitResult.Data != null)
                        {
                            var info = GetDocumentInfo(documentObj);
                            // A document open in redlining is handed the fresh data before it is
                            // stored.
                            if (GetRedLiningManager().ItemRegistered(documentObj))
                            {
                                PerformStartRedlining(documentObj, transmitResult.Data);
                            }

                            // The document is listed for storing whether or not document storage
                            // is enabled.
                            m_ramCache.UidLists.AddDocumentsToStore(transmitResult.DocumentID);

                            // Save Document on the local storage
                            if (this.UseDocumentStorage)
                            {
                                //the received document doesnt have a filename so the local name is used.
                                DocStorage.SaveDocument(info, transmitResult.Data);
                            }
                        }
                    }

                    // notify any interested party that the document data is there
                    if (transmitResult.ShowDocument)
                    {
                        OnDocumentDownloaded(this, new DataProviderDocumentResult
                                                    {
                                                        Result = transmitResult.Data,
                                                        DocumentId = transmitResult.DocumentID,
                                                        LoadData = false
                                                    });
                    }

                    this.ProcessDataSynchronization(e, false);
                }

                //remove from opentask ..
                this.m_ramCache.UidLists.RemoveOpenTasks(transmitResult.TaskId);

                // The branch download manager is told about every document reply, including failed
                // ones.
                BranchDownloadManager.OnDocumentDownloaded(transmitResult);
            }
        }

        /// <summary>
        /// Returns true if the given content is a protected document.
        /// </summary>
        /// <param name="docContentObj">The document content object.</param>
        /// <returns>True if the given content is a protected document. Otherwise false.</returns>
        private bool DocIsProtected(IWinXContent docContentObj)
        {
            bool? result = false;
            // TryGetOfflineAvailability may succeed with no value; only a present true value
            // counts as protected.
            return GetClassificationManager().GetOfflineAvailableDocumentClassification().FullfilledBy(docContentObj)
                   && GetClassificationManager().GetOfflineAvailableDocumentClassification().TryGetOfflineAvailability(docContentObj, out result) && result.HasValue
                   && result.Value;
        }

        private void LogCommitResults(ISet<Tuple<string, CommitLogArgs.CommitType, bool>> results)
        {
            CommitLogArgs args = new CommitLogArgs
                                 {
                                     Results = results
                                 };
            CYVIVEX.Kernel.Logging.LoggingHub.Log(this, args);
        }
        #endregion

        #region ConnectionPollingHandling
        /// <summary>
        /// The eventhandler wich handles the connection problem from the sync handler
        /// </summary>
        private void OnConnectionErrorThresholdExceeded()
        {
            // Polling starts only while the connection is believed to be up, so repeated threshold
            // events do not start it again.
            if (!Connected())
            {
                return;
            }

            StartServiceConnectionPolling();
            // Reporting an error switches the sync mode to ForceOffline and raises the
            // synchronization error event.
            this.ProcessDataSynchronization(null, true);
        }

        /// <summary>
        /// If there was an error in the communication with the CYVIVEX-Webservices, 
        /// this method is called. It remembers the user selected sync mode and starts the
        /// service polling of the sync handler which continuously
        /// tries to reconnect with the CYVIVEX-Web-Services.
        /// </summary>
        private void StartServiceConnectionPolling()
        {
            // The upload mode is never remembered as the user's choice, so a failure during upload
            // cannot make it the mode to return to.
            if (m_syncMode != SyncMode.UploadData)
            {
                m_userSelectedSyncMode = m_syncMode;
            }

            // The handler is removed again when polling stops. If polling were started twice
            // without stopping, it would be attached twice.
            this.m_syncHandler.ConnectionReestablished += OnSyncHandler_ConnectionReestablished;
            this.m_syncHandler.StartServicePolling(STABLECONNECTIONTIME_MINIMUM_SEC, POLLINGINTERVAL_MSEC);

            //inform all registered parties that the connection state has changed
            ConnectionAliveStatusChanged?.Invoke(this, false);

        }

        /// <summary>
        /// Stops the connection polling.
        /// </summary>
        private void StopServiceConnectionPolling()
        {
            if (this.m_syncHandler != null)
            {
                this.m_syncHandler.ConnectionReestablished -= OnSyncHandler_ConnectionReestablished;
                this.m_syncHandler.StopServicePolling();
            }
            // Listeners hear that the connection is alive even when no sync handler exists.
            ConnectionAliveStatusChanged?.Invoke(this, true);
        }

        #endregion
        #region Ram Cache Functions

        /// <summary>
        /// Add new uids into the ram cache.
        /// </summary>
        /// <param name="contents">The new uids.</param>
        private void AddNewContentObjectsToRamCache(IList<IWinXContent> contents, bool initialLoading = false)
        {
            this.m_ramCache.ContentObjects.AddNewContentObjects(contents, initialLoading);
        }

        /// <summary>
        /// Add a new content object to the ram cache.
        /// </summary>
        /// <param name="content">The content object to add.</param>
        private void AddNewContentObjectToRamCache(IWinXContent content)
        {
            this.m_ramCache.ContentObjects.AddNewContentObject(content, false);
        }

        /// <summary>
        /// Add new objects and replace them if they already in the ram cache.
        /// </summary>
        /// <param name="contents">The contents.</param>
        private void AddOrReplaceContentObjectsToRamCache(IList<IWinXContent> contents)
        {
            this.m_ramCache.ContentObjects.AddOrReplaceNewContentObjects(contents);
        }

        /// <summary>
        /// Add new object and replace it if it already in the ram cache.
        /// </summary>
        /// <param name="content">The content.</param>
        private void AddOrReplaceContentObjectToRamCache(IWinXContent content)
        {
            this.m_ramCache.ContentObjects.AddOrReplaceContentObject(content);
        }

        /// <summary>
        /// Called if new contents were added to the content object collection in the ram cache.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="addedContents">The added contents.</param>
        protected virtual void OnContentObjectsAddedToRamCache(object sender, IList<IWinXContent> addedContents, bool initialLoading = false)
        {
            // Registration happens before the null check, so the classification manager may
            // receive a null list. During the initial load the second argument is false.
            this.GetClassificationManager().RegisterContent(addedContents, !initialLoading);

            if (addedContents != null)
            {
                foreach (IWinXContent content in addedContents)
                {
                    if (content != null)
                    {
                        // New instances go to the created list and never stay in the changed list;
                        // known objects are put into the changed list or taken out of it according
                        // to Changed().
                        if (content.IsNewInstance)
                        {
                            //the content object is a new instance
                            this.m_ramCache.UidLists.AddCreatedObjects(content.UID);
                            //remove it from the changedObjectslist
                            this.m_ramCache.UidLists.RemoveChangedObjects(content.UID);
                        }
                        else
                        {
                            //remove it from the created objects list
                            this.m_ramCache.UidLists.RemoveCreatedObjects(content.UID);
                            //if its a changed object add it tothat list
                            if (content.Changed())
                            {
                                this.m_ramCache.UidLists.AddChangedObjects(content.UID);
                            }
                            //if the content object is known and switcht from changed to unchanged object we have to remove
                            //changed
                            else
                            {
                                this.m_ramCache.UidLists.RemoveChangedObjects(content.UID);
                            }
                        }

                        // Called for every object whatever its state, after its UID lists are
                        // updated.
                        content.OnContentLoaded(initialLoading);
                    }
                }
            }
        }

        #endregion
        #region Sync Handling

        private bool DefaultUploadDocuments()
        {
            return true;
        }

        public virtual bool UploadChangedContentsOnSubmit
        {
            get { return true; }
        }

        public virtual bool CreateNewContentsOnSubmit
        {
            get { return true; }
        }

        public virtual bool CreateNewDocumentsOnSubmit
        {
            get { return true; }
        }

        public virtual bool UploadDocumentsOnSubmit
        {
            get { return true; }
        }

        /// <summary>
        /// If there is a existing connection the changes are transmitted to the CYVIVEX-Services. If there
        /// is no connection all data changes are only stored in the local memory. How to upload data later
        /// depends on the sync mode!
        /// </summary>
        /// <param name="updateContent"></param>
        /// <param name="createNewContent"></param>
        /// <param name="createNewDocuments"></param>
        /// <param name="uploadDocuments"></param>
        private void SubmitChangedContentToWebService(bool updateContent, bool createNewContent, bool createNewDocuments, bool uploadDocuments)
        {
            IFileDocumentClassification classification = GetClassificationManager().GetFileDocumentClassification();

            //update all uploaded documents in the document data list
            //this includes all document data which are flagged as changed but not as created
            if (uploadDocuments)
            {
                //The waiting documents that are not yet mapped to an object on the server. So they are also stored as changed.
                foreach (var guid in m_ramCache.UidLists.DocumentsToUpload)
                {
                    // Documents whose objects still exist only locally are skipped; they are
                    // uploaded once the create reply brings a server GUID.
                    if (!m_ramCache.UidLists.CreatedObjects.Contains(guid))
                    {
                        UploadLocalDocumentToWebService(guid, guid);
                    }
                }
                //The known documents that are locally stored by the dataprovider
                if (UseDocumentStorage)
                {
                    foreach (Guid guid in DocStorage.GetChangedDocuments())
                    {
                        UploadChangedDocument(guid);
                    }
                }
            }

            //now iterate all content objects and submit all changed ones depending on their validation state.
            //all objects on the changedcontent list are expected to be changed without validation.
            //we do not iterate the changed objects because it can happen that an update is performed in the result dispatcher
            // after iterating the new collection
            if (createNewContent)
            {
                foreach (Guid createdObjGuid in m_ramCache.UidLists.CreatedObjects)
                {
                    IWinXContent createdObj = m_ramCache.ContentObjects.GetContentObject(createdObjGuid);

                    if (createdObj != null)
                    {
                        bool validationResult = true;
                        if (classification != null)
                        {
                            // When document creation is off, objects that fulfil the file document
                            // classification are held back. If there is no classification, every
                            // created object is sent.
                            validationResult = createNewDocuments || !classification.FullfilledBy(createdObj);
                        }
                        if (validationResult)
                        {
                            // Creation needs a parent, and only the first one is used; created
                            // objects without a parent are never sent.
                            if (createdObj.ParentUIDs.Count > 0)
                            {
                                InternalUploadNewContentObject(createdObj, createdObj.ParentUIDs.First().Guid);
                            }
                        }
                    }
                }
            }

            if (updateContent)
            {
                //submit only the changed content.
                IList<IWinXContent> changedObjects = this.m_ramCache.ContentObjects.GetContentObjects(this.m_ramCache.UidLists.ChangedObjects);
                if (changedObjects != null && changedObjects.Count > 0)
                {
                    IList<IWinXContent> transmittedObjects = new List<IWinXContent>();

                    //gather the commitable changed objects based on the mode
                    foreach (IWinXContent changedObj in changedObjects)
                    {
                        if (changedObj != null)
                        {
                            // Objects that exist only locally are skipped; they are created
                            // through the create path instead of being updated.
                            if (!ItemIsLocalInstance(changedObj))
                            {
                                transmittedObjects.Add(changedObj);
                            }
                        }
                    }

                    //if there is at least one changed object submit the result to the data handler
                    if (transmittedObjects.Count > 0)
                    {
                        this.InternalUploadChangedContentObjects(transmittedObjects);
                    }
                }
            }
        }

        #endregion


        #region Content Synchronization

        /// <summary>
        /// Returns true if the data upload is finished or not upload in the current mode.
        /// </summary>
        /// <returns>True if the data upload is finished or not upload in the current mode.</returns>
        protected virtual bool CheckForDataUploadFinished()
        {
            // Outside upload mode this always returns false, despite what the summary says.
            return m_syncMode == SyncMode.UploadData && m_ramCache.UidLists.OpenTasks.Count == 0;
        }

        /// <summary>
        /// Depends on the current connection state and the mode the data
        /// are synced with the datasource.
        /// </summary>
        /// <param name="syncResult">The SyncHandlerResult</param>
        /// <param name="errorOccured">Flag is true when a syncronisationerror occured</param>
        /// <param name="rootObjectSync">Flag is true when a syncronisation of rootobjects is performed.</param>
        private void ProcessDataSynchronization(SyncHandlerResult syncResult, bool errorOccured, bool rootObjectSync = false, bool infraSync = false)
        {
            if (errorOccured)
            {
                // Any reported error forces offline mode, whatever mode the user chose.
                this.m_syncMode = SyncMode.ForceOffline;
                CheckForOfflineModeInitializationFinished(false);
            }

            if (syncResult != null && syncResult.Error == null)
            {
                //fire that we synced somethingg
                this.OnContentSynced(syncResult);

                //get which result we processed and fire the events accordingly
                if (syncResult is SyncHandlerGetContentLevelsResult && infraSync)
                {
                    this.OnInfrastructureUpdated(this, syncResult as SyncHandlerGetContentLevelsResult);
                }
                else if (syncResult is SyncHandlerGetContentLevelsResult && rootObjectSync)
                {
                    this.OnRootObjectsUpdated(this, syncResult as SyncHandlerGetContentLevelsResult);
                }
                else
                {
                    if (syncResult is SyncHandlerGetContentLevelsResult)
                    {
                        this.OnContentLevelsUpdated(this, syncResult as SyncHandlerGetContentLevelsResult);
                    }
                    if (syncResult is SyncHandlerUpdateResult)
                    {
                        this.OnContentObjectSubmitted(this, syncResult as SyncHandlerUpdateResult);
                    }
                    if (syncResult is SyncHandlerUploadDocumentResult)
                    {
                        this.OnDocumentUploaded(this, syncResult as SyncHandlerUploadDocumentResult);
                    }
                }
            }
            else
            {
                // A null result with no error raises nothing at all.
                if (errorOccured)
                {
                    this.OnSynchronisationError(this);
                }
            }
        }

        #endregion
    }
}
