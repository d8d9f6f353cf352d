/*
 * Classification that reports separate document and non-document counts for a content, each
 * through the try pattern.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IChildInformationProviderClassification : IClassification
    {
        bool TryGetDocumentCount(IContent content, out int count);

        bool TryGetNonDocumentCount(IContent content, out int count);
    }
}
