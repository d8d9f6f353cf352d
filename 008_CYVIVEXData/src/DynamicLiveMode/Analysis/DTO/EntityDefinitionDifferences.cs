using System.Collections.Generic;

namespace CYVIVEX.Data.DynamicLiveMode.Analysis.DTO
{
    /// <summary>
    /// Difference record of an entity definition: its own value changes plus the state of each
    /// property assignment that differs (new, deleted, or PropertyContainerDifferences when its
    /// values changed).
    /// </summary>
    public class EntityDefinitionDifferences : PropertyContainerDifferences
    {
        private Dictionary<Entity2PropertyAssignmentDefinition, LifeCycleState> _assignmentDifferences;

        public Dictionary<Entity2PropertyAssignmentDefinition, LifeCycleState> PropertyAssignmentDifferences
        {
            get { return _assignmentDifferences ?? (_assignmentDifferences = new Dictionary<Entity2PropertyAssignmentDefinition, LifeCycleState>()); }
        }
    }
}
