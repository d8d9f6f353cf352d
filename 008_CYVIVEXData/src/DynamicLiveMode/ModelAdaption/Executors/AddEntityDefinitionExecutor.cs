/*
 * Turns one AddEntityDefinition step into database objects: a metadata row for the entity, one
 * assignment row per property, a table with one column per assignment, the indexes those
 * assignments ask for and, for an entity without a parent, a change notification trigger. Each
 * column gets a freshly generated Guid that links its assignment row, its table column and its
 * index. Indexes need the table, and the table needs the column map built while the assignments
 * are inserted, so the steps run in that order. Any failed write throws, and this method does not
 * undo rows it has already inserted.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.SqlClient;
using CYVIVEX.Kernel;
using CYVIVEX.Data.SystemDefinitions;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.DynamicLiveMode.Analysis.DTO;
using CYVIVEX.Data.DynamicLiveMode.Planning.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.ModelAdaption.Executors
{
    public class AddEntityDefinitionExecutor : AdaptionExecutor
    {
        public AddEntityDefinitionExecutor(DatabaseAdaptionManager adaptionManager)
            : base(adaptionManager)
        {

        }

        public override Type GetProcessibleStepType()
        {
            return typeof(AddEntityDefinition);
        }

        public override int ProcessAdaptionStep(List<AdaptionStep> adaptionSteps, int currentIndex, SqlConnection connection)
        {
            // Reading .EntityDefinition on a null cast result throws, so the step at currentIndex
            // has to be the AddEntityDefinition type that GetProcessibleStepType reports.
            EntityDefinition entityDefinition = (adaptionSteps[currentIndex] as AddEntityDefinition).EntityDefinition;

            // The Guid? cast keeps a null INHERIT value as null, which marks an entity without a
            // parent; the identifier must be a boxed Guid and NAME a string.
            EntityDefinitionTuple entityDefinitionTuple = new EntityDefinitionTuple
            {
                EntityDefinitionId = (Guid)entityDefinition.Identifier,
                EntityName = (string)entityDefinition.Properties["NAME"].Value,
                InheritanceParentId = (Guid?)entityDefinition.Properties["INHERIT"].Value,
                IsDeleted = false
            };

            if (!this.AdaptionManager.EntityDefinitionDAO.InsertEntityDefinition(entityDefinitionTuple, connection))
                throw new Exception("Insertion of tuple for entity definition " + entityDefinitionTuple.EntityName + " failed.");

            // Maps each new column id to the property metadata that CreateTable needs to define
            // that column.
            Dictionary<Guid, PropertyDefinitionTuple> columnId2PropertyDefinitionTuple = new Dictionary<Guid, PropertyDefinitionTuple>();

            // Kept so the indexes can be created once the table exists.
            List<Entity2PropertyAssignmentTuple> assignmentTuples = new List<Entity2PropertyAssignmentTuple>();

            // Both stay null unless a matching property is found, and the trigger call receives
            // them in whatever state the loop leaves them.
            Guid? createSessionColumnId = null;
            Guid? updateSessionColumnId = null;

            foreach (Entity2PropertyAssignmentDefinition assignment in entityDefinition.PropertyAssignments.Values)
            {
                // A new Guid for each assignment keeps the keys of the column map unique, even
                // when the same property is assigned twice at different indexes.
                Guid columnId = Guid.NewGuid();
                Entity2PropertyAssignmentTuple assignmentTuple = new Entity2PropertyAssignmentTuple
                {
                    EntityDefinitionId = (Guid)entityDefinition.Identifier,
                    PropertyDefinitionId = (Guid)assignment.PropertyDefinition.Identifier,
                    IsDeleted = false,
                    Index = assignment.Index,
                    DBIndexType = (int)assignment.Properties["INDEXTYPE"].Value,

                    ColumnId = columnId
                };

                if (!this.AdaptionManager.Entity2PropertyAssignmentDAO.InsertEntity2PropertyAssignment(assignmentTuple, connection))
                    throw new Exception("Insertion of assignment tuple for property " + assignment.PropertyDefinition.Name + " for entity definition " + assignment.EntityDefinition.Name + " failed.");

                assignmentTuples.Add(assignmentTuple);

                string propertyName = assignment.PropertyDefinition.Name;

                PropertyDefinitionTuple propertyDefinitionTuple = new PropertyDefinitionTuple
                {
                    PropertyDefinitionId = (Guid)assignment.PropertyDefinition.Identifier,

                    PropertyDefinitionName = propertyName,
                    ColumnWidth = (int)assignment.PropertyDefinition.Properties["STRLEN"].Value,
                    DataType = (int)assignment.PropertyDefinition.Properties["TYPE"].Value,

                    IsDeleted = false
                };

                columnId2PropertyDefinitionTuple.Add(columnId, propertyDefinitionTuple);

                // UPDATESESSION is tracked for any entity, but CREATESESSION only for the entity
                // whose identifier equals RelationDataMetaClass.UID; because of the else, a
                // property named UPDATESESSION is never also taken as CREATESESSION.
                if (propertyName == "UPDATESESSION")
                    updateSessionColumnId = columnId;
                else if (RelationDataMetaClass.UID.Equals((Guid)entityDefinition.Identifier) && propertyName == "CREATESESSION")
                    createSessionColumnId = columnId;
            }

            // Runs after the loop so the table is created in one call with all its columns; an
            // entity without assignments reaches this point with an empty map.
            if (!this.AdaptionManager.TableManipulator.CreateTable(entityDefinitionTuple.EntityDefinitionId, columnId2PropertyDefinitionTuple, connection))
                throw new Exception("Creation of table for " + entityDefinitionTuple.EntityName + " failed.");

            foreach (Entity2PropertyAssignmentTuple assignmentTuple in assignmentTuples)
            {
                // An assignment whose INDEXTYPE equals PropertyIndexTypes.None gets no index, so
                // three assignments with one non-None type lead to exactly one CreateIndex call.
                if (assignmentTuple.DBIndexType != (int)PropertyIndexTypes.None)
                {
                    Guid columnId = assignmentTuple.ColumnId;

                    if (!this.AdaptionManager.TableManipulator.CreateIndex(assignmentTuple.EntityDefinitionId, columnId, (PropertyIndexTypes)assignmentTuple.DBIndexType, connection))
                        throw new Exception("Creating index for entity id " + assignmentTuple.EntityDefinitionId + " and column  " + columnId + " failed.");
                }
            }

            // The trigger is created only when INHERIT exists and is null, that is for an entity
            // without a parent; derived entities skip it.
            if (entityDefinition.Properties.ContainsKey("INHERIT") && entityDefinition.Properties["INHERIT"].Value == null)
            {
                if (!this.AdaptionManager.TableManipulator.CreateChangeNotificationTrigger((Guid)entityDefinition.Identifier, connection, updateSessionColumnId, createSessionColumnId))
                    throw new Exception("Creation of change notif. trigger for " + entityDefinitionTuple.EntityName + " failed.");
            }

            // Returns the index it received, unchanged.
            return currentIndex;
        }
    }
}
