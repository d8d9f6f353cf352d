using System;
using System.Threading.Tasks;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Library.Enum;
using CYVIVEX.Service.DTO.V260;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Classification processor, used to to do some operation when some classification events are raised.
    /// </summary>
    public abstract class BaseClassificationProcessor : IClassificationProcessor
    {
        /// <summary>
        /// Keeps both references as given; nothing here checks either for null, so Content-based
        /// helpers throw if content is null.
        /// </summary>
        public BaseClassificationProcessor(IWinXContent content, IClassification classification)
        {
            ClassificationInstance = classification;
            this.Content = content;
        }

        public IClassification ClassificationInstance { get; private set; }

        public IWinXContent Content { get; private set; }

        protected IDataProvider DataProvider { get { return this.Content.DataProvider; } }

        /// <summary>
        /// Looked up on every access, so the storage always matches the content's current session
        /// id.
        /// </summary>
        protected IDocumentStorage DocumentStorage { get { return Kernel.GetDocumentStorage(this.Content.SessionId); } }

        protected ISyncManager SyncManager { get { return this.Content.SyncManager; } }

        public virtual bool PropertyRelatedHierarchy()
        {
            // With no classification attached the processor reports no property-related hierarchy
            // instead of throwing.
            return ClassificationInstance != null ? ClassificationInstance.PropertyRelatedHierarchy(this.Content): false;
        }

        /// <summary>
        /// determines wheter local changes should be blocked from being pushed to server when updated, inserted or deleted.
        /// </summary>
        /// <returns></returns>
        public virtual bool BlockUploadOfChangesToService()
        {
            // Default lets changes upload; a derived processor returns true to keep them local.
            return false;
        }

        /// <summary>
        /// This method is called when the <see cref="IWinXContent" /> is loaded. This method is also call when this <see cref="IClassificationProcessor"/> has been applied.
        /// </summary>
        /// <returns></returns>
        public virtual Task OnContentLoaded(bool initialLoading = false)
        {
            // All hooks default to an already completed task so callers can await any of them
            // without checks.
            return Task.FromResult(true);
        }

        /// <summary>
        /// This method is called when the <see cref="IWinXContent" /> has been changed.
        /// </summary>
        /// <returns></returns>
        public virtual Task OnContentChanged()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// This method is called when the relations of the <see cref="IWinXContent" /> have been changed.
        /// </summary>
        /// <returns></returns>
        public virtual Task OnContentRelationChanged()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// This method is called when the <see cref="IWinXContent" /> has been saved.
        /// </summary>
        /// <returns></returns>
        public virtual Task OnContentSaved()
        {
            return Task.FromResult(true);
        }
        
        /// <summary>
        /// This method is called when the <see cref="IWinXContent" /> has been deleted.
        /// </summary>
        /// <returns></returns>
        public virtual Task OnContentDeleted()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// This method is called when the <see cref="IWinXContent" /> has been queried in search operation and is found.
        /// </summary>
        /// <returns></returns>
        public virtual Task OnFound()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Equality is by concrete type only: two processors of the same class are equal whatever
        /// content or classification they hold, so a set keeps at most one per type.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is IClassificationProcessor))
                return false;
            return this.GetType().Equals(obj.GetType());
        }

        /// <summary>
        /// Hash uses only the type, matching Equals; unchecked lets the multiply and add wrap
        /// instead of throwing on overflow.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return 17 * 23 + this.GetType().GetHashCode();
            }
        }

        /// <summary>
        /// This method is called when the commit is started for associated <see cref="IWinXContent" /> .
        /// </summary>
        /// <returns></returns>
        public virtual Task OnCommitStarted()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// This method is called when the commit is finished for associated <see cref="IWinXContent" /> . 
        /// </summary>
        /// <returns></returns>
        public virtual Task OnCommitFinished(IWinXContent successor)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// This method will be called when <see cref="IWinXContent" />  with specific <see cref="IClassification" /> was updated. This can be happen when new data is downloaded from the service. 
        /// </summary>
        /// <returns></returns>
        public virtual Task OnUpdated(IWinXContent successor, bool fileUpload = false)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// This method will be called when <see cref="IWinXContent" />  with specific child <see cref="IClassification" /> was updated. This can be happen when new data is downloaded from the service. 
        /// </summary>
        /// <returns></returns>
        public virtual Task OnChildUpdated(Guid startPoint, bool branchDownload = false)
        {
            return Task.FromResult(true);
        }
    }
}
