/*
 * Downloads one content branch and then its documents for a single session, and reports progress
 * through the session's SyncManager and LoggingHub. DownloadBranch fetches the hierarchy. When
 * BranchDownloadSubLevels is positive it first updates down to that depth, then updates each
 * sub-branch root separately, so a failing sub-branch is recorded rather than stopping the rest.
 * OnBranchDownloaded then logs the result, stamps the sync time and raises the downloaded event;
 * on success it queues missing documents in a new tracker. Each OnDocumentDownloaded call ticks
 * off one document, and once the tracker has nothing pending the branch is finished, logged and
 * removed. Trackers live in one shared set, and every access to it locks on the set.
 */
using System;
using System.Linq;
using CYVIVEX.Abstract.Content;
using System.Collections.Generic;
using System.Threading.Tasks;
using CYVIVEX.Content;
using CYVIVEX.Extensions;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Kernel.Logging;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.SyncHandler.Classes
{
    public class BranchDownloadManager
    {
        public BranchDownloadManager(string sessionId)
        {
            SessionId = sessionId;
        }

        public string SessionId { get; private set; }

        /// <summary>
        /// Resolved through Kernel by SessionId on every access; nothing is cached in this class.
        /// </summary>
        protected IDataProvider DataProvider { get { return Kernel.Kernel.GetDataProvider(SessionId); } }
        /// <summary>
        /// The cast throws InvalidCastException if the kernel returns a sync manager of another
        /// type.
        /// </summary>
        protected SyncManager SyncManager { get { return (SyncManager)Kernel.Kernel.GetSyncManager(SessionId); } }
        protected IClassificationManager ClassificationManager { get { return DataProvider.GetClassificationManager(); } }

        protected virtual void ProviderOnBranchDownloadStarted(BranchDownloadEventArgs args)
        {
            SyncManager.OnBranchDownloadStarted(this, args);
        }

        protected virtual void ProviderOnBranchDownloaded(BranchDownloadEventArgs args)
        {
            SyncManager.OnBranchDownloaded(this, args);
        }

        protected virtual void ProviderOnBranchDocumentsDownloaded(BranchDocumentsDownloadEventArgs args)
        {
            SyncManager.OnBranchDocumentsDownloaded(this, args);
        }

        /// <summary>
        /// Returns the sub-branch roots whose update threw; the set is empty when everything
        /// succeeded. Example: with BranchDownloadSubLevels = 2, the entry point is updated two
        /// levels deep, its grandchildren are collected, and each grandchild is then updated on its
        /// own.
        /// </summary>
        protected virtual async Task<ISet<Guid>> DownloadContentHiearchy(Guid entryPoint)
        {
            // A null setting, profile or settings object falls through to the whole-branch
            // download in the else branch.
            var branchLevels = Kernel.Kernel.ApplicationSettings?.CurrentProfile?.BranchDownloadSubLevels;
            var failedBranches = new HashSet<Guid>();
            if (branchLevels != null && branchLevels.Value > 0)
            {
                // sync on branch top level
                await SyncManager.Update(entryPoint, branchLevels.Value, 0);

                // Filled only after the top-level update, because CollectSubBranchRoots reads
                // local children that the update has just stored.
                List<Guid> branchRoots = new List<Guid>();

                var entryPointContent = DataProvider.GetLocalContentObject(entryPoint);
                CollectSubBranchRoots(entryPointContent, branchLevels.Value, branchRoots);

                // recursively sync every subnode at each sublevel
                foreach (var id in branchRoots)
                {
                    // Catching per root lets the loop go on to the remaining roots; the failure
                    // reaches DownloadBranch only through the returned set.
                    try
                    {
                        await SyncManager.Update(id, -1, 0);
                        // update the sync time as well
                        var content = DataProvider.GetLocalContentObject(id);
                        if (content != null)
                        {
                            content.LastOfflineSync = DateTime.Now;
                            content.Save();
                        }
                    }
                    catch (Exception)
                    {
                        failedBranches.Add(id);
                    }
                    // Runs after every root, whether its update succeeded or failed.
                    DataProvider.ClearContentCache();
                }
            }
            else
                // download entire branch
                await SyncManager.Update(entryPoint, -1, 0);

            return failedBranches;
        }

        /// <summary>
        /// Depth 1 adds the direct children of branchRoot; depth n descends n-1 levels first. A
        /// branch that ends above the target depth contributes no roots. AddUnique keeps a UID from
        /// appearing twice.
        /// </summary>
        private void CollectSubBranchRoots(IWinXContent branchRoot, int depthToTraverse, IList<Guid> subBranchRoots)
        {
            if (branchRoot != null && depthToTraverse > 0)
            {
                var children = DataProvider.GetLocalChildren(branchRoot.UID);
                // No local children ends this path without adding anything.
                if (children == null)
                    return;

                if (depthToTraverse > 1)
                {
                    foreach (var subBranch in children)
                        CollectSubBranchRoots(subBranch, depthToTraverse - 1, subBranchRoots);
                }
                else
                {
                    subBranchRoots.AddUnique(children.Select(x => x.UID));
                }
            }
        }

        /// <summary>
        /// The UID doubles as the tracker's task id, so it must be the same id that
        /// OnDocumentDownloaded later receives; it is added to the tracker before the download
        /// starts, so a fast completion still finds it.
        /// </summary>
        protected virtual Guid DownloadDocument(IWinXContent document, BranchDownloadTracker tracker)
        {
            tracker.OnDocumentTaskAdded(document.UID);
            SyncManager.DownloadFile(document.UID);
            return document.UID;
        }

        protected virtual BranchDownloadLogger GetNewBranchDownloadLogger(Guid guid, string[] p)
        {
            return new BranchDownloadLogger(guid, p);
        }

        protected virtual BranchDownloadTracker GetNewBranchDownloadTracker(Guid trackerId, Guid branchId, BranchDownloadLogger logger)
        {
            return new BranchDownloadTracker()
            {
                TrackerId = trackerId,
                BranchId = branchId,
                Logger = logger
            };
        }

        /// <summary>
        /// Trackers are equal by TrackerId, so the set holds at most one tracker per TrackerId.
        /// Every read and write locks on the set itself.
        /// </summary>
        protected ISet<BranchDownloadTracker> branchDownloadTrackers = new HashSet<BranchDownloadTracker>();

        /// <summary>
        /// Does nothing when the entry point has no local content object. Errors from the hierarchy
        /// stage are caught and passed on to OnBranchDownloaded rather than thrown to the caller.
        /// </summary>
        public async Task DownloadBranch(Guid entryPoint)
        {
            var content = DataProvider.GetLocalContentObject(entryPoint);
            if (content != null)
            {
                Exception error = null;
                try
                {
                    ProviderOnBranchDownloadStarted(new BranchDownloadEventArgs()
                    {
                        RootContent = content
                    });

                    var failedSubBranches = await DownloadContentHiearchy(entryPoint);
                    if (failedSubBranches != null && failedSubBranches.Any())
                        error = new DownloadIncompleteException(failedSubBranches);
                }
                catch (Exception e)
                {
                    error = e;
                }

                // A partial download still counts as success, so documents in the parts that did
                // arrive are fetched. Example: if two of five sub-branches fail, success is true
                // and the error lists those two ids.
                await OnBranchDownloaded(entryPoint, error == null || error is DownloadIncompleteException, error);
                error = null;
            }
        }

        /// <summary>
        /// Also public, so it can be called directly. The tracker is created first so that its
        /// logger can travel with the downloaded event.
        /// </summary>
        public async Task OnBranchDownloaded(Guid entryPoint, bool success, Exception e)
        {
            var content = DataProvider.GetLocalContentObject(entryPoint);
            if (content == null)
                return;

            // Uses entryPoint as TrackerId and the content's UID as BranchId; it cannot be null
            // here because content was checked.
            BranchDownloadTracker bdt = CreateBranchDownloadTracker(entryPoint, content);

            LogDownloadEvent(new BranchHierarchyLogArgs()
            {
                BranchId = entryPoint,
                Success = success,
                BranchTexts = new string[]
                {
                    ContentUtils.GetHierarchyText(entryPoint, SessionId)
                }
            });

            // Each failed sub-branch gets its own failure entry, with its hierarchy text indented
            // by a tab beneath the root's entry.
            var incomplete = e as DownloadIncompleteException;
            if (incomplete != null)
            {
                var failedSubBranches = incomplete.FailedSubBranches;
                if (failedSubBranches != null)
                {
                    foreach (var failedSubBranch in failedSubBranches)
                    {
                        LogDownloadEvent(new BranchHierarchyLogArgs()
                        {
                            BranchId = entryPoint,
                            Success = false,
                            SubBranchId = failedSubBranch,
                            BranchTexts = new string[]
                            {
                                "\t" + ContentUtils.GetHierarchyText(failedSubBranch, SessionId)
                            }
                        });
                    }
                }
            }

            // Incomplete downloads count as success here, so they also get a fresh
            // LastOfflineSync.
            if (success)
            {
                content.LastOfflineSync = DateTime.Now;
                content.Save();
            }

            ProviderOnBranchDownloaded(new BranchDownloadEventArgs()
            {
                RootContent = content,
                Error = e,
                FileLogger = bdt.Logger
            });

            // When nothing was queued, no document callback will ever complete the tracker, so the
            // branch is finished here. A failed branch drops its tracker without raising the
            // documents event.
            if (success)
            {
                var containedDocuments = await DownloadAllDocumentsFromTree(entryPoint, bdt);
                if (containedDocuments == 0)
                    OnBranchDownloadFinished(bdt);
            }
            else
                RemoveBranchDownloadTracker(bdt);
        }

        /// <summary>
        /// Success is always true here, and the counts come straight from the tracker.
        /// </summary>
        private void OnBranchDownloadFinished(BranchDownloadTracker tracker)
        {
            var finishedArgs = new BranchFinishLogArgs()
            {
                BranchId = tracker.BranchId,
                Success = true,
                DocumentsDownloaded = tracker.DocumentsDownloaded,
                DocumentsToDownload = tracker.DocumentsToDownload
            };
            LogDownloadEvent(finishedArgs);

            var args = new BranchDocumentsDownloadEventArgs()
            {
                DocumentsDownloaded = tracker.DocumentsDownloaded,
                DocumentsToDownload = tracker.DocumentsToDownload,
                FileLogger = tracker.Logger
            };

            ProviderOnBranchDocumentsDownloaded(args);
            // This disposes the tracker's logger right after the event is raised, so handlers can
            // use args.FileLogger only during the call.
            RemoveBranchDownloadTracker(tracker);

            // clear the content cache after branch download finished, because the items may contain additional information e.g. cached
            // title etc.
            DataProvider?.ClearContentCache();
        }

        /// <summary>
        /// The id must be the document UID that DownloadDocument registered. Ids that no tracker
        /// holds are ignored. Example: a tracker queued three documents, and the third call empties
        /// its set and finishes the branch.
        /// </summary>
        public void OnDocumentDownloaded(Guid id, bool success)
        {
            var tracker = GetBranchDownloadTrackerDocumentTaskId(id);
            if (tracker != null)
            {
                var document = DataProvider.GetLocalContentObject(id);
                // The log entry needs the local content for its display strings, but the tracker
                // is updated even without it.
                if (document != null)
                {
                    LogDownloadEvent(new BranchDocumentLogArgs()
                    {
                        BranchId = tracker.BranchId,
                        DocumentId = id,
                        Success = success,
                        DocumentTexts = document.DisplayStrings
                    });
                }

                tracker.OnDocumentTaskFinished(id, success);
                if (tracker.IsFinished)
                {
                    OnBranchDownloadFinished(tracker);
                }
            }
        }

        protected virtual void LogDownloadEvent(EventArgs args)
        {
            LoggingHub.Log(this, args);
        }

        /// <summary>
        /// Walks the whole child tree. A node is queued only if it is a file document, passes
        /// ShouldDownloadDocument and is not yet available in document storage. Documents that are
        /// already stored are not counted, so the result can be 0 even when the tree contains
        /// documents.
        /// </summary>
        private async Task<int> DownloadAllDocumentsFromTree(Guid startingPoint, BranchDownloadTracker tracker)
        {
            var nodes = DataProvider.GetBranchChildTree(startingPoint);
            foreach (var node in nodes)
            {
                var classifier = ClassificationManager.GetFileDocumentClassification();
                if (classifier.FullfilledBy(node))
                {
                    bool doDownload = ShouldDownloadDocument(node);

                    if (doDownload)
                    {
                        var docInfo = DataProvider.GetDocumentInfo(node);
                        if (!await Kernel.Kernel.DocumentStorage.IsDocumentAvailable(docInfo))
                            DownloadDocument(node, tracker);
                    }
                }
            }
            return tracker.DocumentsToDownload;
        }

        /// <summary>
        /// Returns false only when the offline classification applies, its value is read
        /// successfully, and that value is false. A failed read or a null value returns true.
        /// </summary>
        private bool ShouldDownloadDocument(IWinXContent content)
        {
            var manager = ClassificationManager.GetOfflineAvailableDocumentClassification();
            if (manager != null && manager.FullfilledBy(content))
            {
                bool? offlineAvailable;
                // download if the value could not be retrieved.
                if (!manager.TryGetOfflineAvailability(content, out offlineAvailable) || !offlineAvailable.HasValue || offlineAvailable.Value)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
                // no manager or not fullfilled
                return true;
        }

        /// <summary>
        /// Returns null only for a null root. If a tracker with the same TrackerId is already in
        /// the set, Add leaves the set unchanged.
        /// </summary>
        private BranchDownloadTracker CreateBranchDownloadTracker(Guid trackerId, IWinXContent branchRoot)
        {
            BranchDownloadTracker tracker = null;

            if (branchRoot != null)
            {
                tracker = GetNewBranchDownloadTracker(trackerId, branchRoot.UID, GetNewBranchDownloadLogger(branchRoot.UID, branchRoot.DisplayStrings));
                lock (branchDownloadTrackers)
                {
                    branchDownloadTrackers.Add(tracker);
                }
            }

            return tracker;
        }

        private BranchDownloadTracker GetBranchDownloadTrackerDocumentTaskId(Guid documentTaskId)
        {
            lock (branchDownloadTrackers)
            {
                // If several trackers hold the id, the first one in the set's unspecified
                // enumeration order is returned.
                return branchDownloadTrackers.FirstOrDefault(x => x.HasDocumentTask(documentTaskId));
            }
        }

        private void RemoveBranchDownloadTracker(BranchDownloadTracker tracker)
        {
            lock (branchDownloadTrackers)
            {
                if (tracker != null)
                {
                    branchDownloadTrackers.Remove(tracker);
                    // Dispose releases the tracker's logger.
                    tracker.Dispose();
                }
            }
        }
    }

    public class DownloadIncompleteException : Exception
    {
        public ISet<Guid> FailedSubBranches { get; private set; }

        public DownloadIncompleteException(ISet<Guid> failedSubBranches)
        {
            if (failedSubBranches == null || !failedSubBranches.Any())
                throw new ArgumentException("A DownloadIncompleteException must contain at least one failed sub branch ID.");

            // Copies the ids so that later changes to the caller's set do not alter the exception.
            FailedSubBranches = new HashSet<Guid>(failedSubBranches);
        }

        public override string Message
        {
            // Ids are joined with semicolons, for example "...downloaded: a;b".
            get { return string.Format("Some of the sub branches failed to be downloaded: {0}", string.Join(";", FailedSubBranches)); }
        }
    }
}
