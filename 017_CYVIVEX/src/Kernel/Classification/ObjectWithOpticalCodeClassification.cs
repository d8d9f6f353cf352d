/*
 * Classifies objects that carry barcode, QR code and marker id properties, with getters and
 * setters for each. It keeps two in-memory indexes that map a lowercased barcode or QR code to the
 * UIDs of the instances holding it. RegisterInstance fills the indexes as instances are
 * registered, and Reset clears them together with the base state. GetInstancesWithBarcode and
 * GetInstancesWithQRCode lowercase their argument the same way, so lookups ignore case. Marker ids
 * are not indexed.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    public class ObjectWithOpticalCodeClassification : CollectableClassification, IObjectWithOpticalCodeClassification
    {

        public readonly static Guid GUID = new Guid("011D7D45-D773-46CC-BF1C-9DBB62E99687");
        public const string BARCODE_PROPERTY_NAME = "BARCODE";
        public const string QRCODE_PROPERTY_NAME = "QRCODE";
        public const string MARKERID_PROPERTY_NAME = "MARKERID";

        /// <summary>
        /// Lowercased barcode to UIDs of instances carrying it; filled by RegisterInstance through
        /// the base helper and emptied by Reset.
        /// </summary>
        private Dictionary<String, ISet<Guid>> barcodeDict = new Dictionary<string, ISet<Guid>>();
        /// <summary>
        /// Same kind of index as barcodeDict, keyed by lowercased QR code.
        /// </summary>
        private Dictionary<String, ISet<Guid>> qrcodeDict = new Dictionary<string, ISet<Guid>>();

        public ObjectWithOpticalCodeClassification(string sessionId) : base(sessionId)
        { }

        #region IObjectWithBarcodeClassification Members
        /// <summary>
        /// Returns true whenever the property exists, even with a null value.
        /// </summary>
        public bool TryGetBarcode(IContent content, out string barcode)
        {
            barcode = null;

            IProperty<String> barCodeProperty;
            if (BaseClassification.TryGetProperty<String>(content, ObjectWithOpticalCodeClassification.BARCODE_PROPERTY_NAME, out barCodeProperty))
            {
                barcode = barCodeProperty.Value;
                return true;
            }

            return false;
        }

        public bool TryGetQRCode(IContent content, out string qrCode)
        {
            qrCode = null;

            IProperty<String> barCodeProperty;
            if (BaseClassification.TryGetProperty<String>(content, ObjectWithOpticalCodeClassification.QRCODE_PROPERTY_NAME, out barCodeProperty))
            {
                qrCode = barCodeProperty.Value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// A present but null marker id is reported as 0 with a true result, so an unset id cannot
        /// be told apart from a real 0.
        /// </summary>
        public bool TryGetMarkerID(IContent content, out int idMarker)
        {
            idMarker = 0;

            IProperty<int?> idMarkerProperty;
            if (BaseClassification.TryGetProperty<int?>(content, ObjectWithOpticalCodeClassification.MARKERID_PROPERTY_NAME, out idMarkerProperty))
            {
                idMarker = idMarkerProperty.Value.HasValue ? idMarkerProperty.Value.Value : 0;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes only to a property that already exists; returns false otherwise.
        /// </summary>
        public bool TrySetQRCode(IContent content, string qrCode)
        {
            IProperty<String> qrCodeProperty;
            if (BaseClassification.TryGetProperty<String>(content, ObjectWithOpticalCodeClassification.QRCODE_PROPERTY_NAME, out qrCodeProperty))
            {
                qrCodeProperty.Value = qrCode;
                return true;
            }

            return false;
        }

        public bool TrySetBarcode(IContent content, string barcode)
        {
            IProperty<String> barcodeProperty;
            if (BaseClassification.TryGetProperty<String>(content, ObjectWithOpticalCodeClassification.BARCODE_PROPERTY_NAME, out barcodeProperty))
            {
                barcodeProperty.Value = barcode;
                return true;
            }

            return false;
        }

        public bool TrySetMarkerID(IContent content, int idMarker)
        {
            IProperty<int?> idMarkerProperty;
            if (BaseClassification.TryGetProperty<int?>(content, ObjectWithOpticalCodeClassification.MARKERID_PROPERTY_NAME, out idMarkerProperty))
            {
                // The int converts implicitly to int?, so this method never stores null.
                idMarkerProperty.Value = idMarker;
                return true;
            }

            return false;
        }
        #endregion

        public override Guid ClassificationUID
        {
            get { return ObjectWithOpticalCodeClassification.GUID; }
        }
        #region PropertiesToPreload
        protected override IEnumerable<string> PropertiesToPreload
        {
            get
            {
                return new string[] { 
                    ObjectWithOpticalCodeClassification.BARCODE_PROPERTY_NAME, 
                    ObjectWithOpticalCodeClassification.QRCODE_PROPERTY_NAME,
                    ObjectWithOpticalCodeClassification.MARKERID_PROPERTY_NAME
                };
            }
        }
        #endregion


        #region BaseClassification Members

        /// <summary>
        /// The base state is cleared before both indexes, so after the call nothing registered
        /// earlier can be found.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            this.barcodeDict.Clear();
            this.qrcodeDict.Clear();
        }

        /// <summary>
        /// The base registration runs before the null check, so a null instance still reaches the
        /// base method before this method returns.
        /// </summary>
        public override void RegisterInstance(IWinXContent instance)
        {
            base.RegisterInstance(instance);
            if (instance == null)
            {
                return;
            }
            
            string barcode = null;
            if (this.TryGetBarcode(instance, out barcode) && barcode != null)
            {
                // ToLower uses the current culture. Example: "ABC123" and "abc123" both register
                // under "abc123", so both instances come back for either spelling.
                base.RegisterInstance(this.barcodeDict, instance.UID, barcode.ToLower());
            }

            barcode = null;
            if (this.TryGetQRCode(instance, out barcode) && barcode != null)
            {
                // The QR index is separate from the barcode index, so one instance can appear in
                // both.
                base.RegisterInstance(this.qrcodeDict, instance.UID, barcode.ToLower());
            }
            
        }

        #endregion

        #region IObjectWithOpticalCodeClassification Members

        public ISet<Guid> GetInstancesWithBarcode(string barcode)
        {
            // A null barcode is passed to the base lookup as a null key.
            return base.GetInstancesWithValue<string>(this.barcodeDict, barcode == null ? null : barcode.ToLower());
        }

        public ISet<Guid> GetInstancesWithQRCode(string qrcode)
        {
            return base.GetInstancesWithValue<string>(this.qrcodeDict, qrcode == null ? null : qrcode.ToLower());
        }
        #endregion
    }
}
