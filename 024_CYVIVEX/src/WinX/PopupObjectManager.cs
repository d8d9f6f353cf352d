/*
 * Watches content from a data provider for items that fulfil the pop-up file-document
 * classification, and raises PopUpDocumentAvailable once such an item's document has loaded.
 * Content arrives through the provider's ContentChanged event or through ScanContentListForPopup.
 * CheckAndQueueItemForPopup records the item and requests its document. UpdateDocument, fed by
 * that direct load or by the DocumentDownloaded event, ends the wait. The displayedObjects and
 * waitingForDocIDs sets and the contents map are the state these steps share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX
{
    public class PopupObjectManager : IPopupObjectManager
    {
        public event PopupDocmentHandler PopUpDocumentAvailable;
        /// <summary>
        /// Looks the content up by document ID in the contents map; if none was stored, handlers
        /// receive null content along with the result.
        /// </summary>
        private void OnPopDocumentAvailable(Guid id, IDataProviderResult e)
        {
            IWinXContent content;
            if (!contents.TryGetValue(id, out content))
            {
                content = null;
            }
            if (PopUpDocumentAvailable != null)
            {
                PopUpDocumentAvailable(content, e);
            }
        }

        #region " Konstruktion "

        /// <summary>
        /// The classification is fetched once here; if the provider returns none,
        /// CheckAndQueueItemForPopup never queues an item.
        /// </summary>
        public PopupObjectManager(IDataProvider provider)
        {
            this.DataProvider = provider;

            this.myPopupDocumentClassification = provider.GetClassificationManager().GetPopUpFIleDocumentClassification();

            provider.ContentChanged += new ContentChangedHandler(provider_ContentChanged);
        }

        private IDataProvider DataProvider { get; set; }

        #endregion " Konstruktion "

        #region "Interface Implementation"

        private IPopUpFIleDocumentClassification myPopupDocumentClassification = null;
        /// <summary>
        /// UIDs whose document has been requested but not yet delivered in a form UpdateDocument
        /// accepts.
        /// </summary>
        private ISet<Guid> waitingForDocIDs = new HashSet<Guid>();
        /// <summary>
        /// Keys made of UID and version that have already been handled, so the same version does
        /// not pop up twice, while a newer version of the same item still can.
        /// </summary>
        private ISet<string> displayedObjects = new HashSet<string>();

        private Dictionary<Guid, IWinXContent> contents = new Dictionary<Guid, IWinXContent>();

        /// <summary>
        /// Replaces both sets so every item becomes eligible again; the contents map keeps its
        /// entries.
        /// </summary>
        public virtual void ResetDisplayedObjects()
        {
            waitingForDocIDs = new HashSet<Guid>();
            displayedObjects = new HashSet<string>();
        }

        /// <summary>
        /// Stops at the first item that gets queued, so at most one pop-up starts per event; later
        /// qualifying items in the same list must wait for a later event or scan.
        /// </summary>
        private void provider_ContentChanged(object sender, IDataProviderResult e)
        {
            if (e != null && e is DataProviderContentResult)
            {
                foreach (IWinXContent res in (e as DataProviderContentResult).ResultList)
                {
                    if (CheckAndQueueItemForPopup(res))
                    {
                        return;
                    }
                }
            }
        }

        public virtual void ScanContentListForPopup(IList<IWinXContent> initList)
        {
            foreach (IWinXContent res in initList)
            {
                if (CheckAndQueueItemForPopup(res))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// The key joins the UID and the version with an underscore, so each version of an item
        /// gets its own key.
        /// </summary>
        private string ConvertToKey(IWinXContent item)
        {
            if (item != null)
            {
                return item.UID.ToString() + "_" + item.Version.ToString();
            }
            return "";
        }

        object checkLock = new object();

        /// <summary>
        /// Queues an item only if it fulfils the pop-up classification, its UID-and-version key is
        /// unseen and its UID is not already waiting. It then records both, stores the item,
        /// subscribes to DocumentDownloaded and requests the document. Returns true only when it
        /// queued the item.
        /// </summary>
        protected virtual bool CheckAndQueueItemForPopup(IWinXContent item)
        {
            lock (checkLock)
            {
                if (myPopupDocumentClassification != null)
                {
                    if (myPopupDocumentClassification.FullfilledBy(item))
                    {
                        if (!displayedObjects.Contains(ConvertToKey(item)) && !waitingForDocIDs.Contains(item.UID))
                        {
                            // add to waiting list
                            displayedObjects.Add(ConvertToKey(item));
                            waitingForDocIDs.Add(item.UID);
                            

                            DataProvider.DocumentDownloaded += new DocumentDownloadedHandler(DataProvider_DocumentDownloaded);

                            // Replacing an earlier entry for the UID makes the event carry the
                            // most recently queued content.
                            if(contents.ContainsKey(item.UID))
                            {
                                contents.Remove(item.UID);
                            }
                            contents.Add(item.UID, item);

                           
                            // If the immediate load result already passes UpdateDocument's checks,
                            // the event fires now; otherwise the wait ends when DocumentDownloaded
                            // delivers a matching result.
                            UpdateDocument(DataProvider.LoadDocument(item.UID, true) as DataProviderDocumentResult);

                            return true;
                        }
                    }
                }
            }
            return false;
        }

        object updateDocumentLock = new object();
        /// <summary>
        /// Ends a wait only for a result whose DocumentId is waiting, whose LoadData flag is false
        /// and whose Result is set; anything else is ignored and the UID keeps waiting.
        /// </summary>
        private void UpdateDocument(DataProviderDocumentResult dataProviderContent)
        {
            lock (updateDocumentLock)
            {
                if (dataProviderContent != null)
                {
                    if (waitingForDocIDs.Contains(dataProviderContent.DocumentId))
                    {
                        if (!dataProviderContent.LoadData)
                        {
                            if (dataProviderContent.Result != null)
                            {
                                // Removing the ID first means any later delivery for the same
                                // document fails the waiting check and is ignored.
                                waitingForDocIDs.Remove(dataProviderContent.DocumentId);
                                DataProvider.DocumentDownloaded -= new DocumentDownloadedHandler(DataProvider_DocumentDownloaded);
                                OnPopDocumentAvailable(dataProviderContent.DocumentId, dataProviderContent);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Results of any other type are ignored.
        /// </summary>
        private void DataProvider_DocumentDownloaded(object sender, IDataProviderResult e)
        {
            if (e is DataProviderDocumentResult)
            {
                UpdateDocument(e as DataProviderDocumentResult);
            }
        }
        #endregion
    }
}
