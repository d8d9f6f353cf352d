/*
 * Builds the fixed catalogue of system metaproperties for the built-in classifications and places
 * all of them in the System.Classification namespace. A single static method creates each entry
 * through SystemDesignMetaProperty.CreateSystemDesignMetaProperty. Each call receives the caller's
 * environment, a property type, a name, the namespace constant and a UID, the UID nearly always
 * taken from a classification type under CYVIVEX.Kernel.Classification. The method then gives each
 * entry a display description and, for some, an index type, a byte-stream type or extra flags,
 * appends it to a list, and returns that list. No state survives between calls, because each call
 * starts from a new, empty list.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Has no instance members, so callers use the namespace constant and the static method
    /// directly without creating an object.
    /// </summary>
    public class ClassificationMetaProperties
    {
        /// <summary>
        /// Namespace string passed to every factory call in this class, so all entries built here
        /// share it. Changing this value moves every one of them to a different namespace at once.
        /// </summary>
        public const string NS_SYSTEM = "System.Classification";
        /// <summary>
        /// Returns the entries in the order the blocks below add them, so any caller that depends
        /// on position depends on that order. The environment argument is only forwarded to each
        /// factory call and is not read here otherwise. Nothing in this method checks for repeated
        /// names or UIDs. An added block that reuses an existing constant is accepted as it is.
        /// </summary>
        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
            // Starts empty and grows only through the Add calls below, so an entry that is created
            // and configured but never added does not reach the caller.
            CYVIVEXClassList<MetaProperty> metaPropList = new CYVIVEXClassList<MetaProperty>();
            // Arguments run as environment, property type, name, namespace, UID, a boolean and an
            // Autonomity value. In this method the boolean is false in every call. The last
            // argument is 0 everywhere except the SEEN and barcode entries, which pass
            // Autonomity.Collectorwide, and the QR code entry, which passes Autonomity.Shared.
            SystemDesignMetaProperty annotationMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.ByteStream, CYVIVEX.Kernel.Classification.AnnotationClassification.ANNOTATION_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.AnnotationClassification.MP_ANNOTATIONS_GUID, false, 0);
            // The description is the readable label and is assigned after creation rather than
            // passed to the factory. Every entry in this method gets one before it is added to the
            // list.
            annotationMetaprop.Description = "Annotation Classification";
            // Marks what the byte stream holds. The annotation and hotspot entries both use
            // Annotation, while the status icon, map layer icon and icon entries use
            // NotUsedByteStream.
            annotationMetaprop.ByteStreamType = CYVIVEX.Kernel.ByteStreamTypes.Annotation;
            metaPropList.Add(annotationMetaprop);

            // Built exactly like the annotation entry above, but with the hotspot classification's
            // name and UID constants. It also receives the Annotation byte-stream type.
            SystemDesignMetaProperty hotspotMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.ByteStream, CYVIVEX.Kernel.Classification.HotspotClassification.HOTSPOT_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.HotspotClassification.MP_HOTSPOTS_GUID, false, 0);
            hotspotMetaprop.Description = "Hot Spot Classification";
            hotspotMetaprop.ByteStreamType = CYVIVEX.Kernel.ByteStreamTypes.Annotation;
            metaPropList.Add(hotspotMetaprop);

            // Boolean entry. Like most boolean entries in this list, it needs nothing beyond its
            // description before being added.
            SystemDesignMetaProperty arItemObjectVisibilityMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Boolean, CYVIVEX.Kernel.Classification.ARItemObjectVisibilityClassification.ARITEM_VISIBLE_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ARItemObjectVisibilityClassification.MP_ARITEM_VISIBLE_GUID, false, 0);
            arItemObjectVisibilityMetaprop.Description = "AR Item Visible";
            metaPropList.Add(arItemObjectVisibilityMetaprop);

            // The local is declared with the list's element type MetaProperty, not
            // SystemDesignMetaProperty, although the same factory builds it. Only IndexType and
            // Description are set on it, so nothing specific to the derived type is needed here.
            MetaProperty arContentReferenceMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.DBReference, CYVIVEX.Kernel.Classification.ARContentReferenceClassifications.ARCONTENT_REFERENCE_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ARContentReferenceClassifications.MP_ARCONTENT_GUID, false, 0);
            // Every DBReference entry in this method receives IndexType NonStatic_Exact, and no
            // entry of any other property type sets IndexType at all. A new reference-valued entry
            // copied from another DBReference block keeps this pattern.
            arContentReferenceMetaprop.IndexType = PropertyIndexTypes.NonStatic_Exact;
            arContentReferenceMetaprop.Description = "AR Content";
            metaPropList.Add(arContentReferenceMetaprop);
            
            // Rotation is split into three separate FloatingPointNumber entries, one per axis.
            // Each takes its own name and UID constant from ARContentRotationClassification, so
            // the three values are stored and looked up independently.
            SystemDesignMetaProperty arContentRotationXMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.FloatingPointNumber, CYVIVEX.Kernel.Classification.ARContentRotationClassification.ROTATION_X_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ARContentRotationClassification.MP_ROTATION_X_GUID, false, 0);
            arContentRotationXMetaProp.Description = "AR Content Rotation X";
            metaPropList.Add(arContentRotationXMetaProp);

            SystemDesignMetaProperty arContentRotationYMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.FloatingPointNumber, CYVIVEX.Kernel.Classification.ARContentRotationClassification.ROTATION_Y_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ARContentRotationClassification.MP_ROTATION_Y_GUID, false, 0);
            arContentRotationYMetaProp.Description = "AR Content Rotation Y";
            metaPropList.Add(arContentRotationYMetaProp);

            SystemDesignMetaProperty arContentRotationZMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.FloatingPointNumber, CYVIVEX.Kernel.Classification.ARContentRotationClassification.ROTATION_Z_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ARContentRotationClassification.MP_ROTATION_Z_GUID, false, 0);
            arContentRotationZMetaProp.Description = "AR Content Rotation Z";
            metaPropList.Add(arContentRotationZMetaProp);

            // Comes from the same rotation classification as the three axis entries but is a
            // Boolean rather than a number, so it sits beside the angles instead of replacing
            // them.
            SystemDesignMetaProperty arContentRotationIsFacingCameraMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Boolean, CYVIVEX.Kernel.Classification.ARContentRotationClassification.IS_FACING_CAMERA_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ARContentRotationClassification.MP_ISFACINGCAMERA_GUID, false, 0);
            arContentRotationIsFacingCameraMetaProp.Description = "Is Facing Camera";
            metaPropList.Add(arContentRotationIsFacingCameraMetaProp);

            // Taken from ARContentScaleClassification. It is the only entry this method builds
            // from that classification, and it is a FloatingPointNumber like the rotation and
            // translation axes.
            SystemDesignMetaProperty arContentScaleXMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.FloatingPointNumber, CYVIVEX.Kernel.Classification.ARContentScaleClassification.SCALE_X_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ARContentScaleClassification.MP_SCALE_X_GUID, false, 0);
            arContentScaleXMetaProp.Description = "Scale X";
            metaPropList.Add(arContentScaleXMetaProp);

            // Translation follows the same per-axis pattern as rotation. X, Y and Z are three
            // independent FloatingPointNumber entries, each with its own UID from
            // ARContentTranslationClassification.
            SystemDesignMetaProperty arContentTranslationXMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.FloatingPointNumber, CYVIVEX.Kernel.Classification.ARContentTranslationClassification.TRANSLATION_X_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ARContentTranslationClassification.MP_TRANSLATION_X_GUID, false, 0);
            arContentTranslationXMetaProp.Description = "AR Content Translation X";
            metaPropList.Add(arContentTranslationXMetaProp);

            SystemDesignMetaProperty arContentTranslationYMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.FloatingPointNumber, CYVIVEX.Kernel.Classification.ARContentTranslationClassification.TRANSLATION_Y_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ARContentTranslationClassification.MP_TRANSLATION_Y_GUID, false, 0);
            arContentTranslationYMetaProp.Description = "AR Content Translation Y";
            metaPropList.Add(arContentTranslationYMetaProp);

            SystemDesignMetaProperty arContentTranslationZMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.FloatingPointNumber, CYVIVEX.Kernel.Classification.ARContentTranslationClassification.TRANSLATION_Z_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ARContentTranslationClassification.MP_TRANSLATION_Z_GUID, false, 0);
            arContentTranslationZMetaProp.Description = "AR Content Translation Z";
            metaPropList.Add(arContentTranslationZMetaProp);

            // The marker ID is stored as an Integer, while the side length in the next block is a
            // FloatingPointNumber. Both take their constants from ARMarkerClassification.
            SystemDesignMetaProperty arMarkerIDMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, CYVIVEX.Kernel.Classification.ARMarkerClassification.AR_MARKER_ID_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ARMarkerClassification.MP_AR_MARKER_ID_GUID, false, 0);
            arMarkerIDMetaProp.Description = "AR Marker ID";
            metaPropList.Add(arMarkerIDMetaProp);

            SystemDesignMetaProperty arMarkerSideLengthMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.FloatingPointNumber, CYVIVEX.Kernel.Classification.ARMarkerClassification.AR_MARKER_SIDE_LENGTH_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ARMarkerClassification.MP_AR_MARKER_SIDE_LENGTH_GUID, false, 0);
            arMarkerSideLengthMetaProp.Description = "AR Marker Side Lenght";
            metaPropList.Add(arMarkerSideLengthMetaProp);

            // Geo-typed entry from GeoARMarkerClassification. The yaw, pitch and roll entries that
            // follow are separate FloatingPointNumber entries from the same classification. That
            // classification's UID constants end in _UID rather than the _GUID used by the AR
            // content entries above.
            SystemDesignMetaProperty geoARGeoMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Geo, CYVIVEX.Kernel.Classification.GeoARMarkerClassification.GEO_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.GeoARMarkerClassification.GEO_PROPERTY_UID, false, 0);
            geoARGeoMetaProp.Description = "AR Marker GEO";
            metaPropList.Add(geoARGeoMetaProp);

            SystemDesignMetaProperty geoARYawMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.FloatingPointNumber, CYVIVEX.Kernel.Classification.GeoARMarkerClassification.AR_MARKER_YAW_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.GeoARMarkerClassification.AR_MARKER_YAW_PROPERTY_UID, false, 0);
            geoARYawMetaProp.Description = "AR Marker Yaw";
            metaPropList.Add(geoARYawMetaProp);

            SystemDesignMetaProperty geoARPitchMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.FloatingPointNumber, CYVIVEX.Kernel.Classification.GeoARMarkerClassification.AR_MARKER_PITCH_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.GeoARMarkerClassification.AR_MARKER_PITCH_PROPERTY_UID, false, 0);
            geoARPitchMetaProp.Description = "AR Marker Pitch";
            metaPropList.Add(geoARPitchMetaProp);

            SystemDesignMetaProperty geoARRollMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.FloatingPointNumber, CYVIVEX.Kernel.Classification.GeoARMarkerClassification.AR_MARKER_ROLL_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.GeoARMarkerClassification.AR_MARKER_ROLL_PROPERTY_UID, false, 0);
            geoARRollMetaProp.Description = "AR Marker Roll";
            metaPropList.Add(geoARRollMetaProp);

            // Both offline sync entries, the configuration and the sub levels, are created as
            // Integer properties from OfflineSyncConfigClassification constants, whatever the
            // constant names suggest.
            SystemDesignMetaProperty offlineAvailabilityConfigNameMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, CYVIVEX.Kernel.Classification.OfflineSyncConfigClassification.CONFIGURATION_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.OfflineSyncConfigClassification.CONFIGURATION_UID, false, 0);
            offlineAvailabilityConfigNameMetaProp.Description = "Offline Sync Configuration";
            metaPropList.Add(offlineAvailabilityConfigNameMetaProp);

            SystemDesignMetaProperty offlineAvailabilitySubLevelsNameMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, CYVIVEX.Kernel.Classification.OfflineSyncConfigClassification.SUBLEVELS_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.OfflineSyncConfigClassification.SUBLEVELS_UID, false, 0);
            offlineAvailabilitySubLevelsNameMetaProp.Description = "Sub Levels";
            metaPropList.Add(offlineAvailabilitySubLevelsNameMetaProp);

            // Two entries from SafetyRelevantObjectClassification follow: a document count typed
            // Integer and, in the next block, a confirmation flag typed Boolean.
            SystemDesignMetaProperty nBOfDocsMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, CYVIVEX.Kernel.Classification.SafetyRelevantObjectClassification.NBR_OF_DOCUMENTS_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.SafetyRelevantObjectClassification.NBR_OF_DOCUMENTS_PROPERTY_UID, false, 0);
            nBOfDocsMetaProp.Description = "Number Of Safty Documents";
            metaPropList.Add(nBOfDocsMetaProp);

            SystemDesignMetaProperty confirmedMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Boolean, CYVIVEX.Kernel.Classification.SafetyRelevantObjectClassification.CONFIRMED_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.SafetyRelevantObjectClassification.CONFIRMED_PROPERTY_UID, false, 0);
            confirmedMetaProp.Description = "Safty Instuction Confirmed";
            metaPropList.Add(confirmedMetaProp);

            // The name is the literal VALUE_SERIES, while the UID comes from
            // ValueSeriesClassification. Changing a name constant on that classification would
            // leave this entry's name unchanged.
            SystemDesignMetaProperty seriesMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, "VALUE_SERIES", NS_SYSTEM, CYVIVEX.Kernel.Classification.ValueSeriesClassification.SERIES_PROPERTY_UID, false, 0);
            seriesMetaProp.Description = "Value Series";
            metaPropList.Add(seriesMetaProp);

            // Status icon bytes are given NotUsedByteStream, as are the map layer icon and icon
            // entries further down. This separates them from the Annotation-typed entries at the
            // top of the list.
            SystemDesignMetaProperty statusIconMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.ByteStream, CYVIVEX.Kernel.Classification.StatusIconClassification.STATUS_ICON_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.StatusIconClassification.STATUS_ICON_PROPERTY_UID, false, 0);
            statusIconMetaProp.Description = "Status Icon";
            statusIconMetaProp.ByteStreamType = CYVIVEX.Kernel.ByteStreamTypes.NotUsedByteStream;
            metaPropList.Add(statusIconMetaProp);

            // Another entry whose name is a literal, MODEL_FILENAME, paired with a UID constant
            // from Archive3DModelClassification. The type is Index_String.
            SystemDesignMetaProperty model3dMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, "MODEL_FILENAME", NS_SYSTEM, CYVIVEX.Kernel.Classification.Archive3DModelClassification.MODEL_FILENAME_PROPERTY_UID, false, 0);
            model3dMetaProp.Description = "Model Filename";
            metaPropList.Add(model3dMetaProp);

            // Starts the FileDetailsClassification group of name, path, content type and creation
            // time. The first three are Index_String, and the creation time in the fourth block is
            // a UTC_TimeStamp.
            SystemDesignMetaProperty filenameSotedMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.FileDetailsClassification.FILE_NAME_PROP_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.FileDetailsClassification.FILE_NAME_PROP_UID, false, 0);
            filenameSotedMetaProp.Description = "Mobile File Name";
            metaPropList.Add(filenameSotedMetaProp);

            SystemDesignMetaProperty filePathMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.FileDetailsClassification.PATH_PROP_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.FileDetailsClassification.PATH_PROP_UID, false, 0);
            filePathMetaProp.Description = "Mobile File Path";
            metaPropList.Add(filePathMetaProp);

            SystemDesignMetaProperty contentTypeMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.FileDetailsClassification.CONTENT_TYPE_PROP_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.FileDetailsClassification.CONTENT_TYPE_PROP_UID, false, 0);
            contentTypeMetaProp.Description = "Content Type";
            metaPropList.Add(contentTypeMetaProp);

            // UTC_TimeStamp is used in this list only here and for the proximity approached and
            // veered entries and the checkout timestamp. Every other time-like value in the list
            // is stored under another type.
            SystemDesignMetaProperty createdMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.UTC_TimeStamp, CYVIVEX.Kernel.Classification.FileDetailsClassification.CREATED_PROP_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.FileDetailsClassification.CREATED_PROP_UID, false, 0);
            createdMetaProp.Description = "Added on mobile";
            metaPropList.Add(createdMetaProp);

            // File type comes from FileDocumentClassification, not from the file-details group
            // above, although both describe files. It is stored as Index_String.
            SystemDesignMetaProperty fileTypeMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.FileDocumentClassification.FILETYPE_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.FileDocumentClassification.FILETYPE_PROPERTY_UID, false, 0);
            fileTypeMetaProp.Description = "File type";
            metaPropList.Add(fileTypeMetaProp);

            SystemDesignMetaProperty offlineAvailableMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Boolean, CYVIVEX.Kernel.Classification.OfflineAvailableDocumentClassification.OFFLINE_AVAILABLE_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.OfflineAvailableDocumentClassification.OFFLINE_AVAILABLE_PROPERTY_UID, false, 0);
            offlineAvailableMetaProp.Description = "Offline available";
            metaPropList.Add(offlineAvailableMetaProp);

            // SEEN passes Autonomity.Collectorwide as the last argument instead of 0, so its
            // autonomy setting differs from most entries here. Its name is a literal string, while
            // its UID comes from SafetyRelevantDocumentClassification.
            SystemDesignMetaProperty seenDocMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Boolean, "SEEN", NS_SYSTEM, CYVIVEX.Kernel.Classification.SafetyRelevantDocumentClassification.SEEN_PROPERTY_UID, false, Autonomity.Collectorwide);
            seenDocMetaProp.Description = "Seen / Viewed";
            metaPropList.Add(seenDocMetaProp);

            // Text content is stored as Index_String under TextDocumentClassification constants.
            SystemDesignMetaProperty textContentMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.TextDocumentClassification.TEXTCONTENT_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.TextDocumentClassification.TEXTCONTENT_PROPERTY_UID, false, 0);
            textContentMetaProp.Description = "Text content";
            metaPropList.Add(textContentMetaProp);

            // A ByteStream entry for which this method assigns no ByteStreamType, so it keeps
            // whatever value the factory gives it.
            SystemDesignMetaProperty thumbnailMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.ByteStream, CYVIVEX.Kernel.Classification.ThumbnailedDocumentClassification.THUMBNAIL_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ThumbnailedDocumentClassification.THUMBNAIL_PROPERTY_UID, false, 0);
            thumbnailMetaProp.Description = "Thumbnail";
            thumbnailMetaProp.PropertyType = PropertyTypes.ByteStream;
            metaPropList.Add(thumbnailMetaProp);
            
            // The name is the literal CUSTOMIZING_VERSION and the UID comes from
            // UICustomizingClassification. The value is an Index_String, not a number.
            SystemDesignMetaProperty customizingVersionMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, "CUSTOMIZING_VERSION", NS_SYSTEM, CYVIVEX.Kernel.Classification.UICustomizingClassification.VERSION_PROPERTY_UID, false, 0);
            customizingVersionMetaProp.Description = "Customizing Version";
            metaPropList.Add(customizingVersionMetaProp);

            // The document URL is kept as an Index_String from UrlDocumentClassification
            // constants.
            SystemDesignMetaProperty urlMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.UrlDocumentClassification.URL_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.UrlDocumentClassification.URL_PROPERTY_UID, false, 0);
            urlMetaProp.Description = "Document URL";
            metaPropList.Add(urlMetaProp);

            // Event status is stored as an Integer under EventOwnerClassification constants.
            SystemDesignMetaProperty eventStatusMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, CYVIVEX.Kernel.Classification.EventOwnerClassification.EVENTSTATUS_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.EventOwnerClassification.EVENTSTATUS_PROPERTY_UID, false, 0);
            eventStatusMetaProp.Description = "Event Status";
            metaPropList.Add(eventStatusMetaProp);

            // Begins the five BeaconClassification entries. Major, minor and transmit power are
            // Integer, the propagation factor is a FloatingPointNumber, and the UUID is an
            // Index_String.
            SystemDesignMetaProperty majorMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, CYVIVEX.Kernel.Classification.BeaconClassification.MAJOR_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.BeaconClassification.MAJOR_PROPERTY_UID, false, 0);
            majorMetaProp.Description = "Beacon Major";
            metaPropList.Add(majorMetaProp);

            SystemDesignMetaProperty minorMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, CYVIVEX.Kernel.Classification.BeaconClassification.MINOR_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.BeaconClassification.MINOR_PROPERTY_UID, false, 0);
            minorMetaProp.Description = "Beacon Minor";
            metaPropList.Add(minorMetaProp);

            // The only beacon entry typed as a FloatingPointNumber. The other four beacon values
            // are Integer or Index_String.
            SystemDesignMetaProperty propFactorMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.FloatingPointNumber, CYVIVEX.Kernel.Classification.BeaconClassification.PROPAGATION_FACTOR_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.BeaconClassification.PROPAGATION_FACTOR_UID, false, 0);
            propFactorMetaProp.Description = "Beacon Propagation factor";
            metaPropList.Add(propFactorMetaProp);

            SystemDesignMetaProperty transPowerMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, CYVIVEX.Kernel.Classification.BeaconClassification.TRANS_POWER_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.BeaconClassification.TRANS_POWER_PROPERTY_UID, false, 0);
            transPowerMetaProp.Description = "Beacon Trans Power";
            metaPropList.Add(transPowerMetaProp);

            // The beacon UUID is stored as an Index_String, not as a numeric or reference type.
            SystemDesignMetaProperty uuidMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.BeaconClassification.UUID_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.BeaconClassification.UUID_PROPERTY_UID, false, 0);
            uuidMetaProp.Description = "Beacon UUID";
            metaPropList.Add(uuidMetaProp);

            // Geography styling begins here. Fill colour and transparency come from
            // GeoPolygonClassification, and line colour, width, type and Z-level come from
            // GeographyClassification. All six are Integer properties.
            SystemDesignMetaProperty geoFillColorMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, CYVIVEX.Kernel.Classification.GeoPolygonClassification.FILL_COLOR_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.GeoPolygonClassification.FILL_COLOR_PROPERTY_UID, false, 0);
            geoFillColorMetaProp.Description = "Geography Fill Color";
            metaPropList.Add(geoFillColorMetaProp);

            SystemDesignMetaProperty geoTransparenyMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, CYVIVEX.Kernel.Classification.GeoPolygonClassification.FILL_TRANSPARENCY_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.GeoPolygonClassification.FILL_TRANSPARENCY_PROPERTY_UID, false, 0);
            geoTransparenyMetaProp.Description = "Geography Transparency";
            metaPropList.Add(geoTransparenyMetaProp);

            // Line styling comes from GeographyClassification rather than
            // GeoPolygonClassification, even though it sits next to the polygon fill entries in
            // this list.
            SystemDesignMetaProperty geoLineColorMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, CYVIVEX.Kernel.Classification.GeographyClassification.LINE_COLOR_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.GeographyClassification.LINE_COLOR_PROPERTY_UID, false, 0);
            geoLineColorMetaProp.Description = "Geography Line Color";
            metaPropList.Add(geoLineColorMetaProp);

            SystemDesignMetaProperty geoLineWidth = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, CYVIVEX.Kernel.Classification.GeographyClassification.LINE_WIDTH_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.GeographyClassification.LINE_WIDTH_PROPERTY_UID, false, 0);
            geoLineWidth.Description = "Geography Line Width";
            metaPropList.Add(geoLineWidth);

            SystemDesignMetaProperty geoLIneTypeMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, CYVIVEX.Kernel.Classification.GeographyClassification.LINE_TYPE_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.GeographyClassification.LINE_TYPE_PROPERTY_UID, false, 0);
            geoLIneTypeMetaProp.Description = "Geography Line Type";
            metaPropList.Add(geoLIneTypeMetaProp);

            SystemDesignMetaProperty zLevelMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, CYVIVEX.Kernel.Classification.GeographyClassification.Z_LEVEL_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.GeographyClassification.Z_LEVEL_PROPERTY_UID, false, 0);
            zLevelMetaProp.Description = "Z-level";
            metaPropList.Add(zLevelMetaProp);

            // The only GeoStream entry in the list. The Geo type is used instead for the AR marker
            // position and the overlay location centre.
            SystemDesignMetaProperty geoPointsMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.GeoStream, CYVIVEX.Kernel.Classification.GeographyClassification.POINTS_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.GeographyClassification.POINTS_PROPERTY_UID, false, 0);
            geoPointsMetaProp.Description = "Geography Points";
            metaPropList.Add(geoPointsMetaProp);

            // Location info is free text, typed Index_String, not a Geo value.
            SystemDesignMetaProperty locationInfoMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.ObjectWithLocationInfoClassification.LOCATION_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ObjectWithLocationInfoClassification.LOCATION_PROPERTY_UID, false, 0);
            locationInfoMetaProp.Description = "Object Location Info";
            metaPropList.Add(locationInfoMetaProp);

            // Proximity distance is a FloatingPointNumber from ProximityBeaconClassification. The
            // approached and veered entries that follow are UTC timestamps from a different
            // classification, ProximityMonitoringClassification.
            SystemDesignMetaProperty proximityDistanceMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.FloatingPointNumber, CYVIVEX.Kernel.Classification.ProximityBeaconClassification.PROXIMITY_DISTANCE_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ProximityBeaconClassification.PROXIMITY_DISTANCE_PROPERTY_UID, false, 0);
            proximityDistanceMetaProp.Description = "Distance";
            metaPropList.Add(proximityDistanceMetaProp);

            SystemDesignMetaProperty approachedMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.UTC_TimeStamp, CYVIVEX.Kernel.Classification.ProximityMonitoringClassification.APPROACHED_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ProximityMonitoringClassification.APPROACHED_PROPERTY_UID, false, 0);
            approachedMetaProp.Description = "Proximity Monitoring Approached";
            metaPropList.Add(approachedMetaProp);

            SystemDesignMetaProperty veeredMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.UTC_TimeStamp, CYVIVEX.Kernel.Classification.ProximityMonitoringClassification.VEERED_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ProximityMonitoringClassification.VEERED_PROPERTY_UID, false, 0);
            veeredMetaProp.Description = "Proximity Monitoring Veered";
            metaPropList.Add(veeredMetaProp);

            // The orientation is a FloatingPointNumber from ReferenceLocationClassification. The
            // next block's reference point is a DBReference from TrilaterationBeaconClassification
            // and is indexed NonStatic_Exact.
            SystemDesignMetaProperty reflocOrientationMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.FloatingPointNumber, CYVIVEX.Kernel.Classification.ReferenceLocationClassification.ORIENTATION_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ReferenceLocationClassification.ORIENTATION_PROPERTY_UID, false, 0);
            reflocOrientationMetaProp.Description = "Orientation";
            metaPropList.Add(reflocOrientationMetaProp);

            SystemDesignMetaProperty referenceLocationMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.DBReference, CYVIVEX.Kernel.Classification.TrilaterationBeaconClassification.REFERENCE_POINT_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.TrilaterationBeaconClassification.REFERENCE_POINT_PROPERTY_UID, false, 0);
            referenceLocationMetaProp.IndexType = PropertyIndexTypes.NonStatic_Exact;
            referenceLocationMetaProp.Description = "Reference location";
            metaPropList.Add(referenceLocationMetaProp);

            // The description OCR Text appears again on the ObjectWithOCRTextClassification entry
            // further down. The two are separate entries built from different classifications'
            // names and UIDs, so a description alone does not identify an entry.
            SystemDesignMetaProperty ocrTextMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.OCRInventoryClassification.OCR_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.OCRInventoryClassification.OCR_PROPERTY_UID, false, 0);
            ocrTextMetaProp.Description = "OCR Text";
            metaPropList.Add(ocrTextMetaProp);

            // Begins six DynamicSelectiveListCriterionClassification entries. Two are DBReference,
            // for the list and the dependency class, and both are indexed NonStatic_Exact. Two are
            // Index_String, for the dependency property and the query criterion. Two are Boolean
            // flags, for multi-value and ignore-null.
            SystemDesignMetaProperty dynSelDependencyTag = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.DBReference, CYVIVEX.Kernel.Classification.DynamicSelectiveLists.DynamicSelectiveListCriterionClassification.DYN_SL_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.DynamicSelectiveLists.DynamicSelectiveListCriterionClassification.DYN_SL_PROPERTY_UID, false, 0);
            dynSelDependencyTag.IndexType = PropertyIndexTypes.NonStatic_Exact;
            dynSelDependencyTag.Description = "Dynamic Selective List";
            metaPropList.Add(dynSelDependencyTag);
            
            SystemDesignMetaProperty dynSelIsMultiValue = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Boolean, CYVIVEX.Kernel.Classification.DynamicSelectiveLists.DynamicSelectiveListCriterionClassification.IS_MULTI_VAL_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.DynamicSelectiveLists.DynamicSelectiveListCriterionClassification.IS_MULTI_VAL_PROPERTY_UID, false, 0);
            dynSelIsMultiValue.Description = "Is Multi Value String";
            metaPropList.Add(dynSelIsMultiValue);

            SystemDesignMetaProperty dependencyMetaclassProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.DBReference, CYVIVEX.Kernel.Classification.DynamicSelectiveLists.DynamicSelectiveListCriterionClassification.DEPENDENCY_CLASS_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.DynamicSelectiveLists.DynamicSelectiveListCriterionClassification.DEPENDENCY_CLASS_PROPERTY_UID, false, 0);
            dependencyMetaclassProp.IndexType = PropertyIndexTypes.NonStatic_Exact;
            dependencyMetaclassProp.Description = "Dependency Class";
            metaPropList.Add(dependencyMetaclassProp);

            SystemDesignMetaProperty dependecyPropProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.DynamicSelectiveLists.DynamicSelectiveListCriterionClassification.DEPENDENCY_PROP_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.DynamicSelectiveLists.DynamicSelectiveListCriterionClassification.DEPENDENCY_PROP_PROPERTY_UID, false, 0);
            dependecyPropProp.Description = "Dependency Property";
            metaPropList.Add(dependecyPropProp);

            SystemDesignMetaProperty searchCriteriaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.DynamicSelectiveLists.DynamicSelectiveListCriterionClassification.QUERY_CRIT_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.DynamicSelectiveLists.DynamicSelectiveListCriterionClassification.QUERY_CRIT_PROPERTY_UID, false, 0);
            searchCriteriaProp.Description = "Query Criterion";
            metaPropList.Add(searchCriteriaProp);

            // The last entry of the dynamic selective list group, a Boolean flag named by the
            // classification's IGNORE_NULL constants.
            SystemDesignMetaProperty ignoreNullMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Boolean, CYVIVEX.Kernel.Classification.DynamicSelectiveLists.DynamicSelectiveListCriterionClassification.IGNORE_NULL_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.DynamicSelectiveLists.DynamicSelectiveListCriterionClassification.IGNORE_NULL_PROPERTY_UID, false, 0);
            ignoreNullMetaprop.Description = "Ignore Null";
            metaPropList.Add(ignoreNullMetaprop);

            // The layer ID references another object, so it is a DBReference indexed
            // NonStatic_Exact like the other references.
            SystemDesignMetaProperty layerIDMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.DBReference, CYVIVEX.Kernel.Classification.MapItemClassification.LAYERID_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.MapItemClassification.LAYERID_PROPERTY_UID, false, 0);
            layerIDMetaprop.IndexType = PropertyIndexTypes.NonStatic_Exact;
            layerIDMetaprop.Description = "Layer ID";
            metaPropList.Add(layerIDMetaprop);

            // Map layer icon bytes use NotUsedByteStream, the same setting as the status icon and
            // icon entries.
            SystemDesignMetaProperty mapLayerIconMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.ByteStream, CYVIVEX.Kernel.Classification.MapLayerWithIconClassification.MAP_ICON_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.MapLayerWithIconClassification.MAP_ICON_PROPERTY_UID, false, 0);
            mapLayerIconMetaProp.Description = "Map Layer Icon";
            mapLayerIconMetaProp.ByteStreamType = CYVIVEX.Kernel.ByteStreamTypes.NotUsedByteStream;
            metaPropList.Add(mapLayerIconMetaProp);

            // Three MapOverlayClassification entries: a Geo centre, a width and a rotation. The
            // descriptions give the units as metres and clockwise degrees. This method only labels
            // the entries and converts no values.
            SystemDesignMetaProperty locationCenterMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Geo, CYVIVEX.Kernel.Classification.MapOverlayClassification.LOCATION_CENTER_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.MapOverlayClassification.LOCATION_CENTER_UID, false, 0);
            locationCenterMetaprop.Description = "Location Center";
            metaPropList.Add(locationCenterMetaprop);

            SystemDesignMetaProperty widthMetersMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.FloatingPointNumber, CYVIVEX.Kernel.Classification.MapOverlayClassification.WIDTH_METERS_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.MapOverlayClassification.WIDTH_METERS_UID, false, 0);
            widthMetersMetaprop.Description = "Width (meter)";
            metaPropList.Add(widthMetersMetaprop);

            SystemDesignMetaProperty rotationCWDegreesMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.FloatingPointNumber, CYVIVEX.Kernel.Classification.MapOverlayClassification.ROTATACION_CW_DEGREES_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.MapOverlayClassification.ROTATACION_CW_DEGREES_UID, false, 0);
            rotationCWDegreesMetaprop.Description = "Rotation (clockwise, in degrees)";
            metaPropList.Add(rotationCWDegreesMetaprop);

            // Building level height is a FloatingPointNumber and the level index that follows is
            // an Integer. Both come from BuildingLevelClassification.
            SystemDesignMetaProperty levelHeightMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.FloatingPointNumber, CYVIVEX.Kernel.Classification.BuildingLevelClassification.LEVEL_HEIGHT_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.BuildingLevelClassification.LEVEL_HEIGHT_UID, false, 0);
            levelHeightMetaprop.Description = "Level Hight";
            metaPropList.Add(levelHeightMetaprop);

            SystemDesignMetaProperty levelIndexMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, CYVIVEX.Kernel.Classification.BuildingLevelClassification.LEVEL_INDEX_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.BuildingLevelClassification.LEVEL_INDEX_UID, false, 0);
            levelIndexMetaprop.Description = "Level index";
            metaPropList.Add(levelIndexMetaprop);

            // POI grouping entries follow. The group ID, the parent group and the alternative-view
            // parent are DBReference entries indexed NonStatic_Exact, while the description is an
            // Index_String.
            SystemDesignMetaProperty groupIDMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.DBReference, CYVIVEX.Kernel.Classification.PoiGroupClassification.GROUPID_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.PoiGroupClassification.GROUPID_UID, false, 0);
            groupIDMetaprop.IndexType = PropertyIndexTypes.NonStatic_Exact;
            groupIDMetaprop.Description = "POI Group ID";
            metaPropList.Add(groupIDMetaprop);

            SystemDesignMetaProperty descriptionMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.PoiGroupClassification.DESCRIPTION_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.PoiGroupClassification.DESCRIPTION_UID, false, 0);
            descriptionMetaprop.Description = "Description";
            metaPropList.Add(descriptionMetaprop);

            SystemDesignMetaProperty parentGroupIDMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.DBReference, CYVIVEX.Kernel.Classification.PoiGroupItemClassification.PARENTGROUPID_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.PoiGroupItemClassification.PARENTGROUPID_UID, false, 0);
            parentGroupIDMetaprop.IndexType = PropertyIndexTypes.NonStatic_Exact;
            parentGroupIDMetaprop.Description = "POI Group";
            metaPropList.Add(parentGroupIDMetaprop);

            // The name argument is AlternativeViewClassification.ALTERNATIVE_PARENT_UID and the
            // UID argument is ALTERNATIVE_PARENT_UID_UID, both taken as they stand from that
            // classification.
            SystemDesignMetaProperty altViewParentGroupIDMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.DBReference, CYVIVEX.Kernel.Classification.AlternativeViewClassification.ALTERNATIVE_PARENT_UID, NS_SYSTEM, CYVIVEX.Kernel.Classification.AlternativeViewClassification.ALTERNATIVE_PARENT_UID_UID, false, 0);
            altViewParentGroupIDMetaprop.IndexType = PropertyIndexTypes.NonStatic_Exact;
            altViewParentGroupIDMetaprop.Description = "Parent POI Group ID";
            metaPropList.Add(altViewParentGroupIDMetaprop);

            // The three template-name entries use constants with the same names, TEMPLATE_NAME and
            // TEMPLATE_UID, on three different classifications. Only the class qualifier tells
            // them apart, so a copied block must change that qualifier, not only the description.
            SystemDesignMetaProperty childAreaTemplateNameMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.ChildAreaTemplateClassification.TEMPLATE_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ChildAreaTemplateClassification.TEMPLATE_UID, false, 0);
            childAreaTemplateNameMetaprop.Description = "Child Template Name";
            metaPropList.Add(childAreaTemplateNameMetaprop);

            SystemDesignMetaProperty childItemTemplateNameMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.ChildItemTemplateClassification.TEMPLATE_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ChildItemTemplateClassification.TEMPLATE_UID, false, 0);
            childItemTemplateNameMetaprop.Description = "Child Item Template Name";
            metaPropList.Add(childItemTemplateNameMetaprop);

            SystemDesignMetaProperty contentAreaTemplateNameMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.ContentAreaTemplateClassification.TEMPLATE_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ContentAreaTemplateClassification.TEMPLATE_UID, false, 0);
            contentAreaTemplateNameMetaprop.Description = "Content Area Template Name";
            metaPropList.Add(contentAreaTemplateNameMetaprop);

            // Fit mode is an Integer built from DocumentFitModeClassification's REQUIRED_PROP
            // constants.
            SystemDesignMetaProperty fitModeMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, CYVIVEX.Kernel.Classification.DocumentFitModeClassification.REQUIRED_PROP_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.DocumentFitModeClassification.REQUIRED_PROP_UID, false, 0);
            fitModeMetaprop.Description = "Fit Mode";
            metaPropList.Add(fitModeMetaprop);

            // The icon bytes here and the icon ID in the next block are different entries. The
            // first is a ByteStream with NotUsedByteStream, and the second is a DBReference
            // indexed NonStatic_Exact from ObjectWithIconClassification.
            SystemDesignMetaProperty iconMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.ByteStream, CYVIVEX.Kernel.Classification.IconClassification.ICON_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.IconClassification.ICON_PROPERTY_UID, false, 0);
            iconMetaprop.Description = "Icon";
            iconMetaprop.ByteStreamType = CYVIVEX.Kernel.ByteStreamTypes.NotUsedByteStream;
            metaPropList.Add(iconMetaprop);

            SystemDesignMetaProperty iconIDMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.DBReference, CYVIVEX.Kernel.Classification.ObjectWithIconClassification.ICON_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ObjectWithIconClassification.ICON_UID, false, 0);
            iconIDMetaprop.IndexType = PropertyIndexTypes.NonStatic_Exact;
            iconIDMetaprop.Description = "Icon ID";
            metaPropList.Add(iconIDMetaprop);

            // The name is the literal FREETEXT and the UID comes from FreeTextQueryClassification.
            SystemDesignMetaProperty freetextMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, "FREETEXT", NS_SYSTEM, CYVIVEX.Kernel.Classification.FreeTextQueryClassification.FREETEXT_PROPERTY_UID, false, 0);
            freetextMetaprop.Description = "Free Text";
            metaPropList.Add(freetextMetaprop);

            // Boolean template flag from TemplatableDataClassification. It needs only its
            // description.
            SystemDesignMetaProperty isTemplateMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Boolean, CYVIVEX.Kernel.Classification.TemplatableDataClassification.ISTEMPLATE_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.TemplatableDataClassification.ISTEMPLATE_PROPERTY_UID, false, 0);
            isTemplateMetaprop.Description = "Is Template";
            metaPropList.Add(isTemplateMetaprop);

            // The ID marker is an Index_String from IDMarkerQueryClassification. The marker ID in
            // the next block is an Integer from IDMarkerScanQueryClassification, a different
            // classification.
            SystemDesignMetaProperty idMarkerMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.IDMarkerQueryClassification.IDMARKER_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.IDMarkerQueryClassification.IDMARKER_PROPERTY_UID, false, 0);
            idMarkerMetaprop.Description = "ID Marker";
            metaPropList.Add(idMarkerMetaprop);

            SystemDesignMetaProperty markerIDMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, CYVIVEX.Kernel.Classification.IDMarkerScanQueryClassification.MARKERID_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.IDMarkerScanQueryClassification.MARKERID_PROPERTY_UID, false, 0);
            markerIDMetaprop.Description = "Marker ID";
            metaPropList.Add(markerIDMetaprop);

            // Barcode passes Autonomity.Collectorwide, the same as the SEEN entry, instead of 0.
            SystemDesignMetaProperty barcodeMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.IDMarkerScanQueryClassification.BARCODE_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.IDMarkerScanQueryClassification.BARCODE_PROPERTY_UID, false, Autonomity.Collectorwide);
            barcodeMetaprop.Description = "Barcode";
            metaPropList.Add(barcodeMetaprop);

            // QR code is the only entry in this list that passes Autonomity.Shared as its last
            // argument.
            SystemDesignMetaProperty qrCodeMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.IDMarkerScanQueryClassification.QRCODE_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.IDMarkerScanQueryClassification.QRCODE_PROPERTY_UID, false, Autonomity.Shared);
            qrCodeMetaprop.Description = "QR Code";
            metaPropList.Add(qrCodeMetaprop);

            SystemDesignMetaProperty withOcrTextMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.ObjectWithOCRTextClassification.OCRTEXT_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ObjectWithOCRTextClassification.OCRTEXT_PROPERTY_UID, false, 0);
            withOcrTextMetaprop.Description = "OCR Text";
            metaPropList.Add(withOcrTextMetaprop);

            // The RFID tag is stored as an Index_String from ObjectWithRFIDTagClassification.
            SystemDesignMetaProperty rfidTagMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.ObjectWithRFIDTagClassification.RFIDTAG_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ObjectWithRFIDTagClassification.RFIDTAG_PROPERTY_UID, false, 0);
            rfidTagMetaprop.Description = "RFID Tag";
            metaPropList.Add(rfidTagMetaprop);

            // The name is the literal UNLOCK_CODE and the UID comes from
            // UnlockGroupByScanClassification.
            SystemDesignMetaProperty unlockCodeMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, "UNLOCK_CODE", NS_SYSTEM, CYVIVEX.Kernel.Classification.UnlockGroupByScanClassification.UNLOCK_CODE_PROPERTY_UID, false, 0);
            unlockCodeMetaprop.Description = "Unlock Code";
            metaPropList.Add(unlockCodeMetaprop);

            // Three ExternalAuthConfigClassification entries with literal names beginning MP_. The
            // metaclass ID is a DBReference indexed NonStatic_Exact, the sync operation is an
            // Integer, and the client configuration is an Index_String.
            SystemDesignMetaProperty metaclassIDMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.DBReference, "MP_METACLASSID", NS_SYSTEM, CYVIVEX.Kernel.Classification.SSO.ExternalAuthConfigClassification.MC_ID_PROPERTY_UID, false, 0);
            metaclassIDMetaprop.IndexType = PropertyIndexTypes.NonStatic_Exact;
            metaclassIDMetaprop.Description = "Metaclass ID";
            metaPropList.Add(metaclassIDMetaprop);

            SystemDesignMetaProperty syncOperationMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, "MP_SYNCOPERATION", NS_SYSTEM, CYVIVEX.Kernel.Classification.SSO.ExternalAuthConfigClassification.SYNC_OPERATION_PROPERTY_UID, false, 0);
            syncOperationMetaprop.Description = "Sync Operation";
            metaPropList.Add(syncOperationMetaprop);

            SystemDesignMetaProperty externallyAuthBundleMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, "MP_CLIENTCONFIG", NS_SYSTEM, CYVIVEX.Kernel.Classification.SSO.ExternalAuthConfigClassification.CLIENT_CONFIG_PROPERTY_UID, false, 0);
            externallyAuthBundleMetaprop.Description = "Client Configuration";
            metaPropList.Add(externallyAuthBundleMetaprop);

            // The status icon ID is a DBReference indexed NonStatic_Exact. The status colour in
            // the next block is an Integer from StatusColorClassification.
            SystemDesignMetaProperty statusIconIDMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.DBReference, CYVIVEX.Kernel.Classification.ObjectWithStatusIconClassification.STATUSICON_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ObjectWithStatusIconClassification.STATUSICON_UID, false, 0);
            statusIconIDMetaprop.IndexType = PropertyIndexTypes.NonStatic_Exact;
            statusIconIDMetaprop.Description = "Status Icon ID";
            metaPropList.Add(statusIconIDMetaprop);

            SystemDesignMetaProperty statusColorMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, CYVIVEX.Kernel.Classification.StatusColorClassification.STATUSCOLOR_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.StatusColorClassification.STATUSCOLOR_UID, false, 0);
            statusColorMetaprop.Description = "Status Color";
            metaPropList.Add(statusColorMetaprop);

            // The measurement value and the previous value are both FloatingPointNumber entries
            // from MeasurementTaskClassification.
            SystemDesignMetaProperty measurementValueMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.FloatingPointNumber, CYVIVEX.Kernel.Classification.MeasurementTaskClassification.VALUE_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.MeasurementTaskClassification.VALUE_PROPERTY_UID, false, 0);
            measurementValueMetaprop.Description = "Value";
            metaPropList.Add(measurementValueMetaprop);

            SystemDesignMetaProperty measurementPrevMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.FloatingPointNumber, CYVIVEX.Kernel.Classification.MeasurementTaskClassification.PREVVALUE_PROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.MeasurementTaskClassification.PREVVALUE_PROPERTY_UID, false, 0);
            measurementPrevMetaprop.Description = "Previous value";
            metaPropList.Add(measurementPrevMetaprop);

            // The login name is an Index_String. The admin rights entry in the next block is an
            // Integer, not a Boolean.
            SystemDesignMetaProperty loginNameMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.LoginClassification.LOGINNAME_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.LoginClassification.LOGINNAME_UID, false, 0);
            loginNameMetaprop.Description = "Login Name";
            metaPropList.Add(loginNameMetaprop);

            SystemDesignMetaProperty adminMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, CYVIVEX.Kernel.Classification.UserGroupClassification.ADMINPROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.UserGroupClassification.ADMINPROPERTY_UID, false, 0);
            adminMetaprop.Description = "Admin rights";
            metaPropList.Add(adminMetaprop);

            // The edit permission flag is a Boolean whose UID constant is MP_EDIT_FILE_ALLOWED_UID
            // on EditableDocumentClassification.
            SystemDesignMetaProperty editableFileMetaprop = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Boolean, CYVIVEX.Kernel.Classification.EditableDocumentClassification.EDITABLEDOCUMENTPROPERTY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.EditableDocumentClassification.MP_EDIT_FILE_ALLOWED_UID, false, 0);
            editableFileMetaprop.Description = "Edit allowed";
            metaPropList.Add(editableFileMetaprop);

            // Boolean flag from LazyLoadingQueryClassification.
            SystemDesignMetaProperty manualEvalOnlyMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Boolean, CYVIVEX.Kernel.Classification.LazyLoadingQueryClassification.MANUAL_EVALUATION_ONLY_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.LazyLoadingQueryClassification.MANUAL_EVALUATION_ONLY_GUID, false, 0);            
            manualEvalOnlyMetaProp.Description = "Manual Evaluation Only";
            metaPropList.Add(manualEvalOnlyMetaProp);

            // The exclusive-access entries are the first in this list to set Autonomous to true.
            // Counting the two sorted-item entries further down, exactly five entries set it,
            // while the factory still receives 0 as the Autonomity argument for all five.
            SystemDesignMetaProperty autonomousObjExclusiveAccessEditingMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                                                              PropertyTypes.Boolean, "ENABLED", NS_SYSTEM, CYVIVEX.Kernel.Classification.ExclusiveAccessClassification.ENABLED_METAPROPERTY_UID,
                                                              false, 0);
            autonomousObjExclusiveAccessEditingMetaProp.Description = "Enabled";
            autonomousObjExclusiveAccessEditingMetaProp.Autonomous = true;
            metaPropList.Add(autonomousObjExclusiveAccessEditingMetaProp);

            // The checkout timestamp is a UTC_TimeStamp, has a literal name, and is marked
            // Autonomous like its neighbours.
            SystemDesignMetaProperty checkoutTimestampMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                                                              PropertyTypes.UTC_TimeStamp, "CHECKOUT_TS", NS_SYSTEM, CYVIVEX.Kernel.Classification.ExclusiveAccessClassification.CHECKOUT_TS_METAPROPERTY_UID,
                                                              false, 0);
            checkoutTimestampMetaProp.Description = "Checkout Timestamp";
            checkoutTimestampMetaProp.Autonomous = true;
            metaPropList.Add(checkoutTimestampMetaProp);

            // The checkout user is a reference, so besides Autonomous it also gets the
            // NonStatic_Exact index type given to every DBReference entry.
            SystemDesignMetaProperty outUserIdMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                                                              PropertyTypes.DBReference, "CHECKOUT_USER_ID", NS_SYSTEM, CYVIVEX.Kernel.Classification.ExclusiveAccessClassification.CHECKOUT_USER_ID_METAPROPERTY_UID,
                                                              false, 0);
            outUserIdMetaProp.IndexType = PropertyIndexTypes.NonStatic_Exact;
            outUserIdMetaProp.Description = "Checkout User ID";
            outUserIdMetaProp.Autonomous = true;
            metaPropList.Add(outUserIdMetaProp);

            // GROUPID and ORDERID are literal names typed Integer and marked Autonomous. They are
            // the only two entries flagged IsSortedItemProperty, and that flag is assigned after
            // each of them is added.
            SystemDesignMetaProperty sortMetaGroupIdMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                                                              PropertyTypes.Integer, "GROUPID", NS_SYSTEM, CYVIVEX.Kernel.Classification.SortedItemClassification.GROUPID_METAPROPERTY_UID,
                                                              false, 0);
            sortMetaGroupIdMetaProp.Description = "Group ID";
            sortMetaGroupIdMetaProp.Autonomous = true;
            metaPropList.Add(sortMetaGroupIdMetaProp);
            sortMetaGroupIdMetaProp.IsSortedItemProperty = true;

            SystemDesignMetaProperty sortMetaOrderIdMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                                                              PropertyTypes.Integer, "ORDERID", NS_SYSTEM, CYVIVEX.Kernel.Classification.SortedItemClassification.ORDERID_METAPROPERTY_UID,
                                                              false, 0);
            sortMetaOrderIdMetaProp.Description = "Sort Order ID";
            sortMetaOrderIdMetaProp.Autonomous = true;
            metaPropList.Add(sortMetaOrderIdMetaProp);
            sortMetaOrderIdMetaProp.IsSortedItemProperty = true;

            // The literal string HIGHLIGHT_PROPERTY_NAME is passed as the name, and the UID comes
            // from DocumentHighlightingClassification.
            SystemDesignMetaProperty highlightingPropMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                                                              PropertyTypes.Index_String, "HIGHLIGHT_PROPERTY_NAME", NS_SYSTEM, CYVIVEX.Kernel.Classification.DocumentHighlightingClassification.HIGHLIGHT_PROPERTY_UID,
                                                              false, 0);
            highlightingPropMetaProp.Description = "Highlight Property";
            metaPropList.Add(highlightingPropMetaProp);

            // Code prefix and suffix are both Index_String entries from
            // ScanCodeAffixClassification.
            SystemDesignMetaProperty codePrefixMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                                                             PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.ScanCodeAffixClassification.CODE_PREFIX_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ScanCodeAffixClassification.CODE_PREFIX_UID,
                                                             false, 0);
            codePrefixMetaProp.Description = "Code Prefix";
            metaPropList.Add(codePrefixMetaProp);

            SystemDesignMetaProperty codeSuffixMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                                                             PropertyTypes.Index_String, CYVIVEX.Kernel.Classification.ScanCodeAffixClassification.CODE_SUFFIX_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.ScanCodeAffixClassification.CODE_SUFFIX_UID,
                                                             false, 0);
            codeSuffixMetaProp.Description = "Code Suffix";
            metaPropList.Add(codeSuffixMetaProp);

            // The last entry added. The initial zoom level is an Integer from
            // AutoZoomClassification.
            SystemDesignMetaProperty initialZoomLevelMetaProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                                                             PropertyTypes.Integer, CYVIVEX.Kernel.Classification.AutoZoomClassification.INITIAL_ZOOM_LEVEL_NAME, NS_SYSTEM, CYVIVEX.Kernel.Classification.AutoZoomClassification.INITIAL_ZOOM_LEVEL_UID,
                                                             false, 0);
            initialZoomLevelMetaProp.Description = "Initial zoom level";
            metaPropList.Add(initialZoomLevelMetaProp);

            // Returns the list filled above, with one entry per Add call, in call order. The
            // method itself never returns null.
            return metaPropList;
        }
    }
}
