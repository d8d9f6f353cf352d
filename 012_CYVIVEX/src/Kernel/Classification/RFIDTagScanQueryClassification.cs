/*
 * Defines the RFID tag scan query classification, a child of the query classification. Its one
 * meta property is ObjectWithRFIDTagClassification's RFIDTAG_PROPERTY_UID, so scan queries and
 * tagged objects share it.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class RFIDTagScanQueryClassification : SystemClassification
    {
        public RFIDTagScanQueryClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName        = "SYSCLS_RFIDTAGSCANQUERY";
            CodedNamespace   = "System.Classification.Scan";   
            CodedDescription = "RFID tag scan query classification object";

            DefineMetaProperties(new List<Guid>{ ObjectWithRFIDTagClassification.RFIDTAG_PROPERTY_UID  });
        }
        /// <summary>
        /// Fixed identity passed to the base constructor above.
        /// </summary>
        public static Guid GUID = new Guid("69CEA2CD-82CE-4003-A4C7-BD4B5EACBE7B");

        public override MetaClass Inheritance { get => Environment.CYVIVEXDataFactory().MetaClass(QueryClassification.GUID); set => throw new NotSupportedException(); }
    }
}
