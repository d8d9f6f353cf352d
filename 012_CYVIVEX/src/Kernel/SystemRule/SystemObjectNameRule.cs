using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.SystemRule
{
    /// <summary>
    /// Systemrule that prevents changes on the Name property of the system objects Environment or TrashCan
    /// </summary>
    internal class SystemObjectNameRule : AbstractSysNameRule
    {
        #region Private Members

        /// <summary>
        /// The rule's identifier; Name and Description both return it.
        /// </summary>
        private static string                   c_Name                      = "SysRule.SystemObjectNameRule";

        #endregion

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="environment"></param>
        public SystemObjectNameRule(CYVIVEXEnvironment environment) : base(environment) { }

        #region IRule Members

        /// <summary>
        /// Name of the Rule
        /// </summary>
        public override string Name
        {
            // Name and Description are overridden only to return this rule's identifier, while the
            // check itself stays in the base class.
            get
            {
                return c_Name;
            }
        }

        /// <summary>
        /// Description of the Rule
        /// </summary>
        public override string Description
        {
            get
            {
                return c_Name;
            }
        }

        /// <summary>
        /// gets if the rule is a internal meta rules or not
        /// </summary>
        public override bool IsMetaRule
        {
            // The rule reports itself as both a meta rule and a system rule, which is the same as
            // its sibling system rules.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// gets if the rule is a internal system rule or not
        /// </summary>
        public override bool IsSystemRule
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Validates the instance according to the rule
        /// </summary>
        /// <param name="proband">object to be validated</param>
        /// <param name="violated">List of rule violations or null returned by out parameter</param>
        /// <returns>returns True if the object is fullfills the rule; otherwise false</returns>
        public override bool IsFullfilled(BaseClass proband, out CYVIVEXClassList<RuleItem> violated)
        {
            // All validation is delegated to AbstractSysNameRule; this class adds only its own
            // name and flags.
            return base.IsFullfilled(proband, out violated);
        }

        #endregion
    }
}
