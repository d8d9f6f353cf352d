using System;


namespace CYVIVEX.Kernel.SystemRule
{
    // #####################################################
    // ##
    // ##    UniqueNameRule
    // ##
    // #####################################################
    /// <summary>
    /// represent the standard rule to validate BaseClass Objects for name identity
    /// </summary>
    internal class UniqueNameRule : UniqueStringPropertyRule
    {
        #region Private Members

        /// <summary>
        /// This value is returned through myName, so the inherited Name and Description report this
        /// identifier instead of the generic unique-value name.
        /// </summary>
        private static string                   c_Name                      = "SysRule.UniqueName";

        #endregion

        #region Constructor

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="environment"></param>
        public UniqueNameRule(CYVIVEXEnvironment environment) : base(environment) { }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="environment"></param>
        /// <param name="ruleBasedMetaClass"></param>
        public UniqueNameRule(CYVIVEXEnvironment environment, MetaClass ruleBasedMetaClass) : base(environment, ruleBasedMetaClass) { }

        #endregion

        /// <summary>
        /// internal Property that gets the Name of the Rule. Derivates can Override this Property.
        /// </summary>
        protected override string myName
        {
            get
            {
                return c_Name;
            }
        }

        /// <summary>
        /// gets the name of the property that is checked for name identity
        /// </summary>
        public override string CheckedPropertyName
        {
            // The checked property is always the environment's system name property. If that name
            // cannot be resolved, null disables the search, because the query builder requires a
            // non-empty name.
            get
            {
                string nameValue = "";
                if (m_environment.TryGetSystemString(SystemStrings.NAME, out nameValue))
                    return nameValue;
                return null;
            }
            set
            {
                // The checked property is fixed for this rule, so assigning it is rejected.
                throw new NotSupportedException("You ma not set the CheckedPropertyName");
            }
        }

        /// <summary>
        /// value that is comared allways the same as the BaseClass.Name
        /// </summary>
        /// <param name="proband"></param>
        /// <param name="compareValue"></param>
        /// <returns></returns>
        protected override bool TryGetCompareValue(BaseClass proband, out string compareValue)
        {
            // The compare value comes from BaseClass.Name directly rather than through a property
            // lookup. Any non-null proband therefore yields a value, even a null or empty name.
            compareValue = null;
            if (proband != null)
            {
                compareValue = proband.Name;
                return true;
            }
            return false;
        }
    }
}
