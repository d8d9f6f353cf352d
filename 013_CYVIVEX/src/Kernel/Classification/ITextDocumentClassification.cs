/*
 * File document classification that returns a content's document text as a string.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface ITextDocumentClassification : IClassification, IFileDocumentClassification,
        IDocumentClassification
    {
        bool TryGetDocumentText(IContent content, out string text);
    }
}
