/*
 * Declares a collectable classification that reads and writes a content object's RFID code as a
 * string, with a bool that reports success.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IObjectWithRFIDCodeClassification : ICollectableClassification, IClassification
    {
        bool TryGetRFIDCode(IContent content, out string rfidCode);
        bool TrySetRFIDCode(IContent content, string rfidCode);
    }
}
