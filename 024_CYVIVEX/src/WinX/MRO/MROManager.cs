using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.MRO.Classification;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.Library.Enum;


namespace CYVIVEX.WinX.MRO
{
    /// <summary>
    /// This class calculates the MRO-values like progress, orgastatus, weight and techstatus for objects that have optional cyvivex.mro classifications.
	/// </summary>
    public class MROManager : IMROManager
    {
		/// <summary>
		/// Raised with the UID of an item whose status, lock or sync state changed. Handlers run
		/// synchronously on the calling thread, and the update paths raise it while still holding
		/// locker.
		/// </summary>
		public event MROStatusChangedHandler MROStatusChanged;

        public const double PROGRESS_FINISHED = 100;
		public const double ORGA_STATUS_FINISHED = 100;
		public const double ORGA_STATUS_UNFINISHED = 0;

		/// <summary>
		/// Guards mroStatuses. syncLocker guards outOfSyncs. GetMROStatus never holds both at once.
		/// </summary>
		private readonly object locker = new object();
        private readonly object syncLocker = new object();
        /// <summary>
        /// Cached status per item UID. Parents are rolled up from the cached statuses of their
        /// children, so children must be stored before a parent is cumulated.
        /// </summary>
        private Dictionary<Guid, IMROStatus> mroStatuses = new Dictionary<Guid, IMROStatus>();
        /// <summary>
        /// UIDs of items with unsynced local changes. Marking an item also marks every ancestor
        /// task owner.
        /// </summary>
        private IList<Guid> outOfSyncs = new List<Guid>();

        IContentDatabaseService cdbService;


        /// <summary>
        /// Resets the task if it fulfills the task classification.
        /// </summary>
        /// <param name="task">The task.</param>
        public void ResetTask(IWinXContent task)
        {
			// Work packages and projects do not pass the task classification, so they are left
			// unchanged.
			var taskCls = GetTaskClassification(task);

			if (taskCls != null && taskCls.FullfilledBy(task))
				taskCls.ResetTask(task);
		}
        
		/// <summary>
        /// Sets the workpackage's orgastatus to 100.
        /// </summary>
        /// <param name="wp">The workpackage.</param>
        public bool ConfirmWorkPackage(IWinXContent wp)
        {
			var wpCls = GetTaskOwnerClassification(wp) as IWorkPackageClassification;

			if (wpCls != null && wpCls.FullfilledBy(wp))
			{
				// The check and the set happen under the same lock, so a concurrent recalculation
				// cannot change the status in between.
				lock (locker)
				{
					// This reads the cached status. Confirmation therefore depends on the last
					// recalculation, not on the current content values.
					if (CanConfirmWorkPackage(wp))
						return wpCls.TrySetOrgaStatus(wp, ORGA_STATUS_FINISHED);
				}
			}

			return false;
		}

		/// <summary>
		/// Sets the workpackage's orgastatus to 0.
		/// </summary>
		/// <param name="wp">The workpackage.</param>
		public bool UnconfirmWorkPackage(IWinXContent wp)
		{
			// Unlike confirming, this checks neither FullfilledBy nor the current progress.
			var wpCls = GetTaskOwnerClassification(wp) as IWorkPackageClassification;
			if (wpCls != null)
				return wpCls.TrySetOrgaStatus(wp, ORGA_STATUS_UNFINISHED);

			return false;
		}

		/// <summary>
		/// Gets if the progress value is 100% so that the workpackage displayer can display the confirmation link
		/// </summary>
		/// <param name="wp">The workpackage.</param>
		/// <returns></returns>
		public bool CanConfirmWorkPackage(IWinXContent wp)
		{
			// Returns false when no status has been cached yet, for example before Initialize.
			lock (locker)
			{
				if (wp != null && mroStatuses.ContainsKey(wp.UID))
					return CanConfirmWorkPackage(mroStatuses[wp.UID] as IWorkPackageStatus);
			}

			return false;
		}

