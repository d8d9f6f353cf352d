/*
 * Declares REL_URLDOCUMENT in Custom.Relation.Data, a business-object metadata class whose parent
 * is a CustomRelationDataMetaClass. Following Inheritance twice leads from this class to
 * CUSTOMRELATIONDATA and then to the RELATIONDATA system class from the environment. The
 * constructor sets the identifier, environment and strings, stores the parent, and defines
 * properties from a list with no entries.
 */
using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomURLDocumentRelationDataMetaClass : SystemDesignMetaClass
    {
        #region System definitions

        private const string NAME = "REL_URLDOCUMENT";
        private const string NAMESPACE = "Custom.Relation.Data";
        private const string DESCRIPTION = "Custom URL document relation data objects";
        /// <summary>
        /// Public static; Guid.Parse treats this uppercase text the same as its lowercase form.
        /// </summary>
        public static Guid UID = Guid.Parse("F9A68B23-6791-40B5-A010-7940C329A93A");

        #endregion // System definitions

        #region Constructor
        public CustomURLDocumentRelationDataMetaClass(CYVIVEXEnvironment environment, CustomRelationDataMetaClass parent)
            : base()
        {
            // general init
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Returned directly by Inheritance, so a null argument leaves no parent.
            _parent = parent;


            // Nothing is added, so no own properties are declared.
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
            // The assigned value is ignored, so reads stay BUSINESS_OBJECT.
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
