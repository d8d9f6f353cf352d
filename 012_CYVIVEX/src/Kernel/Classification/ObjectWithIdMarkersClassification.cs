/*
 * Defines the classification for objects carrying several ID markers. Their barcode and QR code
 * lists are autonomous properties rather than declared meta properties. SetAdditionalInformation
 * reads the markers from the content's origin object with TryEvaluateMarkers, joins them into one
 * string, and writes it into the matching property values with SetMarkersAsAdditionalProperties.
 */
using System;
using CYVIVEX.Content.ACM;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V240;

namespace CYVIVEX.Kernel.Classification
{
    public class ObjectWithIdMarkersClassification : ObjectsWithMarkerClassification
    {
        public ObjectWithIdMarkersClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName           = "SYSCLS_OBJECTWITHIDMARKERS";
            CodedNamespace      = "System.Classification.Scan"; 
            CodedDescription    = "Multiple Markers ID classification object";

            // This is an assignment, not an append, so only these two UIDs count as autonomous for
            // this class.
            AutonomousPropertyIDs = new System.Collections.Generic.List<Guid>{BARCODES_PROPERTY_UID, 
                QRCODES_PROPERTY_UID} ;    
        }
        public static Guid GUID = new Guid("D4C98AA0-29B7-4B84-B337-4397AC2BE806");
        public static string BARCODES_PROPERTY_NAME = "BARCODES";
        public static readonly Guid BARCODES_PROPERTY_UID = System.Guid.Parse("EB183CB9-4A28-4340-B257-0FFBDB81133F");

        public static string QRCODES_PROPERTY_NAME = "QRCODES";
        public static readonly Guid QRCODES_PROPERTY_UID = System.Guid.Parse("67A60964-5EF6-41AF-808A-F6C5C021D5B6");

        public override void SetAdditionalInformation(Service.DTO.V240.CyvivexContent content, Context context, CYVIVEXSession session, bool avoidRecursion = false)
        {
            if (content != null && content.OriginContent != null)
            {
                var owner = content.OriginContent as BaseClass;
                if (owner != null)
                {
                    // Barcodes and QR codes are handled independently. An object with QR codes but
                    // no barcodes still gets its QR property set, and a failed lookup leaves that
                    // property untouched.
                    if (TryEvaluateMarkers(owner, ScanMarkerType.Barcode, out string barcodes))
                        SetMarkersAsAdditionalProperties(content, BARCODES_PROPERTY_NAME, BARCODES_PROPERTY_UID, barcodes);
                    if (TryEvaluateMarkers(owner, ScanMarkerType.QRCode, out string qrcodes))
                        SetMarkersAsAdditionalProperties(content, QRCODES_PROPERTY_NAME, QRCODES_PROPERTY_UID, qrcodes);                    
                }
            }
        }
    }
}
