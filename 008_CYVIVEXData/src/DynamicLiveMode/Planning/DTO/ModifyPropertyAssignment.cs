/*
 * Plan step with an entity definition id, a property definition, and an integer index type and
 * index.
 */
using System;
using CYVIVEX.Data.DynamicLiveMode.Analysis.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.Planning.DTO
{
    public class ModifyPropertyAssignment : AdaptionStep
    {
        public Guid EntityDefinitionId { get; set; }
        public PropertyDefinition PropertyDefinition { get; set; }
        /// <summary>
        /// Stored as an int, not the PropertyIndexTypes enum.
        /// </summary>
        public int IndexType { get; set; }

        public int Index { get; set; }
    }
}
