/*
 * Defines the abstract meta class for rule objects under a fixed UID, tied to the Rule system
 * object. The constructor declares two flag-like metaproperties, system rule and meta rule, and
 * sets DataRow.ModeFilter as the ModeAddressing value for both. The class marks its content as
 * system relevant, inherits from the environment's MetaRoot meta class, and always reports
 * AbstractClass. It does not override the runtime-type methods, so the base implementations apply.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class RuleMetaClass : SystemDesignMetaClass
    {
        private const string NAME = "RULE";
        private const string NAMESPACE = "System.Rule";
        private const string DESCRIPTION = "Rule objects";
        /// <summary>
        /// Identity handed to InitUidAndEnvironment.
        /// </summary>
        public static new System.Guid UID = System.Guid.Parse("b9b64a5b-74eb-4680-8b31-1cd19586e7f7");

        public RuleMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(RuleMetaClass.UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            //
            // define metaproperties (add metaproperty to the list for each required property)
            //
            this.SetSystemObject(SystemObjects.Rule);
            // The two ids listed here are the ones configured just below.
            DefineMetaProperties(new List<Guid>()
            {
                RuleMetaProperties.PROPERTY_UID_ISSYSTEMRULE,
                RuleMetaProperties.PROPERTY_UID_ISMETARULE,
            });

            // Both properties receive DataRow.ModeFilter with -1 as the last argument, the same as
            // the rule item properties.
            this.SetRelationPropertyValue(RuleMetaProperties.PROPERTY_UID_ISSYSTEMRULE, SystemStrings.ModeAddressing, DataRow.ModeFilter, -1);
            this.SetRelationPropertyValue(RuleMetaProperties.PROPERTY_UID_ISMETARULE, SystemStrings.ModeAddressing, DataRow.ModeFilter, -1);
        }

        /// <summary>
        /// Always true; this is a constant override and cannot be changed per instance.
        /// </summary>
        public override bool ContentIsSystemRelevant { get { return true; } }

        public override MetaClass Inheritance
        {
            get
            {
                // Looked up through the environment on each read.
                return this.Environment.GetSystemMetaClass(SystemObjects.MetaRoot);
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
                return MetaClassTypes.AbstractClass;
            }
            // Assignments are discarded, so the type remains AbstractClass.
            set { }
        }
    }
}