		/// <summary>
		/// Masks a mrocontent and all its child mrocontents as dirty or clean
		/// </summary>
		/// <param name="mroContent">The mro content.</param>
		/// <param name="outOfSync">if set to <c>true</c> [out of sync].</param>
		public void MarkSyncState(IWinXContent mroContent, bool outOfSync)
        {
			if(mroContent != null)
			{
				IList<Guid> changedMroUids = new List<Guid>();
				lock (syncLocker)
				{
					// Marking dirty walks up the parent chain and stops at the first parent that
					// is not a task owner. Items already marked are not reported or saved again.
					if (outOfSync)
					{
						for (IWinXContent content = mroContent; content != null; content = GetParentTaskOwner(content))
						{
							if (!outOfSyncs.Contains(content.UID))
							{
								changedMroUids.Add(content.UID);
								outOfSyncs.Add(content.UID);
							}
						}

                        if (cdbService != null)
                            cdbService.SaveOutOfSyncObjectUIDs(changedMroUids);
                    }
                    else
					{
						// Clearing affects only this item and never its parents. It is skipped
						// while any direct child is still dirty, and in that case no event is
						// raised.
						if (outOfSyncs.Contains(mroContent.UID))
						{
							// if child is dirty then return
							foreach (var child in GetChildMROContent(mroContent))
							{
								if (outOfSyncs.Contains(child.UID))
									return;
							}

							changedMroUids.Add(mroContent.UID);
							outOfSyncs.Remove(mroContent.UID);

                            if (cdbService != null)
                                cdbService.RemoveOutOfSyncObjectUIDs(new List<Guid> { mroContent.UID });
                        }
					}
				}

				// Events are raised after syncLocker is released, so handlers can call back into
				// this class without holding it.
				foreach (var changedMroUid in changedMroUids)
				{
                    OnMROStatusChanged(changedMroUid);
				}
			}
		}

		/// <summary>
		/// Gets the mro status.
		/// </summary>
		/// <param name="mroContent">The mro content.</param>
		/// <returns></returns>
		public IMROStatus GetMROStatus(IWinXContent mroContent)
		{
			IMROStatus mroStatus = null;

			lock (locker)
			{
				if (mroContent != null)
					mroStatuses.TryGetValue(mroContent.UID, out mroStatus);
			}

			bool outOfSync;

			lock (syncLocker)
			{
				outOfSync = mroContent != null && outOfSyncs.Contains(mroContent.UID);
			}

			// When offline or out of sync, the cached value is returned unchanged. Otherwise the
			// status is rebuilt from the current content values, so edits not yet pushed through
			// UpdateMROStatus are still reflected.
			if (Kernel.Kernel.DataProvider.SyncMode != SyncMode.offline && outOfSync == false)
			{
				// Recalculate mro status if object is mro content (bc of IContentDetailsDisplayer)
				IBaseMROClassification baseMroCls = GetTaskClassification(mroContent);
				// Task classification is tried first. Content that is not a task falls back to the
				// task owner classification.
				if (baseMroCls == null || !baseMroCls.FullfilledBy(mroContent))
					baseMroCls = GetTaskOwnerClassification(mroContent);

				if (baseMroCls != null && baseMroCls.FullfilledBy(mroContent))
				{
					IMROStatus statusFromContent = GetMROStatusFromContent(mroContent, baseMroCls);

					// Lock state and orga status are taken from the cache, since they come from
					// the parent chain and the roll-up rather than from the content itself.
					if (mroStatus != null && statusFromContent != null)
					{
						statusFromContent.IsLocked = mroStatus.IsLocked;
						if (mroStatus is IWorkPackageStatus && statusFromContent is IWorkPackageStatus)
							(statusFromContent as IWorkPackageStatus).OrgaStatus = (mroStatus as IWorkPackageStatus).OrgaStatus;
					}

					// Children are not cumulated here, so a task owner's progress and weight
					// reflect only its own values.
					return statusFromContent;
				}
			}

			return mroStatus;
		}

		/// <summary>
		/// Updates the mro status, i.e. recalculates the mro status of the product/wp after a value of the object was changed.
		/// </summary>
		/// <param name="mroContent">The mro content.</param>
		public void UpdateMROStatus(IWinXContent mroContent, bool delete)
        {
			if (mroContent == null)
				return;

            lock (locker)
            {
				if (delete)
				{
					// The parent is recalculated only when a status was actually cached. Deleting
					// an unknown item does nothing.
					if (mroStatuses.Remove(mroContent.UID))
					{ 
						// If task or object that is not a task has been deleted, then update parent
						var parentTaskOwner = GetParentTaskOwner(mroContent);
						UpdateTaskOwnerStatus(parentTaskOwner, GetTaskOwnerClassification(parentTaskOwner), false); 
					}
				}
				else
				{
					var taskCls = GetTaskClassification(mroContent);
					if (taskCls != null && taskCls.FullfilledBy(mroContent))
						UpdateTaskStatus(mroContent, taskCls);		// update task and its parents
					else					
						UpdateTaskOwnerStatus(mroContent, GetTaskOwnerClassification(mroContent), true); 
				} 
			}
        }

