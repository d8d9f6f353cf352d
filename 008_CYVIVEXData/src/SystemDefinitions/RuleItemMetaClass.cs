/*
 * Defines the meta class for rule item objects under a fixed UID, tied to the RuleItem system
 * object. The constructor declares three metaproperties (property name, operator, condition) and
 * then gives each one the same relation property value: DataRow.ModeFilter under the
 * ModeAddressing key. Inheritance is the environment's MetaRoot meta class on each read, the class
 * type is always RuleItem, and both runtime-type overrides return RuleItem.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class RuleItemMetaClass : SystemDesignMetaClass
    {
        private const string NAME = "RULEITEM";
        private const string NAMESPACE = "System.Rule";
        private const string DESCRIPTION = "Rule item objects";
        /// <summary>
        /// Identity given to InitUidAndEnvironment at the start of the constructor.
        /// </summary>
        public static new System.Guid UID = System.Guid.Parse("afaafcce-bfb9-4e8a-aebd-11592a8c0077");

        public RuleItemMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(RuleItemMetaClass.UID, environment);
            // The constants are applied before the system object and properties are set.
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            //
            // define metaproperties (add metaproperty to the list for each required property)
            //
            this.SetSystemObject(SystemObjects.RuleItem);

            // These three ids are the ones the SetRelationPropertyValue calls below refer to.
            DefineMetaProperties(new List<Guid>()
            {
                RuleMetaProperties.PROPERTY_UID_PROPERTYNAME,
                RuleMetaProperties.PROPERTY_UID_OPERATOR,
                RuleMetaProperties.PROPERTY_UID_CONDITION
            });

            // Every call passes DataRow.ModeFilter as the value and -1 as the last argument, so
            // the three properties are configured identically.
            this.SetRelationPropertyValue(RuleMetaProperties.PROPERTY_UID_PROPERTYNAME, SystemStrings.ModeAddressing, DataRow.ModeFilter, -1);
            this.SetRelationPropertyValue(RuleMetaProperties.PROPERTY_UID_OPERATOR, SystemStrings.ModeAddressing, DataRow.ModeFilter, -1);
            // The condition property is set last, and it gets the same value as the two before it.
            this.SetRelationPropertyValue(RuleMetaProperties.PROPERTY_UID_CONDITION, SystemStrings.ModeAddressing, DataRow.ModeFilter, -1);
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Resolved through the environment on each read.
                return this.Environment.GetSystemMetaClass(SystemObjects.MetaRoot);
            }
            set
            {
                // Setting the parent throws; the getter is its only source.
                throw new NotImplementedException();
            }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.RuleItem;
            }
            // Assignments are discarded, so the type stays RuleItem.
            set { }
        }

        public override Type GetRuntimeType()
        {
            return typeof(RuleItem);
        }

        public override Type GetSystemRuntimeType()
        {
            // Matches GetRuntimeType, so both return RuleItem.
            return typeof(RuleItem);
        }
    }
}
