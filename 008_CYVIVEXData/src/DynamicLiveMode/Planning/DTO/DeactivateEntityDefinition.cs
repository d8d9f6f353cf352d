/*
 * Adaption plan step carrying the whole entity definition object rather than its id.
 */
using CYVIVEX.Data.DynamicLiveMode.Analysis.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.Planning.DTO
{
    public class DeactivateEntityDefinition : AdaptionStep
    {
        public EntityDefinition EntityDefinition { get; set; }
    }
}
