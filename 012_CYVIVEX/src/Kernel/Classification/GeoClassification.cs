/*
 * Declares the geo classification that the beacon, geo tag and reference location classes name as
 * their parent. The first constructor registers one meta property; the second takes a caller's
 * GUID and coded texts and registers none.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class GeoClassification : SystemClassification
    {
        public static Guid GUID = new Guid("4FDE95F7-7FE1-4538-B9A5-EB82A101AF62");

        public static String GEOPROPERTY_NAME = "GEO";

        public GeoClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_GEO";
            CodedNamespace = "System.Classification.Geo";
            CodedDescription = "Geo classification object";

            // The UID comes from GeoARMarkerClassification, not from this class. GEOPROPERTY_NAME
            // has no UID of its own here.
            DefineMetaProperties(new List<Guid> { GeoARMarkerClassification.GEO_PROPERTY_UID });
        }

        /// <summary>
        /// This constructor sets only the three coded texts, and no DefineMetaProperties call
        /// follows.
        /// </summary>
        public GeoClassification(Guid GUID, CYVIVEXEnvironment environment, string codedName, string codedNamespace, string codedDescription) : base(GUID, environment)
        {
            CodedName = codedName;
            CodedNamespace = codedNamespace;
            CodedDescription = codedDescription;
        }
    }
}
