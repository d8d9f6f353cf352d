/*
 * Inventory classification that also returns the OCR text scanned for a content.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IOCRInventoryClassification : IInventoryClassification, IClassification
    {
        bool TryGetScannedOCRText(IContent content, out string ocrText);
    }
}
