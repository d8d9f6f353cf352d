using System.Data.SqlTypes;

namespace CYVIVEX.Data
{    
    /// <summary>
    /// Kind of database index wanted for a column; noIndex is the first member and so the default
    /// value.
    /// </summary>
    public enum DBIndexType
    {
        noIndex,
        primaryKey,
        uniqueValues,
        notUniqueValues,
        /// <summary>
        /// Not set: the default value, noIndex.
        /// </summary>
        unkown = noIndex
    }     
}
