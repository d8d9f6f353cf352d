/*
 * Defines the scan query classification for ID markers. It declares three meta properties with
 * string names and fixed UIDs: barcode, QR code and marker ID. Its parent is the query
 * classification, and ObjectWithIdMarkerClassification and MarkerIDClassification reuse these
 * UIDs.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class IDMarkerScanQueryClassification : SystemClassification
    {
        public IDMarkerScanQueryClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName        = "SYSCLS_IDMARKERSCANQUERY";
            CodedNamespace   = "System.Classification.Scan";   
            CodedDescription = "ID marker scan query classification object";

            // The UID fields read here are declared further down. Static initializers run before
            // any instance constructor, so they are already set when this list is built.
            DefineMetaProperties(new List<Guid>{BARCODE_PROPERTY_UID, 
                QRCODE_PROPERTY_UID, MARKERID_PROPERTY_UID});
        }
        public static Guid GUID = new Guid("FFB19337-15A1-4787-93B5-D36D4C505835");

        public static string BARCODE_PROPERTY_NAME = "BARCODE";
        public static readonly Guid BARCODE_PROPERTY_UID = Guid.Parse("73a8c626-fa3c-46ee-a334-e0080f71089f");

        public static string QRCODE_PROPERTY_NAME = "QRCODE";
        public static readonly Guid QRCODE_PROPERTY_UID = Guid.Parse("9e003f2f-f3dc-4e5e-8a2f-081b604fddd4");

        public static string MARKERID_PROPERTY_NAME = "MARKERID";
        public static readonly Guid MARKERID_PROPERTY_UID = Guid.Parse("ddd1273b-e86b-40b8-b02a-6db8b07d09b4");

        public override MetaClass Inheritance { get => Environment.CYVIVEXDataFactory().MetaClass(QueryClassification.GUID); set => throw new NotSupportedException(); }
    }
}
