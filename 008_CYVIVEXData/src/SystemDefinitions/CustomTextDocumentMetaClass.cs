/*
 * Declares TEXTDOCUMENT in Custom.Document, a business-object metadata class inheriting from the
 * DocumentMetaClass passed in. Unlike the classes that pass an empty list, it defines exactly one
 * property, the text content, and attaches one classification, the text document classification.
 * Construction runs in this order: identifier and environment, strings, stored parent, property,
 * then classification.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomTextDocumentMetaClass : SystemDesignMetaClass
    {
        #region System definitions

        private const string NAME = "TEXTDOCUMENT";
        private const string NAMESPACE = "Custom.Document";
        private const string DESCRIPTION = "Custom text documents";
        public static Guid UID = Guid.Parse("83E081CC-C3BA-4930-8F8F-59D9F58FBA1B");

        #endregion // System definitions

        #region Constructor
        public CustomTextDocumentMetaClass(CYVIVEXEnvironment environment, DocumentMetaClass parent)
            : base()
        {
            // general init
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Returned unchanged by Inheritance; null here means a null parent.
            _parent = parent;


            // One-element list: the only property this class adds is the text content, referenced
            // by its identifier.
            DefineMetaProperties(new List<Guid> { DocumentMetaProperties.PROPERTY_UID_TEXTCONTENT });
            // A single classification is attached, so this class carries the text document
            // classification alongside its one property.
            DefineClassifications(new List<Guid> { TextDocumentClassification.GUID });
        }
        #endregion // Constructor

        #region Properties
        public override MetaClassTypes ClassType
        {
            get => MetaClassTypes.BUSINESS_OBJECT;
            // Ignores assigned values, keeping BUSINESS_OBJECT.
            set
            {
                // already set in inheritance  
            }
        }

        public override MetaClass Inheritance
        {
            get => _parent;
            set => throw new NotImplementedException();
        }
        #endregion // Properties

        #region Helper methods
        #endregion // Helper methods

        #region Shortcuts
        #endregion // Shortcuts

        #region Internal variables
        DocumentMetaClass _parent;
        #endregion Internal variables
}
}
