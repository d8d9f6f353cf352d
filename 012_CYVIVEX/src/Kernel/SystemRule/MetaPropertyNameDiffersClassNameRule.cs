using System;
using System.Collections.Generic;



namespace CYVIVEX.Kernel.SystemRule
{
    // #####################################################
    // ##
    // ##    MetaPropertyNameDiffersClassNameRule
    // ##
    // #####################################################
    /// <summary>
    /// represent the standard rule to validate the MetaProtreis of a MetaClass for name identity
    /// </summary>
    internal class MetaPropertyNameDiffersClassNameRule : IRule
    {
        #region Private Members

        /// <summary>
        /// The rule's identifier string; Name and Description both return this value, so changing
        /// it changes how violations are labelled.
        /// </summary>
        private static string                   c_Name                      = "SysRule.MetaPropertyNameDiffersClassNameRul";

        #endregion

        #region IRule Members

        /// <summary>
        /// Name of the Rule
        /// </summary>
        public virtual string Name
        {
            get
            {
                return c_Name;
            }
        }

        /// <summary>
        /// Description of the Rule
        /// </summary>
        public virtual string Description
        {
            get
            {
                return c_Name;
            }
        }

        /// <summary>
        /// gets if the rule is a internal meta rules or not
        /// </summary>
        public virtual bool IsMetaRule
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// gets if the rule is a internal system rule or not
        /// </summary>
        public virtual bool IsSystemRule
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// This methods is used to create the rule specific RulItem if the rule is not fullfilled 
        /// </summary>
        /// <param name="mProperty"></param>
        /// <param name="name"></param>
        /// <param name="descr"></param>
        /// <returns></returns>
        protected virtual RuleItem CreateRuleViolation(MetaProperty mProperty, string name, string descr)
        {
            // Without a property there is no environment from which to create the temporary
            // RuleItem, so null is returned instead.
            if (mProperty != null)
            {
                // The item is a temporary instance of the system RuleItem class, so reporting a
                // violation creates no persistent object.
                RuleItem item = (RuleItem)RuleItem.SystemMetaClass(mProperty.Environment).CreateTemporaryInstance();
                item.Name = name;
                item.Description = descr;
                // Violations of this rule always point at the name property of the offending
                // MetaProperty.
                item.PropertyName = nameof(SystemStrings.NAME);
                return item;
            }
            return null;
        }

        /// <summary>
        /// Validates the instance according to the rule
        /// </summary>
        /// <param name="proband">object to be validated</param>
        /// <param name="violated">List of rule violations or null returned by out parameter</param>
        /// <returns>returns True if the object is fullfills the rule; otherwise false</returns>
        public virtual bool IsFullfilled(BaseClass proband, out CYVIVEXClassList<RuleItem> violated)
        {
            // The list is always created, even when the rule holds, so callers receive an empty
            // list rather than null.
            violated = new CYVIVEXClassList<RuleItem>();
            bool ok = true;
            if (proband != null)
            {
                // case: metaProperty
                if (proband is MetaProperty)
                {
                    MetaProperty metaProperty = (MetaProperty)proband;

                    // A single MetaProperty is compared only with its own owner class, not with
                    // other classes that inherit it.
                    ok = MetaPropertyNameIsValid(metaProperty, metaProperty.OwnerMetaClass);
                    if (!ok)
                        violated.Add(CreateRuleViolation(metaProperty, Name, "must not be equal it's MetaClass Name"));

                    // A MetaProperty returns here, so the MetaClass branch never runs for it.
                    return ok;
                }

                // case: metaClass
                if (proband is MetaClass)
                {
                    ok = true;
                    MetaClass mc = (MetaClass)proband;
                    // Every property of the class is checked and each failing one adds its own
                    // violation. For example, two properties both named like the class give two
                    // items and false.
                    foreach (MetaProperty mp in mc.MetaProperties)
                    {
                        bool mpOK = MetaPropertyNameIsValid(mp, mc);
                        // The result is combined with AND so that one failure makes the whole
                        // class fail while the loop still collects every other violation.
                        ok &= mpOK;
                        if (!mpOK)
                            violated.Add(CreateRuleViolation(mp, Name, "must not be equal it's MetaClass Name"));
                    }
                }
                // Any other kind of object reaches this point with ok still true, so it always
                // passes.
                return ok;
            }
            // A null proband always passes.
            return true;
        }

        private bool MetaPropertyNameIsValid(MetaProperty mProp, MetaClass mClass)
        {
            // A missing property or class counts as valid. The comparison is ordinal and
            // case-sensitive, so "Pump" and "pump" do not conflict.
            return !(mProp != null && mClass != null && string.Equals(mProp.Name, mClass.Name));
        }
        #endregion
    }
}
