/*
 * Declares CUSTOMSORTEDRELATIONDATA in Custom.Relation.Template, the same namespace as
 * CUSTOMRELATIONDATA, as a business-object metadata class. Its parent is the
 * SortedRelationDataMetaClass passed to the constructor and is stored, not looked up. The
 * constructor sets the identifier and environment, then the strings and the parent, and defines
 * properties from a list with no entries.
 */
using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomSortedRelationDataMetaClass : SystemDesignMetaClass
    {
        #region System definitions

        private const string NAME = "CUSTOMSORTEDRELATIONDATA";
        private const string NAMESPACE = "Custom.Relation.Template";
        private const string DESCRIPTION = "Custom sorted relation data objects";
        /// <summary>
        /// Public static; Guid.Parse ignores case, so this uppercase form equals its lowercase
        /// spelling.
        /// </summary>
        public static Guid UID = Guid.Parse("2A622554-F27A-44F1-BAF2-8510C3D8C1EE");

        #endregion // System definitions

        #region Constructor
        public CustomSortedRelationDataMetaClass(CYVIVEXEnvironment environment, SortedRelationDataMetaClass parent)
            : base()
        {
            // general init
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Inheritance returns this field directly, so a null argument leaves the class without
            // a parent.
            _parent = parent;


            // Nothing is added, so the class declares no properties of its own.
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
            // Assignments are ignored, so reads keep BUSINESS_OBJECT.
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
        SortedRelationDataMetaClass _parent;
        #endregion Internal variables
}
}
