/*
 * Declares the trilateration beacon classification, which adds one reference point meta property.
 * Its fixed parent is BeaconClassification, the same parent ProximityBeaconClassification uses.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class TrilaterationBeaconClassification : SystemClassification
    {
        public static Guid GUID = new Guid("D5D3E4A2-F6C1-4B17-AF25-CE579B3FFDEC");

        /// <summary>
        /// The identifier says REFERENCE_POINT, but the stored name string is "REFERENCE_LOCATION".
        /// Match on the string value, not the identifier.
        /// </summary>
        public static string REFERENCE_POINT_PROPERTY_NAME = "REFERENCE_LOCATION";
        public static readonly Guid REFERENCE_POINT_PROPERTY_UID = Guid.Parse("7f61437e-c9f8-4255-9cdf-a46611a319ad");

        public TrilaterationBeaconClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_TRILATERATION_BEACON";
            CodedNamespace = "System.Classification.Geo";
            CodedDescription = "Trilateration Beacon classification object";

            DefineMetaProperties(new List<Guid> { REFERENCE_POINT_PROPERTY_UID });
        }

        /// <summary>
        /// The parent is resolved through the data factory on each read, and the setter throws.
        /// </summary>
        public override MetaClass Inheritance
        {
            get => Environment.CYVIVEXDataFactory().MetaClass(BeaconClassification.GUID);

            set => throw new NotSupportedException();
        }
    }
}
