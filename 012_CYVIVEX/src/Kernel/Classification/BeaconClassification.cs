/*
 * Declares the beacon classification with a fixed GUID and five meta property name and UID pairs.
 * The constructor sets the coded name, namespace and description, then hands all five UIDs to
 * DefineMetaProperties. The parent class is resolved from GeoClassification.GUID through the
 * environment's data factory.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class BeaconClassification : SystemClassification
    {
        public static Guid GUID = new Guid("11D0D273-0FBF-4671-8855-05319F78B055");

        public static string MAJOR_PROPERTY_NAME = "MAJOR";
        public static readonly Guid MAJOR_PROPERTY_UID = Guid.Parse("751fb659-ab1f-4850-abb6-de43ce519be9");

        public static string MINOR_PROPERTY_NAME = "MINOR";
        public static readonly Guid MINOR_PROPERTY_UID = Guid.Parse("7b98c547-de26-4bc9-81a0-0d892d32c4b2");

        public static string PROPAGATION_FACTOR_NAME = "PROPAGATION_FACTOR";
        public static readonly Guid PROPAGATION_FACTOR_UID = Guid.Parse("bb51be34-b382-4bff-903b-c65c0e2a9a0c");

        public static string TRANS_POWER_PROPERTY_NAME = "TRANS_POWER";
        public static readonly Guid TRANS_POWER_PROPERTY_UID = Guid.Parse("acc09ca8-b858-4bf2-b0f9-c3331705c9c1");

        public static string UUID_PROPERTY_NAME = "UUID";
        public static readonly Guid UUID_PROPERTY_UID = Guid.Parse("5a4ff3ee-aadf-4460-a06a-e32b0a6d92cb");

        public BeaconClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_BEACON";
            CodedNamespace = "System.Classification.Geo";
            CodedDescription = "Beacon classification object";

            // The list holds only UIDs, in the same order as they are declared above. The *_NAME
            // strings sit beside them as the matching names.
            DefineMetaProperties(new List<Guid> { MAJOR_PROPERTY_UID,MINOR_PROPERTY_UID,PROPAGATION_FACTOR_UID,TRANS_POWER_PROPERTY_UID, UUID_PROPERTY_UID });
        }

        /// <summary>
        /// Each read asks the data factory afresh for the MetaClass of GeoClassification.GUID;
        /// nothing is cached. Assigning throws NotSupportedException, so the parent is fixed in
        /// code.
        /// </summary>
        public override MetaClass Inheritance
        {
            get => Environment.CYVIVEXDataFactory().MetaClass(GeoClassification.GUID);

            set => throw new NotSupportedException();
        }
    }
}
