/*
 * Shared base for executors that build views: it resolves view names, gathers column details along
 * an entity's inheritance chain and walks descendants recursively. Subclasses supply
 * ExecuteStatement, which ExecuteStatementForAllDerivates calls for each descendant.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CYVIVEX.Data.DynamicLiveMode.Planning.DTO;
using CYVIVEX.Kernel;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.DynamicLiveMode.DAO;

namespace CYVIVEX.Data.DynamicLiveMode.ModelAdaption.Executors
{
    using CYVIVEX.Data.Retro;

    public abstract class ViewRelatedExecutor : AdaptionExecutor
    {

        #region Public Constructors

        public ViewRelatedExecutor(DatabaseAdaptionManager adaptionManager) : base(adaptionManager) { }

        #endregion Public Constructors

        #region Protected Methods
        /// <summary>
        /// Prefers the name from ViewNameManager with square brackets removed, and otherwise falls
        /// back to the given name. Example: prefix V and generated name [Order] give V_Order; with
        /// no MetaClass and name Order, the result is V_UCV_Order.
        /// </summary>
        protected string CreateViewName(Guid entityID, string prefix, string name, SqlConnection connection)
        {
            MetaClass t_metaClass = AdaptionManager.DynamicLiveModeProvider.Environment.CYVIVEXDataFactory().MetaClass(entityID);
            if (t_metaClass != null)
            {
                string t_result = ViewNameManager.Instance.CreateName(t_metaClass, true, t_metaClass.IsOrganizationalSystemObject());
                if (!String.IsNullOrEmpty(t_result))
                {
                    t_result = t_result.Replace("[", "").Replace("]", "");
                    return String.Format("{0}_{1}", prefix, t_result);
                }
            }

            return String.Format("{0}_UCV_{1}", prefix, name);
        }

        protected abstract void ExecuteStatement(Guid entityID, string prefix, string name, SqlConnection connection);

        /// <summary>
        /// Fills details with the entity's columns and then each ancestor's, following
        /// GetParentMetaClassID until it returns null. inheritance, when not null, gets only the
        /// ancestors. details must not already hold any of these ids, since Dictionary.Add throws
        /// on a duplicate key.
        /// </summary>
        protected void AddPropertyDetails(Guid entityID, List<Guid> inheritance, Dictionary<Guid, Dictionary<Guid, PropertyColumnDetails>> details, SqlConnection connection)
        {
            IBaseClassDAO dao = AdaptionManager.DynamicLiveModeProvider.GetBaseClassDAO(entityID);
            details.Add(entityID, dao.GetColumns(connection));

            Guid? t_parentClass = dao.GetParentMetaClassID(connection);
            while (t_parentClass.HasValue)
            {
                IBaseClassDAO dao2 = AdaptionManager.DynamicLiveModeProvider.GetBaseClassDAO(t_parentClass.Value);
                details.Add(t_parentClass.Value, dao2.GetColumns(connection));
                if (inheritance != null)
                    inheritance.Add(t_parentClass.Value);
                t_parentClass = dao2.GetParentMetaClassID(connection);
            }
        }

        /// <summary>
        /// Depth first over GetEntityDefinitionsByInheritance: each child is processed, then its
        /// own children, before the next sibling; each gets a null name.
        /// </summary>
        protected void ExecuteStatementForAllDerivates(Guid entityID, string prefix, SqlConnection connection)
        {
            var lstEntityDependencies = AdaptionManager.DynamicLiveModeProvider.EntityDefinitionDAO.GetEntityDefinitionsByInheritance(entityID, connection);
            foreach (var entityDependency in lstEntityDependencies)
            {
                ExecuteStatement(entityDependency.EntityDefinitionId, prefix, null, connection);
                ExecuteStatementForAllDerivates(entityDependency.EntityDefinitionId, prefix, connection);
            }

        }

        #endregion Protected Methods
    }
}
