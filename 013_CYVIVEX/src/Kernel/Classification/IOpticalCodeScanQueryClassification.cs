/*
 * Query classification that stores a barcode, QR code or marker ID on a query content. Its setters
 * return void, unlike the object-side Try setters, and SetMarkerID accepts null.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IOpticalCodeScanQueryClassification : IQueryClassification, IClassification
    {
        bool TryGetBarcode(IContent content, out string barcode);
        bool TryGetQRCode(IContent content, out string qrCode);
        bool TryGetMarkerID(IContent content, out int idMarker);

        void SetBarcode(IContent content, string barcode);
        void SetQRCode(IContent content, string qrCode);
        void SetMarkerID(IContent content, int? idMarker);
    }
}
