/*
 * A QueryItem is a stored content object that describes one filter row, with a value, an operator
 * text, an index and three flags. Query.InitSearchCriteria turns it into a search criterion. Each
 * accessor reads or writes a system property and falls back to a default when that property is
 * missing.
 */
using System;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
    public class QueryItem : ContentClass
    {
        #region MetaClass

        /// <summary>
        /// Returns null when the environment is null.
        /// </summary>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            return environment?.GetSystemMetaClass(SystemObjects.QUERYITEM);
        }

        #endregion

        #region filter

        /// <summary>
        /// returns the filter value
        /// </summary>
        public virtual object FilterValue
        {
            // The system name is resolved first and the property is then looked up under it. The
            // result is null when there is no such property.
            get
            {
                BaseProperty property;
                string sPropertyName = GetSystemName(SystemStrings.FILTERVALUE);
                if (TryGetProperty(sPropertyName, out property))
                {
                    return property.GetValue();
                }
                return null;
            }
            // When the property is missing, the value is dropped silently.
            set
            {
                BaseProperty property;
                string sPropertyName = GetSystemName(SystemStrings.FILTERVALUE);
                if (TryGetProperty(sPropertyName, out property))
                {
                    property.SetValue(value);
                }
            }
        }

        /// <summary>
        /// Returns the display text, or an empty string when the property is missing.
        /// Query.ConvertToCriteriaOperator maps an empty string to Equals.
        /// </summary>
        public virtual string Operator
        {
            get
            {
                BaseProperty result;
                if (TryGetSystemProperty(SystemStrings.OPERATOR, typeof(Property<string>), out result))
                {
                    return result.DisplayValue();
                }
                return "";
            }
            set
            {
                BaseProperty prop;
                if (TryGetSystemProperty(SystemStrings.OPERATOR, typeof(Property<string>), out prop))
                {
                    prop.SetValue(value);
                }
            }
        }


        /// <summary>
        /// Falls back to -1 when the property is missing; Query copies this value into the
        /// criterion's Index unchanged.
        /// </summary>
        public virtual int Index
        {
            get
            {
                BaseProperty result;
                if (TryGetSystemProperty(SystemStrings.FILTERINDEX, typeof(Property<int>), out result))
                {
                    return ((Property<int>)result).Value;
                }
                return -1;
            }
            set
            {
                BaseProperty prop;
                if (TryGetSystemProperty(SystemStrings.FILTERINDEX, typeof(Property<int>), out prop))
                {
                    ((Property<int>)prop).Value = value;
                }
            }
        }

        /// <summary>
        /// Falls back to false when the property is missing, and setting the value is a no-op in
        /// that case.
        /// </summary>
        public virtual bool LogicalAnd
        {
            get
            {
                BaseProperty result;
                if (TryGetSystemProperty(SystemStrings.LOGICALAND, typeof(Property<bool>), out result))
                {
                    return ((Property<bool>)result).Value;
                }
                return false;
            }
            set
            {
                BaseProperty prop;
                if (TryGetSystemProperty(SystemStrings.LOGICALAND, typeof(Property<bool>), out prop))
                {
                    ((Property<bool>)prop).Value = value;
                }
            }
        }

        /// <summary>
        /// When true, it takes precedence over LikeComparison and Operator in
        /// Query.ConvertToCriteriaOperator, so the criterion becomes IsNull.
        /// </summary>
        public virtual bool IsNull
        {
            get
            {
                BaseProperty result;
                if (TryGetSystemProperty(SystemStrings.ISNULL, typeof(Property<bool>), out result))
                {
                    return ((Property<bool>)result).Value;
                }
                return false;
            }
            set
            {
                BaseProperty prop;
                if (TryGetSystemProperty(SystemStrings.ISNULL, typeof(Property<bool>), out prop))
                {
                    ((Property<bool>)prop).Value = value;
                }
            }
        }

        /// <summary>
        /// When true and IsNull is false, the criterion becomes Like no matter what the operator
        /// text says.
        /// </summary>
        public virtual bool LikeComparison
        {
            get
            {
                BaseProperty result;
                if (TryGetSystemProperty(SystemStrings.LIKECOMPARISON, typeof(Property<bool>), out result))
                {
                    return ((Property<bool>)result).Value;
                }
                return false;
            }
            set
            {
                BaseProperty prop;
                if (TryGetSystemProperty(SystemStrings.LIKECOMPARISON, typeof(Property<bool>), out prop))
                {
                    ((Property<bool>)prop).Value = value;
                }
            }
        }

        #endregion

    }
}
