/*
 * Declares reading whether a file document is available offline; the result is a nullable bool, so
 * it can be null.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IOfflineAvailableDocumentClassification : IFileDocumentClassification
    {
        bool TryGetOfflineAvailability(IContent content, out bool? result);
    }
}
