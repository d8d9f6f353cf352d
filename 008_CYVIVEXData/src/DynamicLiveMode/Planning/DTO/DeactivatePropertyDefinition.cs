/*
 * Adaption plan step holding one property definition object.
 */
using CYVIVEX.Data.DynamicLiveMode.Analysis.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.Planning.DTO
{
    public class DeactivatePropertyDefinition : AdaptionStep
    {
        public PropertyDefinition PropertyDefinition { get; set; }
    }
}