        /// <summary>
        /// Updates the status of the task and that of its parents.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <param name="taskCls">The task class.</param>
        private void UpdateTaskStatus(IWinXContent task, ITaskClassification taskCls)
		{
            if (task == null || taskCls == null || !taskCls.FullfilledBy(task))
                return;

            IMROStatus oldTaskStatus;
            mroStatuses.TryGetValue(task.UID, out oldTaskStatus);

            var newTaskStatus = GetMROStatusFromContent(task, taskCls) as ITaskStatus;
            // When the status is unchanged, propagation stops here and the parents are not
            // touched.
            if (UpdateDictionaryIfChanged(task.UID, oldTaskStatus, newTaskStatus))
            {
                OnMROStatusChanged(task.UID);

                var parentTaskOwner = GetParentTaskOwner(task);
                UpdateTaskOwnerStatus(parentTaskOwner, GetTaskOwnerClassification(parentTaskOwner), false);
            }
		}

		/// <summary>
		/// Updates the status of the task owner and that of its parents.
		/// </summary>
		/// <param name="taskOwner">The task owner.</param>
		/// <param name="taskOwnerCls">The task owner class.</param>
		/// <param name="addIfNotExist">if set to <c>true</c> [add if not exist].</param>
		private void UpdateTaskOwnerStatus(IWinXContent taskOwner, ITaskOwnerClassification taskOwnerCls, bool addIfNotExist)
        {
            if (taskOwner == null || taskOwnerCls == null || !taskOwnerCls.FullfilledBy(taskOwner))
                return;

            IMROStatus oldTaskOwnerStatus;
            // Ancestors without a cached status are skipped, which ends the upward walk.
            if ((!mroStatuses.TryGetValue(taskOwner.UID, out oldTaskOwnerStatus) || oldTaskOwnerStatus == null) && !addIfNotExist)
                return;

            var newTaskOwnerStatus = GetMROStatusFromContent(taskOwner, taskOwnerCls) as ITaskOwnerStatus;
            // The lock is compared before cumulation because cumulation does not change IsLocked.
            bool lockStatusChanged = IsLockStatusChanged(oldTaskOwnerStatus as ITaskOwnerStatus, newTaskOwnerStatus);

            var childMROs = GetChildMROContent(taskOwner);
            if (childMROs != null && childMROs.Count > 0)
            {
                CumulateChildMROStatus(newTaskOwnerStatus, taskOwner, childMROs, taskOwnerCls);
            }

            // CanConfirm must be set after cumulation, since it depends on the rolled-up progress
            // and orga status.
            if (newTaskOwnerStatus is IWorkPackageStatus) (newTaskOwnerStatus as IWorkPackageStatus).CanConfirm = CanConfirmWorkPackage(newTaskOwnerStatus as IWorkPackageStatus);

            if (UpdateDictionaryIfChanged(taskOwner.UID, oldTaskOwnerStatus, newTaskOwnerStatus))
            {
                OnMROStatusChanged(taskOwner.UID);

                // Locks are pushed down only when this item's own lock or WP orga status changed.
                // The walk then continues upward.
                if (lockStatusChanged)
                    UpdateChildMROLocks(childMROs, newTaskOwnerStatus, taskOwner);

                // Only update taskOwner status and not Task Status because bc. Task Owner is parent of Task Owner but not of Task
                var parentTaskOwner = GetParentTaskOwner(taskOwner);
                UpdateTaskOwnerStatus(parentTaskOwner, GetTaskOwnerClassification(parentTaskOwner), false);
            }
		}

		/// <summary>
		/// Loads the out of sync object uids from the database and calculates the mro status for all local content
		/// </summary>
		/// <param name="cdbService">The cdb service.</param>
		public void Initialize(IContentDatabaseService cdbService)
		{
            if (cdbService != null)
            {
                this.cdbService = cdbService;

                // Load outofsync object uids
                var loadOutOfSyncTask = cdbService.LoadOutOfSyncObjectUIDs();
                // This blocks the caller until the out-of-sync UIDs are loaded. The loaded list
                // replaces the current one.
                loadOutOfSyncTask.Wait();
                outOfSyncs = loadOutOfSyncTask.Result;
            }

            // Runs even without a database service. In that case the out-of-sync list stays as it
            // was.
            CalculateMROStatusForAllLocalContent();
        }

