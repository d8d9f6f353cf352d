/*
 * Declares the map overlay classification with three overlay meta properties: centre location,
 * width in metres and clockwise rotation in degrees. It also registers the Z level property
 * borrowed from GeographyClassification. Its parent is FileDocumentClassification, resolved
 * through the data factory on each read, and it cannot be reassigned.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class MapOverlayClassification : SystemClassification
    {
        public static Guid GUID = new Guid("27A2455F-FF10-4F36-9C30-1C4E2E6F0661");

        public static string LOCATION_CENTER_NAME = "LOCATION_CENTER";
        public static readonly Guid LOCATION_CENTER_UID = Guid.Parse("9f3e5978-03bd-4341-a0af-23c2a4af1e11");

        public static string WIDTH_METERS_NAME = "WIDTH_METERS";
        public static readonly Guid WIDTH_METERS_UID = Guid.Parse("fe1a5e18-fbdb-4719-9f90-46bad58748fc");

        public static string ROTATACION_CW_DEGREES_NAME = "ROTATION_CLOCKWISE_DEGREES";
        public static readonly Guid ROTATACION_CW_DEGREES_UID = Guid.Parse("11f8006e-a814-4539-b5cf-9130130481ea");
        
        /// <summary>
        /// Only a name is declared here. The matching UID is
        /// GeographyClassification.Z_LEVEL_PROPERTY_UID, and the string equals
        /// GeographyClassification.Z_LEVEL_PROPERTY_NAME.
        /// </summary>
        public static String Z_LEVEL_NAME = "Z_LEVEL";

        public MapOverlayClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_MAPOVERLAY";
            CodedNamespace = "System.Classification.Map";
            CodedDescription = "Map Overlay Classification Object";

            // Four UIDs are passed; the last is shared with GeographyClassification and
            // MapShapeClassification.
            DefineMetaProperties(new List<Guid> { LOCATION_CENTER_UID, WIDTH_METERS_UID, ROTATACION_CW_DEGREES_UID, GeographyClassification.Z_LEVEL_PROPERTY_UID });
        }

        public override MetaClass Inheritance
        {
            get => Environment.CYVIVEXDataFactory().MetaClass(FileDocumentClassification.GUID);

            set => throw new NotSupportedException();
        }
    }
}
