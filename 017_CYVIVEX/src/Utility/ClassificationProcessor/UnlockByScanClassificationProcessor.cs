/*
 * Unlocks the processor's content through the kernel unlock manager when it is found.
 */
using System.Threading.Tasks;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Utility.ClassificationProcessor
{
    public class UnlockByScanClassificationProcessor : BaseClassificationProcessor
    {
        public UnlockByScanClassificationProcessor(IWinXContent content, IClassification classification) : base(content, classification) { }

        /// <summary>
        /// Has no await and skips base OnFound, so the unlock runs synchronously.
        /// </summary>
        public override async Task OnFound()
        {
            Kernel.Kernel.UnlockManager.Unlock(Content);
        }
    }
}
