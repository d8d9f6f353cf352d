/*
 * Query classification whose content holds barcode, QR code and marker id values used as search
 * criteria. Its property names are the same strings that ObjectWithOpticalCodeClassification uses.
 * It offers getters, and setters that silently do nothing when the property is absent. The preload
 * list puts the three names ahead of those supplied by QueryClassification.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;


namespace CYVIVEX.Kernel.Classification
{
    /**
     * <summary>
     * This classification is used to mark a parameter object as a query for optical codes with which instances
     * in a Library of classification IOpticalCodeScannableClassification will be comparated to determine
     * if they should be extracted of not.
     * </summary>
     * */
    internal class OpticalCodeScanQueryClassification : QueryClassification, IOpticalCodeScanQueryClassification
    {
        /// <summary>
        /// Fixed identifier returned by ClassificationUID.
        /// </summary>
        public readonly static Guid GUID = new Guid("FFB19337-15A1-4787-93B5-D36D4C505835");
        /// <summary>
        /// Property name holding the barcode to search for.
        /// </summary>
        public readonly static String BARCODE_PROPERTY_NAME = "BARCODE";
        /// <summary>
        /// Property name holding the QR code to search for.
        /// </summary>
        public readonly static String QRCODE_PROPERTY_NAME = "QRCODE";
        /// <summary>
        /// Property name holding the marker id to search for, stored as int?.
        /// </summary>
        public readonly static String MARKERID_PROPERTY_NAME = "MARKERID";

        public OpticalCodeScanQueryClassification(string sessionId) : base(sessionId)
        { }

        #region Methods to Get Properties

        /// <summary>
        /// Returns true whenever the property exists, even if the barcode is null.
        /// </summary>
        public bool TryGetBarcode(IContent content, out String barcode)
        {
            barcode = null;
            IProperty<String> barCodeProperty;
            if (BaseClassification.TryGetProperty<String>(content, OpticalCodeScanQueryClassification.BARCODE_PROPERTY_NAME, out barCodeProperty))
            {
                barcode = barCodeProperty.Value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true whenever the QR code property exists, even if its value is null.
        /// </summary>
        public bool TryGetQRCode(IContent content, out String qrCode)
        {
            qrCode = null;

            IProperty<String> barCodeProperty;
            if (BaseClassification.TryGetProperty<String>(content, OpticalCodeScanQueryClassification.QRCODE_PROPERTY_NAME, out barCodeProperty))
            {
                qrCode = barCodeProperty.Value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// A present but null marker id is reported as 0 with a true result.
        /// </summary>
        public bool TryGetMarkerID(IContent content, out int idMarker)
        {
            idMarker = 0;
            IProperty<int?> idMarkerProperty;
            if (BaseClassification.TryGetProperty<int?>(content, OpticalCodeScanQueryClassification.MARKERID_PROPERTY_NAME, out idMarkerProperty))
            {
                idMarker = idMarkerProperty.Value.HasValue ? idMarkerProperty.Value.Value : 0;
                return true;
            }

            return false;
        }
        #endregion

        #region Methods to Set Properties
        /// <summary>
        /// Gives no signal when the property is missing; the value is simply not stored.
        /// </summary>
        public void SetBarcode(IContent content, String barcode)
        {
            IProperty<String> barCodeProperty;
            if (BaseClassification.TryGetProperty<String>(content, OpticalCodeScanQueryClassification.BARCODE_PROPERTY_NAME, out barCodeProperty))
            {
                barCodeProperty.Value = barcode;
            }
        }

        /// <summary>
        /// Like SetBarcode, this does nothing when the QR code property is absent.
        /// </summary>
        public void SetQRCode(IContent content, String qrcode)
        {
            IProperty<String> barCodeProperty;
            if (BaseClassification.TryGetProperty<String>(content, OpticalCodeScanQueryClassification.QRCODE_PROPERTY_NAME, out barCodeProperty))
            {
                barCodeProperty.Value = qrcode;
            }
        }

        /// <summary>
        /// Accepts null, which clears the marker id criterion. TrySetMarkerID in the object
        /// classification cannot store null.
        /// </summary>
        public void SetMarkerID(IContent content, int? markerID)
        {
            IProperty<int?> markerProperty;
            if (BaseClassification.TryGetProperty<int?>(content, OpticalCodeScanQueryClassification.MARKERID_PROPERTY_NAME, out markerProperty))
            {
                markerProperty.Value = markerID;
            }
        }
        #endregion

        //  [BaseClassification Overrides]
        public override Guid ClassificationUID
        {
            get { return OpticalCodeScanQueryClassification.GUID; }
        }
        #region PropertiesToPreload
        /// <summary>
        /// A new list is built on each access, with the three optical code names followed by the
        /// base preload names.
        /// </summary>
        protected override IEnumerable<string> PropertiesToPreload
        {
            get
            {
                List<String> propertyNames = new List<String>();
                propertyNames.Add(OpticalCodeScanQueryClassification.BARCODE_PROPERTY_NAME);
                propertyNames.Add(OpticalCodeScanQueryClassification.QRCODE_PROPERTY_NAME);
                propertyNames.Add(OpticalCodeScanQueryClassification.MARKERID_PROPERTY_NAME);
                propertyNames.AddRange(base.PropertiesToPreload);
                return propertyNames;
            }
        }
        #endregion
    }
}
