/*
 * Concrete sync tasks, each wrapping one data-service call in InternalExecute. Create-child,
 * commit-changes and upload tasks set IsCommitTask, so the executor runs them first. The
 * metadefinition, hierarchy, infrastructure and root tasks skip their call through IsNecessary
 * unless the sync manager reports their slot outdated or IgnoreExpiry is set. After a call, they
 * record a sync timestamp for the same slot. Commit tasks look up local objects through
 * SyncManager.DataProvider and tell them when the commit starts and finishes.
 */
using System;
using System.Linq;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Abstract.Content;
using System.Collections.Generic;
using CYVIVEX.Library.Classes;
using CYVIVEX.Service.DTO.V211;
using CYVIVEX.Library.LiveValues;

namespace CYVIVEX.SyncHandler.Classes.TaskManagement.Tasks
{
    public class CreateChildSyncTask : SyncTask<IResponseContent>
    {
        public Guid ContentToCommit { get; private set; }
        public Guid ParentId { get; private set; }

        public CreateChildSyncTask(Guid content, Guid parentId)
        {
            IsCommitTask = true;
            ContentToCommit = content;
            ParentId = parentId;
        }

        protected override IResponseContent InternalExecute()
        {
            // Null when there is no sync manager, no provider or no local object.
            IWinXContent objectToCommit = SyncManager?.DataProvider?.GetLocalContentObject(ContentToCommit);
            // Only a new instance is created on the service; otherwise null is returned and no
            // call is made.
            if (objectToCommit != null && objectToCommit.IsNewInstance)
            {
                objectToCommit.OnCommitStarted();
                return WebServiceClient.CreateSingleContent(ParentId, objectToCommit);
            }
            return null;
        }
    }

    public class CommitChangesSyncTask : SyncTask<IList<IResponseContent>>
    {
        public IList<Guid> ContentToCommit { get; internal set; }

        /// <summary>
        /// Set when this task was merged into a newer one; it then sends nothing and returns that
        /// task's result.
        /// </summary>
        public CommitChangesSyncTask MergedInto { get; set; }

        public CommitChangesSyncTask(IList<Guid> content)
        {
            IsCommitTask = true;
            ContentToCommit = content;
        }
        
        protected override IList<IResponseContent> InternalExecute()
        {
            // A task absorbed into a newer one returns that task's result instead of sending.
            // GetResult blocks until the newer task completes and rethrows its exception if it
            // failed.
            if (MergedInto != null)
                return MergedInto.TypedTask.GetAwaiter().GetResult();
            List<IContent> objectsToCommit = new List<IContent>();
            foreach(Guid contentId in ContentToCommit)
            {
                IWinXContent dirtyContent = SyncManager?.DataProvider?.GetLocalContentObject(contentId);
                // Ids whose object is missing or has no uncommitted changes are skipped. If none
                // remain, UpdateContentList is still called, with an empty list.
                if (dirtyContent != null && dirtyContent.HasUncommittedChanges())
                {
                    dirtyContent.OnCommitStarted();
                    objectsToCommit.Add(dirtyContent);
                }
            }
            IList<IResponseContent> responses = WebServiceClient.UpdateContentList(objectsToCommit);

            foreach (IContent objectToCommit in objectsToCommit)
            {
                IWinXContent linkedObject = objectToCommit as IWinXContent;
                // Responses are matched to sent objects by UID. An object with no match, or whose
                // response content is not an IWinXContent, gets OnCommitFinished(null).
                var response = responses.FirstOrDefault(i => i.Content.UID == objectToCommit.UID);
                linkedObject?.OnCommitFinished(response?.Content as IWinXContent);
            }
            return responses;
        }
    }

    public class GetLiveValuesSyncTask : SyncTask<IList<ILiveValueItem>>
    {
        
        public ILiveValueKey[] Keys { get; private set; }

        public GetLiveValuesSyncTask(ILiveValueKey[] keys)
        {
            Keys = keys;
            // With Retry false, any failure ends the request at its first attempt.
            Retry = false;
        }

        protected override IList<ILiveValueItem> InternalExecute()
        {
            return WebServiceClient.GetLiveValues(Keys);
        }
    }

    public class GetMetaDefinitionsTask : SyncTask<IList<IMetaDefinition>>
    {
        /// <summary>
        /// When true, IsNecessary fetches even if the slot is not outdated.
        /// </summary>
        public bool IgnoreExpiry { get; set; }

