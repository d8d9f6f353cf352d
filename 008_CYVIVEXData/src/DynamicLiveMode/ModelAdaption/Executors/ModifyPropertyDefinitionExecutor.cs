/*
 * Overwrites a stored property definition tuple with the name, string length, index count and data
 * type from the step's property definition, and throws if the update reports failure.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using CYVIVEX.Data.DynamicLiveMode.Planning.DTO;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.DynamicLiveMode.ModelAdaption.Executors
{
    public class ModifyPropertyDefinitionExecutor : AdaptionExecutor
    {
        #region Public Constructors

        public ModifyPropertyDefinitionExecutor(DatabaseAdaptionManager adaptionManager) : base(adaptionManager)
        { }
        #endregion Public Constructors

        #region Public Methods

        public override System.Type GetProcessibleStepType() => typeof(ModifyPropertyDefinition);

        public override int ProcessAdaptionStep(List<AdaptionStep> adaptionSteps, int currentIndex, SqlConnection connection)
        {
            ModifyPropertyDefinition modifyProperty = adaptionSteps[currentIndex] as ModifyPropertyDefinition;


            // STRLEN, INDEXCOUNT and TYPE are read from the Properties dictionary and unboxed to
            // int; a missing key, or a value that is not a boxed int, throws before any update.
            PropertyDefinitionTuple t_propertyTuple = new PropertyDefinitionTuple()
            {
                PropertyDefinitionId = modifyProperty.PropertyDefinition.Identifier.Value,
                PropertyDefinitionName = modifyProperty.PropertyDefinition.Name,
                ColumnWidth = (int)modifyProperty.PropertyDefinition.Properties["STRLEN"].Value,
                IndexCount = (int)modifyProperty.PropertyDefinition.Properties["INDEXCOUNT"].Value,
                DataType = (int)modifyProperty.PropertyDefinition.Properties["TYPE"].Value
            };

            // Failure is raised as an exception; no base class DAO is invalidated in this
            // executor.
            if (!AdaptionManager.PropertyDefinitionDAO.UpdatePropertyDefinition(t_propertyTuple, connection))
                throw new System.Exception("Updating property definition tuple for " + modifyProperty.PropertyDefinition.Name + " failed.");
            return currentIndex;
        }
        #endregion Public Methods
    }
}
