/*
 * Changes the DB index type of one entity-to-property assignment by reading the stored tuple,
 * overwriting only DBIndexType and writing it back. It then calls InvalidateBaseClassDAO for the
 * owning entity.
 */
using System.Data.SqlClient;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Data.DynamicLiveMode.Planning.DTO;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.DynamicLiveMode.DAO;

namespace CYVIVEX.Data.DynamicLiveMode.ModelAdaption.Executors
{
    public class ModifyPropertyAssignmentExecutor : AdaptionExecutor
    {
        #region Public Constructors

        public ModifyPropertyAssignmentExecutor(DatabaseAdaptionManager adaptionManager) : base(adaptionManager) { }

        #endregion Public Constructors

        #region Public Methods

        public override System.Type GetProcessibleStepType()
        {
            return typeof(ModifyPropertyAssignment);
        }

        public override int ProcessAdaptionStep(List<AdaptionStep> adaptionSteps, int currentIndex, SqlConnection connection)
        {
            ModifyPropertyAssignment modifyAssignment = adaptionSteps[currentIndex] as ModifyPropertyAssignment;
            // The lookup key includes the step's Index as well as the entity and property ids.
            Entity2PropertyAssignmentTuple t_entity2PropertyAssignTuple = AdaptionManager.Entity2PropertyAssignmentDAO.GetEntity2PropertyAssignment(
                modifyAssignment.EntityDefinitionId, modifyAssignment.PropertyDefinition.Identifier.Value, modifyAssignment.Index, connection);
            // Other columns keep their stored values; only the index type comes from the step.
            t_entity2PropertyAssignTuple.DBIndexType = modifyAssignment.IndexType;

            if (!AdaptionManager.Entity2PropertyAssignmentDAO.UpdateEntity2PropertyAssignment(t_entity2PropertyAssignTuple, connection))
                throw new System.Exception("Adapting assignment for property " + modifyAssignment.PropertyDefinition.Name +
                    " and entity with ID" + t_entity2PropertyAssignTuple.EntityDefinitionId.ToString() + " failed.");

            // Uses the entity id from the stored tuple, and runs only after the update succeeded.
            AdaptionManager.InvalidateBaseClassDAO(t_entity2PropertyAssignTuple.EntityDefinitionId);

            // Returns the same index it was given.
            return currentIndex;
        }

        #endregion Public Methods
    }
}
