/*
 * Base for rules that compare equal by Name and Description only. Concrete rules supply these
 * values, the meta and system flags, the check in IsFullfilled and the way a violation item is
 * built. Equals(object) forwards to Equals(IRule) for any IRule, so a rule of another class with
 * the same Name and Description also counts as equal.
 */
using System;

using CYVIVEX.Service;

namespace CYVIVEX.Kernel.SystemRule
{
    internal abstract class AbstractEquatableRule : IRule, IEquatable<IRule>
    {
        public AbstractEquatableRule(CYVIVEXEnvironment environment)
        {
            m_environment = environment;
        }

        public override bool Equals(object other)
        {
            return other != null && other is IRule && this.Equals((IRule)other);
        }

        #region IEquatable<IRule> Members

        public virtual bool Equals(IRule other)
        {
            // Two null names match, but a null and a non-null name do not. Description follows the
            // same rule, and both must match. For example, names "A" and "A" with descriptions
            // null and "x" give false.
            if (other != null)
            {
                if (this.Name != null)
                {
                    if (!this.Name.Equals(other.Name))
                    {
                        return false;
                    }
                }
                else if (other.Name != null)
                {
                    return false;
                }

                if (this.Description != null)
                {
                    if (!this.Description.Equals(other.Description))
                    {
                        return false;
                    }
                }
                else if (other.Description != null)
                {
                    return false;
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region Methods

        protected abstract RuleItem CreateRuleViolation(string propertyName, string name, string descr);
        


        #endregion

        #region attributes
        /// <summary>
        /// Environment given at construction, used by subclasses to read system strings and meta
        /// classes.
        /// </summary>
        protected CYVIVEXEnvironment m_environment;
        #endregion

        #region IRule Members
        #region abstract
        public abstract string Name
        {
            get;
        }

        public abstract string Description
        {
            get;
        }

        public abstract bool IsMetaRule
        {
            get;
        }

        public abstract bool IsSystemRule
        {
            get;
        }

        public abstract bool IsFullfilled(BaseClass proband, out CYVIVEXClassList<RuleItem> violated);
        #endregion
        #endregion
    }
}
