/*
 * Declares a collectable classification that reads and writes a content object's OCR text and
 * returns a bool that reports success.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IObjectWithOCRTextClassification : ICollectableClassification, IClassification
    {
        bool TryGetOCRText(IContent content, out string ocrText);
        bool TrySetOCRText(IContent content, string ocrText);
    }
}
