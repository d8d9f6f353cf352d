/*
 * Declares CUSTOM_RELATION_REPLICATION in Custom.Replication, a business-object metadata class
 * whose parent is the RelationReplicationConfigurationMetaClass passed to the constructor. The
 * constructor registers the identifier and environment, sets the three name strings, stores the
 * parent for Inheritance and then defines properties from an untouched list. ClassType is fixed in
 * the getter.
 */
using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomRelationReplicationConfigurationMetaClass : SystemDesignMetaClass
    {
        #region System definitions

        private const string NAME = "CUSTOM_RELATION_REPLICATION";
        private const string NAMESPACE = "Custom.Replication";
        private const string DESCRIPTION = "Custom relation replication configuration objects";
        /// <summary>
        /// Static and public, so the identifier is readable before any instance exists.
        /// </summary>
        public static Guid UID = Guid.Parse("e4a4117d-a847-4ad8-a871-c933d49036fc");

        #endregion // System definitions

        #region Constructor
        public CustomRelationReplicationConfigurationMetaClass(CYVIVEXEnvironment environment, RelationReplicationConfigurationMetaClass parent)
            : base()
        {
            // general init
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Inheritance returns this field unchanged; if the caller passes null, Inheritance is
            // null.
            _parent = parent;


            // The list stays as created, so the call adds no class-specific properties.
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
            // Assignments have no effect; reads always yield BUSINESS_OBJECT.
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
        RelationReplicationConfigurationMetaClass _parent;
        #endregion Internal variables
}
}
