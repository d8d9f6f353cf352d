/*
 * Adaption plan step that carries one property definition and nothing else.
 */
using CYVIVEX.Data.DynamicLiveMode.Analysis.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.Planning.DTO
{
    public class AddPropertyDefinition : AdaptionStep
    {
        public PropertyDefinition PropertyDefinition { get; set; }
    }
}
