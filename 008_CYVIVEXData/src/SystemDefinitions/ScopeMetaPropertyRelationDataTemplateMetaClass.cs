/*
 * Defines the template meta class for scope-to-metaproperty relation data under a fixed UID. The
 * scope metaproperty relation data class takes an instance of it as its parent. The constructor
 * declares five metaproperties: lock status, priority, order, ACM visibility and initial value. It
 * then gives each one a distinct ModeAddressing value from 1 to 5. The template itself inherits
 * from the environment's RelationDataSystemRelation meta class and always reports
 * MetaRelationData.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ScopeMetaPropertyRelationDataTemplateMetaClass : SystemDesignMetaClass
    {
        private const string NAME = "ACMMETAPROPERTYRELDATA";
        private const string NAMESPACE = "System.Relation.Template.ACM";
        private const string DESCRIPTION = "Scope to MetaProperty relation data";
        /// <summary>
        /// Identity given to InitUidAndEnvironment at the start of construction.
        /// </summary>
        public static new System.Guid UID = System.Guid.Parse("532e3b0d-8286-4265-b0cf-a37e5e0d67a0");

        public ScopeMetaPropertyRelationDataTemplateMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(ScopeMetaPropertyRelationDataTemplateMetaClass.UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            //
            // define metaproperties (add metaproperty to the list for each required property)
            //
            this.DefineMetaProperties(new System.Collections.Generic.List<Guid>()
            {
                ACMMetaProperties.PROPERTY_UID_LOCKSTATUS,
                ACMMetaProperties.PROPERTY_UID_PRIORITY,
                MainSystemMetaProperties.PROPERTY_UID_ORDER,
                ACMMetaProperties.PROPERTY_UID_ACMVISIBILITY,
                ACMMetaProperties.PROPERTY_UID_INITIALVALUE,
            });

            // The values run 1 to 5 in the order of these calls, not in the declaration order
            // above: priority gets 1 although lock status is declared first, and lock status gets
            // 3.
            this.SetRelationPropertyValue(ACMMetaProperties.PROPERTY_UID_PRIORITY, SystemStrings.ModeAddressing, 1, -1);
            this.SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_ORDER, SystemStrings.ModeAddressing, 2, -1);
            this.SetRelationPropertyValue(ACMMetaProperties.PROPERTY_UID_LOCKSTATUS, SystemStrings.ModeAddressing, 3, -1);
            this.SetRelationPropertyValue(ACMMetaProperties.PROPERTY_UID_ACMVISIBILITY, SystemStrings.ModeAddressing, 4, -1);
            // Initial value gets 5; each call passes -1 as the last argument.
            this.SetRelationPropertyValue(ACMMetaProperties.PROPERTY_UID_INITIALVALUE, SystemStrings.ModeAddressing, 5, -1);
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Resolved from the environment on each read.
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
            // Assignments are discarded, so MetaRelationData is always returned.
            set { }
        }
    }
}
