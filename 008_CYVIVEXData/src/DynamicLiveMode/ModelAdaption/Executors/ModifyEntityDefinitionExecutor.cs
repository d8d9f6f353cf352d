/*
 * Applies a step that modifies an entity definition. When the step's changes contain "INHERIT",
 * ArchiveAndReactivate first walks the old and new ancestor chains. For the entity and all its
 * descendants, it archives tuples in the ancestor tables the entity leaves and reactivates tuples
 * in the ancestor tables it joins. AdaptEntityDefinition then writes the definition tuple, and
 * InvalidateBaseClassDAO is called for the entity id.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using CYVIVEX.Data.DynamicLiveMode.Analysis.DTO;
using CYVIVEX.Data.DynamicLiveMode.DAO;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.DynamicLiveMode.Planning.DTO;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.DynamicLiveMode.ModelAdaption.Executors
{
    public class ModifyEntityDefinitionExecutor : AdaptionExecutor
    {
        public ModifyEntityDefinitionExecutor(DatabaseAdaptionManager adaptionManager) : base(adaptionManager) { }

        public override System.Type GetProcessibleStepType() => typeof(ModifyEntityDefinition);

        /// <summary>
        /// Collects descendants depth first: all direct children of item are appended, then each
        /// child is expanded in turn. Example: A has children B and C, and B has child D; starting
        /// from A, the list gains B, C, then D. f_getU runs twice per child, and lst is both filled
        /// and returned.
        /// </summary>
        protected List<U> AddRecursive<T, U>(List<U> lst, U item, System.Func<T, U> f_getU, System.Func<U, List<T>> f_getTs)
        {
            var lstTs = f_getTs(item);

            lst.AddRange(lstTs.Select(x => f_getU(x)));
            foreach (var t in lstTs)
            {
                var u = f_getU(t);
                AddRecursive(lst, u, f_getU, f_getTs);
            }

            return lst;
        }

        public override int ProcessAdaptionStep(List<AdaptionStep> adaptionSteps, int currentIndex, SqlConnection connection)
        {
            ModifyEntityDefinition modifyEntity = adaptionSteps[currentIndex] as ModifyEntityDefinition;

            // Archiving and reactivation only run when the inheritance parent itself changed;
            // other changes go straight to the tuple update.
            if (modifyEntity?.Changes != null && modifyEntity.Changes.ContainsKey("INHERIT"))
                ArchiveAndReactivate(connection, modifyEntity);

            AdaptEntityDefinition(connection, modifyEntity);

            AdaptionManager.InvalidateBaseClassDAO(modifyEntity.EntityDefinition.Identifier.Value);

            return currentIndex;
        }

        private void AdaptEntityDefinition(SqlConnection connection, ModifyEntityDefinition modifyEntity)
        {

            // The tuple is built from the definition's current NAME and INHERIT values; a null
            // INHERIT stores no parent, and IsDeleted is reset to false.
            EntityDefinitionTuple t_entityTuple = new EntityDefinitionTuple()
            {
                EntityDefinitionId = modifyEntity.EntityDefinition.Identifier.Value,
                EntityName = (string)modifyEntity.EntityDefinition.Properties["NAME"].Value,
                InheritanceParentId = (System.Guid?)modifyEntity.EntityDefinition.Properties["INHERIT"].Value,
                IsDeleted = false
            };

            if (!AdaptionManager.EntityDefinitionDAO.UpdateEntityDefinition(t_entityTuple, connection))
                throw new System.Exception("Update of tuple for entity definition " + t_entityTuple.EntityName + " failed.");

        }

        protected void ArchiveAndReactivate(SqlConnection connection, ModifyEntityDefinition modifyEntity)
        {
            // archive associated data
            PropertyValueChange statedChange = modifyEntity.Changes["INHERIT"];
            // The as-casts yield null when no parent was or will be set, which ends the matching
            // walk below at once.
            System.Nullable<System.Guid> newParentId = statedChange.NewValue as System.Nullable<System.Guid>;
            System.Nullable<System.Guid> oldParentId = statedChange.OldValue as System.Nullable<System.Guid>;

            List<System.Guid> existingMetaIds = new List<System.Guid>();
            // the ids of all the ancestors of the entity that will be archived if it gets a new parent 
            // and will have to be reactivated if the parent will be removed
            List<System.Guid> possibleTablesToReactivate = new List<System.Guid>();
            // the ids of all the ancestors of the new parent that have to be reactivated (if this list 
            // is not empty a new parent will be added)
            List<System.Guid> tablesToReactivate = new List<System.Guid>();

            // Climbs from the old parent to the root, nearest ancestor first; the walk also stops
            // when a parent definition is not found.
            while (oldParentId != null)
            {
                possibleTablesToReactivate.Add(oldParentId.Value);
                EntityDefinitionTuple parentDefinition = AdaptionManager.EntityDefinitionDAO.GetEntityDefinition(oldParentId.Value, connection);
                oldParentId = parentDefinition?.InheritanceParentId;
            }

            while (newParentId != null)
            {
                // Ancestors shared by the old and new chains are dropped from the archive set,
                // since the entity still inherits from them. Example: old chain P→R and new chain
                // Q→R give archive [P] and reactivate [Q, R].
                possibleTablesToReactivate.Remove(newParentId.Value);
                tablesToReactivate.Add(newParentId.Value);
                EntityDefinitionTuple parentDefinition = AdaptionManager.EntityDefinitionDAO.GetEntityDefinition(newParentId.Value, connection);
                newParentId = parentDefinition?.InheritanceParentId;
            }

            System.Guid modifiedEntityId = modifyEntity.EntityDefinition.Identifier.Value;
            // The entity itself plus every descendant found through
            // GetEntityDefinitionsByInheritance; all their tuples are moved together in each
            // affected table.
            existingMetaIds.Add(modifiedEntityId);
            AddRecursive<EntityDefinitionTuple, System.Guid>(existingMetaIds, modifiedEntityId
                , item => item.EntityDefinitionId
                , (key) => AdaptionManager.EntityDefinitionDAO.GetEntityDefinitionsByInheritance(key, connection));

            // now archive tuples in system tables
            foreach (System.Guid tableId in possibleTablesToReactivate)
            {
                // Archiving in all lost ancestor tables happens before any reactivation; the first
                // failure throws and stops the remaining tables.
                IBaseClassDAO dao = AdaptionManager.DynamicLiveModeProvider.GetBaseClassDAO(tableId);
                foreach (System.Guid metaId in existingMetaIds)
                {
                    if (!dao.ArchiveTuplesByMetaId(metaId, connection))
                        throw new System.Exception("Archiving tuples from MetaClass " + metaId + " in table " + tableId + " failed.");
                }
            }

            // reactivate (unarchive tuples)
            foreach (System.Guid tableId in tablesToReactivate)
            {
                IBaseClassDAO dao = AdaptionManager.DynamicLiveModeProvider.GetBaseClassDAO(tableId);
                foreach (System.Guid metaId in existingMetaIds)
                {
                    if (!dao.ReactivateTuplesByMetaId(metaId, connection))
                        throw new System.Exception("Reactivating (unarchiving) tuples from MetaClass " + metaId + " in table " + tableId + " failed.");
                }
            }
        }
    }
}
