/*
 * Adaption step carrying an entity definition that the planner marks as new.
 */
using CYVIVEX.Data.DynamicLiveMode.Analysis.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.Planning.DTO
{
    public class AddEntityDefinition: AdaptionStep
    {
        public EntityDefinition EntityDefinition { get; set; }
    }
}
