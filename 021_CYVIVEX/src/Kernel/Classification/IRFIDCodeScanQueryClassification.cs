using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Query classification whose content describes an RFID code search.
    /// </summary>
    public interface IRFIDCodeScanQueryClassification : IQueryClassification, IClassification
    {
        /// <summary>
        /// Returns false when the query content holds no RFID code.
        /// </summary>
        bool TryGetRFIDCode(IContent content, out string rfidCode);

        /// <summary>
        /// Set a new RFID code value to the target content. 
        /// If the content has no RFID code, it will be created automatically.
        /// </summary>
        void SetRFIDCode(IContent content, string rfidCode);
    }
}
