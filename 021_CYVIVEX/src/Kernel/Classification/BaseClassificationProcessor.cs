/*
 * Base for processors bound to one content item and one classification, both set once in the
 * constructor. It supplies no-op hook methods for subclasses to override, delegates
 * PropertyRelatedHierarchy to the classification, and compares processors by runtime type alone.
 */
using CYVIVEX.Abstract.Content;
namespace CYVIVEX.Kernel.Classification
{
    public abstract class BaseClassificationProcessor : IClassificationProcessor
    {

        #region Public properties

        public BaseClassificationProcessor(IContent content, IClassification classification)
        {
            this.ClassificationInstance = classification;
            this.Content = content;
        }

        public IClassification ClassificationInstance { get; private set; }

        public IContent Content { get; private set; }

        #endregion

        #region Methods Implementation IClassificationHooks - Note:reach out to HOOKS

        public virtual bool PropertyRelatedHierarchy()
        {
            // Without a classification, the hierarchy question is answered false.
            if (this.ClassificationInstance != null)
            {
                return this.ClassificationInstance.PropertyRelatedHierarchy(Content);
            }
            return false;
        }

        public virtual bool BlockUploadOfChangesToService()
        {
            return false;
        }

        public virtual void OnContentLoaded(bool initialLoading = false)
        {

        }

        public virtual void OnContentChanged()
        {

        }

        public virtual void OnContentRelationChanged()
        {

        }

        public virtual void OnContentSyncStateChanged(bool outOfSync)
        {

        }

        public virtual void OnContentDeleted()
        {

        }

        public virtual void OnFound()
        {

        }

        #endregion

        /// <summary>
        /// Two processors are equal whenever their runtime types match, regardless of content or
        /// classification, so a HashSet would keep at most one processor of each type.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is IClassificationProcessor)) return false;

            return (this.GetType() == obj.GetType());
        }

        public override int GetHashCode()
        {
            // The hash uses only the runtime type, matching Equals.
            int hash = 17;
            hash = hash * 23 + (this.GetType().GetHashCode());
            return hash;
        }
    }
}
