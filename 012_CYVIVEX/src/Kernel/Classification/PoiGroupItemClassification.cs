/*
 * Defines the POI group item classification, declaring one meta property, PARENT_POI_GROUP_ID,
 * with a fixed UID. It does not override Inheritance.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class PoiGroupItemClassification : SystemClassification
    {
        public PoiGroupItemClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName        = "SYSCLS_POIGROUPITEM";
            CodedNamespace   = "System.Classification.POI";   
            CodedDescription = "POI group item classification object";

            // The parent group ID is the only meta property this classification declares.
            DefineMetaProperties(new List<Guid>{PARENTGROUPID_UID});
        }
        public static Guid GUID = new Guid("C776D15F-195B-4011-9A74-7586A098FA70");

        public static string PARENTGROUPID_NAME = "PARENT_POI_GROUP_ID";
        public static readonly Guid PARENTGROUPID_UID = Guid.Parse("b7d9b88d-bf8f-4458-a3ee-3f13967e99de");
    }
}
