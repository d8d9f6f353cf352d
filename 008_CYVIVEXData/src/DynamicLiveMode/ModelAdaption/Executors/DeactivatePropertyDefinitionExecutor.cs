/*
 * Marks a property definition as deleted by writing its metadata row again, with IsDeleted set and
 * the current STRLEN and TYPE values. No column is dropped and no assignment row is touched.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.DynamicLiveMode.Planning.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.ModelAdaption.Executors
{
    public class DeactivatePropertyDefinitionExecutor : AdaptionExecutor
    {
        public DeactivatePropertyDefinitionExecutor(DatabaseAdaptionManager adaptionManager)
            : base(adaptionManager)
        {

        }

        public override Type GetProcessibleStepType()
        {
            return typeof(DeactivatePropertyDefinition);
        }

        public override int ProcessAdaptionStep(List<AdaptionStep> adaptionSteps, int currentIndex, SqlConnection connection)
        {
            DeactivatePropertyDefinition step = adaptionSteps[currentIndex] as DeactivatePropertyDefinition;

            // The tuple is rebuilt from the step's definition rather than read from the database,
            // so width and data type reflect the definition as it is now.
            PropertyDefinitionTuple propertyDefinitionTuple = new PropertyDefinitionTuple
            {
                PropertyDefinitionId = (Guid)step.PropertyDefinition.Identifier,

                PropertyDefinitionName = step.PropertyDefinition.Name,
                ColumnWidth = (int)step.PropertyDefinition.Properties["STRLEN"].Value,
                DataType = (int)step.PropertyDefinition.Properties["TYPE"].Value,

                IsDeleted = true
            };

            // A false update result throws with the property name.
            if (!this.AdaptionManager.PropertyDefinitionDAO.UpdatePropertyDefinition(propertyDefinitionTuple, connection))
                throw new Exception("Deactivating property definition tuple for " + step.PropertyDefinition.Name + " failed.");

            return currentIndex;
        }
    }
}
