/*
 * Defines the system meta class for RFID tag scan queries under a fixed UID and binds it to the
 * RFIDTagScanQuery system object. The constructor sets identity and strings, declares no
 * metaproperties of its own, and attaches one classification. Inheritance is looked up from the
 * environment's Query system meta class on each read, and the class type is always an attributed
 * class.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class RFIDTagScanQueryMetaClass : SystemDesignMetaClass
    {
        private const string NAME = "RFIDTAGSCANQUERY";
        private const string NAMESPACE = "System.Query";
        private const string DESCRIPTION = "RFID tag scan queries";
        /// <summary>
        /// Passed to InitUidAndEnvironment as this meta class's identity.
        /// </summary>
        public static new System.Guid UID = System.Guid.Parse("616e0b75-8ee8-4aa2-bacd-80c9a5201296");

        public RFIDTagScanQueryMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(RFIDTagScanQueryMetaClass.UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            //
            // define metaproperties (add metaproperty to the list for each required property)
            //
            this.SetSystemObject(SystemObjects.RFIDTagScanQuery);

            // Left empty, so this level adds no metaproperties.
            List<Guid> mpList = new List<Guid>();

            DefineMetaProperties(mpList);
            // Holds exactly one entry, the RFID tag scan query classification, before it is handed
            // over.
            List<Guid> classificationList = new List<Guid>();
            classificationList.Add(RFIDTagScanQueryClassification.GUID);
            this.DefineClassifications(classificationList);
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Looked up on every read rather than stored, so it returns whatever the
                // environment holds for Query at that moment.
                return this.Environment.GetSystemMetaClass(SystemObjects.Query);
            }
            set
            {
                // Assigning throws, so the parent can only come from the getter.
                throw new NotImplementedException();
            }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.AttributedClass;
            }
            // Assignments are ignored, so the type stays AttributedClass.
            set { }
        }
    }
}
