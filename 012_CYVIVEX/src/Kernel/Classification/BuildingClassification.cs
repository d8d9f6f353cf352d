/*
 * Defines the building classification: a fixed GUID plus coded name, namespace and description,
 * with the POI group classification as its parent.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class BuildingClassification : SystemClassification
    {
        public static Guid GUID = new Guid("222227B5-F002-4F0D-8571-B6BDBE5D6909");

        public BuildingClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            this.CodedName = "SYSCLS_BUILDING";
            this.CodedNamespace = "System.Classification.POI";
            this.CodedDescription = "Building classification object";
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Fetched from the data factory on each read rather than cached; setting the
                // parent throws NotSupportedException.
                return base.Environment.CYVIVEXDataFactory().MetaClass(PoiGroupClassification.GUID);
            }
            set { throw new NotSupportedException(); }
        }
    }
}
