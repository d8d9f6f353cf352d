/*
 * Rebuilds the database view of an entity, then of every entity inheriting from it, each by
 * dropping and recreating the view. Errors are logged and passed to the view creation provider's
 * ErrorOccured rather than thrown, so one failed view does not stop the rest.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using CYVIVEX.Kernel;
using CYVIVEX.Data.DynamicLiveMode.Planning.DTO;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.DynamicLiveMode.DAO;

namespace CYVIVEX.Data.DynamicLiveMode.ModelAdaption.Executors
{
    using CYVIVEX.Data.Retro;

    public class UpdateViewExecutor : ViewRelatedExecutor
    {

        public UpdateViewExecutor(DatabaseAdaptionManager adaptionManager) : base(adaptionManager) { }

        public override System.Type GetProcessibleStepType() => typeof(UpdateView);

        public override int ProcessAdaptionStep(List<AdaptionStep> adaptionSteps, int currentIndex, SqlConnection connection)
        {
            UpdateView updView = adaptionSteps[currentIndex] as UpdateView;

            // Steps that are not UpdateView are skipped without error.
            if (updView != null)
            {
                ExecuteStatement(updView.EntityID, updView.Prefix, updView.Name, connection);
                // Derived entities are rebuilt after the entity itself and with a null name, so
                // their fallback view name is prefix_UCV_.
                ExecuteStatementForAllDerivates(updView.EntityID, updView.Prefix, connection);
            }

            return currentIndex;
        }

        protected override void ExecuteStatement(System.Guid entityID, string prefix, string name, SqlConnection connection)
        {
            bool t_result = false;
            try
            {
                // The drop and the create both use the given name as a fallback when there is
                // no MetaClass.
                t_result = AdaptionManager.TableManipulator.DropView(CreateViewName(entityID, prefix, name, connection), entityID,
                    AdaptionManager.DynamicLiveModeProvider.ViewCreationProvider.TargetConnection);
            }
            catch (System.Exception t_ex)
            {
                CYVIVEXKernel.LogException(-1, this, t_ex);
            }

            // A false result and a caught exception both end here; the create below is still
            // attempted.
            if (!t_result)
                AdaptionManager.DynamicLiveModeProvider.ViewCreationProvider.ErrorOccured("Drop View for entity id " + entityID.ToString() + " failed.");

            t_result = false;
            try
            {
                // t_details maps the entity and each ancestor to its columns; t_inheritance
                // receives only the ancestors, nearest first.
                Dictionary<System.Guid, Dictionary<System.Guid, PropertyColumnDetails>> t_details = new Dictionary<System.Guid, Dictionary<System.Guid, PropertyColumnDetails>>();
                List<System.Guid> t_inheritance = new List<System.Guid>();
                AddPropertyDetails(entityID, t_inheritance, t_details, connection);

                // Columns are read through the given connection, and the database name comes from
                // it. The drop and the create run on the provider's target connection with schema
                // dbo.
                t_result = AdaptionManager.TableManipulator.CreateView(CreateViewName(entityID, prefix, name, connection), connection.Database, "dbo",
                    entityID, t_inheritance, t_details, AdaptionManager.DynamicLiveModeProvider.ViewCreationProvider.TargetConnection);
            }
            catch (System.Exception t_ex)
            {
                CYVIVEXKernel.LogException(-1, this, t_ex);
            }

            if (!t_result)
                AdaptionManager.DynamicLiveModeProvider.ViewCreationProvider.ErrorOccured("Create View for entity id " + entityID.ToString() + " failed.");
        }
    }
}
