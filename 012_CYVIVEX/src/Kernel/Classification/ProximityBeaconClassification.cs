/*
 * Declares the proximity beacon classification, which adds a proximity distance meta property. Its
 * fixed parent is BeaconClassification, which in turn names GeoClassification as its own parent.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class ProximityBeaconClassification : SystemClassification
    {
        public static Guid GUID = new Guid("8C1B5EC7-856A-44B9-8170-8E850F37AEDF");

        public static string PROXIMITY_DISTANCE_PROPERTY_NAME = "PROXIMITY_DISTANCE";
        public static readonly Guid PROXIMITY_DISTANCE_PROPERTY_UID = Guid.Parse("deb3ae8e-208c-4e3c-96f5-b0377f0de1c8");

        public ProximityBeaconClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_PROXIMITY_BEACON";
            CodedNamespace = "System.Classification.Geo";
            CodedDescription = "Proximity Beacon classification object";

            DefineMetaProperties(new List<Guid> { PROXIMITY_DISTANCE_PROPERTY_UID });
        }

        /// <summary>
        /// Each read asks the data factory for BeaconClassification's MetaClass, and assigning
        /// throws NotSupportedException. TrilaterationBeaconClassification shares this same parent.
        /// </summary>
        public override MetaClass Inheritance
        {
            get => Environment.CYVIVEXDataFactory().MetaClass(BeaconClassification.GUID);

            set => throw new NotSupportedException();
        }
    }
}
