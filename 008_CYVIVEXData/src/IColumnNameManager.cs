using System;
using CYVIVEX.Data.SQLServer;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data
{
    /// <summary>
    /// 
    /// Provides column name creation upon code satellities
    /// 
    /// </summary>
    public interface IColumnNameManager
    {
        String PropertyPrefix { get; }
        String IDName { get; }
        String MetaIDName { get; }
        String DeleteInfoName { get; }
        String VersionName { get; }
        String NameName { get; }
        String IndexSuffix { get; }
        String SuffixDeMaskingSuffix { get; }

        String TenantName { get; }

        /// <summary>
        /// 
        /// name schema: 
        /// 
        /// <name>	::= <code_fix_prefix (property, content_id, metaid, version, ...)> '_' <propertyName for known properties>
        /// 
        /// </summary>
        String CreateName(String name);

        String CreateName(IPropertyDescriptor propDescriptor);

        /// <summary>
        /// Builds the name for a sublist entry. IsValidPropertyColumnName must read the same index
        /// back out of it.
        /// </summary>
        String CreateName(String name, int index );

        /// <summary>
        /// 
        /// res true if a given column name is syntactically appropriate
        /// for property columns
        /// 
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="propertyName">out: name of the property</param>
        /// <param name="index">out: a sublist index</param>
        bool IsValidPropertyColumnName(string columnName, out string propertyName, out int index);
    }
}
