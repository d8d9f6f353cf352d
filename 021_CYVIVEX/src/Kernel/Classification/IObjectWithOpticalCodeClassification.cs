/*
 * Declares a collectable classification that reads and writes three optical codes of a content
 * object: a string barcode, a string QR code and an integer marker ID. Every getter and setter
 * returns a bool that reports success.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IObjectWithOpticalCodeClassification : ICollectableClassification, IClassification
    {
        bool TryGetBarcode(IContent content, out string barcode);
        bool TryGetQRCode(IContent content, out string qrCode);
        bool TryGetMarkerID(IContent content, out int idMarker);
        bool TrySetBarcode(IContent content, string barcode);
        bool TrySetQRCode(IContent content, string qrCode);
        bool TrySetMarkerID(IContent content, int idMarker);
    }
}
