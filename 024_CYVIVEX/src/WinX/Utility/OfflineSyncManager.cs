using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.Library;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Enum;

namespace CYVIVEX.WinX.Utility
{
    /// <summary>
    ///     Sync manager
    ///     This class cares about the download of environments / offline env.
    ///     The manager is initializes with a data-provider.
    ///     After that a timer is set, which initializes the rootObject-list (at begin and every two hours).
    ///     After the list is set, the entries are remove one by one, and if outdated, downloaded.
    ///     When the manager is unregistered, the data-provider events are removed and the timer is disposed.
    /// </summary>
    public class OfflineSyncManager: IOfflineSyncManager
    {
        public OfflineSyncManager()
        {

        }

        #region CONSTANTS
        /// <summary>
        /// A branch counts as outdated when its last offline sync is more than this many hours old.
        /// The timer period below is the same two hours, so each timer run finds every branch not
        /// synced since the previous run.
        /// </summary>
        const double HOURS_THRESHOLD = 2.0;
        #endregion


        #region REGISTER UNREGISTER

        /// <summary>
        ///     Init the manager
        /// </summary>
        /// <param name="dataProvder">data provider instance</param>
        /// <param name="settings">applocation settings instance</param>
        public void Register(IDataProvider dataProvder, IApplicationSettings settings)
        {
            Settings = settings;
            DataProvider = dataProvder;
            // Every handler added here has to be removed again in Unregister, otherwise the
            // provider keeps this manager alive and keeps calling it.
            DataProvider.InitializationChanged += new InitializationChangedHandler(DataProvider_InitializationChanged);
            DataProvider.Disconnected += new DisconnectedHandler(DataProvider_Disconnected);
            DataProvider.BranchDocumentsDownloaded += new BranchDocumentsDownloadedHandler(DataProvider_BranchDocumentsDownloaded);
            DataProvider.SyncModeChanged += new SyncModeChangedHandler(DataProvider_SyncModeChanged);
            DataProvider.ConnectionEstablished += DataProvider_ConnectionEstablished;

            // Register may be called again; the old timer is disposed first so that only one
            // two-hour cycle keeps running.
            if (mTimer != null)
                mTimer.Dispose();
            //Callback method is called in the given time span 1000 milliseconds.
            //And timespan is called again every 7.200.000 milliseconds (2h).
            mTimer = new CYVIVEX.WinX.Library.Timer((object o) => timerCallback(o), null, 1000, 7200000, false);
        }

        private void timerCallback(object state)
        {   
            //get all root/environment objects
            InitializeRootObjectsToSync();
        }

        private void DataProvider_ConnectionEstablished(object sender)
        {
            // A sync pass starts only when both the connection flag and the init flag are true.
            // Whichever of this event and InitializationChanged arrives last starts the pass.
            connectionOK = true;
            if (DataProviderFinished())
            {
                InitializeRootObjectsToSync();
            }
        }

        private void DataProvider_SyncModeChanged(object sender, SyncMode syncMode)
        {
            // A change of sync mode retries the queue, so switching to Sync_Mode_ALL resumes a
            // pass that was paused.
            SyncNextRootObject();
        }

        private void DataProvider_BranchDocumentsDownloaded(object sender, BranchDocumentsDownloadEventArgs args)
        {
            // The queue advances one branch per finished download, so only one DownloadBranch
            // request is pending at a time.
            SyncNextRootObject();
        }

        private void DataProvider_Disconnected(object sender)
        {
            lock (instanceLock)
            {
                // Clearing the queue under the lock stops the pass that is running. The next
                // connect and init events build a new queue.
                rootObjectsToSync = null;
                initFinished = false;
                connectionOK = false;
            }
        }

        /// <summary>
        ///     Removes the dataprovider events and sets the provider to null.
        /// </summary>
        public void Unregister()
        {
            if (DataProvider != null)
            {
                DataProvider.InitializationChanged -= new InitializationChangedHandler(DataProvider_InitializationChanged);
                DataProvider.Disconnected -= new DisconnectedHandler(DataProvider_Disconnected);
                DataProvider.BranchDocumentsDownloaded -= new BranchDocumentsDownloadedHandler(DataProvider_BranchDocumentsDownloaded);
                DataProvider.SyncModeChanged -= new SyncModeChangedHandler(DataProvider_SyncModeChanged);
                DataProvider.ConnectionEstablished -= DataProvider_ConnectionEstablished;
                DataProvider = null;
            }

            if (mTimer != null)
                mTimer.Dispose();
        }

