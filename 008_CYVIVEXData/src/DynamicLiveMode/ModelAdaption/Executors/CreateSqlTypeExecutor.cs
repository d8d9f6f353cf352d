/*
 * Builds a SQL type for an entity from its assignment rows. For each assignment, the property
 * definition is fetched to describe a column by name, data type, width and index. The resulting
 * descriptions, each paired with its column id, are passed to CreateType, and a false result
 * throws.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.SqlClient;
using CYVIVEX.Kernel;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.DynamicLiveMode.Planning.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.ModelAdaption.Executors
{
    public class CreateSqlTypeExecutor : AdaptionExecutor
    {
        public CreateSqlTypeExecutor(DatabaseAdaptionManager adaptionManager)
            : base(adaptionManager)
        {

        }

        public override Type GetProcessibleStepType()
        {
            return typeof(CreateSqlType);
        }

        public override int ProcessAdaptionStep(List<AdaptionStep> adaptionSteps, int currentIndex, SqlConnection connection)
        {
            CreateSqlType step = adaptionSteps[currentIndex] as CreateSqlType;
            Guid entityID = step.EntityDefinitionId;

            List<Entity2PropertyAssignmentTuple> assignments = this.AdaptionManager.Entity2PropertyAssignmentDAO.GetEntity2PropertyAssignmentsByEntity(entityID, connection, false);

            // Called once per assignment, so an entity with five assignments causes five property
            // definition lookups on the same connection.
            Func<Entity2PropertyAssignmentTuple, PropertyDefinitionTuple> fetchPropertyDefinition = (Entity2PropertyAssignmentTuple assignment) => this.AdaptionManager.PropertyDefinitionDAO.GetPropertyDefinition(assignment.PropertyDefinitionId, connection);
            // Combines the fetched definition with the assignment's own Index, casting DataType to
            // PropertyTypes.
            Func<Entity2PropertyAssignmentTuple, PropertyColumnDetails> extractPropertyColumnDetails = (Entity2PropertyAssignmentTuple assignment) =>
            {
                PropertyDefinitionTuple propertyDefinitionTuple = fetchPropertyDefinition(assignment);
                return new PropertyColumnDetails(propertyDefinitionTuple.PropertyDefinitionName, (PropertyTypes)propertyDefinitionTuple.DataType, propertyDefinitionTuple.ColumnWidth, assignment.Index);
            };

            // The PropertyColumnDetails objects become the dictionary keys and the column ids the
            // values; ToDictionary throws if two keys compare equal.
            var extractedProperties = assignments.ToDictionary(extractPropertyColumnDetails, (Entity2PropertyAssignmentTuple a) => a.ColumnId);

            if(!this.AdaptionManager.TableManipulator.CreateType(entityID, extractedProperties, connection))
                throw new Exception("Creation of type for entity with id '" + entityID + "' failed.");

            return currentIndex;
        }
    }
}
