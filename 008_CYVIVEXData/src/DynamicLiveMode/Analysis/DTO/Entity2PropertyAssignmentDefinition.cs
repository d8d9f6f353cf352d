using System;

namespace CYVIVEX.Data.DynamicLiveMode.Analysis.DTO
{
    /// <summary>
    /// The assignment of a property definition to an entity definition at one value index (-1 for
    /// the scalar value); its values (the index type) are compared like those of any container.
    /// </summary>
    public class Entity2PropertyAssignmentDefinition : PropertyContainer
    {
        public Entity2PropertyAssignmentDefinition(EntityDefinition entityDefinition, PropertyDefinition propertyDefinition, int index)
            : base(propertyDefinition?.Identifier ?? Guid.Empty)
        {
            EntityDefinition = entityDefinition;
            PropertyDefinition = propertyDefinition;
            Index = index;
        }

        public EntityDefinition EntityDefinition { get; }

        public PropertyDefinition PropertyDefinition { get; }

        public int Index { get; }
    }
}
