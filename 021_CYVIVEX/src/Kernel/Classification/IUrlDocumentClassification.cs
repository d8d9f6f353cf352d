/*
 * Declares a document classification that reads a URL string from document content.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IUrlDocumentClassification : IDocumentClassification
    {
        bool TryGetUrl(IContent content, out string url);
    }
}
