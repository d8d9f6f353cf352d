/*
 * Declares a file-document classification that reads a document's text as a string.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface ITextDocumentClassification : IFileDocumentClassification
    {
        bool TryGetDocumentText(IContent content, out string text);
    }
}
