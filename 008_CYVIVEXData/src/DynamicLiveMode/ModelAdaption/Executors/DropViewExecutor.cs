/*
 * Drops an entity's view and, when RecursiveDrop is set, also calls
 * ExecuteStatementForAllDerivates with the same prefix. As in CreateViewExecutor, errors are
 * logged and reported through ErrorOccured rather than thrown.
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
    public class DropViewExecutor : ViewRelatedExecutor
    {
        public DropViewExecutor(DatabaseAdaptionManager adaptionManager)
            : base(adaptionManager)
        {

        }

        public override Type GetProcessibleStepType()
        {
            return typeof(DropView);
        }

        public override int ProcessAdaptionStep(List<AdaptionStep> adaptionSteps, int currentIndex, SqlConnection connection)
        {
            DropView step = adaptionSteps[currentIndex] as DropView;

            // A step of another type makes the cast null, and nothing is dropped.
            if (step != null)
            {
                this.ExecuteStatement(step.EntityID, step.Prefix, step.Name, connection);

                // The entity's own view is dropped first; the recursive call gets the prefix but
                // not the step's name.
                if (step.RecursiveDrop)
                {
                    this.ExecuteStatementForAllDerivates(step.EntityID, step.Prefix, connection);
                }
            }
            return currentIndex;
        }

        protected override void ExecuteStatement(Guid entityID, string prefix, string name, SqlConnection connection)
        {
            bool viewDroppingIsSuccessful = false;
            try
            {
                // DropView is given the name from CreateViewName and the provider's
                // TargetConnection, not the connection passed in.
                viewDroppingIsSuccessful = this.AdaptionManager.TableManipulator.DropView(CreateViewName(entityID, prefix, name, connection), entityID, AdaptionManager.DynamicLiveModeProvider.ViewCreationProvider.TargetConnection);
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(-1, this, e);
            }

            // Both a false result and a caught exception leave this flag false and lead to
            // ErrorOccured.
            if (!viewDroppingIsSuccessful)
                this.AdaptionManager.DynamicLiveModeProvider.ViewCreationProvider.ErrorOccured("Dropping View for entity id " + entityID + " failed.");
        }
    }
}
