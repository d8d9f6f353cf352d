using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.Classes;

namespace CYVIVEX.WinX.Library.Interfaces
{
    /// <summary>
    /// Defines a data model for representing content for a WinX UI.
    /// </summary>
    public interface IWinXContent : IContent
    {
        /// <summary>
        /// Holds an IList of a ServiceGuid-Object as parent declaration.
        /// </summary>
        IList<IServiceGuid> ParentUIDs { get; set; }
        /// <summary>
        /// Holds an IList of a ServiceGuid-Object as child declaration.
        /// </summary>
        IList<IServiceGuid> ChildUIDs { get; set; }

        /// <summary>
        /// IsNewInstance is read-only, whereas IsNewContentUI can be set from outside.
        /// </summary>
        bool IsNewContentUI { get; set; }

        bool IsNewInstance { get; }

        /// <summary>
        /// Null when the object has no recorded offline sync.
        /// </summary>
        DateTime? LastOfflineSync { get; set; }
        void SetClassificationProcessors(IClassificationProcessor[] processors);
        /// <summary>
        /// initialLoading defaults to false and marks the first load.
        /// </summary>
        void OnContentLoaded(bool initialLoading = false);
        void OnContentChanged();
        void OnContentRelationChanged();
        void OnContentDeleted();

        /// <summary>
        /// outOfSync is true when local and server state differ.
        /// </summary>
        void OnContentSyncStateChanged(bool outOfSync);

        void OnFound();

        CacheState CacheState { get; }

        /// <summary>
        /// Returns whether the new cache state was taken.
        /// </summary>
        bool SetCacheState(CacheState newState);
        bool IsChanged { get; set; }
        bool Changed();
    }
}
