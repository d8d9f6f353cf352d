using System;
using System.Collections.Generic;
using System.Linq;

using SystemStrings = CYVIVEX.Kernel.SystemStrings;

namespace CYVIVEX.Kernel.SystemRule
{
    // #####################################################
    // ##
    // ##    UniqueStringPropertyRule
    // ##
    // #####################################################
    /// <summary>
    /// represent the standard rule to validate BaseClass Objects for name identity
    /// </summary>
    internal class UniqueStringPropertyRule : AbstractEquatableRule
    {
        #region Private Members

        /// <summary>
        /// Shared identifier of the generic rule; derived rules replace it by overriding myName.
        /// </summary>
        private static string                   c_Name                      = "SysRule.UniquePropertyValue";
        /// <summary>
        /// Defaults to true; SetIsMetaRule lets callers inside the assembly report the rule as a
        /// non-meta rule.
        /// </summary>
        private bool                            m_isMetaRule                = true;

        #endregion

        #region Constructor

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="environment"></param>
        public UniqueStringPropertyRule(CYVIVEXEnvironment environment) : base(environment) { }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="environment"></param>
        /// <param name="ruleBasedMetaClass"></param>
        public UniqueStringPropertyRule(CYVIVEXEnvironment environment, MetaClass ruleBasedMetaClass) : base(environment) { this.RuleBasement = ruleBasedMetaClass; }

        #endregion


        #region Internal Properties

        /// <summary>
        /// the base class that will be taken to start the search for class instances
        /// </summary>
        protected MetaClass RuleBasement { get; set; }

        /// <summary>
        /// internal Property that gets the Name of the Rule. Derivates can Override this Property.
        /// </summary>
        protected virtual string myName
        {
            get
            {
                return c_Name;
            }
        }

        #endregion

        #region IRule Members

        /// <summary>
        /// Name of the Rule
        /// </summary>
        public override string Name
        {
            get
            {
                return myName;
            }
        }

        /// <summary>
        /// Description of the Rule
        /// </summary>
        public override string Description
        {
            get
            {
                return myName;
            }
        }

        /// <summary>
        /// gets if the rule is a internal meta rules or not
        /// </summary>
        public override bool IsMetaRule
        {
            get
            {
                return m_isMetaRule;
            }
        }

        internal virtual void SetIsMetaRule(bool value)
        {
            m_isMetaRule = value;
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
        /// This methods is used to create the rule specific RulItem if the rule is not fullfilled 
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="name"></param>
        /// <param name="descr"></param>
        /// <returns></returns>
        protected override RuleItem CreateRuleViolation(string propertyName, string name, string descr)
        {
            // Each violation is a temporary RuleItem instance and is not persisted.
            RuleItem item = (RuleItem)RuleItem.SystemMetaClass(m_environment).CreateTemporaryInstance();
            item.Name = name;
            item.Description = descr;
            item.PropertyName = propertyName;
            return item;
        }

        /// <summary>
        /// name of the BaseClass property that that is checked whether the compareValue already exists
        /// </summary>
        public virtual string CheckedPropertyName { get; set; }


        /// <summary>
        /// method that creates the TempInstance-Query used to search for existing instances with the same property compareValue
        /// </summary>
        /// <param name="mClass"></param>
        /// <param name="proband"></param>
        /// <param name="compareValue"></param>
        /// <returns></returns>
        protected virtual Query InitializeSearchForPropertyValueQuery(MetaClass mClass, BaseClass proband, string compareValue)
        {
            // Without a checked property name no query is built, and IsFullfilled then treats the
            // proband as valid.
            if (!String.IsNullOrEmpty(this.CheckedPropertyName))
            {
                // The query covers mClass, which IsFullfilled may already have widened to the rule
                // basement.
                Query query = Query.CreateTemporaryInstance(m_environment, mClass);

                // exclude the probands object instance from the search
                query.AddSearchCriterionForID(proband.UID, QuerySearchItemOperator.NotEqual, true);
                // The value is matched for equality on the checked property. Any remaining hit
                // means another instance already holds the value.
                query.AddSearchCriterion<string>(this.CheckedPropertyName, -1, compareValue, QuerySearchItemOperator.Equals, true);
                return query;
            }
            return null;
        }

        /// <summary>
        /// the value that will be compared against
        /// </summary>
        /// <param name="proband"></param>
        /// <param name="compareValue"></param>
        /// <returns></returns>
        protected virtual bool TryGetCompareValue(BaseClass proband, out string compareValue)
        {
            if (proband != null)
            {
                // If the property is missing or not a string, TryGetValue fails and the rule is
                // skipped, not violated.
                return proband.TryGetValue<string>(this.CheckedPropertyName, out compareValue);
            } 
            compareValue = null;
            return false;
        }

        /// <summary>
        /// Validates the instance according to the rule
        /// </summary>
        /// <param name="proband">object to be validated</param>
        /// <param name="violated">List of rule violations or null returned by out parameter</param>
        /// <returns>returns True if the object is fullfills the rule; otherwise false</returns>
        public override bool IsFullfilled(BaseClass proband, out CYVIVEXClassList<RuleItem> violated)
        {
            // The list is always returned, even when empty, so callers need not test for null.
            violated = new CYVIVEXClassList<RuleItem>();
            if (proband != null && proband.MetaClass != null)
            {
                MetaClass mClass = proband.MetaClass;
                // The search widens to the basement only when the proband's class derives from it.
                // Unrelated classes keep their own scope.
                if (this.RuleBasement != null && mClass != null && mClass.IsDerivateOf(this.RuleBasement))
                    mClass = this.RuleBasement;


                string compareValue = null;
                if (TryGetCompareValue(proband, out compareValue))
                {
                    Query query = InitializeSearchForPropertyValueQuery(mClass, proband, compareValue);
                    if (query != null)
                    {
                        // Any single other instance found is enough to report a violation; the
                        // count beyond one does not matter.
                        CYVIVEXClassList<BaseClass> result = query.Evaluate();

                        if (result != null && result.Count > 0)
                        {
                            // The violation names the proband and points at the checked property.
                            // For example, a second object named "P-1" in the same scope produces
                            // one item named "P-1".
                            violated.Add(this.CreateRuleViolation(CheckedPropertyName, proband.Name, "name is not unique"));
                            return false;
                        }
                    }
                    // A missing query or an empty result both count as fulfilled.
                    return true;
                }
            }
            // A null proband, a proband without a MetaClass, or a value that cannot be read all
            // pass the rule.
            return true;
        }
        #endregion
    }
}
