/*
 * Defines the relation data between a rule and its rule items, as a system meta class with a fixed
 * UID. The constructor sets identity and strings and registers an empty metaproperty list, so this
 * class declares no metaproperties of its own. Inheritance is the environment's
 * RelationDataSystemRelation meta class, resolved on each read. The class type is always
 * MetaRelationData, and both runtime-type overrides return RelationData.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class RuleItemRelationDataMetaClass : SystemDesignMetaClass
    {
        private const string NAME = "SYSREL_RULE";
        private const string NAMESPACE = "System.Relation.Data";
        private const string DESCRIPTION = "Rule to rule item relation data";
        /// <summary>
        /// Identity passed to InitUidAndEnvironment.
        /// </summary>
        public static new System.Guid UID = System.Guid.Parse("766a1f03-95e6-4568-8fa2-66eb98bc7270");

        public RuleItemRelationDataMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(RuleItemRelationDataMetaClass.UID, environment);
            // Strings are set before the metaproperty list is registered.
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            //
            // define metaproperties (add metaproperty to the list for each required property)
            //
            CYVIVEXClassList<MetaProperty> mpList = new CYVIVEXClassList<MetaProperty>();

            // The list is empty, so nothing is added at this level.
            DefineMetaProperties(mpList);
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Fetched from the environment on every read.
                return this.Environment.GetSystemMetaClass(SystemObjects.RelationDataSystemRelation);
            }
            set
            {
                // Setting throws, so the parent is fixed to the getter's result.
                throw new NotImplementedException();
            }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.MetaRelationData;
            }
            // Writes are ignored; MetaRelationData is always returned.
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
