/*
 * Defines the system OCR scan query metaclass. It defines no meta properties directly, carries the
 * OCR query classification and has the coded scan query metaclass as its parent.
 * CustomOCRScanQueryMetaClass takes an instance of it as its parent and reuses the name
 * OCRSCANQUERY under a different namespace.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class OCRScanQueryMetaClass : SystemDesignMetaClass
    {
        public static Guid UID = Guid.Parse("8BC4E3FC-C77B-4C82-A8B9-48BF7CDDB229");

        private const string NAME = "OCRSCANQUERY";
        private const string NAMESPACE = "System.Query";
        private const string DESCRIPTION = "OCR Text scan queries";

        // ----------------------------------------------------------------------------------

        public OCRScanQueryMetaClass(CYVIVEXEnvironment environment)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            SetSystemObject(SystemObjects.MC_CLASSES__CODED_OCRSCANQUERY);

            // An empty Guid list, so this class defines no meta properties directly.
            DefineMetaProperties(new List<Guid>());
            DefineClassifications(new List<Guid>() { OCRQueryClassification.GUID });
        }

        // ----------------------------------------------------------------------------------

        public override MetaClass Inheritance
        {
            get
            {
                // Resolved through the environment on each read; assignment throws.
                return this.Environment.GetSystemMetaClass(SystemObjects.MC_CLASSES__CODED_SCANQUERY);
            }
            set { throw new System.NotImplementedException(); }
        }

        // ----------------------------------------------------------------------------------

        public override MetaClassTypes ClassType
        {
            get
            {
                // Always SCAN_QUERY_OCR; writes are ignored.
                return MetaClassTypes.SCAN_QUERY_OCR;
            }
            set { }
        }
    }
}
