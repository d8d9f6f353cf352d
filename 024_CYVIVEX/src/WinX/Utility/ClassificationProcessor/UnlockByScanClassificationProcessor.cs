/*
 * Passes the content given at construction to the unlock manager held by Kernel.Kernel when
 * OnFound runs.
 */
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Utility.ClassificationProcessor
{
    public class UnlockByScanClassificationProcessor : BaseClassificationProcessor
    {
        public UnlockByScanClassificationProcessor(IContent content, IClassification classification) : base(content, classification)
        {
        }

        public override void OnFound()
        {
            // The manager is read from the static Kernel property on each call rather than stored
            // in this processor.
            IUnlockManager unlockManager = Kernel.Kernel.UnlockManager;
            unlockManager.Unlock(this.Content);
        }
    }
}
