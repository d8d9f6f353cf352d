/*
 * Adds barcode, QR code and marker-ID properties to the collectable classification, with a getter
 * and a setter for each. Every accessor looks the property up by name through the inherited
 * TryGetProperty and reports whether it was found. Setters write straight into the found Property
 * object and add nothing when it is absent. PropertyNames here returns only the three code names
 * and does not include base.PropertyNames.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    class ObjectWithOpticalCodeClassification : CollectableClassification, IObjectWithOpticalCodeClassification
    {
        public static Guid GUID = new Guid("011D7D45-D773-46CC-BF1C-9DBB62E99687");

        public static string BARCODE_PROPERTY_NAME = "BARCODE";

        public static string QRCODE_PROPERTY_NAME = "QRCODE";

        public static string MARKERID_PROPERTY_NAME = "MARKERID";

        /// <summary>
        /// True when the BARCODE property exists, with its value passed through unchanged and
        /// possibly null; false leaves barcode null.
        /// </summary>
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
        /// A found MARKERID whose int? value is empty still returns true but yields 0, so callers
        /// can't tell a stored 0 from an empty value by the number alone.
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
        /// Returns false and changes nothing when the content has no QRCODE property; this setter
        /// never adds the property.
        /// </summary>
        public bool TrySetQRCode(CYVIVEX.Abstract.Content.IContent content, string qrCode)
        {
            Property<string> prop;
            if (TryGetProperty(content, QRCODE_PROPERTY_NAME, out prop))
            {
                prop.Value = qrCode;
                return true;
            }
            return false;
        }

        public bool TrySetBarcode(CYVIVEX.Abstract.Content.IContent content, string barcode)
        {
            Property<string> prop;
            if (TryGetProperty(content, BARCODE_PROPERTY_NAME, out prop))
            {
                prop.Value = barcode;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The int is stored as a non-null int?, so a later TryGetMarkerID reads back exactly what
        /// was set, e.g. 7 gives 7.
        /// </summary>
        public bool TrySetMarkerID(CYVIVEX.Abstract.Content.IContent content, int idMarker)
        {
            Property<int?> prop;
            if (TryGetProperty(content, MARKERID_PROPERTY_NAME, out prop))
            {
                prop.Value = idMarker;
                return true;
            }
            return false;
        }

        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }

        /// <summary>
        /// Lists only the three code names; unlike the other classifications that declare
        /// properties in this document, it does not append base.PropertyNames.
        /// </summary>
        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                return new string[] {BARCODE_PROPERTY_NAME, QRCODE_PROPERTY_NAME, MARKERID_PROPERTY_NAME};
            }
        }
    }
}
