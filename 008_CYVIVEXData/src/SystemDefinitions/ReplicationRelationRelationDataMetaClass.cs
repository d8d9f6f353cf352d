/*
 * Defines the relation data that links a replication to a relation replication, registered as a
 * system meta class with a fixed UID. The constructor sets identity and strings and declares two
 * metaproperties: a reverse UID and a replication UID. Unlike the reference variant, the second
 * property comes from MainSystemMetaProperties rather than ACMMetaProperties. Inheritance resolves
 * to the environment's RelationDataSystemRelation meta class on each read, the class type is
 * always MetaRelationData, and both runtime types are RelationData.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ReplicationRelationRelationDataMetaClass : SystemDesignMetaClass
    {
        private const string NAME = "SYSREL_REPLICATION_RELATION";
        private const string NAMESPACE = "System.Relation.Data.Replication";
        private const string DESCRIPTION = "Replication to relation replication relation data";
        /// <summary>
        /// Identity handed to InitUidAndEnvironment.
        /// </summary>
        public static new System.Guid UID = System.Guid.Parse("ec1cddf2-144a-4223-8ddf-b43b59db450f");

        public ReplicationRelationRelationDataMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(ReplicationRelationRelationDataMetaClass.UID, environment);
            // Name, namespace and description are set before the properties are declared.
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            //
            // define metaproperties (add metaproperty to the list for each required property)
            //

            DefineMetaProperties(new List<Guid>()
            {
                ACMMetaProperties.PROPERTY_UID_REVERSE,
                MainSystemMetaProperties.PROPERTY_UID_REPLICATION,
            });
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Resolved from the environment each time rather than kept in a field.
                return this.Environment.GetSystemMetaClass(SystemObjects.RelationDataSystemRelation);
            }
            set
            {
                // Assignment throws, so the parent cannot be replaced.
                throw new NotImplementedException();
            }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.MetaRelationData;
            }
            // Setting is ignored and the getter keeps returning MetaRelationData.
            set { }
        }

        public override Type GetRuntimeType()
        {
            return typeof(RelationData);
        }

        public override Type GetSystemRuntimeType()
        {
            // Same type as GetRuntimeType above.
            return typeof(RelationData);
        }
    }
}
