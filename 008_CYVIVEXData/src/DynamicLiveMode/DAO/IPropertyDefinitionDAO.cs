using System;
using System.Collections.Generic;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using System.Data.SqlClient;

namespace CYVIVEX.Data.DynamicLiveMode.DAO
{
    /// <summary>
    /// Stored property definitions, that is the columns of the model.
    /// </summary>
    public interface IPropertyDefinitionDAO
    {
        /// <summary>
        /// Keyed by definition id, so one column can be looked up without a scan.
        /// </summary>
        Dictionary<Guid, PropertyDefinitionTuple> GetAllPropertyDefinitions(SqlConnection connection);

        /// <summary>
        /// Returns null if the tuple does not exist.
        /// </summary>
        PropertyDefinitionTuple GetPropertyDefinition(Guid id, SqlConnection connection);

        /// <summary>
        /// Inserts the tuple into DB.
        /// </summary>
        bool InsertPropertyDefinition(PropertyDefinitionTuple tuple, SqlConnection connection);

        /// <summary>
        /// Updates the tuple
        /// </summary>
        bool UpdatePropertyDefinition(PropertyDefinitionTuple tuple, SqlConnection connection);
    }
}