        #endregion

        #region INITIALIZATION CHANGE

        private void DataProvider_InitializationChanged(object sender, bool value)
        {
            // The event value is true while the provider is still initializing, so it is inverted
            // here.
            initFinished = !value;
            if (DataProviderFinished())
            {
                InitializeRootObjectsToSync();
            }

        }

        private void InitializeRootObjectsToSync()
        {
            // The timer calls this right after registering, before any connection event, and does
            // not check DataProviderFinished.
            IDataProviderResult result = DataProvider.GetRootObjects(null, false);
            if(result != null && result is DataProviderContentResult)
            {
                //first lock because of multithreading and deletion of the rootObject
                lock (instanceLock)
                {
                    // The queue is replaced, not appended to, so a timer run during a pass starts
                    // over with the full root list and does not create duplicates.
                    rootObjectsToSync = new List<IWinXContent>();
                    rootObjectsToSync.AddRange(((DataProviderContentResult)result).ResultList);
                }
                SyncNextRootObject();
            }   
        }

        private bool DataProviderFinished()
        {
            return connectionOK && initFinished;
        }

        #endregion

        #region SYNC

        private bool BranchDownloadActivated()
        {
            if (Settings != null && Settings.CurrentProfile != null && Settings.CurrentProfile.AutoBranchSync && DataProvider != null)
            {
                // Branches are downloaded only in Sync_Mode_ALL and only when the profile enables
                // AutoBranchSync. Otherwise the queue is left as it is and nothing is taken off
                // it.
                return DataProvider.SyncMode == SyncMode.Sync_Mode_ALL;
            }
            return false; 
        }

        private void SyncNextRootObject()
        {
            IWinXContent current = null;

            //if activated                  branch sync       
            //and sync mode is set to   ->  branch (not home)
            if (BranchDownloadActivated())
            {
                //first lock because of multithreading and removing the root object from the list
                lock (instanceLock)
                {
                    if (rootObjectsToSync != null && rootObjectsToSync.Count > 0)
                    {
                        current = rootObjectsToSync.FirstOrDefault();
                        // The item is taken off inside the lock so the Disconnected handler and
                        // the timer thread cannot change the list halfway through.
                        rootObjectsToSync.Remove(current);
                    }
                }
                // ready to sync ?
                if (current != null)
                {
                    // check sync date -> if yes, download
                    if (SyncOutdated(current))
                    {
                        // Nothing is taken off the queue until BranchDocumentsDownloaded fires.
                        DataProvider.DownloadBranch(current.UID);
                    }
                    else
                    {
                        //goto next root/environment object
                        SyncNextRootObject();
                    }
                }
            }
        }

        #endregion

        #region SETTINGS : Properties

        protected IDataProvider DataProvider { get; set; }
        private IApplicationSettings Settings { get; set; }

        #endregion COLLECTIONS

        #region helper

        /// <summary>
        /// Method to get the inforamtion whether the sync for a content is outdated
        /// based on the hours threshold
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        private bool SyncOutdated(IWinXContent content)
        {
            if (content != null )
            {
                // A branch that has never been synced counts as outdated. A null content never
                // counts as outdated.
                if(content.LastOfflineSync.HasValue)
                {                       
                    DateTime now = DateTime.Now;
                    // Example: last sync 2.5 hours ago gives 2.5 > 2.0, so the branch is
                    // downloaded. Exactly 2.0 hours does not.
                    return now.Subtract(content.LastOfflineSync.Value).TotalHours > HOURS_THRESHOLD;
                }
                return true;
            }
            return false;
        }

        #endregion

        #region private

        private object instanceLock = new object();
        private List<IWinXContent> rootObjectsToSync = null;
        private bool connectionOK = false;
        private bool initFinished = false;
        private Timer mTimer = null;

        #endregion
    }
}
