/*
 * Extends IContent with the sync side of a content object: session ID, its data provider and sync
 * manager, parent and child UID lists, cache state, and lifecycle callbacks for loading, change,
 * relation change, deletion, saving, being found, commit start and finish, and updates. Save and
 * Delete take withEvent, which defaults to true; Revert, ClearCache and HasUncommittedChanges deal
 * with local edits.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Enum;

namespace CYVIVEX.Library.Interfaces
{
    public delegate void MROStatusChangedHandler(object sender, Guid mroUid);

    public interface IWinXContent:IContent
    {
        string SessionId { get; }

        IDataProvider DataProvider { get; }

        ISyncManager SyncManager { get; }        

        IList<Guid> ParentUIDs { get;  set; }

        IList<Guid> ChildUIDs { get; set; }

        bool IsNewInstance { get; set; }

        void UpdateDefaultDisplayStrings();

        DateTime? LastOfflineSync { get; set; }

        void SetClassificationProcessors(IClassificationProcessor[] processors);

        void OnContentLoaded(bool initialLoading = false);

        void OnContentChanged();

        void OnContentRelationChanged();

        void OnContentDeleted();

        void OnContentSaved();

        void OnFound();

        CacheState CacheState { get; }

        /// <summary>
        /// Returns a bool, unlike the read-only CacheState getter.
        /// </summary>
        bool SetCacheState(CacheState newState);

        bool IsDeletedLocally { get; }
                
        bool ExistsOnlyInRAMCache { get; set; }

        void OnCommitStarted();

        /// <summary>
        /// OnCommitFinished and OnUpdated both receive a successor content; OnUpdated also gets the
        /// starting UID of the update and flags that all default to false.
        /// </summary>
        void OnCommitFinished(IWinXContent successor);

        void OnUpdated(IWinXContent successor, Guid startPoint, bool withoutDatabaseInteraction = false, bool branchDownload = false, bool fileUpload = false);

        void OnChildUpdated(Guid startPoint, bool branchDownload = false);

        void Save(bool withEvent = true);

        void Delete(bool withEvent = true);

        void Revert();

        void ClearCache();

        bool HasUncommittedChanges();

        /// <summary>
        /// Looks up a property by its string name.
        /// </summary>
        IProperty this[string idx] { get; }
    }
}
