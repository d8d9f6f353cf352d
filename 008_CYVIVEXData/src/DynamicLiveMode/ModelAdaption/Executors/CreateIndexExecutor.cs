/*
 * Creates a database index on an existing column: it looks up the assignment row for the step's
 * entity, property and index, then calls CreateIndex with that row's column id and stored index
 * type.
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
    public class CreateIndexExecutor : AdaptionExecutor
    {
        public CreateIndexExecutor(DatabaseAdaptionManager adaptionManager)
            : base(adaptionManager)
        {

        }

        public override Type GetProcessibleStepType()
        {
            return typeof(CreateIndex);
        }

        public override int ProcessAdaptionStep(List<AdaptionStep> adaptionSteps, int currentIndex, SqlConnection connection)
        {
            CreateIndex step = adaptionSteps[currentIndex] as CreateIndex;
            // The step carries only identifiers, so the column id and the index type both come
            // from the stored assignment, and that row must already hold the wanted DBIndexType.
            Entity2PropertyAssignmentTuple assignment = this.AdaptionManager.Entity2PropertyAssignmentDAO.GetEntity2PropertyAssignment(step.EntityId, step.PropertyId, step.Index, connection);

            Guid columnId = assignment.ColumnId;
            // DBIndexType is cast back to PropertyIndexTypes, because the step gives no index type
            // of its own.
            if (!this.AdaptionManager.TableManipulator.CreateIndex(step.EntityId, columnId, (PropertyIndexTypes)assignment.DBIndexType, connection))
                throw new Exception("Creating index for entity id " + step.EntityId + " and column  " + columnId + " failed.");

            return currentIndex;
        }
    }
}
