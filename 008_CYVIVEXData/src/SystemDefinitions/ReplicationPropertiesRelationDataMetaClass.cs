/*
 * Describes the relation data that links a replication to metaproperties, as a system meta class
 * under a fixed UID. The constructor sets identity and strings and registers an empty metaproperty
 * list, so this class adds nothing of its own. Its parent is the environment's
 * RelationDataSystemRelation meta class, looked up on each read. The class type is always
 * MetaRelationData, and both runtime-type overrides return RelationData.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ReplicationPropertiesRelationDataMetaClass : SystemDesignMetaClass
    {
        private const string NAME = "SYSREL_REPLICATION_PROPERTIES";
        private const string NAMESPACE = "System.Relation.Data.Replication";
        private const string DESCRIPTION = "Replication to metaproperty relation data";
        /// <summary>
        /// Identity handed to InitUidAndEnvironment before any other setup.
        /// </summary>
        public static new System.Guid UID = System.Guid.Parse("770127ab-8ce0-46c2-8116-9a3e9bcc7d9f");

        public ReplicationPropertiesRelationDataMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(ReplicationPropertiesRelationDataMetaClass.UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            //
            // define metaproperties (add metaproperty to the list for each required property)
            //
            CYVIVEXClassList<MetaProperty> mpList = new CYVIVEXClassList<MetaProperty>();

            // The list is empty, so no metaproperties are declared at this level.
            DefineMetaProperties(mpList);
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Resolved through the environment on each call, not cached in a field.
                return this.Environment.GetSystemMetaClass(SystemObjects.RelationDataSystemRelation);
            }
            set
            {
                // Setting the parent throws, so it is fixed to the value the getter returns.
                throw new NotImplementedException();
            }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.MetaRelationData;
            }
            // Any assigned value is discarded and MetaRelationData is still returned.
            set { }
        }

        public override Type GetRuntimeType()
        {
            // Same type as GetSystemRuntimeType below.
            return typeof(RelationData);
        }

        public override Type GetSystemRuntimeType()
        {
            return typeof(RelationData);
        }
    }
}
