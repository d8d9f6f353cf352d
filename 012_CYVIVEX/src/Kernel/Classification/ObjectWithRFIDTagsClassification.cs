/*
 * Defines the classification for objects carrying several RFID tags, held as one autonomous
 * property. SetAdditionalInformation gets the tags from the content's origin object, joins them
 * with the base separator, and writes the joined string into the matching RFIDTAGS property value.
 */
using System;
using CYVIVEX.Content.ACM;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V240;
using CyvivexContent = CYVIVEX.Service.DTO.V240.CyvivexContent;

namespace CYVIVEX.Kernel.Classification
{
    public class ObjectWithRFIDTagsClassification : ObjectsWithMarkerClassification
    {
        public static Guid GUID = new Guid("802ABFE5-9F30-4CEB-874E-21084CB61767");
        public static readonly Guid RFIDTAGS_PROPERTY_UID = new Guid("FF10B9AF-17E0-4375-B0F4-BFF323C07A85");
        public static string RFIDTAGS_PROPERTY_NAME = "RFIDTAGS";

        public ObjectWithRFIDTagsClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_OBJECTWITHRFIDTAGS";
            CodedNamespace = "System.Classification.Scan";
            CodedDescription = "Multiple RFID tags classification object";

            // Declares no meta properties. The tag list travels only through AutonomousPropertyIDs
            // on the next line.
            DefineMetaProperties(new System.Collections.Generic.List<Guid> { });
            AutonomousPropertyIDs = new System.Collections.Generic.List<Guid> { RFIDTAGS_PROPERTY_UID };
        }

        public override void SetAdditionalInformation(CyvivexContent content, Context context, CYVIVEXSession session, bool avoidRecursion = false)
        {
            if (content != null && content.OriginContent != null)
            {
                var owner = content.OriginContent as BaseClass;
                // Nothing is written when the origin is not a BaseClass or no RFID markers are
                // found, so any existing value stays as it is.
                if (owner != null && TryEvaluateMarkers(owner, ScanMarkerType.RFID, out string tags))
                {
                    SetMarkersAsAdditionalProperties(content, RFIDTAGS_PROPERTY_NAME, RFIDTAGS_PROPERTY_UID, tags);
                }
            }
        }
    }
}
