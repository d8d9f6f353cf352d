using System.Threading.Tasks;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Binds one classification to one content and receives that content's lifecycle callbacks.
    /// </summary>
    public interface IClassificationProcessor
    {
        IClassification ClassificationInstance { get; }
        IWinXContent Content { get; }

        bool PropertyRelatedHierarchy();
        /// <summary>
        /// A true result keeps local changes to this content from being uploaded to the service.
        /// </summary>
        bool BlockUploadOfChangesToService();

        Task OnContentLoaded(bool initialLoading = false);
        Task OnContentChanged();
        Task OnContentRelationChanged();
        Task OnContentDeleted();
        Task OnFound();

        Task OnCommitStarted();
        /// <summary>
        /// successor is the content as it stands after the commit finished.
        /// </summary>
        Task OnCommitFinished(IWinXContent successor);

        /// <summary>
        /// called when the content was read and assigned a new state
        /// </summary>
        /// <param name="successor">current content with current (updated) state</param>
        /// <param name="fileUpload">true: just file upload was done, false: full update</param>
        Task OnUpdated(IWinXContent successor, bool fileUpload = false);

        /// <summary>
        /// startPoint is the Guid from which the child update started; branchDownload marks a
        /// branch download.
        /// </summary>
        Task OnChildUpdated(System.Guid startPoint, bool branchDownload = false);

        Task OnContentSaved();
    }
}
