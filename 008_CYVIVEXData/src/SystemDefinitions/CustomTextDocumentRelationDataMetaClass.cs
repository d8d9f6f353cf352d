/*
 * Declares REL_TEXTDOCUMENT in Custom.Relation.Data, a business-object metadata class whose parent
 * is a CustomRelationDataMetaClass. The chain therefore runs from this class to
 * CUSTOMRELATIONDATA, whose own Inheritance resolves the RELATIONDATA system class from the
 * environment. The constructor stores the parent after the identifier, environment and strings,
 * and defines properties from a list with no entries.
 */
using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomTextDocumentRelationDataMetaClass : SystemDesignMetaClass
    {
        #region System definitions

        private const string NAME = "REL_TEXTDOCUMENT";
        private const string NAMESPACE = "Custom.Relation.Data";
        private const string DESCRIPTION = "Custom text document relation data objects";
        /// <summary>
        /// Public static identifier; uppercase text parses to the same value as lowercase.
        /// </summary>
        public static Guid UID = Guid.Parse("717E25E6-6C86-4C4D-95D4-FA5542686208");

        #endregion // System definitions

        #region Constructor
        public CustomTextDocumentRelationDataMetaClass(CYVIVEXEnvironment environment, CustomRelationDataMetaClass parent)
            : base()
        {
            // general init
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Inheritance returns this reference unchanged, so null gives a null parent.
            _parent = parent;


            // The list is left as created, so no own properties are added.
            CYVIVEXClassList<MetaProperty> properties = new CYVIVEXClassList<MetaProperty>();
            DefineMetaProperties(properties);
        }
        #endregion // Constructor

        #region Properties
        public override MetaClass Inheritance
        {
            get => _parent;
            set => throw new NotImplementedException();
        }

        public override MetaClassTypes ClassType
        {
            get => MetaClassTypes.BUSINESS_OBJECT;
            // Writes are dropped, so the type stays BUSINESS_OBJECT.
            set
            {
                // already set in inheritance  
            }
        }
        #endregion // Properties

        #region Helper methods
        #endregion // Helper methods

        #region Shortcuts
        #endregion // Shortcuts

        #region Internal variables
        CustomRelationDataMetaClass _parent;
        #endregion Internal variables
}
}
