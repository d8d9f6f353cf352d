using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.WinX
{
    /// <summary>
    /// EC for popup support
    /// </summary>
    public class PopupObjectManager : IPopupObjectManager
    {

        #region private members

        /// <summary>
        /// Gets the data provider.
        /// </summary>
        /// <value>
        /// The data provider.
        /// </value>
        private IDataProvider DataProvider { get; set; }

        /// <summary>
        /// Stays null when the provider has no pop-up classification, and then no item is ever
        /// queued.
        /// </summary>
        private IPopUpFIleDocumentClassification myPopupDocumentClassification = null;

        /// <summary>
        /// Gets or sets the waiting for doc IDs.
        /// </summary>
        /// <value>
        /// The waiting for doc IDs.
        /// </value>
        private ISet<Guid> waitingForDocIDs = new HashSet<Guid>();

        /// <summary>
        /// Gets or sets the displayed objects.
        /// </summary>
        /// <value>
        /// The displayed objects.
        /// </value>
        private ISet<String> displayedObjects = new HashSet<String>();

        /// <summary>
        /// Gets or sets the contents.
        /// </summary>
        /// <value>
        /// The contents.
        /// </value>
        private Dictionary<Guid, IWinXContent> contents = new Dictionary<Guid, IWinXContent>();

        /// <summary>
        /// Serialises removal from waitingForDocIDs and the event unsubscribe, which also run from
        /// the download event.
        /// </summary>
        private object updateDocumentLock = new object();
        /// <summary>
        /// Serialises the check-and-queue step so one content version is not queued twice by
        /// parallel change events.
        /// </summary>
        private object checkLock = new object();
        #endregion

        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="PopupObjectManager"/> class.
        /// </summary>
        /// <param name="provider">The provider.</param>
        public PopupObjectManager(IDataProvider provider)
        {
            DataProvider = provider;
            // Fetched once here, so a classification defined later is not picked up. A null
            // provider throws here.
            myPopupDocumentClassification = provider.GetClassificationManager().GetPopUpFIleDocumentClassification();
            // The manager subscribes for its whole lifetime; no unsubscribe is shown.
            provider.ContentChanged += new ContentChangedHandler(provider_ContentChanged);
        }
        #endregion

        #region events
        /// <summary>
        /// Occurs when [pop up document available].
        /// </summary>
        public event PopupDocmentHandler PopUpDocumentAvailable;

        /// <summary>
        /// Called when [pop document available].
        /// </summary>
        /// <param name="id">The identifier.</param>
        private void OnPopDocumentAvailable(Guid id)
        {
            IWinXContent content = null;
            // The looked-up content is not passed on; handlers receive only the id.
            if (!contents.TryGetValue(id, out content)) content = null;
            if (PopUpDocumentAvailable != null) PopUpDocumentAvailable(this, id);
        }

        #endregion

        #region public methods


        /// <summary>
        /// Forces clearence of displayed objects.
        /// </summary>
        public virtual void ResetDisplayedObjects()
        {
            // Both sets are swapped for new ones, so versions already shown can pop up again;
            // contents is not cleared.
            waitingForDocIDs = new HashSet<Guid>();
            displayedObjects = new HashSet<String>();
        }

        #endregion

        #region private methods

        /// <summary>
        /// called on content changes
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="uid">The uid.</param>
        private void provider_ContentChanged(object sender, Guid uid, Guid? successorID = null)
        {
            // A content change for an unknown UID passes whatever GetLocalContentObject returns
            // straight to the check.
            var item = DataProvider.GetLocalContentObject(uid);
            CheckAndQueueItemForPopup(item);
        }

        /// <summary>
        /// Adds the certain elements of list to the popup stack.
        /// </summary>
        /// <param name="initList">The init list.</param>
        public virtual void ScanContentListForPopup(IList<IWinXContent> initList)
        {
            foreach (var item in initList)
            {
                // Stops at the first item queued, so at most one pop-up is raised per scan.
                if (CheckAndQueueItemForPopup(item)) break;
            }
        }

        private string ConvertToKey(IWinXContent item)
        {
            // The key holds UID and version, e.g. a UID plus version 3 gives "<uid>_3", so a new
            // version of a shown document pops up again.
            if (item != null) return item.UID.ToString() + "_" + item.Version.ToString();
            return "";
        }

        protected CYVIVEX.Library.Interfaces.ISyncManager SyncManager
        {
            get
            {
                // Resolved per access from the session id, so subscribe and unsubscribe may reach
                // different managers if the session changes.
                return CYVIVEX.Kernel.Kernel.GetSyncManager(DataProvider.SessionId);
            }
        }

        /// <summary>
        /// Checks the and queue item for popup.
        /// </summary>
        /// <param name="item">The item.</param>
        protected virtual bool CheckAndQueueItemForPopup(IWinXContent item)
        {
            lock (checkLock)
            {
                // An item already waiting is skipped even at a new version, so each document has
                // at most one pending pop-up.
                if (myPopupDocumentClassification != null && myPopupDocumentClassification.FullfilledBy(item) && !displayedObjects.Contains(ConvertToKey(item)) && !waitingForDocIDs.Contains(item.UID))
                {
                    displayedObjects.Add(ConvertToKey(item));
                    waitingForDocIDs.Add(item.UID);
                    // Subscribes once per queued item; UpdateDocument unsubscribes once per item
                    // it releases, keeping the counts balanced.
                    SyncManager.DocumentDownloaded += SyncManager_DocumentDownloaded;

                    // Replaces an older stored version of the same document with the newest one.
                    if (contents.ContainsKey(item.UID)) contents.Remove(item.UID);
                    contents.Add(item.UID, item);
                    // Called straight away, so the document is announced at once and removed from
                    // the waiting set; later download events find nothing waiting.
                    UpdateDocument(item.UID);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Updates the document.
        /// </summary>
        /// <param name="uid">The uid.</param>
        private void UpdateDocument(Guid uid)
        {
            lock (updateDocumentLock)
            {
                // Only waiting ids raise the event, so repeated download notices for one document
                // announce it once.
                if (waitingForDocIDs.Contains(uid))
                {
                    waitingForDocIDs.Remove(uid);
                    SyncManager.DocumentDownloaded -= SyncManager_DocumentDownloaded;
                    OnPopDocumentAvailable(uid);
                }
            }
        }

        /// <summary>
        /// Handles the DocumentDownloaded event of the sync manager.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="id">The identifier of the downloaded document.</param>
        void SyncManager_DocumentDownloaded(object sender, Guid id)
        {
            UpdateDocument(id);
        }

        #endregion




    }

}
