/*
 * Declares the metadata class RELATION in Custom.Relation, a business-object class whose
 * Inheritance is the RelationMetaClass given to the constructor. The construction order is the
 * same as in its sibling classes: identifier and environment, then name strings, then the stored
 * parent, then a property list with no entries.
 */
using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomRelationMetaClass : SystemDesignMetaClass
    {
        #region System definitions

        private const string NAME = "RELATION";
        private const string NAMESPACE = "Custom.Relation";
        private const string DESCRIPTION = "Custom relation objects";
        /// <summary>
        /// Guid.Parse ignores letter case, so this uppercase text yields the same value as its
        /// lowercase spelling.
        /// </summary>
        public static Guid UID = Guid.Parse("F88B88E7-9379-44B0-9FB9-5AD4816DBEE9");

        #endregion // System definitions

        #region Constructor
        public CustomRelationMetaClass(CYVIVEXEnvironment environment, RelationMetaClass parent)
            : base()
        {
            // general init
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // This is the only place the parent is set, because the class exposes no working way
            // to change Inheritance later.
            _parent = parent;


            // No properties are added before DefineMetaProperties, so this class adds none of its
            // own.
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
            // Ignores the value, so ClassType cannot be changed from outside.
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
        RelationMetaClass _parent;
        #endregion Internal variables
}
}
