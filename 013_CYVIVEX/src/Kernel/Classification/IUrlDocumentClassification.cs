/*
 * Document classification that reads the URL string stored on a content.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IUrlDocumentClassification : IDocumentClassification, IClassification
    {
        bool TryGetUrl(IContent content, out string url);
    }
}
