/*
 * A system rule that checks a meta property's data type and reports a violation when that type is
 * not a simple scalar kind. IsFullfilled casts the proband to MetaProperty and passes its
 * PropertyType to the static IsValidType. When the type fails, it adds a single RuleItem that
 * names the property TYPE to the violation list. A null proband counts as fulfilled and yields an
 * empty list.
 */
using System;

using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
    public class MetaProxyPropertyTypeRule : IRule
    {
        private static String c_Name = "SysRule.ValidMetaProxyPropertyType";
        public String Name { get { return c_Name; } }

        public String Description { get { return c_Name; } }

        public bool IsMetaRule { get { return false; } }

        public bool IsSystemRule { get { return true; } }

        /// <summary>
        /// The out list is created before any check, so callers get an empty list, not null, when
        /// nothing is violated.
        /// </summary>
        public bool IsFullfilled(BaseClass proband, out CYVIVEXClassList<RuleItem> violated)
        {
            violated = new CYVIVEXClassList<RuleItem>();
            bool bResult = true;
            if (proband != null)
            {
                var propType = (proband as MetaProperty).PropertyType;
                if (!IsValidType(propType))
                {
                    // The item only records the failing property name; Operator and Condition are
                    // left unset.
                    var item = (RuleItem)RuleItem.SystemMetaClass(proband.Environment).CreateTemporaryInstance();
                    item.Name = "MetaProxyPropertyTypeRule";
                    item.Description = "MetaProxyPropertyTypeRule";
                    item.PropertyName = "TYPE";
                    violated.Add(item);
                    bResult = false;
                }
            }
            return bResult;
        }

        /// <summary>
        /// Only the seven scalar types Boolean, String, Int, Decimal, Date, Guid and Long pass.
        /// Undefined, the reference, query, geo and Char types, and any value not listed, return
        /// false.
        /// </summary>
        public static bool IsValidType(PropertyTypes propertyType)
        {
            switch (propertyType)
            {
                case PropertyTypes.Undefined:
                    {
                        return false;
                    }
                // Property Types   
                case PropertyTypes.Boolean:
                case PropertyTypes.String:
                case PropertyTypes.Int:
                case PropertyTypes.Decimal:
                case PropertyTypes.Date:
                case PropertyTypes.Guid:
                case PropertyTypes.Long:
                    {
                        return true;
                    }
                // Proxy Types
                case PropertyTypes.Reference:
                case PropertyTypes.ReferenceListReference:
                case PropertyTypes.ReferenceListValue:
                case PropertyTypes.ReferenceListValueReference:
                case PropertyTypes.BaseClass:
                case PropertyTypes.Query:
                case PropertyTypes.QueryHost:
                case PropertyTypes.GeoInformation:
                case PropertyTypes.Char:
                    {
                        return false;
                    }                
                default:
                    {
                        return false;
                    }
            }
        }
    }
}
