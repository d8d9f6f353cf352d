/*
 * Changes an existing column to match a property definition's current STRLEN, INDEXCOUNT and TYPE
 * values. The column is found through the assignment row for the step's entity, property and
 * index. AlterColumn is called with that row's column id, and InvalidateBaseClassDAO is then
 * called for the entity.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.SqlClient;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.DynamicLiveMode.Planning.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.ModelAdaption.Executors
{
    public class ModifyColumnExecutor : AdaptionExecutor
    {
        public ModifyColumnExecutor(DatabaseAdaptionManager adaptionManager)
            : base(adaptionManager)
        {

        }

        public override Type GetProcessibleStepType()
        {
            return typeof(ModifyColumn);
        }

        public override int ProcessAdaptionStep(List<AdaptionStep> adaptionSteps, int currentIndex, SqlConnection connection)
        {
            ModifyColumn step = adaptionSteps[currentIndex] as ModifyColumn;
            // The assignment row supplies the column id, and the entity id used below also comes
            // from this row rather than from the step.
            Entity2PropertyAssignmentTuple assignmentTuple = this.AdaptionManager.Entity2PropertyAssignmentDAO.GetEntity2PropertyAssignment(step.EntityDefinitionId, (Guid)step.PropertyDefinition.Identifier, step.Index, connection);

            // Built fresh from the step's definition; this tuple only describes the target column
            // and is not stored as a property definition row here.
            PropertyDefinitionTuple propertyDefinitionTuple = new PropertyDefinitionTuple
            {
                PropertyDefinitionId = (Guid)step.PropertyDefinition.Identifier,

                PropertyDefinitionName = step.PropertyDefinition.Name,
                ColumnWidth = (int)step.PropertyDefinition.Properties["STRLEN"].Value,
                IndexCount = (int)step.PropertyDefinition.Properties["INDEXCOUNT"].Value,
                DataType = (int)step.PropertyDefinition.Properties["TYPE"].Value
            };

            // A false result throws before InvalidateBaseClassDAO runs.
            if (!this.AdaptionManager.TableManipulator.AlterColumn(assignmentTuple.EntityDefinitionId, assignmentTuple.ColumnId, propertyDefinitionTuple, connection))
                throw new Exception("Adapting column for property " + propertyDefinitionTuple.PropertyDefinitionName + " and entity with ID" + assignmentTuple.EntityDefinitionId + " failed.");

            this.AdaptionManager.InvalidateBaseClassDAO(assignmentTuple.EntityDefinitionId);
            return currentIndex;
        }
    }
}
