/*
 * Marks an entity definition as deleted by rewriting its metadata row with IsDeleted set, keeping
 * its name and parent, and then calls RemoveBaseClassDAO for that entity. The entity's table is
 * left in place.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CYVIVEX.Kernel;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.DynamicLiveMode.Analysis.DTO;
using CYVIVEX.Data.DynamicLiveMode.Planning.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.ModelAdaption.Executors
{
    public class DeactivateEntityDefinitionExecutor : AdaptionExecutor
    {
        public DeactivateEntityDefinitionExecutor(DatabaseAdaptionManager adaptionManager)
            : base(adaptionManager)
        {

        }

        public override Type GetProcessibleStepType()
        {
            return typeof(DeactivateEntityDefinition);
        }

        public override int ProcessAdaptionStep(List<AdaptionStep> adaptionSteps, int currentIndex, SqlConnection connection)
        {
            DeactivateEntityDefinition step = adaptionSteps[currentIndex] as DeactivateEntityDefinition;
            EntityDefinition entityDefinition = step.EntityDefinition;

            // The name comes from entityDefinition.Name here, whereas AddEntityDefinitionExecutor
            // reads the NAME property.
            EntityDefinitionTuple entityDefinitionTuple = new EntityDefinitionTuple
            {
                EntityDefinitionId = (Guid)entityDefinition.Identifier,
                EntityName = entityDefinition.Name,
                InheritanceParentId = (Guid?)entityDefinition.Properties["INHERIT"].Value,
                IsDeleted = true
            };

            // If the update reports false, the exception is thrown before RemoveBaseClassDAO runs.
            if (!this.AdaptionManager.EntityDefinitionDAO.UpdateEntityDefinition(entityDefinitionTuple, connection))
                throw new Exception("Deactivating entity definition tuple for " + entityDefinition.Name + " failed.");

            this.AdaptionManager.RemoveBaseClassDAO((Guid)entityDefinition.Identifier);
            return currentIndex;
        }
    }
}
