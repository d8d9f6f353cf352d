/*
 * Contract for storing tuples that link entity definitions to property definitions. A single tuple
 * is addressed by an entity Guid, a property Guid and an integer index. Reads return all tuples,
 * one tuple, or those of one entity or one property, with includingDeleted defaulting to false.
 * Inserts and updates report their result as a bool, and every call runs on a SqlConnection the
 * caller passes in.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using System.Data.SqlClient;

namespace CYVIVEX.Data.DynamicLiveMode.DAO
{
    public interface IEntity2PropertyAssignmentDAO
    {
        List<Entity2PropertyAssignmentTuple> GetAllEntity2PropertyAssignments(SqlConnection connection);

        Entity2PropertyAssignmentTuple GetEntity2PropertyAssignment(Guid entityDefinitionId, Guid propertyDefinitionId, int index, SqlConnection connection);

        List<Entity2PropertyAssignmentTuple> GetEntity2PropertyAssignmentsByEntity(Guid entityDefinitionId,
            SqlConnection connection, bool includingDeleted = false);

        List<Entity2PropertyAssignmentTuple> GetEntity2PropertyAssignmentsByProperty(Guid propertyDefinitionId,
            SqlConnection connection, bool includingDeleted = false);

        bool InsertEntity2PropertyAssignment(Entity2PropertyAssignmentTuple tuple, SqlConnection connection);

        bool UpdateEntity2PropertyAssignment(Entity2PropertyAssignmentTuple tuple, SqlConnection connection);
    }
}
