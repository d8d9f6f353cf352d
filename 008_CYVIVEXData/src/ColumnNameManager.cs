/*
 * Builds database column names for properties and parses them back. CreateName puts "PR_" in front
 * of a property name and, for an indexed property, adds "_L" and the index.
 * IsValidPropertyColumnName reverses this and recovers the name and the index. An unindexed name
 * whose last three characters start with "_L" gets a trailing "@", so the parser returns it whole
 * instead of splitting off a false index. The ID and METAID names are bare, while the delete,
 * version, name and tenant names go through CreateName and carry the prefix.
 */
using System;
using CYVIVEX.Kernel;
using System.Security.Permissions;
using System.Text.RegularExpressions;
namespace CYVIVEX.Data
{
    internal class ColumnNameManager : IColumnNameManager
    {
        private const string PROPERTY_COLUMN_PREFIX = "PR_";
        private const string ID_COLUMN_NAME = "ID";
        private const string META_ID_COLUMN_NAME = "METAID";
        private const string DEL_INFO_COLUMN_NAME = "DELSTATUS";
        private const string VERSION_COLUMN_NAME = "VERSION";
        private const string NAME_COLUMN_NAME = "NAME";
        private const string TENANT_COLUMN_NAME = "TENANT";
        private const string IDX_SUFFIX = "_L";
        private const string DEMASK_SUFFIX = "@";

        private const int NO_INDEX = -1;

        public string PropertyPrefix { get { return PROPERTY_COLUMN_PREFIX; } }
        public string IDName { get { return ID_COLUMN_NAME; } }
        public string MetaIDName { get { return META_ID_COLUMN_NAME; } }
        /// <summary>
        /// Resolves through the unindexed CreateName and gives "PR_DELSTATUS". The three properties
        /// below work the same way.
        /// </summary>
        public string DeleteInfoName { get { return CreateName(DEL_INFO_COLUMN_NAME); } }
        public string VersionName { get { return CreateName(VERSION_COLUMN_NAME); } }
        public string NameName { get { return CreateName(NAME_COLUMN_NAME); } }
        public string TenantName { get { return CreateName(TENANT_COLUMN_NAME); } }
        public string IndexSuffix { get { return IDX_SUFFIX; } }

        /// <summary>
        /// Filled on the first call of IndexSuffixRegex and reused after that. Its pattern "_L\d$"
        /// matches "_L" followed by one digit at the very end.
        /// </summary>
        Regex regex = null;
        Regex IndexSuffixRegex()
        {
            if(regex == null)
            {
                var pattern = string.Format("{0}\\d$", IndexSuffix);
                regex = new Regex(pattern);
            }
            return regex;
        }
        
        public string SuffixDeMaskingSuffix { get { return DEMASK_SUFFIX; } }

        public virtual string CreateName(string name)
        {
            return CreateName(name, NO_INDEX);
        }

        public virtual string CreateName(IPropertyDescriptor propDescriptor)
        {
            if (propDescriptor.IDColumn)
            {
                return propDescriptor.Name;
            }
            return CreateName(propDescriptor.Name, propDescriptor.Index);
        }

        /// <summary>
        /// A negative index means the property is unindexed and gets only the prefix, plus a mask
        /// when needed.
        /// </summary>
        public virtual string CreateName(string name, int index)
        {
            if(index < 0)
            {
                var check = string.Format("{0}{1}", PropertyPrefix, name);
                const int suffixLegthDelta = 1;
                // Three characters: the two of "_L" plus one index character. For example,
                // "COST_L5" becomes "PR_COST_L5", whose tail "_L5" starts with "_L", so the result
                // is "PR_COST_L5@". A prefixed name of three characters or fewer is never masked.
                var suffixTotalLength = IndexSuffix.Length + suffixLegthDelta;
                if (check.Length > suffixTotalLength)
                {
                    var suffix = check.Substring(check.Length - suffixTotalLength);
                    if (suffix.StartsWith(IndexSuffix))
                    {
                        if (check.Contains(IndexSuffix))
                        {
                            check = check + SuffixDeMaskingSuffix;
                        }
                    }
                }
                return check;
            }
            else
            {
                // Example: name "COST" with index 2 gives "PR_COST_L2".
                return string.Format("{0}{1}{2}{3}", PropertyPrefix, name, IndexSuffix, index.ToString());
            }
        }

        /// <summary>
        /// The out values are set to "" and -1 first, so they are defined on every return path,
        /// including the false ones.
        /// </summary>
        public virtual bool IsValidPropertyColumnName(string columnName, out string propertyName, out int index)
        {   
            propertyName = "";
            index = NO_INDEX;

            try
            {
                // The bare "ID" column is rejected. A null columnName throws here, is logged in
                // the catch below, and the method returns false.
                if (!columnName.Equals(IDName) && (columnName.StartsWith(PropertyPrefix)))
                {
                    var tStart = PropertyPrefix.Length;
                    propertyName = columnName.Substring(tStart, columnName.Length - tStart);
                    if (propertyName.Length > 0)
                    {
                        // A masked name has every "@" removed and keeps index -1. For example,
                        // "PR_COST_L5@" yields "COST_L5", unindexed.
                        if (propertyName.EndsWith(SuffixDeMaskingSuffix))
                        {
                            propertyName = propertyName.Replace(SuffixDeMaskingSuffix, "");
                            return true;
                        }
                        else if (propertyName.Contains(IndexSuffix) && IndexSuffixRegex().IsMatch(propertyName))
                        {
                            // Only the last character is read as the index; the regex match just
                            // above requires a digit directly after "_L" at the end.
                            var newIndex = propertyName.Substring(propertyName.Length - 1, 1);
                            if (int.TryParse(newIndex, out index))
                            {
                                var suffixLegthDelta = 1;
                                var suffixTotalLength = IndexSuffix.Length + suffixLegthDelta;
                                // cut index suffix form name
                                propertyName = propertyName.Substring(0, propertyName.Length - suffixTotalLength);
                            }
                            else
                            {
                                index = NO_INDEX;
                            }
                            // A column such as "PR__L2" leaves an empty name and is rejected.
                            return propertyName.Length > 0;
                        }
                        // Any other remainder is a plain unindexed property, and index stays -1.
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException((int)EK.Data, this, e);
            }
            return false;
        } 
    }
}
