/*
 * Adds one property to an existing entity. It inserts an assignment row that carries a new column
 * id, then adds a matching column to the entity's table using the property's STRLEN and TYPE
 * values, and finally calls InvalidateBaseClassDAO for that entity. The assignment row is written
 * before the column, and a failure in either step throws before the invalidation runs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.SqlClient;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.DynamicLiveMode.Planning.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.ModelAdaption.Executors
{
    public class AddPropertyAssignmentExecutor : AdaptionExecutor
    {
        public AddPropertyAssignmentExecutor(DatabaseAdaptionManager adaptionManager)
            : base(adaptionManager)
        {

        }

        public override Type GetProcessibleStepType()
        {
            return typeof(AddPropertyAssignment);
        }

        public override int ProcessAdaptionStep(List<AdaptionStep> adaptionSteps, int currentIndex, SqlConnection connection)
        {
            AddPropertyAssignment step = adaptionSteps[currentIndex] as AddPropertyAssignment;
            // The index type is only recorded here; CreateIndexExecutor reads DBIndexType back
            // from the stored assignment row.
            Entity2PropertyAssignmentTuple assignmentTuple = new Entity2PropertyAssignmentTuple
            {
                EntityDefinitionId = step.EntityDefinitionId,
                PropertyDefinitionId = (Guid)step.PropertyDefinition.Identifier,
                IsDeleted = false,
                Index = step.Index,
                DBIndexType = step.IndexType,

                ColumnId = Guid.NewGuid()
            };

            if (!this.AdaptionManager.Entity2PropertyAssignmentDAO.InsertEntity2PropertyAssignment(assignmentTuple, connection))
                throw new Exception("Insertion of assignment tuple for property " + step.PropertyDefinition.Name + " for entity definition " + step.EntityDefinitionId + " failed.");

            // This tuple only describes the new column and is not written as a property definition
            // row.
            PropertyDefinitionTuple propertyDefinitionTuple = new PropertyDefinitionTuple
            {
                PropertyDefinitionId = (Guid)step.PropertyDefinition.Identifier,

                PropertyDefinitionName = step.PropertyDefinition.Name,
                ColumnWidth = (int)step.PropertyDefinition.Properties["STRLEN"].Value,
                DataType = (int)step.PropertyDefinition.Properties["TYPE"].Value,

                IsDeleted = false
            };

            // The column id generated above identifies the new column and ties it to the
            // assignment row.
            if (!this.AdaptionManager.TableManipulator.CreateColumn(assignmentTuple.EntityDefinitionId, assignmentTuple.ColumnId, propertyDefinitionTuple, connection))
                throw new Exception("Creation of column " + step.PropertyDefinition.Name + " for entity definition " + step.EntityDefinitionId + " failed.");

            // Reached only when both writes succeeded.
            this.AdaptionManager.InvalidateBaseClassDAO(step.EntityDefinitionId);
            return currentIndex;
        }
    }
}
