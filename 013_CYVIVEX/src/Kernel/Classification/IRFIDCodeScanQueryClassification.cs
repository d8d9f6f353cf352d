/*
 * Query classification that reads and sets the RFID code carried by a scan query content.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IRFIDCodeScanQueryClassification : IQueryClassification, IClassification
    {
        bool TryGetRFIDCode(IContent content, out string rfidCode);
        void SetRFIDCode(IContent content, string rfidCode);
    }
}
