/*
 * Declares a document classification that reads a document's thumbnail as PNG icon data.
 */
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classification
{
    public interface IThumbnailedDocumentClassification : IDocumentClassification
    {
        bool TryGetThumbnail(IContent content, out PngIconData thumbnail);
    }
}
