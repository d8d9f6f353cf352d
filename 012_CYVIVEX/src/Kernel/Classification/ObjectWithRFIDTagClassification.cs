/*
 * Defines the classification for objects with a single RFID tag, declaring one meta property,
 * RFIDTAG_PROPERTY_UID. RFIDTagScanQueryClassification declares the same property.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class ObjectWithRFIDTagClassification : SystemClassification
    {
        public static Guid GUID = new Guid("224C89CA-4655-4D95-A64A-81B481EA6563");

        public static string RFIDTAG_PROPERTY_NAME = "RFIDTAG";
        public static readonly Guid RFIDTAG_PROPERTY_UID = Guid.Parse("a4f63c28-3633-4421-9e03-170b66e29987");

        /// <summary>
        /// Passes GUID to the base, so every instance of this class has that fixed UID.
        /// </summary>
        public ObjectWithRFIDTagClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_OBJECTWITHRFIDTAG";
            CodedNamespace = "System.Classification.Scan";
            CodedDescription = "RFID tag classification object";

            DefineMetaProperties(new System.Collections.Generic.List<Guid> { RFIDTAG_PROPERTY_UID });
        }
    }
}
