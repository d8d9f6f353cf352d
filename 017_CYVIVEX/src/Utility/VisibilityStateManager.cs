/*
 * Decides whether content is visible from its AR item visibility classification. Content counts as
 * visible by default. It is hidden only when the classification exists, the content satisfies it,
 * the flag can be read and that flag is false.
 */
using CYVIVEX.Kernel;
using CYVIVEX.Library.Interfaces;

using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Utility
{
    /// <see cref="IVisibilityStateManager" />
    public class VisibilityStateManager : IVisibilityStateManager
    {
        /// <see cref="IVisibilityStateManager" />
        public bool IsVisisble(IWinXContent content)
        {
            return this.IsVisibleByARItemVisibilityClassification(content);
        }

        /// <see cref="IVisibilityStateManager" />
        public bool IsVisibleByARItemVisibilityClassification(IWinXContent content)
        {
            IARItemVisibilityClassification arItemVisibilityClassification = this.GetARItemVisibilityClassification();
            if (arItemVisibilityClassification != null)
            {
                if (content != null)
                {
                    if (arItemVisibilityClassification.FullfilledBy(content))
                    {
                        bool? isVisible;
                        if (arItemVisibilityClassification.TryGetIsVisible(content, out isVisible))
                        {
                            // A missing (null) flag counts as visible.
                            return !isVisible.HasValue || isVisible.Value;
                        }
                    }
                }
            }
            return true;
        }

        // FOR TESTABILITY
        /// <see cref="IVisibilityStateManager" />
        protected virtual IARItemVisibilityClassification GetARItemVisibilityClassification()
        {
            // Fetched on every check through the kernel's global data provider. A null result here
            // makes all content visible.
            return Kernel.Kernel.DataProvider.GetClassificationManager().GetARItemVisibilityClassification();
        }
    }
}
