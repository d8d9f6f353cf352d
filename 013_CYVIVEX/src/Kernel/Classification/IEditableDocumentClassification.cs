/*
 * File document classification reporting, through an out flag, whether a content's file is
 * editable.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IEditableDocumentClassification : IFileDocumentClassification, IDocumentClassification,
        IClassification
    {
        bool TryGetEditable(IContent content, out bool fileEditable);
    }
}
