/*
 * Plan step linking a property definition to an entity definition by id.
 */
using System;
using CYVIVEX.Data.DynamicLiveMode.Analysis.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.Planning.DTO
{
    public class AddPropertyAssignment : AdaptionStep
    {
        public Guid EntityDefinitionId { get; set; }
        public PropertyDefinition PropertyDefinition { get; set; }

        /// <summary>
        /// A plain int, unlike the PropertyIndexTypes enum used by CreateIndex.
        /// </summary>
        public int IndexType { get; set; }

        public int Index { get; set; }
    }
}
