/*
 * Declares URLDOCUMENT in Custom.Document as a business-object metadata class inheriting from the
 * DocumentMetaClass passed to the constructor. It defines exactly one property, the URL, and one
 * classification, the URL document classification, in that order, after the identifier,
 * environment, strings and parent are set. TEXTDOCUMENT in the same namespace follows the same
 * pattern with text content.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomURLDocumentMetaClass : SystemDesignMetaClass
    {
        #region System definitions

        private const string NAME = "URLDOCUMENT";
        private const string NAMESPACE = "Custom.Document";
        private const string DESCRIPTION = "Custom URL documents";
        public static Guid UID = Guid.Parse("15410B6D-F5B3-4201-8A78-9048295110DD");

        #endregion // System definitions

        #region Constructor
        public CustomURLDocumentMetaClass(CYVIVEXEnvironment environment, DocumentMetaClass parent)
            : base()
        {
            // general init
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Inheritance hands back this reference as is, null included.
            _parent = parent;


            // One-element list: the URL property is the only property this class adds.
            DefineMetaProperties(new List<Guid> { DocumentMetaProperties.PROPERTY_UID_URL });
            // Attaches the URL document classification as the class's single classification.
            DefineClassifications(new List<Guid> { UrlDocumentClassification.GUID });
        }
        #endregion // Constructor

        #region Properties
        public override MetaClassTypes ClassType
        {
            get => MetaClassTypes.BUSINESS_OBJECT;
            // Assigned values have no effect.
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
