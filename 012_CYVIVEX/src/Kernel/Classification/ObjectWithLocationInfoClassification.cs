/*
 * Declares a classification for objects that carry location information, in the
 * System.Classification.Geo namespace, with one meta property registered in its constructor.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class ObjectWithLocationInfoClassification : SystemClassification
    {
        public static Guid GUID  = new Guid("9682BE62-744D-4A94-BCE3-9A6C7646B2D8");

        /// <summary>
        /// This name is paired with LOCATION_PROPERTY_UID. The class has no Inheritance override,
        /// so unlike the beacon classes it is not tied to GeoClassification.
        /// </summary>
        public static String LOCATION_PROPERTY_NAME = "LOCATIONINFO";
        public static readonly Guid LOCATION_PROPERTY_UID = Guid.Parse("b465208f-1529-4f77-93d3-aa43f1be3212");
        
        public ObjectWithLocationInfoClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_LOCATION_INFORMATION";
            CodedNamespace = "System.Classification.Geo";
            CodedDescription = "Object with location information classification";

            DefineMetaProperties(new List<Guid> { LOCATION_PROPERTY_UID });
        }
    }
}
