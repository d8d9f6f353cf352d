/*
 * A query classification carrying the same three code properties as the collectable optical-code
 * classification, with the same read logic. Reads and writes go through the inherited
 * TryGetProperty. The setters here return nothing and do nothing when the property is missing.
 * PropertyNames lists BARCODE, QRCODE and MARKERID first, then the query classification's
 * inherited names.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    class OpticalCodeScanQueryClassification : QueryClassification, IOpticalCodeScanQueryClassification
    {
        public static Guid GUID = new Guid("FFB19337-15A1-4787-93B5-D36D4C505835");

        public static string BARCODE_PROPERTY_NAME = "BARCODE";

        public static string QRCODE_PROPERTY_NAME = "QRCODE";

        public static string MARKERID_PROPERTY_NAME = "MARKERID";

        public bool TryGetBarcode(IContent content, out string barcode)
        {
            barcode = null;
            Property<string> prop;
            if (TryGetProperty(content, BARCODE_PROPERTY_NAME, out prop))
            {
                barcode = prop.Value;
                return true;
            }
            return false;
        }

        public bool TryGetQRCode(CYVIVEX.Abstract.Content.IContent content, out string qrCode)
        {
            qrCode = null;
            Property<string> prop;
            if (TryGetProperty(content, QRCODE_PROPERTY_NAME, out prop))
            {
                qrCode = prop.Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// An empty MARKERID value maps to 0 while still returning true; e.g. a found property
        /// holding null gives idMarker 0 and a result of true.
        /// </summary>
        public bool TryGetMarkerID(CYVIVEX.Abstract.Content.IContent content, out int idMarker)
        {
            idMarker = 0;
            Property<int?> prop;
            if (TryGetProperty(content, MARKERID_PROPERTY_NAME, out prop))
            {
                idMarker = prop.Value.HasValue ? prop.Value.Value : 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns nothing, so callers can't learn whether BARCODE existed; when it doesn't, the
        /// content is left unchanged.
        /// </summary>
        public void SetBarcode(CYVIVEX.Abstract.Content.IContent content, string barcode)
        {
            Property<string> prop;
            if (TryGetProperty(content, BARCODE_PROPERTY_NAME, out prop))
            {
                prop.Value = barcode;
            }
        }


        public void SetQRCode(CYVIVEX.Abstract.Content.IContent content, string qrcode)
        {
            Property<string> prop;
            if (TryGetProperty(content, QRCODE_PROPERTY_NAME, out prop))
            {
                prop.Value = qrcode;
            }
        }




        /// <summary>
        /// Stores markerID as a non-null int? on the found property; nothing is created when
        /// MARKERID is absent.
        /// </summary>
        public void SetMarkerID(CYVIVEX.Abstract.Content.IContent content, int markerID)
        {
            Property<int?> prop;
            if (TryGetProperty(content, MARKERID_PROPERTY_NAME, out prop))
            {
                prop.Value = markerID;
            }
        }
        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }

        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                // Rebuilt on each get: the three code names come before base.PropertyNames, so the
                // result has three more entries than the base list.
                List<string> list = new List<string>();
                list.Add(BARCODE_PROPERTY_NAME);
                list.Add(QRCODE_PROPERTY_NAME);
                list.Add(MARKERID_PROPERTY_NAME);
                list.AddRange(base.PropertyNames);
                return list;
            }
        }
    }
}
