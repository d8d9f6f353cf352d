/*
 * Declares the geography polygon classification, with a fixed GUID and fill colour and fill
 * transparency meta properties registered in the constructor. Its fixed parent,
 * GeographyClassification, is resolved through the data factory, and the setter throws.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class GeoPolygonClassification : SystemClassification
    {
        public static Guid GUID = new Guid("9DFEB372-CF71-42F8-9552-0DAF7DE021F3");

        public static string FILL_COLOR_PROPERTY_NAME = "FILLCOLOR";
        public static readonly Guid FILL_COLOR_PROPERTY_UID = Guid.Parse("d90ef0b0-db9d-4210-9af7-317b4093f789");

        /// <summary>
        /// The identifier says FILL_TRANSPARENCY, but the stored name string is "TRANSPARENCY".
        /// Match on the string value, not the constant's identifier.
        /// </summary>
        public static string FILL_TRANSPARENCY_PROPERTY_NAME = "TRANSPARENCY";
        public static readonly Guid FILL_TRANSPARENCY_PROPERTY_UID = Guid.Parse("687804d8-d551-4fc9-8c80-8051eaadfb31");

        public GeoPolygonClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_GEO_POLYGON";
            CodedNamespace = "System.Classification.Geo";
            CodedDescription = "Geography Polygon Classification Object";

            DefineMetaProperties(new List<Guid> { FILL_COLOR_PROPERTY_UID, FILL_TRANSPARENCY_PROPERTY_UID });
        }

        public override MetaClass Inheritance
        {
            get => Environment.CYVIVEXDataFactory().MetaClass(GeographyClassification.GUID);

            set => throw new NotSupportedException();
        }
    }
}
