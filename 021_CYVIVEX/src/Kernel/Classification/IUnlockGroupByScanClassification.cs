/*
 * Extends the unlock-by-scan classification so it can read a content object's unlock code as a
 * string.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IUnlockGroupByScanClassification : IUnlockByScanClassification
    {
        bool TryGetUnlockCode(IContent content, out string code);
    }
}
