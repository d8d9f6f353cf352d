/*
 * Document classification that returns a content's thumbnail as PNG icon data.
 */
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classification
{
    public interface IThumbnailedDocumentClassification : IDocumentClassification, IClassification
    {
        bool TryGetThumbnail(IContent content, out PngIconData thumbnail);
    }
}
