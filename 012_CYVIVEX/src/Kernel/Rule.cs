using System;

using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// A rule is a set of rule items linked through the rule-item relation. It is fulfilled only
    /// when every item holds.
    /// </summary>
    public class Rule
        : ContentClass
        , IRule
    {
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            return (environment != null ? environment.GetSystemMetaClass(SystemObjects.RULE) : null);
        }

        public virtual CYVIVEXClassList<RuleItem> Rules    
        {
            get
            {
                // NOTE: if containment of old version of rule contains any other BaseClasses that are no RuleItem,
                // an exception is thrown.
                return RelatesTo(SystemObjects.RELATION_RULE_ITEM).ConvertToRuleItems();
            }
        }

        /// <summary>
        /// Adds a property rule to this Rule.
        /// </summary>
        /// <param name="propertyName">The property to evaluate.</param>
        /// <param name="ruleOperator">The ruleoperator</param>
        /// <param name="compareValue">The value to compare against</param>
        public void AddPropertyRule(String propertyName, RuleOperator ruleOperator, String compareValue)
        {
            // The item is created persistently and then linked. Properties are set before
            // AddRelation, so the item is complete when it is related.
            var newRuleItem = (RuleItem)
                              RuleItem.SystemMetaClass(this.Environment).CreateNewInstance();

            newRuleItem.Operator = ruleOperator;
            newRuleItem.Condition = compareValue;
            newRuleItem.PropertyName = propertyName;

            var relRuleItem = Environment.GetSystemRelation(SystemObjects.RELATION_RULE_ITEM);
            AddRelation(relRuleItem, newRuleItem);
        }

        public Boolean IsFullfilled(BaseClass proband, out CYVIVEXClassList<RuleItem> violatesTo)
        {
            violatesTo = new CYVIVEXClassList<RuleItem>();
            Boolean allFullfilled = true;
            // All items are evaluated, even after a failure, so violatesTo lists every violated
            // item. A rule with no items is fulfilled.
            foreach (var item in this.Rules)
            {
                if (!item.RuleFullfilled(proband))
                {
                    allFullfilled = false;
                    violatesTo.Add(item);
                }
            }
            return allFullfilled;
        }

        /// <summary>
        /// Returns true if the rule is fullfilled of the given <paramref name="proband"/>. False otherwise.
        /// </summary>
        /// <param name="proband">The object to check for a fullfilled rule.</param>
        /// <returns>True if the fullfilled, false otherwise</returns>
        public Boolean IsFullfilled(BaseClass proband)
        {
            CYVIVEXClassList<RuleItem> violatesTo = null;
            return IsFullfilled(proband, out violatesTo);
        }

        /// <summary>
        /// Gets or sets whether this is a meta rule, which requires another rule to be fullfilled, to even apply.
        /// </summary>
        public virtual Boolean IsMetaRule 
        { 
            get
            {
                BaseProperty prop = null;
                // Without this system property, the getter reports false and the setter is a
                // no-op.
                if (TryGetSystemProperty(SystemStrings.ISMETARULE, typeof(Property<Boolean>), out prop))
                {
                    return ((Property<Boolean>)prop).Value;
                }
                return false;
            }
            set
            {
                BaseProperty prop = null;
                if (TryGetSystemProperty(SystemStrings.ISMETARULE, typeof(Property<Boolean>), out prop))
                {
                    ((Property<Boolean>)prop).Value = value;
                } 
            }
        }

        /// <summary>
        /// Gets or sets whether this is a system rule, that cannot be assigned to an relation to any ubikobject.
        /// </summary>
        public virtual Boolean IsSystemRule 
        {
            get
            {
                BaseProperty prop = null;
                if (TryGetSystemProperty(SystemStrings.ISSYSTEMRULE, typeof(Property<Boolean>), out prop))
                {
                    return ((Property<Boolean>)prop).Value;
                }
                return false;
            }
            set
            {
                BaseProperty prop = null;
                if (TryGetSystemProperty(SystemStrings.ISSYSTEMRULE, typeof(Property<Boolean>), out prop))
                {
                    ((Property<Boolean>)prop).Value = value;
                }
            }
        }
    }
}