        protected override IList<IMetaDefinition> InternalExecute()
        {
            IList<IMetaDefinition> result = WebServiceClient.GetMetaDefinitions();
            // The slot (MetaDefGuid, 1, 0) matches the one IsNecessary checks. It is updated only
            // after GetMetaDefinitions returns, because an exception skips this line.
            SyncManager?.UpdateSyncTimestamp(Classes.SyncManager.MetaDefGuid, 1, 0);
            return result;
        }

        protected override bool IsNecessary()
        {
            // Without a sync manager this is false, so the task returns null and calls nothing.
            return SyncManager != null && (IgnoreExpiry || SyncManager.IsSyncOutdated(Classes.SyncManager.MetaDefGuid, 1, 0));
        }
    }

    public class UploadFileSyncTask : SyncTask<IResponseContent>
    {
        public Guid DocumentId { get; private set; }
        public string FileType { get; private set; }
        public byte[] Data { get; private set; }

        public UploadFileSyncTask(Guid documentId, string fileType, byte[] data)
        {
            // Marked as a commit task, so it runs ahead of every fetch task.
            IsCommitTask = true;
            DocumentId = documentId;
            FileType = fileType;
            Data = data; 
        }

        protected override IResponseContent InternalExecute()
        {
            return WebServiceClient.UploadDocument(DocumentId, FileType, Data);
        }
    }

    public class DownloadFileSyncTask : SyncTask<byte[]>
    {
        public Guid DocumentId { get; private set; }

        public DownloadFileSyncTask(Guid documentId)
        {
            // Not a commit task, so it waits behind commits; the executor passes over its
            // unavailable-service failures.
            DocumentId = documentId;
        }

        protected override byte[] InternalExecute()
        {
            return WebServiceClient.DownloadDocument(DocumentId);
        }
    }

    public class GetContentHierarchySyncTask : DeltaSyncTask
    {
        public Guid StartingPoint { get; private set; }
        public int ChildDepth { get; private set; }
        public int ParentDepth { get; private set; }

        /// <summary>
        /// Defaults fetch one level of children and no parents.
        /// </summary>
        public GetContentHierarchySyncTask(Guid startingPoint, int childDepth = 1, int parentDepth = 0)
        {
            ChildDepth = childDepth;
            ParentDepth = parentDepth;
            StartingPoint = startingPoint;
        }

        protected override IServiceContentLevelDelta InternalExecute()
        {
            // The locally known part of the hierarchy is sent with the request, and the service
            // returns a delta.
            var result = WebServiceClient.GetContentLevels(StartingPoint, ChildDepth, ParentDepth, SyncManager?.DataProvider?.GetKnownHierarchy(new HierarchyStartingPoint(StartingPoint), ParentDepth, ChildDepth));
            // The slot is keyed by starting point and both depths, so the same node fetched at
            // different depths is tracked separately.
            SyncManager?.UpdateSyncTimestamp(StartingPoint, ChildDepth, ParentDepth);
            return result;
        }

        protected override bool IsNecessary()
        {
            return SyncManager != null && (IgnoreExpiry || SyncManager.IsSyncOutdated(this.StartingPoint, this.ChildDepth, this.ParentDepth));
        }
    }

    public class GetInfraObjectsSyncTask : DeltaSyncTask
    {
        protected override IServiceContentLevelDelta InternalExecute()
        {
            // Uses the fixed slot (InfrasGuid, 1, 0), which is the same one IsNecessary checks.
            var result = WebServiceClient.GetInfrastructureObjects(SyncManager?.DataProvider?.GetKnownHierarchy(new HierarchyInfrastructure(), 0, 1));
            SyncManager?.UpdateSyncTimestamp(Classes.SyncManager.InfrasGuid, 1, 0);
            return result;
        }

        protected override bool IsNecessary()
        {
            return SyncManager != null && (IgnoreExpiry || SyncManager.IsSyncOutdated(Classes.SyncManager.InfrasGuid, 1, 0));
        }
    }

    public class GetRootObjectsSyncTask : DeltaSyncTask
    {
        protected override IServiceContentLevelDelta InternalExecute()
        {
            // Uses the fixed slot (RootGuid, 1, 0), which is the same one IsNecessary checks.
            var result = WebServiceClient.GetRootObjects(SyncManager?.DataProvider?.GetKnownHierarchy(new HierarchyRoot(), 0, 1));
            SyncManager?.UpdateSyncTimestamp(Classes.SyncManager.RootGuid, 1, 0);
            return result;
        }

        protected override bool IsNecessary()
        {
            return SyncManager != null && (IgnoreExpiry || SyncManager.IsSyncOutdated(Classes.SyncManager.RootGuid, 1, 0));
        }
    }
}
