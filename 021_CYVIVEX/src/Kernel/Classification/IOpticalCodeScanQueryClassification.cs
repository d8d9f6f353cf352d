using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Query classification whose content describes an optical-code search.
    /// </summary>
    public interface IOpticalCodeScanQueryClassification : IQueryClassification, IClassification
    {
        /// <summary>
        /// The getters return false when the query holds no value of that type.
        /// </summary>
        bool TryGetBarcode(IContent content, out string barcode);
        bool TryGetQRCode(IContent content, out string qrCode);
        /// <summary>
        /// The marker ID is an int, unlike the barcode and QR code strings.
        /// </summary>
        bool TryGetMarkerID(IContent content, out int idMarker);

        /// <summary>
        /// Set a new Barcode value to the target content. 
        /// If the content has no barcode, it will be created automatically.
        /// </summary>
        void SetBarcode(IContent content, string barcode);

        /// <summary>
        /// Set a new QRcode value to the target content. 
        /// If the content has no qr-code, it will be created automatically.
        /// </summary>
        void SetQRCode(IContent content, string qrCode);

        /// <summary>
        /// Set a new marker id to the target content. 
        /// If the content has no marker id, it will be created automatically.
        /// </summary>
        void SetMarkerID(IContent content, int idMarker);
    }
}
