/*
 * Drops the index on one column: the column id is looked up through the assignment row for the
 * step's entity, property and index, and DropIndex is called with it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.SqlClient;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.DynamicLiveMode.Planning.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.ModelAdaption.Executors
{
    public class DropIndexExecutor : AdaptionExecutor
    {
        public DropIndexExecutor(DatabaseAdaptionManager adaptionManager)
            : base(adaptionManager)
        {

        }

        public override Type GetProcessibleStepType()
        {
            return typeof(DropIndex);
        }

        public override int ProcessAdaptionStep(List<AdaptionStep> adaptionSteps, int currentIndex, SqlConnection connection)
        {
            DropIndex step = adaptionSteps[currentIndex] as DropIndex;
            // Only the ColumnId of the stored assignment is used, since dropping needs no index
            // type.
            Guid columnId = this.AdaptionManager.Entity2PropertyAssignmentDAO.GetEntity2PropertyAssignment(step.EntityId, step.PropertyId, step.Index, connection).ColumnId;

            // A false result throws with the entity id and the column id.
            if (!this.AdaptionManager.TableManipulator.DropIndex(step.EntityId, columnId, connection))
                throw new Exception("Dropping index for entity id " + step.EntityId + " and column  " + columnId + " failed.");

            return currentIndex;
        }
    }
}
