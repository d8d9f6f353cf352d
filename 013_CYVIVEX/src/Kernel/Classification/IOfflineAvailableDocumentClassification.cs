/*
 * File document classification reporting a content's offline availability as a nullable flag,
 * which may therefore be null.
 */
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    public interface IOfflineAvailableDocumentClassification : IFileDocumentClassification, IDocumentClassification,
        IClassification
    {
        bool TryGetOfflineAvailability(IWinXContent content, out bool? result);
    }
}
