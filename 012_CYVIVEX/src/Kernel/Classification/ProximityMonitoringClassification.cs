/*
 * Declares the proximity monitoring classification with two meta properties, APPROACHED and
 * VEERED, which the constructor registers in that order.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class ProximityMonitoringClassification : SystemClassification
    {
        public static Guid GUID = new Guid("B0E2CD56-5934-4CE9-B59F-6BC3BF830A66");

        /// <summary>
        /// This is the name and UID pair for the approached property. The class has no Inheritance
        /// override, so nothing here links it to the beacon classifications.
        /// </summary>
        public static string APPROACHED_PROPERTY_NAME = "APPROACHED";
        public static readonly Guid APPROACHED_PROPERTY_UID = Guid.Parse("674a2015-4cfd-4e9d-a9b2-bdd755c07519");

        public static string VEERED_PROPERTY_NAME = "VEERED";
        public static readonly Guid VEERED_PROPERTY_UID = Guid.Parse("35fef6ae-6c0f-446d-8d3e-616a43b5138b");

        public ProximityMonitoringClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_PROXIMITY_MONITORING";
            CodedNamespace = "System.Classification.Geo";
            CodedDescription = "Proximity monitoring classification object";

            DefineMetaProperties(new List<Guid> { APPROACHED_PROPERTY_UID, VEERED_PROPERTY_UID });
        }
    }
}
