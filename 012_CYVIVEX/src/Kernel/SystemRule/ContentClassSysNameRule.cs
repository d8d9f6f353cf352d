using CYVIVEX.Service;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel.SystemRule
{
    /// <summary>
    /// Prüft ob der Name einer Eigenschaft den SystemNamen entspricht.
    /// </summary>
    internal class ContentClassSysNameRule : AbstractSysNameRule
    {
        private static string c_Name = "SysRule.ContentPropertySysName";

        public ContentClassSysNameRule(CYVIVEXEnvironment environment)
            : base(environment)
        {
        }


        #region IRule Members

        public override string Name
        {
            get { return c_Name; }
        }

        public override string Description
        {
            // The description is the same as the name. Equality compares both, so rules that share
            // this name are equal.
            get { return c_Name; }
        }

        public override bool IsMetaRule
        {
            get { return false; }
        }

        public override bool IsSystemRule
        {
            get { return false; }
        }

        /// <summary>
        /// Only ContentClass instances are checked. Any other proband passes with an empty violation
        /// list.
        /// </summary>
        public override bool IsFullfilled(BaseClass proband, out CYVIVEXClassList<RuleItem> violated)
        {
            if (proband is ContentClass)
            {
                return base.IsFullfilled(proband, out violated);
            }
            // Other probands are not subject to this rule.
            violated = new CYVIVEXClassList<RuleItem>();
            return true;
        }
        #endregion

    }
}
