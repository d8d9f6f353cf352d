/*
 * Defines the relation data between a scope and a classification, as a system meta class with a
 * fixed UID. The constructor sets identity and strings and registers an empty metaproperty list,
 * so this class declares nothing of its own. Inheritance is the environment's
 * RelationDataSystemRelation meta class, resolved on each read. The class type is always
 * MetaRelationData, and there are no runtime-type overrides.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ScopeClassificationRelationDataMetaClass : SystemDesignMetaClass
    {
        private const string NAME = "SYSREL_SCOPE_CLASSIFICATION";
        private const string NAMESPACE = "System.Relation.Data";
        private const string DESCRIPTION = "Scope to classification relation data";
        /// <summary>
        /// Identity given to InitUidAndEnvironment.
        /// </summary>
        public static new System.Guid UID = System.Guid.Parse("d63bdf85-cf99-4e5a-94aa-d3cfef8a7fb4");

        public ScopeClassificationRelationDataMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(ScopeClassificationRelationDataMetaClass.UID, environment);
            // Strings are set before the metaproperty list is registered.
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            //
            // define metaproperties (add metaproperty to the list for each required property)
            //
            CYVIVEXClassList<MetaProperty> mpList = new CYVIVEXClassList<MetaProperty>();

            // The list is empty, so no metaproperties are added at this level.
            DefineMetaProperties(mpList);
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Looked up through the environment on every read.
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
            // Writes are discarded, so MetaRelationData stays the result.
            set { }
        }
    }
}
