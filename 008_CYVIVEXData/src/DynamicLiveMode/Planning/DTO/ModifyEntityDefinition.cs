/*
 * Holds an entity definition and its changes keyed by string; Changes has no default, so it is
 * null until set.
 */
using System.Collections.Generic;
using CYVIVEX.Data.DynamicLiveMode.Analysis.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.Planning.DTO
{
    public class ModifyEntityDefinition : AdaptionStep
    {
        public EntityDefinition EntityDefinition { get; set; }

        public Dictionary<string, PropertyValueChange> Changes { get; set; }
    }
}
