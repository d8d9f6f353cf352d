/*
 * Turns a DifferenceAnalysisResult into one ordered DatabaseAdaptionPlan of schema steps.
 * GetAdaptionPlan first collects small sub-plans in separate dictionaries: one per changed entity
 * definition, one per property definition, one per entity-and-assignment key, and, when view
 * creation is enabled, one per entity view. Entity changes are processed before property changes,
 * because the property pass only adds its default column, index and sql-type steps to assignment
 * and entity plans that are still empty. Stored assignments and property definitions are read
 * through the provider's DAOs on the caller's SqlConnection. AssembleAdaptionPlan then
 * concatenates the sub-plans group by group into the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CYVIVEX.Data.DynamicLiveMode.Analysis.DTO;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.DynamicLiveMode.Planning.DTO;
using System.Data.SqlClient;
using CYVIVEX.Kernel;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;

namespace CYVIVEX.Data.DynamicLiveMode.Planning
{
    public class DatabaseAdaptionPlanner
    {
        /// <summary>
        /// The provider is kept for the object's lifetime and supplies the DAOs and the view
        /// creation settings read by every processing method; a null provider fails here rather
        /// than at first use.
        /// </summary>
        public DatabaseAdaptionPlanner(DynamicLiveModeProvider provider)
        {
            this.DLMProvider = provider ?? throw new ArgumentNullException("Provider mustn't be null.");
        }

        public DynamicLiveModeProvider DLMProvider { get; private set; }
                
        /// <summary>
        /// Fresh dictionaries are built on each call, so nothing but the provider carries over
        /// between calls; the connection is passed only to the DAO calls made while planning.
        /// </summary>
        public DatabaseAdaptionPlan GetAdaptionPlan(DifferenceAnalysisResult analysisResult, SqlConnection connection)
        {
            // Keyed by entity definition id; filled by both passes, the property pass adding
            // entries for entities that only need their sql type rebuilt.
            Dictionary<Guid, DatabaseAdaptionPlan> entityDefinitionAdaptions = new Dictionary<Guid, DatabaseAdaptionPlan>();
            // Keyed by property definition id.
            Dictionary<Guid, DatabaseAdaptionPlan> propertyDefinitionAdaptions = new Dictionary<Guid, DatabaseAdaptionPlan>();
            // Keyed by entity definition id; stays empty unless view creation is enabled.
            Dictionary<Guid, DatabaseAdaptionPlan> viewAdpations = new Dictionary<Guid, DatabaseAdaptionPlan>();

            // Outer key is the entity definition id, inner key the assignment's property name and
            // index, so both passes land on the same sub-plan for one assignment.
            Dictionary<Guid, Dictionary<PropertyAssignmentKey, DatabaseAdaptionPlan>> assignmentAdaptions = new Dictionary<Guid, Dictionary<PropertyAssignmentKey, DatabaseAdaptionPlan>>();
            
            // Must run before ProcessPropertyChanges: that pass skips assignment and entity plans
            // that already hold steps, and it inserts missing entity entries by indexer, after
            // which the Dictionary.Add in ProcessEntityChanges would throw for the same id.
            ProcessEntityChanges(analysisResult, entityDefinitionAdaptions, assignmentAdaptions, connection);
            ProcessPropertyChanges(analysisResult, entityDefinitionAdaptions, propertyDefinitionAdaptions, assignmentAdaptions, connection);

            // create or update views
            if (DLMProvider.ViewCreationProvider.Enabled)
            {
                // When view creation is disabled, viewAdpations stays empty and the plan carries
                // no view steps.
                ProcessViewChanges(analysisResult, viewAdpations, connection);
            }

            // The group order of the result is fixed by AssembleAdaptionPlan, not by the order of
            // the calls above.
            return AssembleAdaptionPlan(entityDefinitionAdaptions, propertyDefinitionAdaptions, assignmentAdaptions, viewAdpations);
        }

        /// <summary>
        /// Two-level get-or-add: creates the inner dictionary for a new entity id and an empty plan
        /// for a new key, so callers append steps directly and later callers see what earlier ones
        /// added. Whether two keys meet here depends on PropertyAssignmentKey's equality.
        /// </summary>
        protected DatabaseAdaptionPlan GetOrCreatePropertyAssignmentPlan(Guid entityId, PropertyAssignmentKey assignmentKey, Dictionary<Guid, Dictionary<PropertyAssignmentKey, DatabaseAdaptionPlan>> assignmentAdaptions)
        {
            Dictionary<PropertyAssignmentKey, DatabaseAdaptionPlan> innerDictionary;
            if (!assignmentAdaptions.TryGetValue(entityId, out innerDictionary))
            {
                innerDictionary = new Dictionary<PropertyAssignmentKey, DatabaseAdaptionPlan>();
                assignmentAdaptions.Add(entityId, innerDictionary);
            }

            DatabaseAdaptionPlan result;
            if (!innerDictionary.TryGetValue(assignmentKey, out result))
            {
                result = new DatabaseAdaptionPlan();
                innerDictionary.Add(assignmentKey, result);
            }

            return result;
        }

        /// <summary>
        /// Builds an entity plan for every entity definition whose differences are
        /// EntityDefinitionDifferences: deleted entities deactivate themselves and their stored
        /// assignments, new ones get AddEntityDefinition plus CreateSqlType, and changed ones get
        /// per-assignment steps followed by CreateSqlType. Assignment steps go to the shared
        /// assignment dictionary, not to the entity plan.
        /// </summary>
        protected void ProcessEntityChanges(DifferenceAnalysisResult analysisResult, Dictionary<Guid, DatabaseAdaptionPlan> entityDefinitionAdaptions, Dictionary<Guid, Dictionary<PropertyAssignmentKey, DatabaseAdaptionPlan>> assignmentAdaptions, SqlConnection connection)
        {
            // Only entity definition subjects are handled here; property definitions go through
            // ProcessPropertyChanges.
            foreach (EntityDefinition entityDefinition in analysisResult.DifferencesBySubject.Keys.OfType<EntityDefinition>())
            {
                Guid entityDefinitionId = (Guid)entityDefinition.Identifier;

                // Other difference types for an entity, such as view-only differences, get no
                // entity plan here.
                if (analysisResult.DifferencesBySubject[entityDefinition] is EntityDefinitionDifferences differences)
                {
                    DatabaseAdaptionPlan adaptionPlan = new DatabaseAdaptionPlan();
                    // Add throws ArgumentException if two subjects carry the same identifier or an
                    // entry for this id already exists.
                    entityDefinitionAdaptions.Add((Guid)entityDefinition.Identifier, adaptionPlan);

                    if (differences.IsDeleted)
                    {
                        // Deactivation is recorded before any assignment step, yet in the final
                        // plan the assignment steps still run first, because AssembleAdaptionPlan
                        // places the assignment group ahead of entity plans.
                        adaptionPlan.AdaptionSteps.Add(new DeactivateEntityDefinition() { EntityDefinition = entityDefinition });

                        // The assignments come from storage rather than from the differences, so
                        // each one the DAO returns for this entity is deactivated.
                        foreach (Entity2PropertyAssignmentTuple assignment in DLMProvider.Entity2PropertyAssignmentDAO.GetEntity2PropertyAssignmentsByEntity((Guid)entityDefinition.Identifier, connection, false))
                        {
                            // A stored index type of NONE means there is no index to drop.
                            int oldType = assignment.DBIndexType;

                            Guid propertyDefinitionId = assignment.PropertyDefinitionId;
                            // The property definition is loaded only for its name, which together
                            // with the index forms the assignment key.
                            PropertyDefinitionTuple propertyDefinition = DLMProvider.PropertyDefinitionDAO.GetPropertyDefinition(propertyDefinitionId, connection);
                            PropertyAssignmentKey key = new PropertyAssignmentKey() { Index = assignment.Index, PropertyName = propertyDefinition.PropertyDefinitionName };                            
                            DatabaseAdaptionPlan assignmentPlan = GetOrCreatePropertyAssignmentPlan(entityDefinitionId, key, assignmentAdaptions);

                            if (oldType != (int)PropertyIndexTypes.NONE)
                            {
                                DropIndex dropIndex = new DropIndex() { EntityId = entityDefinitionId, PropertyId = propertyDefinitionId, IndexType = (PropertyIndexTypes)oldType, Index = assignment.Index };
                                assignmentPlan.AdaptionSteps.Add(dropIndex);
                            }

                            // Within this sub-plan the index drop comes before the assignment is
                            // deactivated.
                            assignmentPlan.AdaptionSteps.Add(new DeactivatePropertyAssignment() { EntityDefinitionId = entityDefinitionId, PropertyDefinitionId = propertyDefinitionId, Index = assignment.Index });
                        }

                    }
                    else if (differences.IsNew)
                    {
                        // insert for columns must be first
                        adaptionPlan.AdaptionSteps.Insert(0, new AddEntityDefinition() { EntityDefinition = entityDefinition });
                        // For a new entity no assignment steps are planned in this branch;
                        // CreateSqlType follows AddEntityDefinition in the same plan.
                        adaptionPlan.AdaptionSteps.Add(new CreateSqlType() { EntityDefinitionId = entityDefinitionId });
                    }
                    else
                    {
                        // Changed entity: each assignment listed in PropertyAssignmentDifferences
                        // gets its own sub-plan, and its LifeCycleState picks deleted, new or
                        // modified handling; a state that matches none of these still leaves an
                        // empty sub-plan behind.
                        foreach (Entity2PropertyAssignmentDefinition assignment in differences.PropertyAssignmentDifferences.Keys)
                        {
                            Guid propertyDefinition = (Guid)assignment.PropertyDefinition.Identifier;
                            PropertyAssignmentKey key = new PropertyAssignmentKey() { Index = assignment.Index, PropertyName = assignment.PropertyDefinition.Name };

                            DatabaseAdaptionPlan assignmentPlan = GetOrCreatePropertyAssignmentPlan(entityDefinitionId, key, assignmentAdaptions);

                            LifeCycleState state = differences.PropertyAssignmentDifferences[assignment];
                            if (state.IsDeleted)
                            {
                                // The index type is read from the assignment's INDEXTYPE property,
                                // which must hold a boxed int for the unboxing cast to succeed.
                                int oldType = (int)assignment.Properties["INDEXTYPE"].Value;
                                if (oldType != (int)PropertyIndexTypes.NONE)
                                {
                                    DropIndex dropIndex = new DropIndex() { EntityId = entityDefinitionId, PropertyId = propertyDefinition, Index = assignment.Index, IndexType = (PropertyIndexTypes)oldType };
                                    assignmentPlan.AdaptionSteps.Add(dropIndex);
                                }

                                assignmentPlan.AdaptionSteps.Add(new DeactivatePropertyAssignment() { EntityDefinitionId = entityDefinitionId, PropertyDefinitionId = propertyDefinition, Index = assignment.Index });
                            }
                            else if (state.IsNew)
                            {
                                int newType = (int)assignment.Properties["INDEXTYPE"].Value;
                                // The CreateIndex step follows AddPropertyAssignment in the
                                // sub-plan, so the assignment exists before its index is created.
                                assignmentPlan.AdaptionSteps.Add(new AddPropertyAssignment() { EntityDefinitionId = entityDefinitionId, PropertyDefinition = assignment.PropertyDefinition, Index = assignment.Index, IndexType = newType });

                                if (newType != (int)PropertyIndexTypes.NONE)
                                {
                                    CreateIndex createIndex = new CreateIndex { EntityId = entityDefinitionId, PropertyId = propertyDefinition, Index = assignment.Index, IndexType = (PropertyIndexTypes)newType };
                                    assignmentPlan.AdaptionSteps.Add(createIndex);
                                }
                            }
                            else if (state is PropertyContainerDifferences)
                            {
                                PropertyContainerDifferences diff = (PropertyContainerDifferences)(object)state;
                                PropertyValueChange valueChange = null;
                                // Only an INDEXTYPE change produces steps; other value changes on
                                // the assignment add nothing here.
                                if (diff.PropertyValueChanges.TryGetValue("INDEXTYPE", out valueChange))
                                {
                                    // Example: from NONE to another index type gives
                                    // ModifyPropertyAssignment, ModifyColumn and CreateIndex; from
                                    // another type back to NONE gives DropIndex,
                                    // ModifyPropertyAssignment and ModifyColumn.
                                    int oldType = (int)valueChange.OldValue;
                                    int newType = (int)valueChange.NewValue;

                                    if (oldType != (int)PropertyIndexTypes.NONE)
                                    {
                                        DropIndex dropIndex = new DropIndex() { EntityId = entityDefinitionId, PropertyId = propertyDefinition, IndexType = (PropertyIndexTypes)oldType, Index = assignment.Index };
                                        assignmentPlan.AdaptionSteps.Add(dropIndex);
                                    }

                                    // Both the stored assignment and the column take the new index
                                    // type, between the old index drop and the new index creation.
                                    assignmentPlan.AdaptionSteps.Add(new ModifyPropertyAssignment() { EntityDefinitionId = entityDefinitionId, PropertyDefinition = assignment.PropertyDefinition, Index = assignment.Index, IndexType = (int)valueChange.NewValue });
                                    assignmentPlan.AdaptionSteps.Add(new ModifyColumn { EntityDefinitionId = entityDefinitionId, PropertyDefinition = assignment.PropertyDefinition, Index = assignment.Index, IndexType = (int)valueChange.NewValue });

                                    if (newType != (int)PropertyIndexTypes.NONE)
                                    {
                                        CreateIndex createIndex = new CreateIndex { EntityId = entityDefinitionId, PropertyId = propertyDefinition, IndexType = (PropertyIndexTypes)valueChange.NewValue, Index = assignment.Index };
                                        assignmentPlan.AdaptionSteps.Add(createIndex);
                                    }
                                }
                            }
                        }

                        // The changes are copied into a new dictionary, so later edits to the
                        // differences object do not reach the step.
                        if (differences.PropertyValueChanges.Count > 0)
                        {
                            // add ModifyEntityDefinition if there are any EntityDefinition property value changes that need to get persistet
                            adaptionPlan.AdaptionSteps.Add(new ModifyEntityDefinition() { EntityDefinition = entityDefinition, Changes = new Dictionary<string, PropertyValueChange>(differences.PropertyValueChanges) });
                        }

                        // always tell to recalculate sql type as there may be changes in a parent property definition or index removals
                        adaptionPlan.AdaptionSteps.Add(new CreateSqlType() { EntityDefinitionId = entityDefinitionId });
                    }
                }
            }
        }

        /// <summary>
        /// Builds a plan per property definition subject. Deleted and new definitions get one step
        /// each; a definition with value changes gets ModifyPropertyDefinition, and each of its
        /// stored assignments is either altered in place or, when the TYPE change is not
        /// compatible, deactivated and re-added, with its entity marked for a sql type rebuild.
        /// </summary>
        protected void ProcessPropertyChanges(DifferenceAnalysisResult analysisResult, 
            Dictionary<Guid, DatabaseAdaptionPlan> entityDefinitionAdaptions, 
            Dictionary<Guid, DatabaseAdaptionPlan> propertyDefinitionAdaptions,
            Dictionary<Guid, Dictionary<PropertyAssignmentKey, DatabaseAdaptionPlan>> assignmentAdaptions, 
            SqlConnection connection)
        {

            foreach (PropertyDefinition propertyDefinition in analysisResult.DifferencesBySubject.Keys.OfType<PropertyDefinition>())
            {
                Guid propertyDefinitionId = (Guid)propertyDefinition.Identifier;
                DatabaseAdaptionPlan adaptionPlan;
                // Reuses a plan if one already exists for this id, so subjects sharing an
                // identifier append to one plan instead of throwing.
                if (!propertyDefinitionAdaptions.TryGetValue(propertyDefinitionId, out adaptionPlan))
                {
                    adaptionPlan = new DatabaseAdaptionPlan();
                    propertyDefinitionAdaptions.Add(propertyDefinitionId, adaptionPlan);
                }

                PropertyContainerDifferences differences = analysisResult.DifferencesBySubject[propertyDefinition];
                // Deleted and new definitions add no assignment or entity steps in this pass.
                if (differences.IsDeleted)
                {
                    adaptionPlan.AdaptionSteps.Add(new DeactivatePropertyDefinition() { PropertyDefinition = propertyDefinition });
                }
                else if (differences.IsNew) 
                {
                    adaptionPlan.AdaptionSteps.Add(new AddPropertyDefinition() { PropertyDefinition = propertyDefinition });
                }
                else if (differences.PropertyValueChanges.Count > 0)
                {
                    // Without a TYPE change the new column type counts as compatible. Example:
                    // TYPE Long to Decimal is compatible and takes the in-place branch; Decimal to
                    // Long is not and takes the deactivate-and-re-add branch.
                    bool newColumnTypeCompatible = true;
                    if (differences.PropertyValueChanges.ContainsKey("TYPE"))
                    {
                        var typeChange = differences.PropertyValueChanges["TYPE"];
                        // OldValue and NewValue must be boxed ints for these casts.
                        newColumnTypeCompatible = IsCompatibleDataTypeChange((int)typeChange.OldValue, (int)typeChange.NewValue);
                    }

                    // process changes to the PropertyDefinition
                    if (newColumnTypeCompatible)
                    {
                        // step 1: ModifyPropertyDefinition
                        adaptionPlan.AdaptionSteps.Add(new ModifyPropertyDefinition() { PropertyDefinition = propertyDefinition });

                        // step 2: get affected assignemnts from DAO which aren't written to the DB yet
                        foreach (Entity2PropertyAssignmentTuple assignment in DLMProvider.Entity2PropertyAssignmentDAO.GetEntity2PropertyAssignmentsByProperty((Guid)propertyDefinition.Identifier, connection, false))
                        {
                            // The key uses the definition's current name, so it meets a sub-plan
                            // from ProcessEntityChanges only when the name and index there are the
                            // same.
                            PropertyAssignmentKey key = new PropertyAssignmentKey() { Index = assignment.Index, PropertyName = propertyDefinition.Name };
                            DatabaseAdaptionPlan assignmentPlan = GetOrCreatePropertyAssignmentPlan(assignment.EntityDefinitionId, key, assignmentAdaptions);

                            // If ProcessEntityChanges already planned steps for this assignment,
                            // those stand and nothing is added. Otherwise the column is altered
                            // with the stored index type, the index being dropped before and
                            // recreated after.
                            if (assignmentPlan.AdaptionSteps.Count == 0)
                            {
                                int oldType = assignment.DBIndexType;

                                if (oldType != (int)PropertyIndexTypes.NONE)
                                {
                                    DropIndex dropIndex = new DropIndex() { EntityId = assignment.EntityDefinitionId, PropertyId = propertyDefinitionId, IndexType = (PropertyIndexTypes)oldType, Index = assignment.Index };
                                    assignmentPlan.AdaptionSteps.Add(dropIndex);
                                }

                                assignmentPlan.AdaptionSteps.Add(new ModifyColumn { EntityDefinitionId = assignment.EntityDefinitionId, PropertyDefinition = propertyDefinition, Index = assignment.Index, IndexType = assignment.DBIndexType });

                                // The index is recreated with the same stored type, so its kind is
                                // unchanged by the column change.
                                if (oldType != (int)PropertyIndexTypes.NONE)
                                {
                                    CreateIndex createIndex = new CreateIndex { EntityId = assignment.EntityDefinitionId, PropertyId = propertyDefinitionId, IndexType = (PropertyIndexTypes)oldType, Index = assignment.Index };
                                    assignmentPlan.AdaptionSteps.Add(createIndex);
                                }
                            }

                            // Adds an entity entry through the indexer when the entity had no
                            // changes of its own, so its sql type is still rebuilt.
                            DatabaseAdaptionPlan entityPlan;
                            if (!entityDefinitionAdaptions.TryGetValue(assignment.EntityDefinitionId, out entityPlan))
                            {
                                entityPlan = new DatabaseAdaptionPlan();
                                entityDefinitionAdaptions[assignment.EntityDefinitionId] = entityPlan;
                            }

                            // An entity plan that already has steps is left alone: a changed
                            // entity already ends in CreateSqlType, and deleted or new entity
                            // plans are not extended. This also keeps several property changes on
                            // one entity down to a single CreateSqlType.
                            if (entityPlan.AdaptionSteps.Count == 0)
                            {
                                entityPlan.AdaptionSteps.Add(new CreateSqlType() { EntityDefinitionId = assignment.EntityDefinitionId });
                            }
                        }
                    }
                    // create new attribute/column and migrate old attribute
                    else
                    {
                        // step 1: ModifyPropertyDefinition
                        adaptionPlan.AdaptionSteps.Add(new ModifyPropertyDefinition() { PropertyDefinition = propertyDefinition });

                        // step 2: get affected assignemnts from DAO which aren't written to the DB yet
                        foreach (Entity2PropertyAssignmentTuple assignment in DLMProvider.Entity2PropertyAssignmentDAO.GetEntity2PropertyAssignmentsByProperty(propertyDefinitionId, connection, false))
                        {
                            // Same shape as the compatible branch, but the stored assignment is
                            // replaced instead of its column being altered.
                            PropertyAssignmentKey key = new PropertyAssignmentKey() { Index = assignment.Index, PropertyName = propertyDefinition.Name };
                            DatabaseAdaptionPlan assignmentPlan = GetOrCreatePropertyAssignmentPlan(assignment.EntityDefinitionId, key, assignmentAdaptions);

                            if (assignmentPlan.AdaptionSteps.Count == 0)
                            {
                                int oldType = assignment.DBIndexType;

                                if (oldType != (int)PropertyIndexTypes.NONE)
                                {
                                    DropIndex dropIndex = new DropIndex() { EntityId = assignment.EntityDefinitionId, PropertyId = propertyDefinitionId, IndexType = (PropertyIndexTypes)oldType, Index = assignment.Index };
                                    assignmentPlan.AdaptionSteps.Add(dropIndex);
                                }

                                // The old assignment is deactivated and a new one added from the
                                // modified property definition with the old index type; any index
                                // is dropped first and recreated last with that same type.
                                assignmentPlan.AdaptionSteps.Add(new DeactivatePropertyAssignment() { EntityDefinitionId = assignment.EntityDefinitionId, PropertyDefinitionId = propertyDefinitionId, Index = assignment.Index });
                                assignmentPlan.AdaptionSteps.Add(new AddPropertyAssignment() { EntityDefinitionId = assignment.EntityDefinitionId, PropertyDefinition = propertyDefinition, IndexType = oldType, Index = assignment.Index });

                                if (oldType != (int)PropertyIndexTypes.NONE)
                                {
                                    CreateIndex createIndex = new CreateIndex { EntityId = assignment.EntityDefinitionId, PropertyId = propertyDefinitionId, IndexType = (PropertyIndexTypes)oldType, Index = assignment.Index };
                                    assignmentPlan.AdaptionSteps.Add(createIndex);
                                }
                            }

                            DatabaseAdaptionPlan entityPlan;
                            if (!entityDefinitionAdaptions.TryGetValue(assignment.EntityDefinitionId, out entityPlan))
                            {
                                entityPlan = new DatabaseAdaptionPlan();
                                entityDefinitionAdaptions[assignment.EntityDefinitionId] = entityPlan;
                            }

                            // Same rule as above: only an empty entity plan gets CreateSqlType.
                            if (entityPlan.AdaptionSteps.Count == 0)
                            {
                                entityPlan.AdaptionSteps.Add(new CreateSqlType() { EntityDefinitionId = assignment.EntityDefinitionId } );
                            }
                        }
                    }
                }                
            }
        }

        /// <summary>
        /// Adds one view plan per entity definition subject, whatever its difference type, choosing
        /// DropView, CreateView or UpdateView. Add throws if an id appears twice.
        /// </summary>
        protected void ProcessViewChanges(DifferenceAnalysisResult analysisResult, Dictionary<Guid, DatabaseAdaptionPlan> viewAdpations, SqlConnection connection)
        {
            foreach (EntityDefinition entityDefinition in analysisResult.DifferencesBySubject.Keys.OfType<EntityDefinition>())
            {
                Guid entityDefinitionId = (Guid)entityDefinition.Identifier;
                DatabaseAdaptionPlan adaptionPlan = new DatabaseAdaptionPlan();
                viewAdpations.Add((Guid)entityDefinition.Identifier, adaptionPlan);

                // Flags default to false, so a subject whose differences match neither type below
                // gets UpdateView.
                bool isDeleted = false;
                bool isNew = false;
                bool isHierarchyUpdate = false;

                if (analysisResult.DifferencesBySubject[entityDefinition] is EntityDefinitionDifferences ed)
                {
                    isDeleted = ed.IsDeleted;
                    isNew = ed.IsNew;
                }

                // Runs after the entity check, so for a ViewDefinitionDifferences value its flags
                // are the ones used; HierarchyUpdate is only read from this type.
                if (analysisResult.DifferencesBySubject[entityDefinition] is ViewDefinitionDifferences vd)
                {
                    isDeleted = vd.IsDeleted;
                    isNew = vd.IsNew;
                    isHierarchyUpdate = vd.HierarchyUpdate;
                }

                if (isDeleted)
                {
                    // The name comes from CreateViewName with the analysis result, so a renamed
                    // entity's view is dropped under its old name.
                    adaptionPlan.AdaptionSteps.Add(new DropView() { EntityID = entityDefinitionId, Prefix = DLMProvider.ViewCreationProvider.TableNamePrefix, Name = CreateViewName(entityDefinition, analysisResult), RecursiveDrop = isHierarchyUpdate });
                }
                else if (isNew)
                {
                    // Passing null skips the rename lookup, so a new view takes the current name.
                    adaptionPlan.AdaptionSteps.Add(new CreateView() { EntityID = entityDefinitionId, Prefix = DLMProvider.ViewCreationProvider.TableNamePrefix, Name = CreateViewName(entityDefinition, null) });
                }
                else
                {
                    // An existing view is addressed by its old name when the entity was renamed.
                    adaptionPlan.AdaptionSteps.Add(new UpdateView() { EntityID = entityDefinitionId, Prefix = DLMProvider.ViewCreationProvider.TableNamePrefix, Name = CreateViewName(entityDefinition, analysisResult) });
                }
            }
        }

        /// <summary>
        /// Returns the old NAME value when the entity's differences record a NAME change, else the
        /// current name. Example: renamed from A to B gives A. With a null result or differences of
        /// another type the current name is used; an OldValue that is not a string yields null
        /// through the as cast.
        /// </summary>
        private string CreateViewName(EntityDefinition entityDefinition, DifferenceAnalysisResult analysisResult)
        {
            if (analysisResult != null)
            {
                if (analysisResult.DifferencesBySubject[entityDefinition] is EntityDefinitionDifferences ed)
                {
                    if (ed.PropertyValueChanges.ContainsKey("NAME"))
                    {
                        return (ed.PropertyValueChanges["NAME"].OldValue as string);
                    }
                }
            }

            return entityDefinition.Name;
        }

        /// <summary>
        /// Assembles the final adaption plan from smaller plans grouped by the entity or property definition they refer to
        /// </summary>
        /// <param name="entityDefinitionAdaptions"></param>
        /// <param name="propertyDefinitionAdaptions"></param>
        /// <param name="assignmentAdaptions"></param>
        /// <param name="viewAdaptions"></param>
        /// <returns></returns>
        protected DatabaseAdaptionPlan AssembleAdaptionPlan(Dictionary<Guid, DatabaseAdaptionPlan> entityDefinitionAdaptions, Dictionary<Guid, DatabaseAdaptionPlan> propertyDefinitionAdaptions, Dictionary<Guid, Dictionary<PropertyAssignmentKey, DatabaseAdaptionPlan>> assignmentAdaptions, Dictionary<Guid, DatabaseAdaptionPlan> viewAdaptions)
        {
            // Groups go in fixed order: property definitions, assignments, entity definitions,
            // views. Within a group the order is the dictionaries' enumeration order. Steps are
            // appended by reference, not copied.
            DatabaseAdaptionPlan result = new DatabaseAdaptionPlan();

            // order: 1. Property Definitions
            foreach (DatabaseAdaptionPlan plan in propertyDefinitionAdaptions.Values)
            {
                result.AdaptionSteps.AddRange(plan.AdaptionSteps);
            }

            // order: 2. Assignments
            foreach (Dictionary<PropertyAssignmentKey, DatabaseAdaptionPlan> planGroup in assignmentAdaptions.Values)
            {
                // Assignments are flattened across all entities, so every assignment step precedes
                // any entity plan step such as AddEntityDefinition or CreateSqlType.
                foreach (DatabaseAdaptionPlan plan in planGroup.Values)
                {
                    result.AdaptionSteps.AddRange(plan.AdaptionSteps);
                }
            }

            // order: 3. Entity definitions
            foreach (DatabaseAdaptionPlan plan in entityDefinitionAdaptions.Values)
            {
                result.AdaptionSteps.AddRange(plan.AdaptionSteps);
            }

            // order: 4. views
            foreach (DatabaseAdaptionPlan plan in viewAdaptions.Values)
            {
                result.AdaptionSteps.AddRange(plan.AdaptionSteps);
            }

            return result;
        }

        /// <summary>
        /// Determines whether a change to a new datatype will result in lossy data conversion
        /// </summary>
        /// <param name="oldType">The old datatype</param>
        /// <param name="newType">The new datatype</param>
        /// <returns>true if the new datatype is backwards compatible to the old one</returns>
        public bool IsCompatibleDataTypeChange(int oldType, int newType)
        {
            // The answer depends on the new type, with the old type checked only for Decimal,
            // AutoCounter and Long targets. Date, Bool, Lookup and Guid as targets are always
            // reported incompatible.
            switch ((PropertyTypes)newType)
            {
                case PropertyTypes.Date:
                    return false;
                case PropertyTypes.Bool:
                    return false;
                case PropertyTypes.Lookup:
                    return false;
                case PropertyTypes.Decimal:
                    // Decimal accepts Long, AutoCounter, Bool or Lookup as old type; for example
                    // old Long gives true, old Date gives false.
                    return oldType == (int)PropertyTypes.Long || oldType == (int)PropertyTypes.AutoCounter || oldType == (int)PropertyTypes.Bool || oldType == (int)PropertyTypes.Lookup;
                case PropertyTypes.AutoCounter:
                    return oldType == (int)PropertyTypes.Long || oldType == (int)PropertyTypes.Bool || oldType == (int)PropertyTypes.Lookup;
                case PropertyTypes.Long:
                    // Long accepts only Bool as old type.
                    return oldType == (int)PropertyTypes.Bool;
                case PropertyTypes.Guid:
                    return false;
                default:
                    // Any target not listed, including a number outside the enum, counts as
                    // compatible regardless of the old type.
                    return true;
            }
        }

    }
}
