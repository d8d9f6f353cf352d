using System;
using System.Collections.Generic;

namespace CYVIVEX.Data.DynamicLiveMode.Analysis.DTO
{
    /// <summary>
    /// Entity definition (a table of the model) as seen by the model comparison: its values and
    /// the property definitions assigned to it, one assignment per value index.
    /// </summary>
    public class EntityDefinition : PropertyContainer
    {
        private readonly Dictionary<Tuple<Guid, int>, Entity2PropertyAssignmentDefinition> _assignments =
            new Dictionary<Tuple<Guid, int>, Entity2PropertyAssignmentDefinition>();

        public EntityDefinition(Guid identifier, string name)
            : base(identifier)
        {
            this.Name = name;
        }

        public string Name { get; set; }

        /// <summary>
        /// Keyed by property definition id and value index.
        /// </summary>
        public Dictionary<Tuple<Guid, int>, Entity2PropertyAssignmentDefinition> PropertyAssignments => _assignments;

        /// <summary>
        /// Assigns the property definition at the given value index and returns the assignment, so
        /// its values can be added. A null definition (a property left out of the adaption) gives
        /// an assignment that is not kept.
        /// </summary>
        public Entity2PropertyAssignmentDefinition AddPropertyAssignment(PropertyDefinition propertyDefinition, int index)
        {
            var assignment = new Entity2PropertyAssignmentDefinition(this, propertyDefinition, index);
            if (propertyDefinition != null)
            {
                _assignments[Tuple.Create((Guid)propertyDefinition.Identifier, index)] = assignment;
            }
            return assignment;
        }

        protected override PropertyContainerDifferences CreateDifferences()
        {
            return new EntityDefinitionDifferences();
        }

        /// <summary>
        /// Besides the entity's own values, the assignments are compared: one this entity has and
        /// the stored one lacks is new, one only the stored entity has is deleted (recorded with
        /// the stored assignment, whose index type is the one in the database), and one on both
        /// sides with other values is recorded with its value changes.
        /// </summary>
        public override bool RecordDifferences(IDifferentiable other, ref DifferenceAnalysisResult result)
        {
            var stored = other as EntityDefinition;
            if (stored == null || IsDeleted)
                return base.RecordDifferences(other, ref result);
            if (!Equals(stored.Identifier, Identifier))
                throw new ArgumentException("Only an element of the same kind and identifier can be compared.", nameof(other));

            var differences = (EntityDefinitionDifferences)CreateDifferences();
            RecordValueChanges(stored, differences);

            foreach (var entry in _assignments)
            {
                Entity2PropertyAssignmentDefinition storedAssignment;
                if (stored._assignments.TryGetValue(entry.Key, out storedAssignment))
                {
                    var assignmentDifferences = new PropertyContainerDifferences();
                    entry.Value.RecordValueChanges(storedAssignment, assignmentDifferences);
                    if (assignmentDifferences.PropertyValueChanges.Count > 0)
                        differences.PropertyAssignmentDifferences[entry.Value] = assignmentDifferences;
                }
                else
                {
                    differences.PropertyAssignmentDifferences[entry.Value] = new LifeCycleState { IsNew = true };
                }
            }

            foreach (var entry in stored._assignments)
            {
                if (!_assignments.ContainsKey(entry.Key))
                    differences.PropertyAssignmentDifferences[entry.Value] = new LifeCycleState { IsDeleted = true };
            }

            return AddIfChanged(differences, stored, ref result);
        }

        protected override bool HasChanges(PropertyContainerDifferences differences)
        {
            return base.HasChanges(differences) ||
                   ((EntityDefinitionDifferences)differences).PropertyAssignmentDifferences.Count > 0;
        }
    }
}