        /// <summary>
        /// Deinitializes this instance.
        /// </summary>
        public void Deinitialize()
        {
            // The collections are cleared without taking locker or syncLocker.
            mroStatuses.Clear();
            outOfSyncs.Clear();

            cdbService = null;
        }

        /// <summary>
        /// Calculates the MRO status for all local content.
        /// </summary>
        private void CalculateMROStatusForAllLocalContent()
        {
            lock (locker)
            {
                var rootObjectCollection = DataProvider.GetLocalRootObjects();
                if (rootObjectCollection != null)
                {
                    foreach (var rootObject in rootObjectCollection)
                    {
                        // Each root is walked depth-first, so every child status is cached before
                        // its parent is cumulated.
                        CalculateMROStatus(rootObject);
                    }
                }
            }
        }

        /// <summary>
        /// Calculates the task status, wp status and project staus for the given content.
        /// </summary>
        /// <param name="content">The content.</param>
        private void CalculateMROStatus(IWinXContent content)
        {
            if (content != null)
            {
                // Get the content's mro classification
                IBaseMROClassification mroCls = GetTaskClassification(content);
                if (mroCls == null || !mroCls.FullfilledBy(content))
                    mroCls = GetTaskOwnerClassification(content);

                IMROStatus parentMROStatus = GetMROStatusFromContent(content, mroCls);
                if (parentMROStatus != null)
                    mroStatuses[content.UID] = parentMROStatus;        

				if (content.ChildUIDs != null)
				{
					foreach (var childUID in content.ChildUIDs)
					{
						CalculateMROStatus(DataProvider.GetLocalContentObject(childUID.Guid));
					}

					if (parentMROStatus is ITaskOwnerStatus)
					{
						var childMROs = GetChildMROContent(content);
						if (childMROs != null && childMROs.Count > 0)
							CumulateChildMROStatus(parentMROStatus as ITaskOwnerStatus, content, childMROs, mroCls as ITaskOwnerClassification);
					}
				}
			}
		}

		/// <summary>
		/// Calculates the sum of weights, arithmetic average of progress and orgastatus for the given mro status internal by the mro status of its child content.
		/// </summary>
		/// <param name="newStatus">The new mro status.</param>
		/// <param name="taskOwner">The task owner.</param>
		/// <param name="childMROs">The child mros.</param>
		/// <param name="taskOwnerCls">The task owner cls.</param>
		private void CumulateChildMROStatus(ITaskOwnerStatus newStatus, IWinXContent taskOwner, ICollection<IWinXContent> childMROs, ITaskOwnerClassification taskOwnerCls)
		{
			// Example: two child tasks with weight 1 at progress 100 and weight 3 at progress 0.
			// Weight becomes 4 and progress becomes (100*1 + 0*3)/4 = 25.
			double weight = 0;					// Normal MRO values
			double progress = 0;
			double techStatus = 0;
			double count = 0;

			// Orga status is the share of non-optional task-owner children that are at 100. With 3
			// such children and 2 finished, it is 200/3 ≈ 66.7. Children in between contribute 0,
			// not their partial value.
			double finishedCount = 0;			// Orga Status should not be cumulated for tasks that are optional or technical tasks
			double orgaStatus = 0;

			IOptionalTaskClassification optTaskCls = GetOptionalTaskClassification();
			foreach (var childMRO in childMROs)
			{
				IMROStatus childStatus;
				if (mroStatuses.TryGetValue(childMRO.UID, out childStatus) && childStatus != null)
				{
					// Optional children are left out of weight, progress and orga status, but they
					// still add to techStatus.
					if (!optTaskCls.FullfilledBy(childMRO))
					{
						count++;

						weight += childStatus.Weight;
						progress += childStatus.Progress * childStatus.Weight;

						if (childStatus is ITaskOwnerStatus) // Only task owners have an orgastatus
						{
							finishedCount++;

							double childOrgaStatus;
							if (childStatus is IWorkPackageStatus)
								childOrgaStatus = (childStatus as IWorkPackageStatus).WPOrgaStatus;
							else
								childOrgaStatus = (childStatus as ITaskOwnerStatus).OrgaStatus;

							if (childOrgaStatus == ORGA_STATUS_FINISHED)		// Only count those with orgastatus 100
								orgaStatus += childOrgaStatus;
						}
					}
					
					// TechStatus is a plain sum over all cached children, not an average.
					techStatus += childStatus.TechStatus;
				}
			}

			// If all children are optional, the owner's own weight, progress and orga status are
			// kept.
			if (count > 0)	// Only use calculated values if child mro weren't all optional or technical task
			{
				newStatus.Weight = weight;
				// A total weight of 0 counts as finished, which avoids a division by zero.
				newStatus.Progress = weight == 0 ? PROGRESS_FINISHED : progress / weight;
				// With no task-owner children, orga status counts as finished.
				newStatus.OrgaStatus = finishedCount == 0 ? ORGA_STATUS_FINISHED : orgaStatus / finishedCount;
			}
			newStatus.TechStatus = techStatus;
		}

