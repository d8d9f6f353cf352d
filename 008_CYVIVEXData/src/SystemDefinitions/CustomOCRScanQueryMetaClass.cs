/*
 * Defines a custom OCR scan query metaclass whose parent is the OCRScanQueryMetaClass instance
 * handed to its constructor, not one looked up in the environment. It defines no meta properties
 * itself and, unlike the system OCR class, binds no system object.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class CustomOCRScanQueryMetaClass : SystemDesignMetaClass
    {
        public static Guid UID = Guid.Parse("1A9AD4F0-9A5B-4754-B13F-FF538B6F4242");
        private const string NAME = "OCRSCANQUERY";
        private const string NAMESPACE = "Custom.Query";
        private const string DESCRIPTION = "Custom OCR scan queries";

	    private OCRScanQueryMetaClass _parent;

	    // ----------------------------------------------------------------------------------
        public CustomOCRScanQueryMetaClass(CYVIVEXEnvironment environment, OCRScanQueryMetaClass parent)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
			// Stored as given, and Inheritance returns this same reference, so a null parent reads
			// back as null.
			_parent = parent;

            // The list is empty, so the class defines no meta properties itself.
            CYVIVEXClassList<MetaProperty> MetaPropertyList = new CYVIVEXClassList<MetaProperty>();

            DefineMetaProperties(MetaPropertyList);
        }

        // ----------------------------------------------------------------------------------

        public override MetaClass Inheritance
        {
            get
            {
                return _parent;
            }
            set { throw new System.NotImplementedException(); }
        }

        // ----------------------------------------------------------------------------------

        public override MetaClassTypes ClassType
        {
            get
            {
                // Always SCAN_QUERY; the setter discards whatever is assigned.
                return MetaClassTypes.SCAN_QUERY;
            }
            set { }
        }
    }
}
