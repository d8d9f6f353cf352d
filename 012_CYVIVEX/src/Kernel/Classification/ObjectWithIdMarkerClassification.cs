/*
 * Defines the classification for objects that carry one ID marker. It declares the marker ID,
 * barcode and QR code meta properties by reusing IDMarkerScanQueryClassification's UIDs and names,
 * so scanned objects and scan queries address the same properties.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class ObjectWithIdMarkerClassification : SystemClassification
    {
        public ObjectWithIdMarkerClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName           = "SYSCLS_OBJECTWITHIDMARKER";
            CodedNamespace      = "System.Classification.Scan"; 
            CodedDescription    = "Marker ID classification object";

            DefineMetaProperties(new System.Collections.Generic.List<Guid>{IDMarkerScanQueryClassification.MARKERID_PROPERTY_UID, 
                IDMarkerScanQueryClassification.BARCODE_PROPERTY_UID, IDMarkerScanQueryClassification.QRCODE_PROPERTY_UID} );
        }
        public static Guid GUID = new Guid("011D7D45-D773-46CC-BF1C-9DBB62E99687");
        /// <summary>
        /// These names copy the scan query's field values when this type is initialized. A later
        /// reassignment of those source fields does not reach these copies.
        /// </summary>
        public static string BARCODE_PROPERTY_NAME = IDMarkerScanQueryClassification.BARCODE_PROPERTY_NAME;
        public static string QRCODE_PROPERTY_NAME = IDMarkerScanQueryClassification.QRCODE_PROPERTY_NAME;
        public static string MARKERID_PROPERTY_NAME = IDMarkerScanQueryClassification.MARKERID_PROPERTY_NAME;
    }
}
