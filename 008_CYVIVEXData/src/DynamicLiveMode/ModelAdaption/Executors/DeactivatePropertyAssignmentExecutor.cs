/*
 * Marks one property assignment as deleted. The stored row for the step's entity, property and
 * index is read, its IsDeleted flag is set and the row is written back, after which
 * InvalidateBaseClassDAO is called for the entity. The table column is not dropped here.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.DynamicLiveMode.Planning.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.ModelAdaption.Executors
{
    public class DeactivatePropertyAssignmentExecutor : AdaptionExecutor
    {
        public DeactivatePropertyAssignmentExecutor(DatabaseAdaptionManager adaptionManager)
            : base(adaptionManager)
        {

        }

        public override Type GetProcessibleStepType()
        {
            return typeof(DeactivatePropertyAssignment);
        }

        public override int ProcessAdaptionStep(List<AdaptionStep> adaptionSteps, int currentIndex, SqlConnection connection)
        {
            DeactivatePropertyAssignment step = adaptionSteps[currentIndex] as DeactivatePropertyAssignment;

            Guid propertyDefinitionId = step.PropertyDefinitionId;
            int index = step.Index;
            Guid entityDefinitionId = step.EntityDefinitionId;
            
            // Reading the stored row keeps its column id, index type and other fields, so the
            // tuple written back differs from the stored one only in IsDeleted.
            Entity2PropertyAssignmentTuple assignmentTuple = this.AdaptionManager.Entity2PropertyAssignmentDAO.GetEntity2PropertyAssignment(entityDefinitionId, propertyDefinitionId, index, connection);
            assignmentTuple.IsDeleted = true;

            if (!this.AdaptionManager.Entity2PropertyAssignmentDAO.UpdateEntity2PropertyAssignment(assignmentTuple, connection))
                throw new Exception("Deactivating property assignment tuple for entity with ID " + assignmentTuple.EntityDefinitionId + " and property with ID " + assignmentTuple.PropertyDefinitionId + " failed.");

            // Runs only after the update succeeded.
            this.AdaptionManager.InvalidateBaseClassDAO(entityDefinitionId);
            return currentIndex;
        }
    }
}
