/*
 * Refers to entity and property definitions by Guid and has an integer index, but no index type.
 */
using System;

namespace CYVIVEX.Data.DynamicLiveMode.Planning.DTO
{
    public class DeactivatePropertyAssignment : AdaptionStep
    {
        public Guid EntityDefinitionId { get; set; }
        public Guid PropertyDefinitionId { get; set; }

        public int Index { get; set; }
    }
}
