using System;
using System.Linq;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Builds default names and descriptions from rule items. An Equals item gives a fixed name,
    /// StartsWith and EndsWith give the affixes, and UpperCase or LowerCase set the case.
    /// </summary>
    public class NameCreatorRule 
        : Rule
        , INameCreatorRule
    {
        #region Rule names
        private const String PREFIX_REFERENCE = "REF_";
        private const String PREFIX_RELATION = "REL_";
        private const String PREFIX_REFERENCEMETAPROPERTY = "REFMP_";
        private const String PREFIX_SCOPE = "SCOPE_";
        private const String PREFIX_VIEWITEM ="VIEWITEM_";
        private const String NAME_SEPARATOR = "_";
        private const String WHITESPACE = " ";

        #endregion
        #region Default descriptions
        private const String DESC_PREFIX_REFERENCE = "";
        private const String DESC_INFIX_RELATION = " <-> ";
        private const String DESC_PREFIX_REFERENCEMETAPROPERTY = "";
        private const String DESC_PREFIX_SCOPE = "->";
        private const String DESC_PREFIX_VIEWITEM = "--> ";
        #endregion
        #region Public interface

        /// <summary>
        /// Creates a new name.
        /// </summary>
        /// <param name="param">Parameter containing thr input for naming.</param>
        /// <exception cref="System.ArgumentNullException">
        /// If <paramref name="param"/> is null.
        /// </exception>
        public virtual String CreateNewName(ActionParameter param)
        {
            String name = null;
            if (param == null)
            {
                throw new System.ArgumentNullException();
            }
            String fullname = GetFullName();
            // A fixed full name from an Equals rule overrides every generated name, whatever the
            // parameter type.
            if (fullname != null)
            {
                return fullname;
            }
            else
            {
                // An unknown parameter type yields null.
                if (param is CreateReferenceActionParameter)
                { name = CreateReferenceName(param as CreateReferenceActionParameter); }
                else if (param is CreateRelationActionParameter)
                { name = CreateRelationName(param as CreateRelationActionParameter); }
                else if (param is CreateReferenceMetaPropertyActionParameter)
                { name = CreateReferenceMetaPropertyName(param as CreateReferenceMetaPropertyActionParameter); }
                else if (param is CreateScopeActionParameter)
                { name = CreateScopeName(param as CreateScopeActionParameter); }
                else if (param is CreateViewItemActionParameter)
                { name = CreateViewItemName(param as CreateViewItemActionParameter); }
            }

            return name;
        }

        /// <summary>
        /// Creates a new description.
        /// </summary>
        /// <param name="param">Parameter containing thr input for names.</param>
        /// <exception cref="System.ArgumentNullException">
        /// If <paramref name="param"/> is null.
        /// </exception>
        public virtual String CreateNewDescription(ActionParameter param)
        {
            if (param == null)
            {
                throw new System.ArgumentNullException();
            }
            // An unknown parameter type yields an empty description, unlike CreateNewName, which
            // returns null.
            String desc = "";
            if (param is CreateReferenceActionParameter)
            { desc = CreateReferenceDescription((param as CreateReferenceActionParameter).ReferenceSource); }
            else if (param is CreateRelationActionParameter)
            { desc = CreateRelationDescription((param as CreateRelationActionParameter).Source, (param as CreateRelationActionParameter).Target); }
            else if (param is CreateReferenceMetaPropertyActionParameter)
            { desc = CreateReferenceMetaPropertyDescription((param as CreateReferenceMetaPropertyActionParameter).Reference); }
            else if (param is CreateScopeActionParameter)
            { desc = CreateScopeDescription((param as CreateScopeActionParameter).Source); }
            else if (param is CreateViewItemActionParameter)
            { desc = CreateViewItemDescription((param as CreateViewItemActionParameter).Source); }

            return desc;
        }
        #endregion

        #region Helper methods

        /// <summary>
        /// Case conversion applies only to the built-in prefix. A prefix configured through
        /// StartsWith is used exactly as given.
        /// </summary>
        private String AdaptDefaultPrefix(String input)
        {
            if (IsUpperCase())
            {
                return input.ToUpper();
            }
            else if (IsLowerCase())
            {
                return input.ToLower();
            }
            else
            {
                return input;
            }
        }

        /// <summary>
        /// Creates a name by using names of source and target object and appending a suffix.
        /// Uses <see cref="NameCreatorRule.GetSuffix"/> to determine this.
        /// </summary>
        /// <param name="source">The source object.</param>
        /// <param name="target">The target object.</param>
        /// <returns>A new name.</returns>

        protected virtual String InternalCreateName(IUBIKObject source, IUBIKObject target)
        {
            // construct basic name
            String name =
                   (source != null ? source.Name + (target != null ? NAME_SEPARATOR : "") : "")
                 + (target != null ? target.Name : "");

            // upper-/lower case
            if (IsUpperCase())
            {
                name = name.ToUpper();
            }
            else if (IsLowerCase())
            {
                name = name.ToLower();
            }

            // suffix
            String sfx = GetSuffix();
            // With no EndsWith rule, nothing is appended.
            if (sfx == null)
            {
                sfx = "";
            }

            return name + sfx;
        }

        /// <summary>
        /// Creates the name for a reference.
        /// </summary>
        /// <param name="param">Parameter containing thr input for naming.</param>
        /// <returns>The generated name.</returns>
        [CYVIVEX.Kernel.Attributes.MethodCustomizing(true)]
        protected virtual String CreateReferenceName(CreateReferenceActionParameter param)
        {
            String pfx = GetPrefix();
            // Example: no StartsWith rule, source "Pump" and no case rule give "REF_Pump".
            return (pfx == null ? AdaptDefaultPrefix(PREFIX_REFERENCE) : pfx) + InternalCreateName(param.ReferenceSource, null);
        }

        /// <summary>
        /// Creates the name for a relation.
        /// </summary>
        /// <param name="param">Parameter containing thr input for naming.</param>
        /// <returns>The generated name.</returns>
        [CYVIVEX.Kernel.Attributes.MethodCustomizing(true)]
        protected virtual String CreateRelationName(CreateRelationActionParameter param)
        {
            String pfx = GetPrefix();
            // An empty StartsWith condition gives an empty prefix, not the default "REL_".
            return (pfx == null ? AdaptDefaultPrefix(PREFIX_RELATION) : pfx) + InternalCreateName(param.Source, param.Target);
        }

        /// <summary>
        /// Creates the name for a reference meta property.
        /// </summary>
        /// <param name="param">Parameter containing thr input for naming.</param>
        /// <returns>The generated name.</returns>
        [CYVIVEX.Kernel.Attributes.MethodCustomizing(true)]
        protected virtual String CreateReferenceMetaPropertyName(CreateReferenceMetaPropertyActionParameter param)
        {
            String rule = GetPrefix();
            return (rule == null ? AdaptDefaultPrefix(PREFIX_REFERENCEMETAPROPERTY) : rule)
                    + InternalCreateName(param.Reference.TargetMetaClass, null);
        }

        /// <summary>
        /// Creates the name for a scope.
        /// </summary>
        /// <param name="param">Parameter containing thr input for naming.</param>
        /// <returns>The generated name.</returns>
        [CYVIVEX.Kernel.Attributes.MethodCustomizing(true)]
        protected virtual String CreateScopeName(CreateScopeActionParameter param)
        {
            String pfx = GetPrefix();
            return (pfx == null ? AdaptDefaultPrefix(PREFIX_SCOPE) : pfx) + InternalCreateName(param.Source, null);
        }

        /// <summary>
        /// Creates the name for a view item.
        /// </summary>
        /// <param name="param">Parameter containing thr input for naming.</param>
        /// <returns>The generated name.</returns>
        [CYVIVEX.Kernel.Attributes.MethodCustomizing(true)]
        protected virtual String CreateViewItemName(CreateViewItemActionParameter param)
        {
            String pfx = GetPrefix();
            return (pfx == null ? AdaptDefaultPrefix(PREFIX_VIEWITEM) : pfx) + InternalCreateName(param.Source, null);
        }

        /// <summary>
        /// Creates a description by using the names of source and target object and performing affix extensions where appropriate.
        /// </summary>
        /// <param name="source">The source object.</param>
        /// <param name="target">The target object.</param>
        /// <param name="prefix">The prefix to use for the description.</param>
        /// <param name="infix">The infix to use for the description.</param>
        /// <param name="suffix">The suffix to use for the description.</param>
        /// <returns>A new description.</returns>
        private String InternalCreateDescription(IUBIKObject source, IUBIKObject target, String prefix = null, String infix = null, String suffix = null)
        {
            // Null affixes concatenate as empty strings. Example for a relation: "Pump <-> Valve".
            // With a null target it is "Pump <-> ".
            return prefix
                   + (source != null ? source.Name + infix : "")
                   + (target != null ? target.Name : "")
                   + suffix;
        }

        /// <summary>
        /// Creates the description for a reference.
        /// </summary>
        /// <param name="param">Parameter containing thr input for naming.</param>
        /// <returns>The generated description.</returns>
        [CYVIVEX.Kernel.Attributes.MethodCustomizing(true)]
        protected virtual String CreateReferenceDescription(MetaClass source)
        {
            // References get no default description, so the result is null.
            return null;
        }

        /// <summary>
        /// Creates the description for a relation.
        /// </summary>
        /// <param name="param">Parameter containing thr input for naming.</param>
        /// <returns>The generated description.</returns>
        [CYVIVEX.Kernel.Attributes.MethodCustomizing(true)]
        protected virtual String CreateRelationDescription(MetaClass source, MetaClass target)
        {
            return InternalCreateDescription(source, target, infix: DESC_INFIX_RELATION);
        }

        /// <summary>
        /// Creates the description for a reference meta property.
        /// </summary>
        /// <param name="param">Parameter containing thr input for naming.</param>
        /// <returns>The generated description.</returns>
        [CYVIVEX.Kernel.Attributes.MethodCustomizing(true)]
        protected virtual String CreateReferenceMetaPropertyDescription(Reference source)
        {
            return null;
        }

        /// <summary>
        /// Creates the description for a scope.
        /// </summary>
        /// <param name="param">Parameter containing thr input for naming.</param>
        /// <returns>The generated description.</returns>
        [CYVIVEX.Kernel.Attributes.MethodCustomizing(true)]
        protected virtual String CreateScopeDescription(RelationalObject source)
        {
            return InternalCreateDescription(source, null, prefix: DESC_PREFIX_SCOPE);
        }

        /// <summary>
        /// Creates the description for a view item.
        /// </summary>
        /// <param name="param">Parameter containing thr input for naming.</param>
        /// <returns>The generated description.</returns>
        [CYVIVEX.Kernel.Attributes.MethodCustomizing(true)]
        protected virtual String CreateViewItemDescription(RelationalObject source)
        {
            return InternalCreateDescription(source, null, prefix: DESC_PREFIX_VIEWITEM);
        }

        /// <summary>
        /// Gets the prefix string. 
        /// </summary>
        /// <returns>
        /// The longest prefix matching condition string or null.
        /// </returns>
        protected virtual String GetPrefix()
        {
            // Null means "no StartsWith rule"; "" means rules exist but none has a condition. The
            // "<=" comparison makes the last of equally long conditions win.
            String prefix = null;
            if (Rules != null)
            {
                // Example: conditions "A_" and "AB_" give "AB_".
                foreach (var rule in from op in Rules where op.Operator == RuleOperator.StartsWith select op)
                {
                    if (prefix == null)
                    {
                        prefix = "";
                    }
                    if (rule.Condition != null && rule.Condition != null && prefix.Length <= rule.Condition.Length)
                    {
                        prefix = rule.Condition;
                    }
                }
            }
            return prefix;
        }

        /// <summary>
        /// Gets the suffix string. 
        /// </summary>
        /// <returns>
        /// The longest suffix matching condition string or null.
        /// </returns>
        protected virtual String GetSuffix()
        {
            String sfx = null;
            if (Rules != null)
            {
                // This uses the same longest-wins selection as GetPrefix, but for EndsWith items.
                foreach (var rule in from op in Rules where op.Operator == RuleOperator.EndsWith select op)
                {
                    if (sfx == null)
                    {
                        sfx = "";
                    }
                    if (rule.Condition != null && rule.Condition != null && sfx.Length <= rule.Condition.Length)
                    {
                        sfx = rule.Condition;
                    }
                }
            }
            return sfx;
        }

        protected virtual String GetFullName()
        {
            String result = null;
            if (Rules != null)
            {
                // The first Equals item with a condition wins, so later Equals items are ignored.
                foreach (var rule in from op in Rules where op.Operator == RuleOperator.Equals select op)
                {
                    if (rule != null && rule.Condition != null)
                    {
                        return rule.Condition;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Check rules to match upper case conversion.
        /// </summary>
        /// <returns>True if upper case matches, false otherwise.</returns>
        protected virtual Boolean IsUpperCase()
        {
            if (Rules != null)
            {
                // Any UpperCase item switches it on. UpperCase is checked before LowerCase, so it
                // wins when both are present.
                foreach (var rule in from op in Rules where op.Operator == RuleOperator.UpperCase select op)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Check rules to match lower case conversion.
        /// </summary>
        /// <returns>True if lower case matches, false otherwise.</returns>
        protected virtual Boolean IsLowerCase()
        {
            if (Rules != null)
            {
                foreach (var rule in from op in Rules where op.Operator == RuleOperator.LowerCase select op)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
