/*
 * Defines the relation data that links a selective list to its selective items, as a system meta
 * class with a fixed UID. The constructor sets identity and strings and registers an empty
 * metaproperty list, so this class adds nothing of its own. Inheritance is the environment's
 * RelationDataSystemRelation meta class, resolved on each read. The class type is always
 * MetaRelationData, and both runtime-type overrides return RelationData.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class SelectiveItemRelationDataMetaClass : SystemDesignMetaClass
    {
        private const string NAME = "SYSREL_SELECTIVELIST";
        private const string NAMESPACE = "System.Relation.Data";
        private const string DESCRIPTION = "Selective list to selective item relation data";
        /// <summary>
        /// Identity handed to InitUidAndEnvironment.
        /// </summary>
        public static new System.Guid UID = System.Guid.Parse("5f698b3c-a52f-4f3f-a38e-c27470be0b48");

        public SelectiveItemRelationDataMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(SelectiveItemRelationDataMetaClass.UID, environment);
            // Strings are set before the metaproperty list is registered.
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            //
            // define metaproperties (add metaproperty to the list for each required property)
            //
            CYVIVEXClassList<MetaProperty> mpList = new CYVIVEXClassList<MetaProperty>();

            // The list is empty, so no metaproperties are declared here.
            DefineMetaProperties(mpList);
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Resolved through the environment on each read rather than stored.
                return this.Environment.GetSystemMetaClass(SystemObjects.RelationDataSystemRelation);
            }
            set
            {
                // Setting the parent throws.
                throw new NotImplementedException();
            }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.MetaRelationData;
            }
            // Assignments are ignored; MetaRelationData is always returned.
            set { }
        }

        public override Type GetRuntimeType()
        {
            return typeof(RelationData);
        }

        public override Type GetSystemRuntimeType()
        {
            // Returns the same type as GetRuntimeType.
            return typeof(RelationData);
        }
    }
}
