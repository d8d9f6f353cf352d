/*
 * Stores the metadata row for a new property definition, taking column width, index count and data
 * type from the definition's STRLEN, INDEXCOUNT and TYPE properties. No table column is created
 * here; columns are added per assignment by the assignment and entity executors.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.DynamicLiveMode.Planning.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.ModelAdaption.Executors
{
    public class AddPropertyDefinitionExecutor : AdaptionExecutor
    {
        public AddPropertyDefinitionExecutor(DatabaseAdaptionManager adaptionManager)
            : base(adaptionManager)
        {

        }

        public override Type GetProcessibleStepType()
        {
            return typeof(AddPropertyDefinition);
        }

        public override int ProcessAdaptionStep(List<AdaptionStep> adaptionSteps, int currentIndex, SqlConnection connection)
        {
            AddPropertyDefinition step = adaptionSteps[currentIndex] as AddPropertyDefinition;

            // Each of the three values is unboxed to int, so a null or non-int value throws before
            // anything is written.
            PropertyDefinitionTuple propertyDefinitionTuple = new PropertyDefinitionTuple
            {
                PropertyDefinitionId = (Guid)step.PropertyDefinition.Identifier,

                PropertyDefinitionName = step.PropertyDefinition.Name,
                ColumnWidth = (int)step.PropertyDefinition.Properties["STRLEN"].Value,
                IndexCount = (int)step.PropertyDefinition.Properties["INDEXCOUNT"].Value,
                DataType = (int)step.PropertyDefinition.Properties["TYPE"].Value
            };

            // A false result from the DAO becomes an exception that carries the property name.
            if (!this.AdaptionManager.PropertyDefinitionDAO.InsertPropertyDefinition(propertyDefinitionTuple, connection))
                throw new Exception("Inserting property definition tuple for " + step.PropertyDefinition.Name + " failed.");

            return currentIndex;
        }
    }
}
