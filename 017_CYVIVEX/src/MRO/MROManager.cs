/*
 * Keeps a per-session cache of status values (progress, weight, tech status, organisational
 * status, lock flag) for task and task-owner content, keyed by content UID, and raises events when
 * an entry changes. Initialize loads the out-of-sync UID set from the content database service and
 * fills the cache by walking local root objects depth-first. UpdateMROStatus then recomputes one
 * entry and climbs through parent task owners, cumulating child values into each owner and pushing
 * lock changes down to children. The status cache is guarded by locker and the out-of-sync set by
 * syncLocker; GetMROStatus reads both and, outside sync mode, rebuilds a fresh status for content
 * that is in sync. Parents, children and classifications come from kernel services resolved by
 * session id on every access.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.MRO.Classification;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using System.Linq;

namespace CYVIVEX.MRO
{
    public class MROManager : IMROManager
    {
        /// <summary>
        /// Raised for each cache entry whose status changed, with the content UID; for updates made
        /// through UpdateMROStatus the handlers run while locker is still held.
        /// </summary>
        public event MROStatusChangedHandler MROStatusChanged;
        /// <summary>
        /// Raised in addition to MROStatusChanged only when IsLockStatusChanged reports a change of
        /// the lock flag or of a work package's WPOrgaStatus, or when UpdateChildMROLocks flips a
        /// child's lock.
        /// </summary>
        public event LockEventHandler LockStateChanged;

        /// <summary>
        /// Together with ORGA_STATUS_FINISHED this progress value allows a work package to be
        /// confirmed; compared with exact double equality.
        /// </summary>
        public const double PROGRESS_FINISHED = 100;

        /// <summary>
        /// The only orga value counted as finished when cumulating children or deciding locks; any
        /// other value, e.g. 50, counts as unfinished.
        /// </summary>
        public const double ORGA_STATUS_FINISHED = 100;
        public const double ORGA_STATUS_UNFINISHED = 0;

        /// <summary>
        /// Cached status per content UID, read and written under locker. Entries are normally
        /// replaced whole, but UpdateChildMROLocks flips IsLocked on cached objects in place.
        /// </summary>
        private Dictionary<Guid, IMROStatus> mroStatuses = new Dictionary<Guid, IMROStatus>();
        /// <summary>
        /// UIDs marked out of sync, guarded by syncLocker and mirrored to the content database
        /// service when Initialize received one.
        /// </summary>
        private HashSet<Guid> outOfSyncs = new HashSet<Guid>();

        private readonly object locker = new object();
        private readonly object syncLocker = new object();

        /// <summary>
        /// Null until Initialize gets a service and again after Deinitialize; the persistence calls
        /// in MarkSyncState check for null, so sync marks then live in memory only.
        /// </summary>
        private IContentDatabaseService cdbService;

        public MROManager(string sessionId)
        {
            this.SessionId = sessionId;
        }

        /// <summary>
        /// Used by the injection properties to resolve data provider, classification manager and
        /// sync manager on each access.
        /// </summary>
        protected string SessionId { get; private set; }

        public void ResetTask(IWinXContent task)
        {
            // Resets only content that its task classification accepts; the cache is not updated
            // here, so new values show only after UpdateMROStatus.
            var taskCls = GetTaskClassification(task);
            if (taskCls != null && taskCls.FullfilledBy(task))
                taskCls.ResetTask(task);
        }

        /// <summary>
        /// Succeeds only for a work package whose cached status already has OrgaStatus 100 and
        /// Progress 100; e.g. two child owners both finished and full progress cumulate to a
        /// confirmable package.
        /// </summary>
        public bool ConfirmWorkPackage(IWinXContent wp)
        {
            var wpCls = GetTaskOwnerClassification(wp) as IWorkPackageClassification;
            if (wpCls != null && wpCls.FullfilledBy(wp))
            {
                // The nested lock taken by CanConfirmWorkPackage re-enters on the same thread, so
                // check and write happen as one step relative to UpdateMROStatus.
                lock (locker) { //because a change in content could happen and the changes (e.g. progress) gets inconsistent
                    if (CanConfirmWorkPackage(wp))
                        return wpCls.TrySetOrgaStatus(wp, ORGA_STATUS_FINISHED);
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike confirming, reverts without checking FullfilledBy or the cached status and
        /// without taking locker; the result is whatever TrySetOrgaStatus reports.
        /// </summary>
        public bool UnconfirmWorkPackage(IWinXContent wp)
        {
            var wpCls = GetTaskOwnerClassification(wp) as IWorkPackageClassification;
            if (wpCls != null)
                return wpCls.TrySetOrgaStatus(wp, ORGA_STATUS_UNFINISHED);
            return false;
        }

        /// <summary>
        /// False for null content and for content with no cached entry; a cached status that is not
        /// a work package status becomes null after the cast and also yields false.
        /// </summary>
        public bool CanConfirmWorkPackage(IWinXContent wp)
        {
            lock (locker)
            {
                if (wp != null && mroStatuses.ContainsKey(wp.UID))
                    return CanConfirmWorkPackage(mroStatuses[wp.UID] as IWorkPackageStatus);
            }
            return false;
        }

        /// <summary>
        /// Marks content out of sync together with every parent task owner above it, or marks back
        /// in sync only the given UID. Persists the change, then raises MROStatusChanged for each
        /// UID whose state actually changed, after syncLocker is released.
        /// </summary>
        public void MarkSyncState(IWinXContent mroContent, bool outOfSync)
        {
            if (mroContent == null)
                return;

            // Collects only UIDs whose sync state really changes, so persistence and events skip
            // UIDs already in the wanted state.
            IList<Guid> locked_UID = new List<Guid>();

            lock (syncLocker)
            {
                if (outOfSync)
                {
                    //Set affected tasks including ancestors out of sync
                    IWinXContent affectedTask = mroContent;
                    // Walks up via the first parent while it is a task owner; e.g. a task under
                    // work package W under group G marks task, W and G, and records only those not
                    // yet marked.
                    while (affectedTask != null)
                    {
                        if (!outOfSyncs.Contains(affectedTask.UID))
                        {
                            locked_UID.Add(affectedTask.UID);
                            outOfSyncs.Add(affectedTask.UID);
                        }
                        affectedTask = GetParentTaskOwner(affectedTask);
                    }

                    // Only newly marked UIDs are saved; the list may be empty when the whole chain
                    // was already out of sync.
                    if (cdbService != null)
                        cdbService.SaveOutOfSyncObjectUIDs(locked_UID);
                }

                else
                {
                    if (!outOfSyncs.Contains(mroContent.UID)) //Ignore already synchronized connections
                        return;

                    //Set affected task in sync which are not official in sync mode
                    foreach (var child in GetChildMROContent(mroContent))
                    {
                        // The return leaves the whole method, so nothing is removed, saved or
                        // raised while any direct child is still marked out of sync.
                        if (outOfSyncs.Contains(child.UID))
                            return;
                    }
                    //Also sets ancestors in sync if child is official in sync mode
                    locked_UID.Add(mroContent.UID);
                    // Only this UID is cleared; each parent stays marked until MarkSyncState is
                    // called for it, which succeeds once none of its children is marked.
                    outOfSyncs.Remove(mroContent.UID);

                    if (cdbService != null)
                        cdbService.RemoveOutOfSyncObjectUIDs(new List<Guid>() { mroContent.UID });
                }
            }
            // Raised outside syncLocker with lockChanged false, so only MROStatusChanged fires.
            foreach (var uid in locked_UID)
                OnMROStatusChanged(uid, false);
        }

        public IMROStatus GetMROStatus(IWinXContent mroContent)
        {
            var status = default(IMROStatus);
            // The cache and the sync set are read under their own locks one after the other, never
            // held together.
            lock (locker)
            {
                if (mroContent != null)
                    mroStatuses.TryGetValue(mroContent.UID, out status);	//null if not exist
            }
            bool isOutOfSync;
            lock (syncLocker)
            {
                isOutOfSync = mroContent != null && outOfSyncs.Contains(mroContent.UID);
            }
            //Computes up to date locks for display if not synchronized and not in syncMode
            if (SyncManager.SyncMode != Library.Enum.SyncMode.syncMode && !isOutOfSync)
            {
                // Tries the task classification first and falls back to the task-owner
                // classification, the same choice CalculateMROStatus makes.
                IBaseMROClassification mroCls = GetTaskClassification(mroContent);
                if (mroCls == null || !mroCls.FullfilledBy(mroContent))
                    mroCls = GetTaskOwnerClassification(mroContent);
                if (mroCls != null && mroCls.FullfilledBy(mroContent))
                {
                    // The fresh status carries only the content's own values, without child
                    // cumulation; its lock flag from IsLocked is replaced by the cached flag when
                    // a cached entry exists.
                    var newStatus = GetMROStatusFromContent(mroContent, mroCls);
                    // Without a cached entry the fresh status is returned as computed, with
                    // OrgaStatus read straight from the content.
                    if (status != null && newStatus != null)
                    {
                        newStatus.IsLocked = status.IsLocked;
                        //Set when coming from pool without initialized MROStatus
                        if (status is IWorkPackageStatus && newStatus is IWorkPackageStatus)
                            (newStatus as IWorkPackageStatus).OrgaStatus = (status as IWorkPackageStatus).OrgaStatus;
                    }
                    return newStatus;
                }
            }
            // Reached in sync mode, for out-of-sync or null content, or when neither
            // classification accepts the content; may be null.
            return status;
        }

        //Called when a workpackage is loaded or synchronized from another database
        //Has to be called by library user if local data was modified
        public void UpdateMROStatus(IWinXContent mroContent, bool delete)
        {
            // Everything below runs under locker, so the events raised along the update chain fire
            // while the lock is held.
            if (mroContent == null)
                return;

            lock (locker)
            {
                // Deleting removes only this entry and, if one existed, re-cumulates the parent
                // owner; cumulation skips children without a cached entry, so the removed child no
                // longer counts.
                if (delete)
                {
                    if (mroStatuses.Remove(mroContent.UID))
                    {
                        var taskOwner = GetParentTaskOwner(mroContent);
                        UpdateTaskOwnerStatus(taskOwner, GetTaskOwnerClassification(taskOwner), false);
                    }
                }
                else
                {
                    var taskCls = GetTaskClassification(mroContent);
                    if (taskCls != null && taskCls.FullfilledBy(mroContent))
                    {
                        UpdateTaskStatus(mroContent, taskCls);
                    }
                    else
                    {
                        // Content not accepted as a task is handled as a task owner with
                        // addIfNotExist true, so a newly loaded work package gets an entry; if the
                        // owner classification also rejects it, nothing happens.
                        UpdateTaskOwnerStatus(mroContent, GetTaskOwnerClassification(mroContent), true);
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes a task, stores it when it differs and then re-cumulates its parent owner; an
        /// unchanged task ends the chain here.
        /// </summary>
        private void UpdateTaskStatus(IWinXContent task, ITaskClassification taskCls)
        {
            if (task == null || taskCls == null || !taskCls.FullfilledBy(task))
                return;
            //update old task
            IMROStatus oldStatus = null;
            mroStatuses.TryGetValue(task.UID, out oldStatus);
            //update new task
            var newStatus = GetMROStatusFromContent(task, taskCls) as ITaskStatus;
            if (UpdateDictionaryIfChanged(task.UID, oldStatus, newStatus))
            {
                OnMROStatusChanged(task.UID, IsLockStatusChanged(oldStatus, newStatus));
                //Only changed details which may affect the taskOwner status
                var taskOwner = GetParentTaskOwner(task);
                UpdateTaskOwnerStatus(taskOwner, GetTaskOwnerClassification(taskOwner), false);
            }
        }

        /// <summary>
        /// With addIfNotExist false an owner without a cached entry is left alone, which stops the
        /// upward climb at the first uncached ancestor.
        /// </summary>
        private void UpdateTaskOwnerStatus(IWinXContent taskOwner, ITaskOwnerClassification taskOwnerCls, bool addIfNotExist)
        {
            if (taskOwner == null || taskOwnerCls == null || !taskOwnerCls.FullfilledBy(taskOwner))
                return;
            //update old task owner
            IMROStatus oldStatus = null;
            if (!mroStatuses.TryGetValue(taskOwner.UID, out oldStatus) || oldStatus == null)
            {
                if (!addIfNotExist)
                    return;
            }

            //update new task
            var newStatus = GetMROStatusFromContent(taskOwner, taskOwnerCls) as ITaskOwnerStatus;
            // Decides whether children need the lock flag pushed down; a missing old status or one
            // that is not an owner status counts as changed.
            var isLockStatusChanged = IsLockStatusChanged(oldStatus as ITaskOwnerStatus, newStatus);
            var childMROs = GetChildMROContent(taskOwner);
            //update cumulated progress
            if (childMROs != null && childMROs.Count > 0)
            {
                // Overwrites the owner's own values with the weighted values of its cached
                // children.
                CumulateChildMROStatus(newStatus, taskOwner, childMROs, taskOwnerCls);
            }
            // Set after cumulation so CanConfirm sees the cumulated progress and orga status.
            if (newStatus is IWorkPackageStatus)
            {
                (newStatus as IWorkPackageStatus).CanConfirm = CanConfirmWorkPackage(newStatus as IWorkPackageStatus);
            }
            // An unchanged status ends the recursion: no events, no lock push-down and no parent
            // update.
            if (UpdateDictionaryIfChanged(taskOwner.UID, oldStatus, newStatus))
            {
                OnMROStatusChanged(taskOwner.UID, IsLockStatusChanged(oldStatus, newStatus));
                //update at worker in sync mode all local childs as well
                if (isLockStatusChanged)
                {
                    UpdateChildMROLocks(childMROs, newStatus, taskOwner);
                }
                //update ancestors cumulated progress and locking status if changed
                var parentTaskOwner = GetParentTaskOwner(taskOwner);
                // Passing false means the climb never creates entries for ancestors.
                UpdateTaskOwnerStatus(parentTaskOwner, GetTaskOwnerClassification(parentTaskOwner), false);
            }
        }

        private bool CanConfirmWorkPackage(IWorkPackageStatus wpStatus)
        {
            // Example: OrgaStatus 100 with Progress 99.9 gives false; both must equal 100 exactly.
            return wpStatus != null && wpStatus.OrgaStatus == ORGA_STATUS_FINISHED && wpStatus.Progress == PROGRESS_FINISHED;
        }

        //Updates the dictionary mroStatuses if the new status differs from the old or is new
        //Returns, if olddStatus was not present or different
        private bool UpdateDictionaryIfChanged(Guid mroUid, IMROStatus oldStatus, IMROStatus newStatus)
        {
            var retVal = false;
            if (oldStatus != null && oldStatus.GetType() == newStatus.GetType())
            {
                if (!oldStatus.Equals(newStatus))
                {
                    mroStatuses[mroUid] = newStatus;
                    retVal = true;
                }
            }
            else
            {
                mroStatuses[mroUid] = newStatus;
                retVal = true;
            }
            return retVal;
        }

        //Cummulates the status from the childs recursively if child is taskOwner
        private void CumulateChildMROStatus(ITaskOwnerStatus newStatus, IWinXContent taskOwner, ICollection<IWinXContent> childMROs, ITaskOwnerClassification taskOwnerCls)
        {
            double sumWeight = 0, cummulatedProgress = 0, sumTechStatus = 0, cummulatedOrgaStatus = 0, cummulatedTaskOwnerTasks = 0, notOptionalChilds = 0;
            var optionalTaskCls = GetOptionalTaskClassification();
            foreach (var child in childMROs)
            {
                //the child information of a child and its child are first cummulated here
                IMROStatus childStatus = null;
                // Children without a cached status add nothing to any sum.
                if (mroStatuses.TryGetValue(child.UID, out childStatus) && childStatus != null)
                {
                    //OrgaStatus and Progress are not computed for optional tasks
                    if (!optionalTaskCls.FullfilledBy(child))
                    {
                        notOptionalChilds++;
                        sumWeight += childStatus.Weight;
                        cummulatedProgress += childStatus.Progress * childStatus.Weight;
                        if (childStatus is ITaskOwnerStatus)
                        {
                            cummulatedTaskOwnerTasks++;
                            //cummulated orgaStatus is only 100 if every orgaStatus is 100
                            double orgaState;
                            // For work package children the content's WPOrgaStatus is used instead
                            // of their cumulated OrgaStatus.
                            if (childStatus is IWorkPackageStatus)
                                orgaState = (childStatus as IWorkPackageStatus).WPOrgaStatus;
                            else
                                orgaState = (childStatus as ITaskOwnerStatus).OrgaStatus;
                            if (orgaState == ORGA_STATUS_FINISHED)
                                cummulatedOrgaStatus += orgaState;
                        }
                    }
                    sumTechStatus += childStatus.TechStatus;
                }
            }
            // With no non-optional cached children, weight, progress and orga status keep the
            // owner's own values from its content.
            if (notOptionalChilds > 0) //otherwise progress of taskOwner is 100
            {
                newStatus.Weight = sumWeight;
                // A zero total weight, e.g. only owner children with weight 0, counts as finished
                // progress.
                newStatus.Progress = sumWeight == 0 ? PROGRESS_FINISHED : cummulatedProgress / sumWeight;
                // If every counted child is a task, orga status is finished regardless of those
                // tasks.
                newStatus.OrgaStatus = cummulatedTaskOwnerTasks == 0 ? ORGA_STATUS_FINISHED : cummulatedOrgaStatus / cummulatedTaskOwnerTasks;
            }
            // A plain sum over all cached children, optional ones included, that replaces the
            // owner's own tech status even when no child was non-optional.
            newStatus.TechStatus = sumTechStatus;
        }

        //Updates the locking status based on childs (setting Lock to task) from child perspective
        private void UpdateChildMROLocks(ICollection<IWinXContent> childMROs, ITaskOwnerStatus taskOwnerStatus, IWinXContent taskOwner)
        {
            if (childMROs != null && childMROs.Count > 0 && taskOwnerStatus != null)
            {
                var isLocked = taskOwnerStatus.IsLocked
                    || (taskOwnerStatus is IWorkPackageStatus && (taskOwnerStatus as IWorkPackageStatus).WPOrgaStatus == ORGA_STATUS_FINISHED)
                    || (taskOwner is IHasRightDefinition && (taskOwner as IHasRightDefinition).Right == UserRights.Deprecated);
                IMROStatus childStatus;
                foreach (var child in childMROs)
                {
                    if (mroStatuses.TryGetValue(child.UID, out childStatus) && childStatus != null && childStatus.IsLocked != isLocked)
                    {
                        // Changes the cached object in place, so the dictionary entry updates
                        // without going through UpdateDictionaryIfChanged.
                        childStatus.IsLocked = isLocked;
                        OnMROStatusChanged(child.UID, true);
                        UpdateChildMROLocks(GetChildMROContent(child), childStatus as ITaskOwnerStatus, child);
                    }
                }
            }
        }

        //Compares two IMROStatus -> for performance more specific than Equals()
        private bool IsLockStatusChanged(IMROStatus oldStatus, IMROStatus newStatus)
        {
            if (oldStatus == null)
                return true;
            if (oldStatus.GetType() != newStatus.GetType())
                return true;
            if (oldStatus.IsLocked != newStatus.IsLocked)
                return true;
            var oldWP = oldStatus as IWorkPackageStatus;
            var newWP = newStatus as IWorkPackageStatus;
            if (oldWP != null && newWP != null && oldWP.WPOrgaStatus != newWP.WPOrgaStatus)
                return true;
            return false;
        }

        /// <summary>
        /// Checks in order the content's own deprecated right, the sequential-task lock, the parent
        /// owner's deprecated right and then the parent's cached status; the first hit decides.
        /// </summary>
        private bool IsLocked(IWinXContent content)
        {
            //PreCheck if set in Content (not in classification)
            var mroPermission = content as IHasRightDefinition;
            if (mroPermission != null && mroPermission.Right == UserRights.Deprecated)
                return true;

            var taskCls = GetSequentialTaskClassification();
            //Lock if no sequential queue is read or previous task is not done
            if (taskCls.FullfilledBy(content) && taskCls.IsTaskLocked(content))
                return true;
            var taskOwner = GetParentTaskOwner(content);

            if (taskOwner != null)
            {
                mroPermission = taskOwner as IHasRightDefinition;
                if (mroPermission != null && mroPermission.Right == UserRights.Deprecated)
                    return true;

                IMROStatus taskOwnerStatus;
                // Reads the owner's cached status, so an owner that has not been cached yet does
                // not lock its children. Read under locker, since GetMROStatus gets here without it.
                bool isCached;
                lock (locker)
                {
                    isCached = mroStatuses.TryGetValue(taskOwner.UID, out taskOwnerStatus);
                }
                if (isCached)
                {
                    if (taskOwnerStatus is IWorkPackageStatus)
                    {
                        // A work package locks its children when locked itself or when its
                        // WPOrgaStatus is finished.
                        return (taskOwnerStatus as IWorkPackageStatus).IsLocked || (taskOwnerStatus as IWorkPackageStatus).WPOrgaStatus == ORGA_STATUS_FINISHED;
                    }
                    else if (taskOwnerStatus is ITaskOwnerStatus)
                    {
                        return (taskOwnerStatus as ITaskOwnerStatus).IsLocked;
                    }
                    //else no restrictions for workPackageGroup
                }
            }
            return false;
        }

        //Creates MROStatus from given content
        private IMROStatus GetMROStatusFromContent(IWinXContent mroContent, IBaseMROClassification mroCls)
        {
            var mroStatus = default(IMROStatus);
            if (mroCls is ITaskClassification)
            {
                mroStatus = new TaskStatus();
            }
            else if (mroCls is ITaskOwnerClassification && mroCls.FullfilledBy(mroContent))
            {
                double? orgaState;
                if (!(mroCls as ITaskOwnerClassification).TryGetOrgaStatus(mroContent, out orgaState) || orgaState == null)
                    orgaState = 0; //default value if no read right

                if (mroCls is IWorkPackageClassification)
                {
                    // Work packages store the content's orga value twice: WPOrgaStatus keeps it,
                    // while OrgaStatus may later be replaced by child cumulation.
                    mroStatus = new WorkPackageStatus();
                    (mroStatus as IWorkPackageStatus).WPOrgaStatus = orgaState.Value;
                    (mroStatus as ITaskOwnerStatus).OrgaStatus = orgaState.Value;
                }
                else
                {
                    mroStatus = new TaskOwnerStatus();
                    (mroStatus as ITaskOwnerStatus).OrgaStatus = orgaState.Value;
                }
            }

            if (mroStatus != null)
            {
                double? progress;
                if (!mroCls.TryGetProgress(mroContent, out progress) || progress == null)
                    progress = 0; //default value if no read right
                double? weight;
                if (!mroCls.TryGetWeight(mroContent, out weight) || weight == null)
                    weight = 0; //default value if no read right
                if (weight == 0 && mroCls is ITaskClassification)
                    weight = 1; //Minimum Value for task
                double? techStatus;
                if (!mroCls.TryGetTechStatus(mroContent, out techStatus) || techStatus == null)
                    techStatus = 0; //default value if no read right
                mroStatus.Progress = progress.Value;
                mroStatus.Weight = weight.Value;
                mroStatus.TechStatus = techStatus.Value;
                // IsLocked reads the parent owner's cached status, so the result depends on what
                // is already cached.
                mroStatus.IsLocked = IsLocked(mroContent);
            }
            return mroStatus;
        }

        /// <summary>
        /// Follows only the first parent UID and returns the parent only when the task-owner
        /// classification accepts it; null ends the upward walks in the callers.
        /// </summary>
        protected virtual IWinXContent GetParentTaskOwner(IWinXContent content)
        {
            var dataProvider = this.DataProvider;
            if (dataProvider != null && content != null && content.ParentUIDs != null && content.ParentUIDs.Count > 0)
            {
                //returns first taskOwner of IContent Type (taskOwners can be tasks of either cls WorkPackage or TaskWorkPackageGroup)
                IWinXContent parent = null;
                Guid? firstParentUID = content.ParentUIDs.FirstOrDefault();
                if (firstParentUID != null)
                    parent = dataProvider.GetLocalContentObject(firstParentUID.Value);
                if (GetTaskOwnerClassification(null).FullfilledBy(parent))
                    return parent;
            }
            return null;
        }

        /// <summary>
        /// Returns an empty set rather than null; only children fetched from local content and
        /// accepted as task or task owner are included.
        /// </summary>
        protected virtual ICollection<IWinXContent> GetChildMROContent(IWinXContent content)
        {
            var dataProvider = this.DataProvider;
            var childs = new HashSet<IWinXContent>();
            if (dataProvider != null && content != null && content.ChildUIDs != null && content.ChildUIDs.Count > 0)
            {
                var taskCls = GetTaskClassification(null);
                var wpCls = GetTaskOwnerClassification(null);
                IWinXContent child;
                //childs should be local because of recursion, hence get directly local content
                foreach (var childUid in content.ChildUIDs)
                {
                    child = dataProvider.GetLocalContentObject(childUid);
                    if (taskCls.FullfilledBy(child) || wpCls.FullfilledBy(child))
                    {
                        childs.Add(child);
                    }
                }
            }
            return childs;
        }

        /// <summary>
        /// MROStatusChanged fires on every call when subscribed; LockStateChanged only when
        /// lockChanged is true.
        /// </summary>
        private void OnMROStatusChanged(Guid mroUid, bool lockChanged)
        {
            if (MROStatusChanged != null)
                MROStatusChanged(this, mroUid);
            if (lockChanged && LockStateChanged != null)
                LockStateChanged(this, mroUid);
        }

        #region Injections

        /// <summary>
        /// Resolved through the kernel on every access, so no instance is held between calls.
        /// </summary>
        private IDataProvider DataProvider
        {
            get { return Kernel.Kernel.GetDataProvider(SessionId); }
        }

        private IClassificationManager ClassificationManager
        {
            get { return Kernel.Kernel.GetClassificationManager(SessionId); }
        }

        private ISyncManager SyncManager
        {
            get { return Kernel.Kernel.GetSyncManager(SessionId); }
        }

        /// <summary>
        /// Without content the general classification is returned and used for FullfilledBy checks;
        /// null when the session has no classification manager.
        /// </summary>
        protected virtual ITaskClassification GetTaskClassification(IWinXContent content = null)
        {
            if (this.ClassificationManager == null)
                return null;
            if (content != null)
                return ClassificationManager.GetTaskClassification(content);
            return ClassificationManager.GetTaskClassification();
        }

        protected virtual ITaskOwnerClassification GetTaskOwnerClassification(IWinXContent content = null)
        {
            if (this.ClassificationManager == null)
                return null;
            if (content != null)
                return ClassificationManager.GetTaskOwnerClassification(content);
            return ClassificationManager.GetTaskOwnerClassification();
        }

        protected virtual IOptionalTaskClassification GetOptionalTaskClassification()
        {
            if (ClassificationManager != null)
                return ClassificationManager.GetOptionalTaskClassification();
            return null;
        }

        protected virtual ISequentialTaskClassification GetSequentialTaskClassification()
        {
            if (ClassificationManager != null)
                return ClassificationManager.GetSequentialTaskClassification();
            return null;
        }

        #endregion

        /// <summary>
        /// Loads the out-of-sync UIDs by blocking on the returned task, then builds the whole
        /// cache. Without a service the current out-of-sync set is kept.
        /// </summary>
        public void Initialize(IContentDatabaseService cdbService)
        {
            if (cdbService != null)
            {
                this.cdbService = cdbService;
                var task = cdbService.LoadOutOfSyncObjectUIDs();
                task.Wait();
                // A new set replaces the old one, so UIDs marked before Initialize are dropped.
                this.outOfSyncs = new HashSet<Guid>(task.Result);
            }
            CalculateMROStatusForAllLocalContent();
        }

        /// <summary>
        /// Until Initialize or UpdateMROStatus fills the cache again, GetMROStatus has no cached
        /// entries to return.
        /// </summary>
        public void Deinitialize()
        {
            this.mroStatuses.Clear();
            this.outOfSyncs.Clear();
            this.cdbService = null;
        }

        /// <summary>
        /// Builds the cache under locker in two passes: a depth-first walk from each local root,
        /// then a recomputation of each sequential-task instance with the sequential
        /// classification, which overwrites first-pass entries whenever it yields a status.
        /// </summary>
        private void CalculateMROStatusForAllLocalContent()
        {
            lock (locker)
            {
                var localContent = DataProvider.GetLocalRootObjects();
                if (localContent != null)
                {
                    foreach (var localObj in localContent)
                    {
                        CalculateMROStatus(localObj);
                    }
                }
                var localClsContent = GetSequentialTaskClassification();
                foreach (var localTask in localClsContent.Instances())
                {
                    var localTaskObj = DataProvider.GetLocalContentObject(localTask);
                    if (localTaskObj != null)
                    {
                        var mroStatus = GetMROStatusFromContent(localTaskObj, localClsContent);
                        if (mroStatus != null)
                            mroStatuses[localTaskObj.UID] = mroStatus;
                    }
                }
            }
        }

        /// <summary>
        /// The content's own entry is stored before its children are visited, so their IsLocked can
        /// read it, and the children are computed before the owner is cumulated, so
        /// CumulateChildMROStatus sees their cached values.
        /// </summary>
        private void CalculateMROStatus(IWinXContent content)
        {
            if (content != null)
            {
                IBaseMROClassification cls = GetTaskClassification(content);
                if (cls == null || !cls.FullfilledBy(content))
                    cls = GetTaskOwnerClassification(content);
                var mroStatus = GetMROStatusFromContent(content, cls);
                if (mroStatus != null)
                    mroStatuses[content.UID] = mroStatus;

                if (content.ChildUIDs != null)
                {
                    foreach (var childUid in content.ChildUIDs)
                    {
                        // Skipping a child that equals the content itself avoids recursing into a
                        // self-reference.
                        if (childUid != content.UID)
                            CalculateMROStatus(DataProvider.GetLocalContentObject(childUid)); //Only local content
                    }

                    //update taskOwner if taskowner and childs exist
                    if (mroStatus is ITaskOwnerStatus)
                    {
                        var childMROs = GetChildMROContent(content);
                        if (childMROs != null && childMROs.Count > 0)
                        {
                            // Cumulation changes the status object already stored in the
                            // dictionary, so no second store is needed.
                            CumulateChildMROStatus(mroStatus as ITaskOwnerStatus, content, childMROs, cls as ITaskOwnerClassification);
                        }
                    }
                }
            }
        }
    }
}
