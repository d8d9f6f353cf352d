/*
 * Implements a system rule that blocks edits to an unsaved MetaProperty in two cases: when locked
 * properties changed while a metaclass already uses the property, or when changes affecting tables
 * were made after release to live mode. Each violation is reported as a temporary RuleItem
 * carrying the rule name, a message and the names of the changed properties.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using CYVIVEX.Kernel;
using CYVIVEX.Utility;
using CYVIVEX.Kernel.SystemRule;
using CYVIVEX.Injection;

namespace CYVIVEX.Kernel.SystemRule
{
    #region RuleObject
    internal class MetaPropertyReleasedRule : IRule
    {
        #region overrides
        /// <summary>
        /// One string serves as both Name and Description, and it is copied into every RuleItem
        /// this rule creates.
        /// </summary>
        private static string c_Name = "SysRule.MetaPropertyReleasedRule";
        public virtual string Name
        {
            get 
            {
                return c_Name;
            }
        }

        public virtual string Description
        { 
            get 
            {
                return c_Name;
            }
        }

        public virtual bool IsMetaRule
        {
            get
            {
                return false;
            }
        }

        public virtual bool IsSystemRule
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Creates a temporary RuleItem through the RuleItem system metaclass of the property's
        /// environment. A null property yields null.
        /// </summary>
        protected virtual RuleItem CreateRuleViolation(MetaProperty mProperty, string propertyName, string descr)
        {
            if (mProperty != null)
            {
                var sysRuleItemMetaClass = RuleItem.SystemMetaClass(mProperty.Environment);
                var item = (RuleItem) sysRuleItemMetaClass.CreateTemporaryInstance();
                item.Name = Name;
                item.Description = descr;
                item.PropertyName = propertyName;

                return item;
            }

            return null;
        }

        /// <summary>
        /// Any proband that is not a MetaProperty, and any saved MetaProperty, passes with an empty
        /// violation list.
        /// </summary>
        public virtual bool IsFullfilled(BaseClass proband, out CYVIVEXClassList<RuleItem> violated)
        { 
            bool retVal = true;
            violated = new CYVIVEXClassList<RuleItem>();

            if (proband is MetaProperty)
            {
                var mProperty = (MetaProperty)proband;

                if (!mProperty.IsSaved())
                {
                    string changedProperties;
                    // LockedChangedProperty reports true when locked properties changed and
                    // returns their names, so after the negation hasNoChanges is false in that
                    // case.
                    var hasNoChanges = !mProperty.LockedChangedProperty(out changedProperties);
                    if (!hasNoChanges)
                    {
                        // Passing true to UsedByMetaClasses counts the metaclasses that use the
                        // property; a single one is enough to reject the edit.
                        if (mProperty.UsedByMetaClasses(true).Count > 0)
                        {
                            retVal = false;
                            violated.Add(CreateRuleViolation(mProperty, changedProperties, "Property may not be edited as the MetaProperty is already used on a Metaclass."));
                        }
                    }

                    // The released-state check runs only when the first check passed, so at most
                    // one violation is reported per call.
                    if (retVal)
                    {
                        hasNoChanges = !mProperty.ChangedPropertiesHaveAffectOnTables(out changedProperties);
                        if (!hasNoChanges)
                        {
                            // Changes that affect tables are rejected only once the property is
                            // released to live mode; before that they pass.
                            if (mProperty.ReleasedToLiveMode)
                            {
                                retVal = false;
                                violated.Add(CreateRuleViolation(mProperty, changedProperties, "Property may not be edited as the MetaProperty is released."));
                            }
                        }
                    }
                }
            }

            return retVal;
        }
        #endregion
    }
    #endregion RuleObject

}
