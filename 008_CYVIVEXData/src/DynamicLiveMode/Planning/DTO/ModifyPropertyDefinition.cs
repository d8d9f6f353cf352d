/*
 * Adaption plan step carrying one property definition object.
 */
using CYVIVEX.Data.DynamicLiveMode.Analysis.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.Planning.DTO
{
    public class ModifyPropertyDefinition : AdaptionStep
    {
        public PropertyDefinition PropertyDefinition { get; set; }
    }
}
