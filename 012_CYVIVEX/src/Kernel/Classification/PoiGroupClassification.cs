/*
 * Defines the POI group classification, a child of the geo classification. It declares two meta
 * properties, a group ID and a description.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class PoiGroupClassification : SystemClassification
    {
        public PoiGroupClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName        = "SYSCLS_POIGROUP";
            CodedNamespace   = "System.Classification.POI";   
            CodedDescription = "POI group classification object";

            DefineMetaProperties(new List<Guid>{GROUPID_UID, DESCRIPTION_UID});
        }
        public static Guid GUID = new Guid("5CA1BCED-C2C4-42AC-B548-DB7E9359A38F");

        public static string GROUPID_NAME = "POI_GROUP_ID";
        public static readonly Guid GROUPID_UID = Guid.Parse("84a974fd-771e-4df6-b7fd-590e1542f37a");

        public static string DESCRIPTION_NAME = "DESCR";
        public static readonly Guid DESCRIPTION_UID = Guid.Parse("405d72f7-a09d-4219-bd9a-785bd56cdd8d");

        /// <summary>
        /// The parent is resolved through the data factory by GeoClassification.GUID on every read.
        /// Assignment throws NotSupportedException, so the parent cannot be changed.
        /// </summary>
        public override MetaClass Inheritance { get => Environment.CYVIVEXDataFactory()
                .MetaClass(GeoClassification.GUID); set => throw new NotSupportedException(); }
    }
}
