/*
 * Defines the relation data between a scope and a metaproperty, as a system meta class with a
 * fixed UID. Its parent is not looked up from the environment. Instead it is the template meta
 * class instance passed to the constructor, so that template must be built first. The constructor
 * declares a filter query property and a compare value property. The class type is always
 * MetaRelationData.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ScopeMetaPropertyRelationDataMetaClass : SystemDesignMetaClass
    {
        private const string NAME = "SYSREL_METAPROPERTIES";
        private const string NAMESPACE = "System.Relation.Data";
        private const string DESCRIPTION = "Scope to MetaProperty relation data";
        /// <summary>
        /// Identity passed to InitUidAndEnvironment.
        /// </summary>
        public static new System.Guid UID = System.Guid.Parse("c0f5a8df-72be-4ee6-a638-4bc9fe1b5665");
        /// <summary>
        /// Set once in the constructor and returned by Inheritance; if null was passed in,
        /// Inheritance returns null.
        /// </summary>
        private ScopeMetaPropertyRelationDataTemplateMetaClass _parent;

        public ScopeMetaPropertyRelationDataMetaClass(CYVIVEXEnvironment environment, ScopeMetaPropertyRelationDataTemplateMetaClass parent)
        {
            this.InitUidAndEnvironment(ScopeMetaPropertyRelationDataMetaClass.UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            // The stored parent must be set for Inheritance to return it; nothing else writes this
            // field.
            _parent = parent;

            // These two properties are declared here, while the template parent declares the lock
            // status, priority, order, visibility and initial value properties.
            DefineMetaProperties(new System.Collections.Generic.List<Guid>()
            {
                ACMMetaProperties.PROPERTY_UID_FILTER_QUERY,
                ACMMetaProperties.PROPERTY_UID_COMPARE_VALUE
            });
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Returns the instance given to the constructor, not a lookup through the
                // environment.
                return _parent;
            }
            set
            {
                // Setting throws, so the constructor argument is the only way to choose the
                // parent.
                throw new NotImplementedException();
            }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.MetaRelationData;
            }
            // Assignments are ignored; the type stays MetaRelationData.
            set { }
        }
    }
}