		private bool CanConfirmWorkPackage(IWorkPackageStatus wpStatus)
		{
			// Both values are compared exactly with 100, so a value such as 99.999 does not allow
			// confirmation.
			return wpStatus != null && wpStatus.OrgaStatus == ORGA_STATUS_FINISHED
										&& wpStatus.Progress == PROGRESS_FINISHED;
		}

        private bool UpdateDictionaryIfChanged(Guid mroUid, IMROStatus oldStatus, IMROStatus newStatus)
        {
            bool changed = false;

			// The existing instance is updated in place so that callers holding a reference see
			// the new values. A null entry or a change of type replaces the dictionary entry
			// instead.
			if (oldStatus != null && oldStatus.GetType() == newStatus.GetType())
            {
                // Whether this detects a change depends on how the status types implement Equals.
                if (!oldStatus.Equals(newStatus))
                {
                    oldStatus.CopyValuesFrom(newStatus);
                    changed = true;
                }
            }
            else
            {
                mroStatuses[mroUid] = newStatus;
                changed = true;
            }

            return changed;
        }

		/// <summary>
		/// Updates the locks of child tasks and task owners of the given task owner status and task owner
		/// </summary>
		/// <param name="childMROs">The child mros.</param>
		/// <param name="taskOwnerStatus">The task owner status.</param>
		/// <param name="taskOwner">The task owner.</param>
		private void UpdateChildMROLocks(ICollection<IWinXContent> childMROs, ITaskOwnerStatus taskOwnerStatus, IWinXContent taskOwner)
		{
			if (childMROs != null && childMROs.Count > 0 && taskOwnerStatus != null)
			{
				// Children are locked if the owner is locked, if it is a work package with WP orga
				// status 100, or if the owner is read-only.
				bool lockStatus = taskOwnerStatus.IsLocked || (taskOwnerStatus is IWorkPackageStatus && (taskOwnerStatus as IWorkPackageStatus).WPOrgaStatus == ORGA_STATUS_FINISHED)
																|| (taskOwner is IHasRightDefinition && (taskOwner as IHasRightDefinition).Right == UserRights.ReadOnly);

				foreach (var childMRO in childMROs)
				{
					IMROStatus childStatus;

					if (mroStatuses.TryGetValue(childMRO.UID, out childStatus) && childStatus != null)
					{
						// The walk descends only into children whose lock actually changed.
						// Unchanged subtrees are not visited.
						if (childStatus.IsLocked != lockStatus)
						{
							childStatus.IsLocked = lockStatus;

							OnMROStatusChanged(childMRO.UID);

							UpdateChildMROLocks(GetChildMROContent(childMRO), childStatus as ITaskOwnerStatus, childMRO);
						}
					}
				}
			}
		}

