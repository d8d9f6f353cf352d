using System;

namespace CYVIVEX.Data.DynamicLiveMode.DAO.DTO
{
    /// <summary>
    /// One row of UST_ENTITY_DEFINITION: a table of the model and the entity it derives from.
    /// </summary>
    public class EntityDefinitionTuple
    {
        public Guid EntityDefinitionId { get; set; }

        public string EntityName { get; set; }

        /// <summary>
        /// Null for a root entity.
        /// </summary>
        public Guid? InheritanceParentId { get; set; }

        public bool IsDeleted { get; set; }
    }
}
