/*
 * Manages document content for the data provider: local edit copies, loading file and text
 * documents, redlining, committing new documents, uploading changed documents and switching sync
 * mode. Local document storage is read first. When it has no bytes and the sync mode allows online
 * reads, a sync task is submitted, and data or status is reported through events such as
 * DocumentDownloaded and RedliningStarted. The methods share the RAM cache UID lists (documents to
 * store, documents to upload, open tasks), m_syncMode and, when enabled, the local content
 * database. ReadFromOnlineSource and WriteToOnlineSource turn m_syncMode into read and write
 * permissions, and OnSaveDocumentTaskCompleted updates the cache after an upload result arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel.Logging;
using CYVIVEX.WinX.DataProvider.Classes.RamCache;
using CYVIVEX.WinX.DataProvider.Interfaces;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.SyncHandler.Enum;
using System.Threading.Tasks;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.WinX.DataProvider
{
	public partial class DataProvider : IDataProvider
	{
		/// <summary>
		/// Returns false unless the object is a file document and document storage is in use.
		/// Otherwise the UID is put on the documents-to-store list before the edit copy is created;
		/// OnDocumentSaved takes it off again after a successful save.
		/// </summary>
		public async Task<bool> StartDocumentEditing(IWinXContent documentObject)
		{
			if (!IsFileDocumentObject(documentObject) || !UseDocumentStorage)
				return false;

			var docInfo = GetDocumentInfo(documentObject);

			m_ramCache.UidLists.AddDocumentsToStore(new[] { documentObject.UID });
			DocStorage.CreateCopyForEdit(docInfo);

			return true;
		}

		/// <summary>
		/// Uses the same file-document and storage guard as StartDocumentEditing, then awaits
		/// removal of the edit copy.
		/// </summary>
		public async Task CancelDocumentEditing(IWinXContent documentObject)
		{
			if (!IsFileDocumentObject(documentObject) || !UseDocumentStorage)
				return;

			var docInfo = GetDocumentInfo(documentObject);

			await DocStorage.RemoveCopyForEdit(docInfo);
		}

		public void OnDocumentFileChanged(IWinXContent documentObject)
		{
			// No classification guard here, so an object matching neither document classification
			// reaches storage with a null DocumentInfo.
			var docInfo = GetDocumentInfo(documentObject);
			DocStorage.OnDocumentFileChanged(docInfo);
		}

		public bool IsDocumentFileChanged(IWinXContent documentObject)
		{
			var docInfo = GetDocumentInfo(documentObject);
			return DocStorage.IsDocumentChanged(docInfo);
		}

		/// <summary>
		/// Awaits the storage check, whereas IsDocumentFileChanged calls the synchronous storage
		/// method.
		/// </summary>
		public async Task<bool> CheckIsDocumentChanged(IWinXContent documentObject)
		{
			var docInfo = GetDocumentInfo(documentObject);
			return await DocStorage.CheckIsDocumentChanged(docInfo);
		}

		/// <summary>
		/// Text documents go to LoadTextDocument. For file documents with storage in use, the
		/// method blocks on the local load and raises DocumentDownloaded with whatever was found.
		/// Objects that are neither kind, or storage being off, give an empty result and no event.
		/// </summary>
		public virtual IDataProviderResult LoadDocument(Guid documentID, bool forceLoad = false)
		{
			var result = new DataProviderDocumentResult
			{
				DocumentId = documentID,
				Result = null,
				LoadData = false
			};
			// forceLoad requests a server copy even when local bytes exist. Example: forceLoad is
			// true and storage returns data, so Result holds the local bytes, a load task is still
			// submitted and LoadData is true.
			var downLoadFile = forceLoad;

			var documentObject = GetLocalContentObject(documentID);

			if( documentObject != null) {

				if (IsTextDocumentObject(documentObject))
				return LoadTextDocument(documentObject);

				if( IsFileDocumentObject(documentObject) ) {
					if( UseDocumentStorage ) {
						var data = DocStorage.LoadDocument(GetDocumentInfo(documentObject));
						// Blocks until storage finishes. GetAwaiter().GetResult() rethrows the
						// original exception rather than an AggregateException.
						result.Result = data.GetAwaiter().GetResult();
						if (!downLoadFile)
							downLoadFile = (result.Result == null);

						// LoadData becomes true only when a task is actually submitted. With reads
						// not allowed (for example Offline), a missing document gives a null
						// Result and LoadData false.
						result.LoadData = false;
						if( downLoadFile ) {
							if( ReadFromOnlineSource() ) {
								var loadTask = new LoadDocumentTask(null) {
									DocumentID = documentID,
									ShowDocument = true
								};
								SubmitSyncTask(loadTask);
								result.LoadData = true;
							}
						}
						OnDocumentDownloaded(this, result);
					}
				}
			} else
				downLoadFile = true;
			return result;
		}

        /// <summary>
        /// The text comes from the text classification, not from storage. The storage load only
        /// delays when the bytes are filled in. The returned result still has a null Result and is
        /// completed later by the continuation, so callers should wait for DocumentDownloaded. If
        /// the classification is missing or either Try call fails, no event is raised.
        /// </summary>
        public virtual IDataProviderResult LoadTextDocument(IWinXContent docContentObj)
	    {
			var result = new DataProviderDocumentResult()
			{
				DocumentId = docContentObj.UID,
				Result = null,
				LoadData = false
			};
			if (IsTextDocumentObject(docContentObj)) {
				var docInfo = GetDocumentInfo(docContentObj);
				var docContentTask = DocStorage.LoadDocument(docInfo);
				string textContent = null, fileType = null;
				var textClassification = GetClassificationManager().GetTextDocumentClassification();
				if( textClassification != null &&
					textClassification.TryGetFileType(docContentObj, out fileType) &&
					textClassification.TryGetDocumentText(docContentObj, out textContent) ) {
					// A continuation with default options runs whether the storage task succeeded,
					// faulted or was cancelled. It mutates the same result object already returned
					// to the caller.
					docContentTask.ContinueWith(continuation => {
						// The text is encoded as UTF-8. For example, "abc" becomes the three bytes
						// 0x61 0x62 0x63.
						result.Result = System.Text.Encoding.UTF8.GetBytes(textContent);
					    OnDocumentDownloaded(this, result);
					});
				}
			}
			return result;
		}

        /// <summary>
        /// Returns false when there is no classification manager or no file-document
        /// classification, so such objects are never treated as files.
        /// </summary>
        protected internal virtual bool IsFileDocumentObject(IWinXContent docContentObj)
		{
			if (GetClassificationManager() != null)
			{
				IClassification fileDocumentClassification = GetClassificationManager().GetFileDocumentClassification();
				if (fileDocumentClassification != null)
				{
					return fileDocumentClassification.FullfilledBy(docContentObj);
				}
			}
			return false;
		}

		protected virtual bool IsTextDocumentObject(IWinXContent docContentObj)
		{
			if (GetClassificationManager() != null)
			{
				IClassification textDocumentClassification = GetClassificationManager().GetTextDocumentClassification();
				if (textDocumentClassification != null)
				{
					return textDocumentClassification.FullfilledBy(docContentObj);
				}
			}
			return false;
		}

		/// <summary>
		/// The offline-available classification is checked first and wins when both match. The
		/// method returns null when neither matches. Unlike the Is...DocumentObject checks, it
		/// calls GetClassificationManager() without a null check.
		/// </summary>
		public virtual DocumentInfo GetDocumentInfo(IWinXContent docContentObj)
		{
			IFileDocumentClassification fileDocumentClassification = GetClassificationManager().GetFileDocumentClassification();
			IOfflineAvailableDocumentClassification offlineAvailableDocumentClassification = GetClassificationManager().GetOfflineAvailableDocumentClassification();
			if ((offlineAvailableDocumentClassification != null) && (offlineAvailableDocumentClassification.FullfilledBy(docContentObj)))
			{
				return offlineAvailableDocumentClassification.GetDocumentInfo(docContentObj);
			}
			if ((fileDocumentClassification != null) && (fileDocumentClassification.FullfilledBy(docContentObj)))
			{
				return fileDocumentClassification.GetDocumentInfo(docContentObj);
			}
			return null;
		}



		/// <summary>
		/// Only a successful save removes the UID from documents-to-store, so a failed save keeps
		/// the entry.
		/// </summary>
		private void OnDocumentSaved(DocumentInfo docInfo, bool success)
		{
			if (success) {
				m_ramCache.UidLists.RemoveDocumentsToStore(new[] { docInfo.DocumentID });
			}
		}

		/// <summary>
		/// Requires a file document, document storage and the redlining manager's approval. The
		/// work happens in a continuation, so this method returns before redlining starts. With
		/// local bytes present, redlining runs directly. With none, the object is registered with
		/// the redlining manager and a load task is submitted that does not show the document. This
		/// happens only when online reads are allowed.
		/// </summary>
		protected virtual void StartRedlining(IWinXContent documentObject)
		{
			if (documentObject != null) {
				if( IsFileDocumentObject(documentObject) ) {
					if( UseDocumentStorage ) {
						if(GetRedLiningManager().IsRedliningPossible(documentObject)) {
							var docInfo = GetDocumentInfo(documentObject);
							var data = DocStorage.LoadDocument(docInfo);
							data.ContinueWith(continuation => {
								// Reading Result on a faulted load rethrows inside the
								// continuation, so nothing further runs for that document.
								var result = continuation.Result;
								if( result == null ) {
									if( ReadFromOnlineSource() ) {
										GetRedLiningManager().RegisterItem(documentObject);
										var loadTask = new LoadDocumentTask(null) {
											ShowDocument = false,
											DocumentID = documentObject.UID
										};
										SubmitSyncTask(loadTask);
									}
								}
								else {
									PerformStartRedlining(documentObject, result);
								}
							});
						}
					}
				}
			}
		}

		/// <summary>
		/// Looks only in the RAM cache. It returns true whenever the object is found, even if the
		/// guards in the other overload then skip redlining.
		/// </summary>
		public virtual bool StartRedlining(Guid documentID)
		{
			var documentObject = m_ramCache.ContentObjects.GetContentObject(documentID);
			if (documentObject != null) {
				StartRedlining(documentObject);
				return true;
			}
			return false;
		}

		private void PerformStartRedlining(IWinXContent documentObject, byte[] data)
		{
			// RedliningStarted is raised only when the manager returns an object. Result carries
			// the same bytes the redlining was run on.
			var redLiningObject = GetRedLiningManager().ExecuteRedlining(documentObject, data);
			if (redLiningObject != null) {
				OnRedliningStarted(this,
					new DataProviderStartRedliningResult() {
						LoadData = false,
						ParentDocumentObjectID = documentObject.UID,
						RedliningDocumentObject = redLiningObject,
						Result = data
					});
			}
		}

		/// <summary>
		/// Steps in order: mark the UID to store, write the bytes to storage, mark the UID for
		/// upload, record it as uncommitted in the local database when enabled, then commit the
		/// content object under ownerID. Returns false without touching anything when the object
		/// isn't a file document or storage is off.
		/// </summary>
		public virtual bool CommitNewDocument(byte[] data, IWinXContent newContent, Guid ownerID)
		{
			if ((! IsFileDocumentObject(newContent)) || (! UseDocumentStorage) )
				return false;

			var docInfo = GetDocumentInfo(newContent);
			m_ramCache.UidLists.AddDocumentsToStore(new[] {newContent.UID});
			DocStorage.SaveDocument(docInfo, data, true);
			m_ramCache.UidLists.AddDocumentsToUpload(new[] {newContent.UID});

			if (UseLocalContentDatabase) {
				m_contentDatabaseService.SaveUncommittedDocumentUIDs(new[] {newContent.UID});
			}

			InternalCommitNewContentObject(newContent, ownerID);
			return true;
		}


		public event DocumentDownloadedHandler DocumentDownloaded;

		/// <summary>
		/// Handlers run synchronously on the raising thread. For text documents that is the
		/// continuation's thread, not the caller's.
		/// </summary>
		private void OnDocumentDownloaded(object sender, IDataProviderResult e)
		{
			if (DocumentDownloaded != null)
			{
				DocumentDownloaded(sender, e);
			}
		}

		public event RedliningStartedHandler RedliningStarted;

		private void OnRedliningStarted(object sender, IDataProviderResult e)
		{
			if (RedliningStarted != null)
			{
				RedliningStarted(sender, e);
			}
		}

	    /// <summary>
	    /// False while Initializing. Otherwise true only for Online, Manual and ReadOnly, so
	    /// Offline and SyncWithServer never trigger downloads.
	    /// </summary>
	    protected virtual bool ReadFromOnlineSource() => !Initializing &&
	                                                     (m_syncMode == SyncMode.Online ||
	                                                      m_syncMode == SyncMode.Manual ||
	                                                      m_syncMode == SyncMode.ReadOnly);

	    /// <summary>
	    /// Online and SyncWithServer always write. Manual writes only when manualCommit is true,
	    /// and ReadOnly and Offline never write. Example: in Manual mode, UploadChangedDocument(id)
	    /// with forced false returns without uploading.
	    /// </summary>
	    protected virtual bool WriteToOnlineSource(bool manualCommit = false) => !Initializing &&
	                                                                             (m_syncMode == SyncMode.Online ||
	                                                                              m_syncMode == SyncMode.SyncWithServer ||
	                                                                              (m_syncMode == SyncMode.Manual &&
	                                                                               manualCommit));

	    /// <summary>
	    /// Polling is stopped and a user choice is stored before the SyncWithServer check. This
	    /// means a refused switch still stops polling and still changes UserSelectedSyncMode.
	    /// </summary>
	    public virtual bool SwitchSyncMode(SyncMode syncMode, bool userSelected = false)
		{
			StopServiceConnectionPolling();
			if( userSelected )
				m_userSelectedSyncMode = syncMode;
			if( m_syncMode == SyncMode.SyncWithServer )
				return false;
			return InternalSwitchMode(syncMode, null);
		}

	    /// <summary>
	    /// Nothing can switch away from ReadOnly through this path. A target without a case, such
	    /// as SyncWithServer, also returns false. Service polling is stopped in every case.
	    /// </summary>
	    private bool InternalSwitchMode(SyncMode syncMode, List<Guid> entryPoints)
		{
		    m_syncHandler?.StopServicePolling();

			if( m_syncMode != SyncMode.ReadOnly ) {
				switch( syncMode ) {
					case SyncMode.Offline:
						return SetSyncModeOffline(entryPoints);
					case SyncMode.Manual:
						return SetSyncModeManual();
					case SyncMode.Online:
						return SetSyncModeOnline();
				    case SyncMode.ReadOnly:
				        return SetSyncModeReadOnly();
				}
			}
			return false;
		}

		public virtual SyncMode SyncMode {
			get { return m_syncMode; }
			// The setter assigns directly, without connection checks, task handling or
			// SyncModeChanged, unlike SwitchSyncMode.
			set { m_syncMode = value; }
		}

		public virtual SyncMode UserSelectedSyncMode {
			get { return m_userSelectedSyncMode; }
		}

		/// <summary>
		/// Needs a connection. If the mode is already Offline, it returns true without raising an
		/// event. Content-level tasks for each entry point are submitted before the mode flips.
		/// </summary>
		private bool SetSyncModeOffline(List<Guid> entryPoints)
		{
			if( Connected() ) {
				if( m_syncMode != SyncMode.Offline ) {
					if( entryPoints != null ) {
						foreach( var uid in entryPoints ) {
							var loadLevelTask = CreateGetContentLevelTask(entryPoint:uid);
							SubmitSyncTask(loadLevelTask);
						}
					}

					var prevSyncMode = m_syncMode;
					// The mode is set to Offline early because
					// CheckForOfflineModeInitializationFinished only proceeds when SyncMode is
					// Offline. Example: with two open tasks, the check fails, the previous mode is
					// restored and false is returned.
					m_syncMode = SyncMode.Offline;
					if( ! CheckForOfflineModeInitializationFinished(true) ) {
						m_syncMode = prevSyncMode;
						return false;
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Needs a connection. If the mode is already Manual, it returns true without an event.
		/// Leaving Offline restarts the sync handler's task execution, which going offline stopped.
		/// </summary>
		private bool SetSyncModeManual()
		{
			if( Connected() ) {
				if( m_syncMode != SyncMode.Manual ) {
					if( m_syncMode == SyncMode.Offline ) {
						if( ! Connected() ) {
							var reconnect = ReConnect(ProfileName);
							// Reading Result blocks until the reconnect finishes.
							if( ! reconnect.Result ) {
								return false;
							}
						}
					    m_syncHandler?.StartTaskExecution();
					}
					m_syncMode = SyncMode.Manual;
					OnSyncModeChanged(this, m_syncMode);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true for an existing Online mode without checking the connection. Every other
		/// case needs BringSyncModeOnline's connection check.
		/// </summary>
		private bool SetSyncModeOnline()
		{
			if( m_syncMode == SyncMode.Online ) {
				return true;
			}
			return BringSyncModeOnline(SyncMode.Online);
		}

	    /// <summary>
	    /// Succeeds without a connection check. Leaving Offline restarts task execution, as the
	    /// other online modes do.
	    /// </summary>
	    private bool SetSyncModeReadOnly()
	    {
	        if( m_syncMode == SyncMode.Offline)
	            m_syncHandler?.StartTaskExecution();

	        m_syncMode = SyncMode.ReadOnly;
	        OnSyncModeChanged(this, m_syncMode);
	        return true;
	    }

	    /// <summary>
	    /// Returns false when not connected or when the mode is unchanged. The new mode is stored
	    /// before pending changes are submitted, so any mode check during submission sees the new
	    /// mode. SyncModeChanged is raised only after submission.
	    /// </summary>
	    private bool BringSyncModeOnline(SyncMode mode)
		{
			if( Connected() ) {
				if( mode != m_syncMode ) {
					if( m_syncMode == SyncMode.Offline  )
						m_syncHandler?.StartTaskExecution();
					m_syncMode = mode;
					SubmitChangedContentToWebService(
						UploadChangedContentsOnSubmit,
						CreateNewContentsOnSubmit,
						CreateNewDocumentsOnSubmit,
						UploadDocumentsOnSubmit);

					OnSyncModeChanged(this, mode);
					return true;
				}
			}
			return false;
		}

		public event SyncModeChangedHandler SyncModeChanged;

		private void OnSyncModeChanged(object sender, SyncMode syncMode)
		{
			if (SyncModeChanged != null)
			{
				SyncModeChanged(sender, syncMode);
			}
		}

		/// <summary>
		/// With waitForOpenTasks true, this succeeds only when the open-task list is empty.
		/// UploadLocalDocumentToWebService adds a placeholder task to that list, so going offline
		/// is refused while such an upload is pending. Handler work is stopped and its queues are
		/// cleared only when a handler exists, but the open-task list is cleared either way.
		/// </summary>
		private bool CheckForOfflineModeInitializationFinished(bool waitForOpenTasks)
		{
			if( Connected() && SyncMode == SyncMode.Offline ) {
				if( ! waitForOpenTasks || (m_ramCache.UidLists.OpenTasks.Count == 0) ) {
					if( m_syncHandler != null ) {
						m_syncHandler.StopTaskExecution();
						m_syncHandler.ClearTaskList();
						m_waitingForCreationOnServer.Clear();
					}

					// There are no open tasks left - we can safely delete the
					// list of open tasks
					m_ramCache.UidLists.ClearOpenTasksList();
					OnSyncModeChanged(this, m_syncMode);
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Submits the given bytes regardless of sync mode, because there is no WriteToOnlineSource
		/// check here. The cache lookup can return null, and that null is passed to TryGetFileType.
		/// </summary>
		public void UploadChangedDocument(byte[] contentData, Guid documentId)
		{
			var contentObject = m_ramCache.ContentObjects.GetContentObject(documentId);

			var fileDocumentClassification = GetClassificationManager().GetFileDocumentClassification();
			if (fileDocumentClassification != null)
			{
				string fileType = null;
				if (fileDocumentClassification.TryGetFileType(contentObject, out fileType))
				{
					var saveDocumentTask = new SaveDocumentTask(null) {
						DocumentID = documentId,
						FileType = fileType,
						FileContent = contentData
					};
					SubmitSyncTask(saveDocumentTask);
				}
			}
		}

        /// <summary>
        /// forced is passed on as manualCommit, so in Manual mode only a forced call uploads. The
        /// bytes come from local storage. When storage returns null, nothing is submitted.
        /// </summary>
        public virtual void UploadChangedDocument(Guid documentId, bool forced = false)
		{
			if (!WriteToOnlineSource(forced)) {
				return;
			}

			var contentObject = m_ramCache.ContentObjects.GetContentObject(documentId);

			var fileDocumentClassification = GetClassificationManager().GetFileDocumentClassification();
			if (fileDocumentClassification != null)
			{
				string fileType = null;
				if (fileDocumentClassification.TryGetFileType(contentObject, out fileType)) {
					var info = GetDocumentInfo(contentObject);
					var task = DocStorage.LoadDocument(info);
					task.ContinueWith(continuation => {
						if( continuation.Result != null ) {
							var saveDocumentTask = new SaveDocumentTask(null) {
								DocumentID = documentId,
								FileType = fileType,
								FileContent = continuation.Result
							};
							SubmitSyncTask(saveDocumentTask);
						}
					});
				}
			}
		}

		/// <summary>
		/// Copies a document stored under oldDocumentID to newDocumentID and uploads it under the
		/// new ID. DocumentID is overwritten so that the storage load finds the file saved under
		/// the old ID.
		/// </summary>
		private void UploadLocalDocumentToWebService(Guid newDocumentID, Guid oldDocumentID)
		{
			var docContentObj = m_ramCache.ContentObjects.GetContentObject(newDocumentID);
			if (IsFileDocumentObject(docContentObj))
			{
				var docInfo = GetDocumentInfo(docContentObj);
				docInfo.DocumentID = oldDocumentID;
				var dummyID = Guid.NewGuid();
				// A placeholder open task keeps OpenTasks non-empty until the copy and upload
				// submission finish, which blocks switching to Offline in the meantime.
				m_ramCache.UidLists.AddOpenTasks(new TaskInfo(dummyID, TaskType.UpdateDocument, null));

				if(UseDocumentStorage) {
					var data = DocStorage.LoadDocument(docInfo);
					data.ContinueWith(continuation => {
						if( continuation.Result != null ) {
							var newDocInfo = new DocumentInfo() {
								DocumentID = newDocumentID,
								FileEnding = docInfo.FileEnding
							};

							DocStorage.SaveChangedDocument(newDocInfo, docInfo, continuation.Result);

							// The upload and uncommitted entries move from the old ID to the new
							// ID, so later retries refer to the copy.
							m_ramCache.UidLists.RemoveDocumentsToUpload(new[]{oldDocumentID});
							m_ramCache.UidLists.AddDocumentsToUpload(new[]{newDocumentID});

							if (UseLocalContentDatabase)
							{
								m_contentDatabaseService.RemoveUncommittedDocumentUIDs(new Guid[] { oldDocumentID });
								m_contentDatabaseService.SaveUncommittedDocumentUIDs(new Guid[] { newDocumentID });
							}

							var fileDocumentClassification = GetClassificationManager().GetFileDocumentClassification();
							if (fileDocumentClassification != null)
							{
								string fileType = null;
								if (fileDocumentClassification.TryGetFileType(docContentObj, out fileType))
								{
									var saveDocumentTask = new SaveDocumentTask(null) {
										DocumentID = newDocumentID,
										FileType = fileType,
										FileContent = continuation.Result
									};
									SubmitSyncTask(saveDocumentTask);
								}
							}

							m_ramCache.UidLists.RemoveOpenTasks(new [] {dummyID});
						}
					});
					// Result blocks until the load completes. When the load returns null, the
					// continuation skips its cleanup, so the placeholder task is removed here
					// instead.
					if( data.Result == null ) {
						m_ramCache.UidLists.RemoveOpenTasks(new[] { dummyID });
					}
				}
			}
		}

		/// <summary>
		/// Ignores results that are not document uploads. success becomes true only when NoError
		/// runs to the end. LockExpired leaves the document on the upload list and logs the commit
		/// as failed. The open task is always removed and the snapshot always logged.
		/// ProcessDataSynchronization runs only when there is no error and a result is present.
		/// </summary>
		protected virtual void OnSaveDocumentTaskCompleted(object sender, SyncHandlerResult e)
		{
			var saveDocumentResult = e as SyncHandlerUploadDocumentResult;
			if( saveDocumentResult == null )
				return;

			var success = false;
			if( saveDocumentResult.Error == null && saveDocumentResult.Result != null ) {
				switch( saveDocumentResult.Result.ServiceError ) {
					case DataServiceError.LockExpired:
						break;
					case DataServiceError.NoError:
						m_ramCache.UidLists.RemoveDocumentsToUpload(new[] {saveDocumentResult.DocumentID});

						var newWinXContentObject = saveDocumentResult.Result.Content as WinXContent;
						// Leaving the switch here still removes the open task and logs the commit
						// as failed, although the upload list entry was already cleared.
						if(newWinXContentObject == null)
							break;

						// The old object is found by the returned content's UID. Its parent and
						// child links are copied onto the new object before the cache entry is
						// replaced, so the tree links are kept.
						var oldContentObject = m_ramCache.ContentObjects.GetContentObject(saveDocumentResult.Result.Content.UID);

						if( oldContentObject != null)
						{
							newWinXContentObject.ParentUIDs = oldContentObject.ParentUIDs;
							newWinXContentObject.ChildUIDs = oldContentObject.ChildUIDs;
						}

						AddOrReplaceContentObjectToRamCache(newWinXContentObject);

						if( UseLocalContentDatabase ) {
							m_contentDatabaseService.RemoveUncommittedDocumentUIDs(new[] {saveDocumentResult.DocumentID});
							m_contentDatabaseService.SaveContentObjects(new[] {newWinXContentObject});
						}

						// Only the first parent is used. ContentChanged is raised only when a
						// parent exists, and the list can contain null entries if either cache
						// lookup failed.
						Guid? parentId = null;
						if(newWinXContentObject.ParentUIDs != null && newWinXContentObject.ParentUIDs.Count > 0)
						{
							parentId = newWinXContentObject.ParentUIDs.First().Guid;
						}

						var objList = new List<IWinXContent>();
						objList.Add(oldContentObject);
						if(parentId != null)
							objList.Add(m_ramCache.ContentObjects.GetContentObject(parentId.Value));

						var docInfo = GetDocumentInfo(newWinXContentObject);
						if(docInfo != null)
							DocStorage.OnDocumentFileUploaded(docInfo).GetAwaiter().GetResult();

						if (parentId != null)
						{
							OnContentChanged(this, new DataProviderContentResult
							{
								StartingPoint = parentId.Value,
								ResultList = objList,
								ContentType = ContentType.Desktop,
								LoadData = false,
								Sender = e.TaskId
							});
						}



						success = true;
						break;
				}
				ProcessDataSynchronization(e, false, false, false);
			}

			m_ramCache.UidLists.RemoveOpenTasks(new[] {saveDocumentResult.TaskId});

			// The set always holds exactly one entry: this upload's snapshot and its success flag.
			var logSnapshots = new HashSet<Tuple<string, CommitLogArgs.CommitType, bool>>();
			logSnapshots.Add(new Tuple<string, CommitLogArgs.CommitType, bool>(saveDocumentResult.CommitSnapshot, CommitLogArgs.CommitType.MainContent, success));
			LogCommitResults(logSnapshots);
		}

		/// <summary>
		/// True means the request was handed to BranchDownloadManager, not that the branch has been
		/// downloaded. It needs both a connection and permission to read online.
		/// </summary>
		public virtual bool DownloadBranch(Guid entryPoint)
		{
			if(Connected()) {
				if (ReadFromOnlineSource()) {
					this.BranchDownloadManager.DownloadBranch(entryPoint);
					return true;
				}
			}
			return false;
		}

		public virtual IList<IWinXContent> GetBranchChildTree(Guid entryPoint)
		{
			// Never returns null. A missing branch gives an empty list.
			return m_ramCache.ContentObjects.GetChildTree(entryPoint) ?? new List<IWinXContent>();
		}

	    /// <summary>
	    /// Returns the storage task directly, with no classification or sync-mode checks.
	    /// </summary>
	    public virtual Task<byte[]> LoadDocument(DocumentInfo docInfo)
	    {
            return DocStorage.LoadDocument(docInfo);
        }

        public event BranchDownloadedHandler BranchDownloadStarted;

		internal virtual void OnBranchDownloadStarted(object sender, BranchDownloadEventArgs args)
		{
			if (BranchDownloadStarted != null)
			{
				BranchDownloadStarted(sender, args);
			}
		}

		public event BranchDownloadedHandler BranchDownloaded;

		internal virtual void OnBranchDownloaded(object sender, BranchDownloadEventArgs args)
		{
			if (BranchDownloaded != null)
			{
				BranchDownloaded(sender, args);
			}
		}

		public event BranchDocumentsDownloadedHandler BranchDocumentsDownloaded;

		internal virtual void OnBranchDocumentsDownloaded(object sender, BranchDocumentsDownloadEventArgs args)
		{
			if (BranchDocumentsDownloaded != null) {
				BranchDocumentsDownloaded(sender, args);
			}
		}

		/// <summary>
		/// Returns true; it is virtual, so derived providers can override it.
		/// </summary>
		internal virtual bool IncludeDocumentsInBranchSync()
		{
			return true;
		}
		

	    public virtual async Task PurgeLocalChanges()
	    {
	    }
    }
}
