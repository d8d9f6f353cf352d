using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.DAO
{
    /// <summary>
    /// Stored entity definitions, that is the tables of the model.
    /// </summary>
    public interface IEntityDefinitionDAO
    {
        /// <summary>
        /// Fetch a single tuple from the database
        /// Returns null if the tuple does not exist.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        EntityDefinitionTuple GetEntityDefinition(Guid id, SqlConnection connection);

        /// <summary>
        /// Inserts the tuple into DB.
        /// </summary>
        /// <param name="tuple"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        bool InsertEntityDefinition(EntityDefinitionTuple tuple, SqlConnection connection);

        /// <summary>
        /// Updates the tuple
        /// </summary>
        /// <param name="tuple"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        bool UpdateEntityDefinition(EntityDefinitionTuple tuple, SqlConnection connection);

        /// <summary>
        /// Fetches all entity definitions, which derives from the given parent entity definition
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        List<EntityDefinitionTuple> GetEntityDefinitionsByInheritance(Guid parentId, SqlConnection connection);

        /// <summary>
        /// Fetches all tuples from the database
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        List<EntityDefinitionTuple> GetAllEntityDefinitions(SqlConnection connection);
    }
}
