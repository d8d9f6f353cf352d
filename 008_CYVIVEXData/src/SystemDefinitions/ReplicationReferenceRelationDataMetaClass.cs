/*
 * Defines the relation data that links a replication to a reference replication, as a system meta
 * class with a fixed UID. The constructor sets identity and strings, then declares two
 * metaproperties: a reverse UID and a reference UID. Inheritance comes from the environment's
 * RelationDataSystemRelation meta class on each read, and the class type is always
 * MetaRelationData. Both runtime-type overrides return RelationData, so the runtime type is the
 * same whichever method is called.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ReplicationReferenceRelationDataMetaClass : SystemDesignMetaClass
    {
        private const string NAME = "SYSREL_REPLICATION_REFERENCE";
        private const string NAMESPACE = "System.Relation.Data.Replication";
        private const string DESCRIPTION = "Replication to reference replication relation data";
        /// <summary>
        /// Identity passed to InitUidAndEnvironment in the constructor.
        /// </summary>
        public static new System.Guid UID = System.Guid.Parse("8035045e-4999-4de6-b0bf-23bd82965fcf");

        public ReplicationReferenceRelationDataMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(ReplicationReferenceRelationDataMetaClass.UID, environment);
            // The three constants are passed in name, namespace, description order.
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            //
            // define metaproperties (add metaproperty to the list for each required property)
            //

            DefineMetaProperties(new List<Guid>()
            {
                ACMMetaProperties.PROPERTY_UID_REVERSE,
                ACMMetaProperties.PROPERTY_UID_REFERENCE,
            });
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Looked up each time it is read rather than stored.
                return this.Environment.GetSystemMetaClass(SystemObjects.RelationDataSystemRelation);
            }
            set
            {
                // Setting the parent throws, so the getter is the only source.
                throw new NotImplementedException();
            }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.MetaRelationData;
            }
            // Assignments have no effect; MetaRelationData is always returned.
            set { }
        }

        public override Type GetRuntimeType()
        {
            return typeof(RelationData);
        }

        public override Type GetSystemRuntimeType()
        {
            // Returns the same type as GetRuntimeType above.
            return typeof(RelationData);
        }
    }
}