		/// <summary>
		/// Determines whether [is lock status changed] [the specified new status].
		/// </summary>
		/// <param name="oldStatus">The old status.</param>
		/// <param name="newStatus">The new status.</param>
		/// <returns>
		///   <c>true</c> if [is lock status changed] [the specified new status]; otherwise, <c>false</c>.
		/// </returns>
		private bool IsLockStatusChanged(ITaskOwnerStatus oldStatus, ITaskOwnerStatus newStatus)
		{
			// With no previous status, the lock counts as changed, so child locks are pushed on
			// first insert.
			if (oldStatus == null)
				return true;
			else if (oldStatus.GetType() != newStatus.GetType())
				return true;
			else if (oldStatus.IsLocked != newStatus.IsLocked)
				return true;
			else
			{
				IWorkPackageStatus oldWpStatus = oldStatus as IWorkPackageStatus;
				IWorkPackageStatus newWpStatus = newStatus as IWorkPackageStatus;

				if (oldWpStatus != null && newWpStatus != null && oldWpStatus.WPOrgaStatus != newWpStatus.WPOrgaStatus)
					return true;

				return false;
			}
		}

		/// <summary>
		/// Determines whether [is locked] [the specified content].
		/// </summary>
		/// <param name="content">The content.</param>
		/// <returns>
		///   <c>true</c> if [is locked] [the specified content]; otherwise, <c>false</c>.
		/// </returns>
		private bool IsLocked(IWinXContent content)
		{
			// Mark own lock
			if (content is IHasRightDefinition && (content as IHasRightDefinition).Right == UserRights.ReadOnly)
				return true;

			// Only the direct parent task owner is checked. Locks on further ancestors reach this
			// item through UpdateChildMROLocks.
			IWinXContent parentTaskOwner = GetParentTaskOwner(content);
			if (parentTaskOwner != null)
			{
				// Mark parent's lock
				if (parentTaskOwner is IHasRightDefinition && (parentTaskOwner as IHasRightDefinition).Right == UserRights.ReadOnly)
					return true;

				IMROStatus parentMroStatus;
				// Read under locker, since GetMROStatus gets here without it.
				bool isCached;
				lock (locker)
				{
					isCached = mroStatuses.TryGetValue(parentTaskOwner.UID, out parentMroStatus);
				}
				if (isCached)
				{
					if (parentMroStatus is IWorkPackageStatus)
						return (parentMroStatus as IWorkPackageStatus).IsLocked || (parentMroStatus as IWorkPackageStatus).WPOrgaStatus == ORGA_STATUS_FINISHED;
					else if (parentMroStatus is ITaskOwnerStatus)
						return (parentMroStatus as ITaskOwnerStatus).IsLocked;
				}
			}

			return false;
		}

        /// <summary>
        /// Gets the MROStatus from the given mro content by using the contents mro classification and  iteratively checking the mro values.
        /// <para>
        /// <remarks>Note: This is only a value retriever in a get-method. Therefore no MROStatus items should have changed when you repeatedly call this method. </remarks>
		/// </para>
		/// </summary>
		/// <param name="mroContent">Content of the mro.</param>
		/// <param name="mroCls">The mro cls.</param>
		/// <returns></returns>
		private IMROStatus GetMROStatusFromContent(IWinXContent mroContent, IBaseMROClassification mroCls)
        {
            IMROStatus mroStatus = null;
            // Any task classification yields a TaskStatus, without the FullfilledBy check that
            // task owners get.
            if (mroCls is ITaskClassification) // == task
            {
                mroStatus = new TaskStatus();
            }
            else if (mroCls is ITaskOwnerClassification && mroCls.FullfilledBy(mroContent))
            {
                double? orgaStatus;
                if (!(mroCls as ITaskOwnerClassification).TryGetOrgaStatus(mroContent, out orgaStatus) || !orgaStatus.HasValue)
                    orgaStatus = 0;

                if (mroCls is IWorkPackageClassification) // == wp
                {
                    mroStatus = new WorkPackageStatus();
                    (mroStatus as IWorkPackageStatus).WPOrgaStatus = orgaStatus.Value;
                    (mroStatus as ITaskOwnerStatus).OrgaStatus = orgaStatus.Value;		// Also set mro status value
                }
                else // == task owner
                {
                    mroStatus = new TaskOwnerStatus();
                    (mroStatus as ITaskOwnerStatus).OrgaStatus = orgaStatus.Value;
                }
            }

            if (mroStatus != null)		// Only calculate other values for tasks and task owners
            {
                double? progress;
                if (!mroCls.TryGetProgress(mroContent, out progress) || !progress.HasValue)
                    progress = 0;

                double? weight;
                if (!mroCls.TryGetWeight(mroContent, out weight) || !weight.HasValue)
                    weight = 0;

                // A task with weight 0 would drop out of the weighted progress, so it counts as 1.
                // A task owner's weight stays at 0.
                if (weight == 0 && mroCls is ITaskClassification) // Tasks have at least weight 1
                    weight = 1;

                double? techStatus;
                if (!mroCls.TryGetTechStatus(mroContent, out techStatus) || !techStatus.HasValue)
                    techStatus = 0;

                mroStatus.Progress = progress.Value;
                mroStatus.Weight = weight.Value;
                mroStatus.TechStatus = techStatus.Value;

				// IsLocked reads the parent's cached status, so the result depends on the cache
				// being current.
				mroStatus.IsLocked = IsLocked(mroContent);
            }
            return mroStatus;
        }

