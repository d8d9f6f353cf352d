/*
 * Holds one condition, stored as a property name, an operator and a condition text on a content
 * object, and tests one property of another object against it. RuleFullfilled reads the proband's
 * property type and maps it to a CLR type. EvaluateRuleItem then reads the value as that type and
 * dispatches on the operator to a private Eval helper. Equality and ordering helpers convert the
 * condition text to the value type through ConditionValue and TryGetConditionValue, while the
 * string helpers use Condition directly. A missing property, a failed read, a failed conversion or
 * an operator unsuited to the type yields false.
 */
using System;
using System.Linq;

using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
    using Op = RuleOperator;
    public class RuleItem
        : ContentClass
    {
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            return (environment != null ? environment.GetSystemMetaClass(SystemObjects.RULEITEM) : null);
        }

        /// <summary>
        /// Names the proband property that RuleFullfilled and EvaluateRuleItem read; it returns
        /// null when no value can be read.
        /// </summary>
        public virtual String PropertyName
        {
            get
            {
                String result;
                if(TryGetPropertyValue<String>(SystemStrings.RULEPROPERTYNAME, out result))
                {
                    return result;
                }
                return null;
            }
            set
            {
                TrySetPropertyValue<String>(SystemStrings.RULEPROPERTYNAME, value);
            }
        }

        /// <summary>
        /// The operator is stored as its integer value. A missing value, or an integer that is not
        /// a RuleOperator member, falls back to Equals, so an unset item acts as an equality test.
        /// </summary>
        public virtual Op Operator
        {
            get
            {
                int intVal;
                if(TryGetPropertyValue<int>(SystemStrings.OPERATOR, out intVal))
                {
                    if (Enum.IsDefined(typeof(Op), intVal))
                    {
                        return (Op)intVal;
                    }
                }
                return Op.Equals;
            }
            set
            {
                TrySetPropertyValue<int>(SystemStrings.OPERATOR, (int)value);
            }
        }

        /// <summary>
        /// When set, this object replaces the Condition text as the comparison value. While it is
        /// null, ConditionValue reads Condition again on each access.
        /// </summary>
        private Object m_conditionValue = null;

        internal virtual Object ConditionValue
        {
            get
            {
                if (m_conditionValue == null)
                {
                    return Condition;
                }
                return m_conditionValue;
            }
            set
            {
                m_conditionValue = value;
            }
        }

         
        /// <summary>
        /// Converts ConditionValue to T for equality and ordering, returning false instead of
        /// throwing. For example, with T Int32 a Condition of "42" gives 42, while "4x" makes
        /// ChangeType throw and the method returns false with default(T).
        /// </summary>
        private Boolean TryGetConditionValue<T>(out T conditionValue)
        {            
            conditionValue =default(T);
            try
            {
                Object value = ConditionValue;
                // Convert.ChangeType cannot build a Guid from a string, so Guid text is parsed
                // here first; malformed text throws and is caught below.
                if (typeof(T) == typeof(Guid) && value is String)
                {
                    value = new Guid((String)value);
                }
                // Convert.ChangeType throws for DateTime strings in an unsupported format,
                // or custom types. Such failures are swallowed and reported as false.
                conditionValue = (T)Convert.ChangeType(value, typeof(T));
                return true;
            }
            catch (Exception)
            {                
            }

            return false;            
        }

        /// <summary>
        /// An unreadable condition reads as the empty string, not null, so the string helpers can
        /// pass it to Contains, StartsWith and Regex directly.
        /// </summary>
        public virtual String Condition
        {
            get
            {
                String result;
                if (TryGetValue<String>(SystemStrings.RULECONDITION, out result))
                {
                    return result;
                }
                return "";
            }
            set
            {
                TrySetPropertyValue<String>(SystemStrings.RULECONDITION, value);
            }
        }

        /// <summary>
        /// Checks if this rule is fullfilled for the given proband.
        /// </summary>
        /// <param name="proband">The object to check.</param>
        /// <returns>True of the rule is fullfilled of the proband, false otherwise.</returns>
        public virtual Boolean RuleFullfilled(BaseClass proband)
        {
            // A null proband, a missing property, an Undefined type or an unlisted type such as
            // the reference list types all end in false.
            if (proband != null)
            {
                BaseProperty prop = null;
                if (proband.TryGetProperty(PropertyName, out prop))
                {
                    // Picks the type the value is read as. Reference, query and base class values
                    // are compared as text, Char as a string, and Decimal as Double, so a
                    // Condition of "1.5" is converted to Double before comparing.
                    switch (prop.PropertyType)
                    {
                        case PropertyTypes.Undefined: { break; }
                        case PropertyTypes.Boolean: { return EvaluateRuleItem<Boolean>(proband); }
                        case PropertyTypes.String:
                        case PropertyTypes.Query:
                        case PropertyTypes.QueryHost:
                        case PropertyTypes.Reference:
                        case PropertyTypes.BaseClass: { return EvaluateRuleItem<String>(proband); }
                        case PropertyTypes.Int: { return EvaluateRuleItem<Int32>(proband); }
                        case PropertyTypes.Long: { return EvaluateRuleItem<Int64>(proband); }
                        case PropertyTypes.Decimal: { return EvaluateRuleItem<Double>(proband); }
                        case PropertyTypes.Date: { return EvaluateRuleItem<DateTime>(proband); }
                        case PropertyTypes.Guid: { return EvaluateRuleItem<Guid>(proband); }
                        case PropertyTypes.Char: { return EvaluateRuleItem<String>(proband); }
                        case PropertyTypes.GeoInformation: { return EvaluateRuleItem<GeoInformation>(proband); }
                    }
                }
            }
            return false;
        }

        #region Rule evaluation helpers

        private Boolean EvalEquals<T>(T value)
        {
            // A null value matches only an empty Condition, so an Equals item with no condition
            // requires the value to be unset.
            if (value == null)
            {
                return String.IsNullOrEmpty(Condition);
            }
            else
            {
                T convertedValue;
                if (TryGetConditionValue<T>(out convertedValue))
                {
                    // DateTime values are compared by their string form, so values that print the
                    // same, for example values that differ only in milliseconds, count as equal.
                    if (value is DateTime)
                    {
                        // save date compare
                        return value.ToString().Equals(convertedValue.ToString());
                    }
                    return value.Equals(convertedValue);
                }
            }
            return false;
        }

        /// <summary>
        /// Queries the proband's meta class for other objects, excluding the proband's own UID,
        /// whose PropertyName equals the value. The value is unique only if that query returns an
        /// empty list; a null result, or a proband without a meta class, counts as not unique.
        /// </summary>
        private Boolean EvalValueIsUnique<T>(T value, BaseClass proband)
        {
            if (proband != null && proband.MetaClass != null)
            {
                Query query = Query.CreateTemporaryInstance(Environment, proband.MetaClass);

                query.AddSearchCriterionForID(proband.UID, QuerySearchItemOperator.NotEqual, true);
                query.AddSearchCriterion(PropertyName, -1, value, QuerySearchItemOperator.Equals, true);

                CYVIVEXClassList<BaseClass> results = query.Evaluate();
                if(results != null && results.Count == 0)
                {
                    return true;
                }
            }

            return false;
        }

        private Boolean EvalLike(String value)
        {
            if (value == null)
            {
                return String.IsNullOrEmpty(Condition);
            }
            else
            {
                // Condition is a regular expression, and IsMatch succeeds on a match anywhere in
                // the value. For example, pattern "b" matches "abc"; a whole-value match needs ^
                // and $ anchors.
                return System.Text.RegularExpressions.Regex.IsMatch(value, Condition);
            }
        }

        private Boolean EvalInclude(String value)
        {
            // A null value never includes the condition and always excludes it. An empty Condition
            // is contained in every string, so Includes passes and Excludes fails for any non-null
            // value.
            if (value == null) { return false; }
            return value.Contains(Condition);
        }
        private Boolean EvalExclude(String value)
        {
            if (value == null) { return true; }
            return !value.Contains(Condition);
        }
        private Boolean EvalStartsWith(String value)
        {
            if (value == null)
            {
                return String.IsNullOrEmpty(Condition);
            }
            else
            {
                return value.StartsWith(Condition);
            }
        }
        private Boolean EvalEndsWith(String value)
        {
            if (value == null)
            {
                return String.IsNullOrEmpty(Condition);
            }
            else
            {
                return value.EndsWith(Condition);
            }
        }
        private Boolean EvalUpperCase(String value)
        {
            if (value == null) { return false; }
            // A value passes when upper-casing leaves it unchanged. Strings without letters, such
            // as "123", therefore pass both this test and the lower case test, while null passes
            // neither.
            return value.Equals(value.ToUpper());
        }
        private Boolean EvalLowerCase(String value)
        {
            if (value == null) { return false; }
            return value.Equals(value.ToLower());
        }

        /// <summary>
        /// Returns the comparison of the value with the converted condition. It returns null when
        /// the value is null or the condition cannot be converted to T, which makes both
        /// GreaterThan and LowerThan fail.
        /// </summary>
        private Int32? EvalCompareTo<T>(IComparable value)
        {
            T conditionCompare;
            if (value != null
                && TryGetConditionValue<T>(out conditionCompare))
            {
                return value.CompareTo(conditionCompare);
            }
            return null;
        }
        /// <summary>
        /// For an Int value of 5 and a Condition of "3", CompareTo is positive and the check
        /// passes; with "5" it is 0, so neither GreaterThan nor LowerThan passes.
        /// </summary>
        private Boolean EvalGreaterThan<T>(IComparable value)
        {
            Int32? result = EvalCompareTo<T>(value);
            return (result.HasValue && result > 0);
        }
        private Boolean EvalLowerThan<T>(IComparable value)
        {
            Int32? result = EvalCompareTo<T>(value);
            return (result.HasValue && result < 0);
        }

        /// <summary>
        /// Counts non-overlapping occurrences by cutting the string after each match. For value
        /// "a,b,c" and condition "," the count is 2, so a limit of 1 fails, and "aaa" with
        /// condition "aa" counts only 1. An empty value, an empty condition or a negative maxCount
        /// always passes.
        /// </summary>
        public static Boolean EvalDoesNotIncludeMoreThan(String value, String condition, Int32 maxCount)
        {
            if (!String.IsNullOrEmpty(value)
                && !String.IsNullOrEmpty(condition)
                && maxCount >= 0)
            {
                Int32 incCount = 0;
                String rest = value;
                // Each pass removes at least condition.Length characters, and an empty condition
                // is excluded above, so the loop ends.
                while(rest.Contains(condition))
                {
                    incCount++;
                    Int32 index = rest.IndexOf(condition);
                    rest = rest.Substring(index + condition.Length);
                }
                return (incCount <= maxCount);
            }
            return true;
        }

        #endregion
        /// <summary>
        /// Evaluates the item depending on its operator and the values defined.
        /// </summary>
        /// <typeparam name="T">The type to evaluate.</typeparam>
        /// <param name="proband">The object to evaluate.</param>
        /// <returns>True if the evaluation has been fullfilled, false otherwise.</returns>
        private Boolean EvaluateRuleItem<T>(BaseClass proband)
        {
            T value;
            if (proband.TryGetValue<T>(this.PropertyName, out value))
            {
                #region Use rule operator to verify contents
                switch (this.Operator)
                {
                    case Op.Equals:
                        {
                            return EvalEquals<T>(value);
                        }
                    case Op.Like:
                        {
                            // String-only operators break out for any other T and so fail; for
                            // example, Like on an Int property is never fulfilled.
                            if (typeof(T) == typeof(String))
                            {
                                return EvalLike(value as String);
                            }
                            break;
                        }
                    case Op.GreaterThan:
                        {
                            if (value is IComparable)
                            {
                                return EvalGreaterThan<T>(value as IComparable);
                            }
                            break;
                        }
                    case Op.LowerThan:
                        {
                            if (value is IComparable)
                            {
                                return EvalLowerThan<T>(value as IComparable);
                            }
                            break;
                        }
                    case Op.Includes:
                        {
                            if (typeof(T) == typeof(String))
                            {
                                return EvalInclude(value as String);
                            }
                            break;
                        }
                    case Op.Excludes:
                        {
                            if (typeof(T) == typeof(String))
                            {
                                return EvalExclude(value as String);
                            }
                            break;
                        }
                    case Op.DoesNotIncludeMoreThanOne:
                        {
                            if (typeof(T) == typeof(String))
                            {
                                // Uses a fixed limit of one, so the condition text may appear at
                                // most once in the value.
                                return EvalDoesNotIncludeMoreThan(value as String, Condition, 1);
                            }
                            break;
                        }
                    case Op.UpperCase:
                        {
                            if (typeof(T) == typeof(String))
                            {
                                return EvalUpperCase(value as String);
                            }
                            break;
                        }
                    case Op.LowerCase:
                        {
                            if (typeof(T) == typeof(String))
                            {
                                return EvalLowerCase(value as String);
                            }
                            break;
                        }
                    case Op.StartsWith:
                        {
                            if (typeof(T) == typeof(String))
                            {
                                return EvalStartsWith(value as String);
                            }
                            break;
                        }
                    case Op.EndsWith:
                        {
                            if (typeof(T) == typeof(String))
                            {
                                return EvalEndsWith(value as String);
                            }
                            break;
                        }
                    case Op.ValueIsUnique:
                        {
                            // Uniqueness applies to any value type because it compares through a
                            // query, not through the condition text.
                            return EvalValueIsUnique<T>(value, proband);
                        }

                }
                #endregion 
            }
            return false; // item missing equals not fullfilled
        }
    }
}
