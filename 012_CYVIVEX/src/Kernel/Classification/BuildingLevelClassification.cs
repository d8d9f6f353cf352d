/*
 * Defines the building level classification under a fixed GUID, declares two meta properties
 * (level height and level index), and reports the POI group classification as its parent, fetched
 * from the data factory on each read.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class BuildingLevelClassification : SystemClassification
    {
        public static Guid GUID = new Guid("22222875-95E4-4F6D-9234-D1F787C32B67");

        /// <summary>
        /// Each property pairs a name constant with the UID passed to DefineMetaProperties; the
        /// constructor uses only the UIDs.
        /// </summary>
        public static string LEVEL_HEIGHT_NAME = "LEVEL_HEIGHT";
        public static readonly Guid LEVEL_HEIGHT_UID = Guid.Parse("4c7c5511-0315-4440-b7df-04d8d50fd025");
        public static string LEVEL_INDEX_NAME = "LEVEL_INDEX";
        public static readonly Guid LEVEL_INDEX_UID = Guid.Parse("093779fe-d8ef-46e8-8abb-153bbd35e162");

        public BuildingLevelClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            this.CodedName = "SYSCLS_BUILDINGLEVEL";
            this.CodedNamespace = "System.Classification.POI";
            this.CodedDescription = "Building level classification object";

            DefineMetaProperties(new List<Guid>(){ LEVEL_HEIGHT_UID, LEVEL_INDEX_UID });
        }

        public override MetaClass Inheritance
        {
            get
            {
                return base.Environment.CYVIVEXDataFactory().MetaClass(PoiGroupClassification.GUID);
            }
            // The parent is fixed in code, so assigning it throws.
            set { throw new NotSupportedException(); }
        }
    }
}
