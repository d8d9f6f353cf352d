using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Replication;



namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Provides the meta information for the system class REPLICATION_CONFIGURATION
    /// </summary>      
    public class ReplicationConfigurationMetaClass : SystemDesignMetaClass
    {
        /// <summary>
        /// The UID of the metaclass
        /// </summary>        
        public static Guid UID = Guid.Parse("d7bfe944-5c79-42a6-9cf5-c159eba65f31");


        const string NAME = "REPLICATION_CONFIGURATION";
        const string NAMESPACE = "System.Replication";
        const string DESCRIPTION = "Replication configuration objects";

        /// <summary>
        /// Initializes an instance of the meta class
        /// </summary>
        /// <param name="environment">The CYVIVEX environment</param>      
        public ReplicationConfigurationMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Registered as REPLICATIONCONFIGURATION; RelationReplicationConfiguration receives
            // this instance as its parent.
            this.SetSystemObject(SystemObjects.REPLICATIONCONFIGURATION);

            // The enabled flag is inherited by relation replication configurations.
            this.DefineMetaProperties(new List<Guid>
            {
                MainSystemMetaProperties.PROPERTY_UID_ENABLED
            });
        }

        /// <summary>
        /// Defines the Class from which this class inherits
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                // Inherits from the content configuration object.
                return Environment.GetSystemMetaClass(SystemObjects.CONTENTCONFIGURATIONOBJEKT);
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
                return MetaClassTypes.configuration;
            }
            set
            {
                // Class type stays configuration; the setter only asserts in debug builds.
                System.Diagnostics.Debug.Fail("Cannot set classtype");
            }
        }

        /// <summary>
        /// Defines the runtime type
        /// </summary>
        /// <returns></returns>
        public override Type GetRuntimeType()
        {
            return typeof(ReplicationConfiguration);
        }

        /// <summary>
        /// Defines the runtime type. Allows access to system properties in a system context
        /// </summary>
        /// <returns></returns>
        public override Type GetSystemRuntimeType()
        {
            // ReplicationConfiguration is the runtime type in both contexts.
            return typeof(ReplicationConfiguration);
        }


    }
}
