/*
 * Creates a view for an entity. ProcessAdaptionStep forwards the step's entity id, prefix and name
 * to ExecuteStatement, which collects the entity chain and property column details through
 * AddPropertyDetails. It then passes them, with the view name from CreateViewName, to CreateView.
 * A failure is logged and reported through ErrorOccured instead of being thrown, so this step does
 * not abort the run.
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
    public class CreateViewExecutor : ViewRelatedExecutor
    {
        public CreateViewExecutor(DatabaseAdaptionManager adaptionManager)
            : base(adaptionManager)
        {

        }

        public override Type GetProcessibleStepType()
        {
            return typeof(CreateView);
        }

        public override int ProcessAdaptionStep(List<AdaptionStep> adaptionSteps, int currentIndex, SqlConnection connection)
        {
            CreateView step = adaptionSteps[currentIndex] as CreateView;

            // A step of another type makes the cast null, and then the method does nothing.
            if (step != null)
            {
                this.ExecuteStatement(step.EntityID, step.Prefix, step.Name, connection);
            }
            return currentIndex;
        }

        protected override void ExecuteStatement(Guid entityID, string prefix, string name, SqlConnection connection)
        {
            Dictionary<Guid, Dictionary<Guid, PropertyColumnDetails>> propDefinitionMap = new Dictionary<Guid, Dictionary<Guid, PropertyColumnDetails>>();
            List<Guid> entityChain = new List<Guid>();

            this.AddPropertyDetails(entityID, entityChain, propDefinitionMap, connection);

            // Stays false when CreateView throws, so an exception and a false result both reach
            // the ErrorOccured call below.
            bool viewCreationIsSuccessful = false;
            try
            {
                // CreateView gets the database name of the given connection, the fixed schema dbo
                // and the provider's TargetConnection rather than the connection passed in.
                viewCreationIsSuccessful = this.AdaptionManager.TableManipulator.CreateView(CreateViewName(entityID, prefix, name, connection), connection.Database, "dbo", entityID, entityChain, propDefinitionMap, AdaptionManager.DynamicLiveModeProvider.ViewCreationProvider.TargetConnection);
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(-1, this, e);
            }

            if (!viewCreationIsSuccessful)
                this.AdaptionManager.DynamicLiveModeProvider.ViewCreationProvider.ErrorOccured("Creating View for entity id " + entityID + " failed.");
        }
    }
}
