/*
 * Declares a collectable classification that reads a content object's icon as raw bytes.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IIconClassification : ICollectableClassification, IClassification
    {
        bool TryGetIcon(IContent content, out byte[] icon);
    }
}
