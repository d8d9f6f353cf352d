using System;

namespace CYVIVEX.Data.DynamicLiveMode.DAO.DTO
{
    /// <summary>
    /// One row of UST_PROPERTY_DEFINITION: a property of the model with its column type
    /// (a PropertyTypes value), column width and number of indexed values.
    /// </summary>
    public class PropertyDefinitionTuple
    {
        public Guid PropertyDefinitionId { get; set; }

        public string PropertyDefinitionName { get; set; }

        public int ColumnWidth { get; set; }

        public int IndexCount { get; set; }

        public int DataType { get; set; }

        public bool IsDeleted { get; set; }
    }
}