		/// <summary>
		/// Gets the task's parent task owner
		/// </summary>
		/// <param name="content">The task.</param>
		/// <returns></returns>
		protected virtual IWinXContent GetParentTaskOwner(IWinXContent content)
		{
			var dataProvider = DataProvider;
			if (dataProvider != null && content != null && content.ParentUIDs != null && content.ParentUIDs.Count > 0)
			{
				// Only the first parent is considered. An item with several parents rolls up into
				// one of them only.
				IServiceGuid parentGuid = content.ParentUIDs.First();
				IWinXContent parentTaskOwner = parentGuid == null ? null : dataProvider.GetLocalContentObject(parentGuid.Guid);

				IBaseMROClassification taskOwnerCls = GetTaskOwnerClassification();

				// Returns null when the first parent is not local or is not a task owner, which
				// stops upward propagation.
				if (taskOwnerCls.FullfilledBy(parentTaskOwner))
					return parentTaskOwner;
			}

			return null;
		}

        /// <summary>
        /// Gets the child mro content, that is, those cyvivex objects with optional mro classifications cyvivex.mro.task, cyvivex.mro.taskowner (this representing work packages and projects)
        /// </summary>
        /// <param name="content">The content.</param>
        /// <returns></returns>
        protected virtual ICollection<IWinXContent> GetChildMROContent(IWinXContent content)
        {
            var dataProvider = DataProvider;
            // A set, so the same child listed twice is counted only once in roll-ups.
            ICollection<IWinXContent> childMROs = new HashSet<IWinXContent>();
            if (dataProvider != null && content != null && content.ChildUIDs != null && content.ChildUIDs.Count > 0)
            {
                ITaskClassification taskCls = GetTaskClassification();
                ITaskOwnerClassification taskOwnerCls = GetTaskOwnerClassification();

                IWinXContent child;
                foreach (var childGuid in content.ChildUIDs)
                {
                    child = childGuid == null ? null : dataProvider.GetLocalContentObject(childGuid.Guid);
                    // Missing local objects give null here and are passed to FullfilledBy.
                    if (taskCls.FullfilledBy(child) || taskOwnerCls.FullfilledBy(child))
                        childMROs.Add(child);
                }
            }
            return childMROs;
        }

        private void OnMROStatusChanged(Guid mroUid)
		{
			// The handler is copied first so that a concurrent unsubscribe cannot clear it between
			// the check and the call.
			MROStatusChangedHandler changed = MROStatusChanged;
				if (changed != null)
				{
					changed(this, mroUid);
				}
        }

        private IDataProvider DataProvider
		{
			get { return Kernel.Kernel.DataProvider; }
		}

		private IClassificationManager ClassificationManager
		{
			get { return Kernel.Kernel.ClassificationManager; }
		}

		/// <summary>
		/// Gets the task classification
		/// </summary>
		/// <param name="content"></param>
		/// <returns></returns>
		protected virtual ITaskClassification GetTaskClassification(IWinXContent content = null)
		{
			var clsManager = ClassificationManager;
			if (clsManager == null)
				return null;

			// Without content, the general classification is returned rather than the one matched
			// to a specific object.
			return content == null ? clsManager.GetTaskClassification() : clsManager.GetTaskClassification(content);
        }

        protected virtual ITaskOwnerClassification GetTaskOwnerClassification(IWinXContent content = null)
		{
			var clsManager = ClassificationManager;
			if (clsManager == null)
				return null;

			return content == null ? clsManager.GetTaskOwnerClassification() : clsManager.GetTaskOwnerClassification(content);
        }

        protected virtual IOptionalTaskClassification GetOptionalTaskClassification()
        {
            return ClassificationManager == null ? null : ClassificationManager.GetOptionalTaskClassification();
        }
    }
}
