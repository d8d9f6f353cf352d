/*
 * Turns the base provider's event-driven operations into methods callers can await: connect,
 * disconnect, meta definitions, root objects, content objects, content levels, document download
 * and document creation. Each wait-based method creates an AutoResetEvent and subscribes a private
 * handler to the matching base event. It then starts the base operation and blocks on WaitOne
 * until the handler stores the event's result in a field and sets the handle, or until TimeOut
 * runs out. Handles and result fields are instance state shared between each method and its
 * handler, and only LoadDocumentAwaitable takes a lock around them.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Contract;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.DataProvider
{
	public class DataProviderAwaitable : DataProvider
	{
		/// <summary>
		/// Wait limit in milliseconds for every WaitOne in this class; zero or below becomes -1,
		/// which makes WaitOne wait without limit.
		/// </summary>
		public int TimeOut { get; set; }

		object contentLock = new object();
		/// <summary>
		/// Each handle is created fresh per call; handlers check it for null before calling Set, so
		/// an event arriving when no call is waiting is ignored.
		/// </summary>
		EventWaitHandle RootContentChangedWaitHandle = null;
		EventWaitHandle ContentChangedWaitHandle = null;
		EventWaitHandle ConnectionEstablishedWaitHandle = null;
		EventWaitHandle DisconnectedWaitHandle = null;
		EventWaitHandle ContentLevelsChangedWaitHandle = null;
		EventWaitHandle DocumentDownloadedWaitHandle = null;
		EventWaitHandle ContentCreatedWaitHandle = null;
		EventWaitHandle DocumentUploadedWaitHandle = null;
		EventWaitHandle ContentCreatedOrChangedWaitHandle = null;

		/// <summary>
		/// Filled by the event handlers and read back by the waiting method once its handle is
		/// signalled or the wait times out.
		/// </summary>
		DataProviderContentResult RootContentChangedResult = null;
		DataProviderContentResult ContentChangedResult = null;
		DataProviderContentResult ContentLevelsChangedResult = null;
		DataProviderDocumentResult DocumentDownloadedResult = null;
		DataProviderCreateResult ContentCreatedResult = null;

		/// <summary>
		/// Lets only one LoadDocumentAwaitable at a time use DocumentDownloadedWaitHandle and
		/// DocumentDownloadedResult.
		/// </summary>
		object DownloadLocker = new object();

		public DataProviderAwaitable(IDataFactory dataFactory, IDocumentStorage documentStorage, IContentDatabaseService contentDatabase)
			: base(dataFactory, documentStorage, contentDatabase, null)
		{
			// The default of 0 means every wait is unbounded until a caller sets a positive value.
			TimeOut = 0;
		}

		public virtual async Task<bool> ConnectAwaitable(string userName, string password, ISyncHandlerSettings settings)
		{
			// help the task scheduler
			await Task.Delay(0);

			// An existing connection is closed first, so the ConnectionEstablished wait below
			// belongs to this connect.
			if (Connected() == true)
				await DisconnectAwaitable();

			// The handle is created and subscribed before Connect runs, so an event raised during
			// Connect still sets it; the AutoResetEvent stays signalled until WaitOne consumes it.
			ConnectionEstablishedWaitHandle = new AutoResetEvent(false);
			ConnectionEstablished += new ConnectionEstablishedHandler(DataProviderAwaitable_ConnectionEstablished);

			bool result1 = Connect(settings);
			LoginResult result2 = base.TryOnlineLogin(userName, password);

			bool result3 = false;
			if (result2.Type == LoginResultType.SUCCESS)
				result3 = await Connect(userName, "WEBCLIENT_PROFILE", password, settings.InitialSyncMode, null);

			// Only a successful login and connect bring a ConnectionEstablished event, so a failed
			// one returns at once. With TimeOut at zero or below, -1 makes WaitOne block with no limit.
			if (result3)
				ConnectionEstablishedWaitHandle.WaitOne(TimeOut > 0 ? TimeOut : -1);
			// Removing a new delegate instance works because delegates to the same method on the
			// same object compare equal.
			ConnectionEstablished -= new ConnectionEstablishedHandler(DataProviderAwaitable_ConnectionEstablished);
			return result3;
		}

		public virtual async Task<bool> DisconnectAwaitable()
		{
			// help the task scheduler
			await Task.Delay(0);

			// Already disconnected counts as success and skips the wait.
			if (Connected() != true)
				return true;

			DisconnectedWaitHandle = new AutoResetEvent(false);
			Disconnected += new DisconnectedHandler(DataProviderAwaitable_Disconnected);

			bool result1 = base.Disconnect();

			// Waits whatever base.Disconnect returned; the return value then reflects the real
			// connection state, so a timeout with the link still up gives false.
			DisconnectedWaitHandle.WaitOne(TimeOut > 0 ? TimeOut : -1);
			Disconnected -= new DisconnectedHandler(DataProviderAwaitable_Disconnected);

			return !Connected();
		}

		public virtual async Task<DataProviderMetaDefinitionResult> GetMetaDefinitionAwaitable(Guid uid)
		{
			// help the task scheduler
			await Task.Delay(0);

			if (Connected() != true)
				return null;

			// Served straight from the in-memory cache with no event to wait for, so LoadData is
			// false.
			return new DataProviderMetaDefinitionResult() { ResultList = new IMetaDefinition[]{ m_ramCache.MetaDefinitions.GetMetaDefinition(uid) }, LoadData = false };
		}

		public virtual async Task<DataProviderContentResult> GetRootObjectsAwaitable()
		{
			bool waitForResult = false;
			DataProviderContentResult result = null;
			RootContentChangedResult = null;

			using(var waitHandle = RootContentChangedWaitHandle = new AutoResetEvent(false))
			{
				// Detaches the content-levels handler so it cannot write
				// ContentLevelsChangedResult during this root load.
				ContentChanged -= new ContentChangedHandler(DataProviderAwaitable_ContentLevelsChanged);
				ContentChanged += new ContentChangedHandler(DataProviderAwaitable_RootContentChanged);

				// The immediate result may be partial; LoadData true signals that more data will
				// come through ContentChanged.
				result = GetRootObjects(null, true) as DataProviderContentResult;

				// help the task scheduler
				await Task.Delay(0);

				// Waits only when more data is pending. On timeout WaitOne returns false and the
				// immediate result is returned alone.
				if (result != null && result.LoadData == true)
					waitForResult = RootContentChangedWaitHandle.WaitOne(TimeOut > 0 ? TimeOut : -1);

				// With the wait satisfied, the event result is passed first and the immediate
				// result second; GetNextContentLevelAwaitable passes them the other way round.
				RootContentChangedResult = waitForResult == true ? CombineResults(RootContentChangedResult, result, null) : result;
				// Cleared before the using block disposes the handle, so a late event finds null
				// and does not Set a disposed handle.
				RootContentChangedWaitHandle = null;
				ContentChanged -= new ContentChangedHandler(DataProviderAwaitable_RootContentChanged);
			}

			return RootContentChangedResult;
		}

		public virtual async Task<DataProviderContentResult> GetContentObjectAwaitable(Guid uid)
		{
			bool waitForResult = false;
			DataProviderContentResult result = null;
			ContentChangedResult = null;

			using (var waitHandle = ContentChangedWaitHandle = new AutoResetEvent(false))
			{
				ContentChanged -= new ContentChangedHandler(DataProviderAwaitable_ContentLevelsChanged);
				ContentChanged += new ContentChangedHandler(DataProviderAwaitable_ContentChanged);

				// Loads a single object with false as the second argument, unlike the root load,
				// which passes true.
				result = GetContentObject(uid, false) as DataProviderContentResult;

				// help the task scheduler
				await Task.Delay(0);

				// Only a DOCUMENT content event, filtered in DataProviderAwaitable_ContentChanged,
				// can end this wait.
				if (result != null && result.LoadData == true)
					waitForResult = ContentChangedWaitHandle.WaitOne(TimeOut > 0 ? TimeOut : -1);

				ContentChangedResult = waitForResult == true ? CombineResults(ContentChangedResult, result, null) : result;
				ContentChangedWaitHandle = null;
				ContentChanged -= new ContentChangedHandler(DataProviderAwaitable_ContentChanged);
			}

			return ContentChangedResult;
		}

		public virtual async Task<DataProviderContentResult> GetNextContentLevelAwaitable(Guid parentUid)
		{
			bool waitForResult = false;
			DataProviderContentResult result = null;
			ContentLevelsChangedResult = null;

			using (var waitHandle = ContentLevelsChangedWaitHandle = new AutoResetEvent(false))
			{
				ContentChanged -= new ContentChangedHandler(DataProviderAwaitable_ContentLevelsChanged);
				ContentChanged += new ContentChangedHandler(DataProviderAwaitable_ContentLevelsChanged);

				result = GetNextContentLevel(parentUid, null) as DataProviderContentResult;

				// help the task scheduler
				await Task.Delay(0);

				if (result != null && result.LoadData == true)
					waitForResult = ContentLevelsChangedWaitHandle.WaitOne(TimeOut > 0 ? TimeOut : -1);

				// Here the immediate result is passed first and the event result second.
				ContentLevelsChangedResult = waitForResult == true ? CombineResults(result, ContentLevelsChangedResult, null) : result;
				ContentLevelsChangedWaitHandle = null;
				ContentChanged -= new ContentChangedHandler(DataProviderAwaitable_ContentLevelsChanged);
			}

			return ContentLevelsChangedResult;
		}

		public virtual async Task<DataProviderDocumentResult> LoadDocumentAwaitable(Guid documentID, bool forceLoad = true)
		{
			// help the task scheduler
			await Task.Delay(0);

			DataProviderDocumentResult result = null;

			lock (DownloadLocker)
			{
				DocumentDownloadedResult = null;
				using (var waitHandle = DocumentDownloadedWaitHandle = new AutoResetEvent(false))
				{
					DocumentDownloaded += new DocumentDownloadedHandler(DataProviderAwaitable_DocumentDownloaded);

					// The returned value is not used; the result comes only from the
					// DocumentDownloaded event.
					DataProviderDocumentResult dataProviderResult = LoadDocument(documentID, forceLoad) as DataProviderDocumentResult;
					// Waits even when LoadDocument failed; on timeout DocumentDownloadedResult
					// stays null and null is returned.
					DocumentDownloadedWaitHandle.WaitOne(TimeOut > 0 ? TimeOut : -1);
					result = DocumentDownloadedResult;

					DocumentDownloaded -= new DocumentDownloadedHandler(DataProviderAwaitable_DocumentDownloaded);
				}
			};
			
			return result;
		}

		public async Task<DataProviderCreateResult> CommitNewDocumentAwaitable(byte[] data, IWinXContent newDocumentContent, Guid ownerID)
		{
			// help the task scheduler
			await Task.Delay(0);

			DataProviderCreateResult result = null;

			// Content that does not meet the file document classification is not committed, and
			// the method returns null.
			if(this.GetClassificationManager().GetFileDocumentClassification().FullfilledBy(newDocumentContent))
			{
				ContentCreatedResult = null;
				using (var waitHandle = ContentCreatedWaitHandle = new AutoResetEvent(false))
				{
					ContentCreated += new ContentCreatedHandler(DataProviderAwaitable_ContentCreated);

					bool commitOk = CommitNewDocument(data, newDocumentContent, ownerID);
					// A failed commit returns null at once instead of waiting for an event that
					// would not come.
					if (commitOk == true)
					{
						ContentCreatedWaitHandle.WaitOne(TimeOut > 0 ? TimeOut : -1);
						result = ContentCreatedResult;
					}

					ContentCreated -= new ContentCreatedHandler(DataProviderAwaitable_ContentCreated);
				}
			}

			return result;
		}

		public async Task<IWinXContent> CommitNewDocumentWinX(byte[] data, IWinXContent newDocumentContent, Guid ownerID)
		{
			DataProviderCreateResult result = await CommitNewDocumentAwaitable(data, newDocumentContent, ownerID);
			// Reduces the create result to the created content, or null when nothing was created
			// or the wait timed out.
			return result != null && result.Result != null ? result.Result : null;
		}

		public async Task<IWinXContent> CommitAndUploadNewDocumentWinX(byte[] data, IWinXContent newDocumentContent, Guid ownerID)
		{
			// help the task scheduler
			await Task.Delay(0);

			// Null content or content outside the file document classification returns null
			// without committing.
			if (newDocumentContent != null && this.GetClassificationManager().GetFileDocumentClassification().FullfilledBy(newDocumentContent))
			{
				ContentCreatedResult = null;
				ContentChangedResult = null;

				using (var waitHandle1 = DocumentUploadedWaitHandle = new AutoResetEvent(false))
				{
					using (var waitHandle2 = ContentCreatedOrChangedWaitHandle = new AutoResetEvent(false))
					{
						// Returns whatever CommitNewDocumentWinX yields; that call checks the
						// classification again and waits on ContentCreated with its own handle.
						IWinXContent result = await CommitNewDocumentWinX(data, newDocumentContent, ownerID);
						return result;
					}
				}
			}

			return null;
		}

		void DataProviderAwaitable_DocumentUploaded(object sender, int nbrOfObjects)
		{
			if (DocumentUploadedWaitHandle != null)
				DocumentUploadedWaitHandle.Set();
		}

		/// <summary>
		/// Create results and DOCUMENT content results both signal the same handle, each written to
		/// its own result field; other results are ignored.
		/// </summary>
		void DataProviderAwaitable_ContentCreatedOrChanged(object sender, IDataProviderResult e)
		{
			if (e is DataProviderCreateResult)
			{
				ContentCreatedResult = e as DataProviderCreateResult;
				if (ContentCreatedOrChangedWaitHandle != null)
					ContentCreatedOrChangedWaitHandle.Set();
			}
			else if (e is DataProviderContentResult)
			{
				if (((DataProviderContentResult)e).ContentType == ContentType.DOCUMENT)
				{
					ContentChangedResult = (DataProviderContentResult)e;
					if (ContentCreatedOrChangedWaitHandle != null)
						ContentCreatedOrChangedWaitHandle.Set();
				}
			}
		}

		void DataProviderAwaitable_ContentCreated(object sender, IDataProviderResult e)
		{
			if (e is DataProviderCreateResult)
			{
				ContentCreatedResult = e as DataProviderCreateResult;
				if (ContentCreatedWaitHandle != null)
					ContentCreatedWaitHandle.Set();
			}
		}

		void DataProviderAwaitable_DocumentDownloaded(object sender, IDataProviderResult e)
		{
			if (e is DataProviderDocumentResult)
			{
				if (DocumentDownloadedWaitHandle != null)
				{
					// Only a download result with LoadData false counts as finished; results still
					// marked LoadData true leave the wait running.
					if (((DataProviderDocumentResult)e).LoadData == false)
					{
						DocumentDownloadedResult = (DataProviderDocumentResult)e;
						DocumentDownloadedWaitHandle.Set();
					}
				}
			}
		}

		void DataProviderAwaitable_RootContentChanged(object sender, IDataProviderResult e)
		{
			if (e is DataProviderContentResult)
			{
				// Only ONLINELIBRARY content ends the root wait; other content events pass through
				// without a signal.
				if (((DataProviderContentResult)e).ContentType == ContentType.ONLINELIBRARY)
				{
					RootContentChangedResult = (DataProviderContentResult)e;
					if (RootContentChangedWaitHandle != null)
						RootContentChangedWaitHandle.Set();
				}
			}
		}

		void DataProviderAwaitable_ContentChanged(object sender, IDataProviderResult e)
		{
			if (e is DataProviderContentResult)
			{
				if (((DataProviderContentResult)e).ContentType == ContentType.DOCUMENT)
				{
					ContentChangedResult = (DataProviderContentResult)e;
					if (ContentChangedWaitHandle != null)
						ContentChangedWaitHandle.Set();
				}
			}
		}

		void DataProviderAwaitable_ContentLevelsChanged(object sender, IDataProviderResult e)
		{
			if (e is DataProviderContentResult)
			{
				// Accepts the same DOCUMENT results as DataProviderAwaitable_ContentChanged but
				// writes them to the content-levels result.
				if (((DataProviderContentResult)e).ContentType == ContentType.DOCUMENT)
				{
					ContentLevelsChangedResult = (DataProviderContentResult)e;
					if (ContentLevelsChangedWaitHandle != null)
						ContentLevelsChangedWaitHandle.Set();
				}
			}
		}

		void DataProviderAwaitable_Disconnected(object sender)
		{
			// Signals DisconnectAwaitable only while a handle exists for the current call.
			if (DisconnectedWaitHandle != null)
				DisconnectedWaitHandle.Set();
		}
		
		void DataProviderAwaitable_ConnectionEstablished(object sender)
		{
			// Ends the wait in ConnectAwaitable, which only starts after a successful login and
			// connect.
			if (ConnectionEstablishedWaitHandle != null)
				ConnectionEstablishedWaitHandle.Set();
		}
	}
}
