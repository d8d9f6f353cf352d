/*
 * Defines the metaclass for the data carried on a metaclass-to-action relation. It declares no
 * meta properties and binds no system object. Its parent is the coded relation data system
 * metaclass, and its instances are created as RelationData.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    // ******************************************************************************************

    public class MetaClassActionRelationDataMetaClass : SystemDesignMetaClass
    {
        public static Guid UID = Guid.Parse("33140863-4d18-4c95-b7e7-a4c7fd5022ff");
        private const string NAME = "SYSREL_METACLASS_ACTION";
        private const string NAMESPACE = "System.Relation.Data";
        private const string DESCRIPTION = "MetaClass to Action relation data";

        // ----------------------------------------------------------------------------------

        public MetaClassActionRelationDataMetaClass(CYVIVEXEnvironment environment)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // The list is empty, so no meta properties are defined here. It is a MetaProperty
            // list, where most sibling classes pass Guid lists.
            CYVIVEXClassList<MetaProperty> MetaPropertyList = new CYVIVEXClassList<MetaProperty>();

            DefineMetaProperties(MetaPropertyList);
        }

        // ----------------------------------------------------------------------------------

        public override MetaClass Inheritance
        {
            get
            {
                // Resolved from the environment on each read.
                return this.Environment.GetSystemMetaClass(SystemObjects.MC_CLASSES__CODED_RELATION_DATA);
            }
            set { throw new System.NotImplementedException(); }
        }

        // ----------------------------------------------------------------------------------

        public override MetaClassTypes ClassType
        {
            get
            {
                // Always RELATION_DATA, regardless of writes.
                return MetaClassTypes.RELATION_DATA;
            }
            set { }
        }

        /// <summary>
        /// Both runtime types are RelationData.
        /// </summary>
        public override Type GetRuntimeType()
        {
            return typeof(RelationData);
        }

        public override Type GetSystemRuntimeType()
        {
            return typeof(RelationData);
        }
    }
}
