/*
 * Per-content worker that links one classification to one content. WinXContent asks each processor
 * whether the hierarchy depends on properties and whether uploads are blocked. It also forwards
 * load, change, relation, sync-state, delete and found events to it.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IClassificationProcessor
    {
        IClassification ClassificationInstance { get; }

        IContent Content { get; }

        bool PropertyRelatedHierarchy();

        bool BlockUploadOfChangesToService();

        void OnContentLoaded(bool initialLoading = false);

        void OnContentChanged();

        void OnContentRelationChanged();

        void OnContentSyncStateChanged(bool outOfSync);

        void OnContentDeleted();

        void OnFound();
    }
}
