using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Replication;



namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Provides the meta information for the system class RELATION_REPLICATION
    /// </summary>      
    public class RelationReplicationConfigurationMetaClass : SystemDesignMetaClass
    {
        /// <summary>
        /// The UID of the metaclass
        /// </summary>        
        public static Guid UID = Guid.Parse("823b3934-b849-40d1-bab4-175be3ac4ea8");


        const string NAME = "RELATION_REPLICATION";
        const string NAMESPACE = "System.Replication";
        const string DESCRIPTION = "Relation replication configuration objects";
        ReplicationConfigurationMetaClass _parent;

        /// <summary>
        /// Initializes an instance of the meta class
        /// </summary>
        /// <param name="environment">The CYVIVEX environment</param>      
        public RelationReplicationConfigurationMetaClass(CYVIVEXEnvironment environment, ReplicationConfigurationMetaClass mc)
            : base()
        {
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Registered as RELATIONREPLICATION.
            this.SetSystemObject(SystemObjects.RELATIONREPLICATION);

            // The parent is supplied by the caller and never looked up; if null is passed,
            // Inheritance returns null.
            _parent = mc;

            // Adds the relation link; the enabled flag comes from the replication configuration
            // parent.
            this.DefineMetaProperties(new List<Guid>
            {
                MainSystemMetaProperties.PROPERTY_UID_RELATION,                
            });
        }

        /// <summary>
        /// Defines the Class from which this class inherits
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                // Returns the instance passed to the constructor.
                return _parent;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Defines the class type
        /// </summary>
        public override MetaClassTypes ClassType
        {
            get
            {
                // Shares the configuration class type with its parent ReplicationConfiguration.
                return MetaClassTypes.configuration;
            }
            set
            {
                System.Diagnostics.Debug.Fail("Cannot set classtype");
            }
        }


        /// <summary>
        /// Defines the runtime type
        /// </summary>
        /// <returns></returns>
        public override Type GetRuntimeType()
        {
            return typeof(RelationReplication);
        }

        /// <summary>
        /// Defines the runtime type. Allows access to system properties in a system context
        /// </summary>
        /// <returns></returns>
        public override Type GetSystemRuntimeType()
        {
            // RelationReplication is the runtime type in both contexts.
            return typeof(RelationReplication);
        }
    }
}
