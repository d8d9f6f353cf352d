using System;

namespace CYVIVEX.Data.DynamicLiveMode.DAO.DTO
{
    /// <summary>
    /// One row of UST_ENTITY_2_PROPERTY_ASSIGNMENT: the column (ColumnId) that holds value Index of
    /// a property definition in the table of an entity definition.
    /// </summary>
    public class Entity2PropertyAssignmentTuple
    {
        public Guid ColumnId { get; set; }

        public Guid EntityDefinitionId { get; set; }

        public Guid PropertyDefinitionId { get; set; }

        public int Index { get; set; }

        /// <summary>
        /// A PropertyIndexTypes value.
        /// </summary>
        public int DBIndexType { get; set; }

        public bool IsDeleted { get; set; }
    }
}
