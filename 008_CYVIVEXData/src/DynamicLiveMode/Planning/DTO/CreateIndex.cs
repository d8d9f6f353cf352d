/*
 * Adaption plan step naming an entity and a property by Guid, with a PropertyIndexTypes value and
 * an integer index.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.DynamicLiveMode.Planning.DTO
{
    public class CreateIndex : AdaptionStep
    {
        public Guid EntityId { get; set; }

        public Guid PropertyId { get; set; }

        public PropertyIndexTypes IndexType { get; set; }

        public int Index { get; set; }
    }
}
