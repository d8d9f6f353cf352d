/*
 * Collectable classification holding a content's barcode, QR code and integer marker ID, each
 * readable and writable through Try methods. Barcodes and QR codes also support reverse lookup to
 * the set of instance Guids carrying a given code; marker IDs have no such lookup.
 */
using System;
using System.Collections.Generic;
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

        ISet<Guid> GetInstancesWithBarcode(string barcode);
        ISet<Guid> GetInstancesWithQRCode(string qrcode);
    }
}
