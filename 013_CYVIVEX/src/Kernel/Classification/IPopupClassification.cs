/*
 * Collectable classification that reads whether a popup is active, as a nullable flag, and sets
 * its dismissed flag.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IPopupClassification : ICollectableClassification, IClassification
    {
        bool TryGetIsActive(IContent content, out bool? isActive);
        bool TrySetDismissed(IContent content, bool dismissed);
    }
}
