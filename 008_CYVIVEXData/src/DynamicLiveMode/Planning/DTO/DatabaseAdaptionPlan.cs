/*
 * Ordered list of adaption steps; AdaptionSteps never returns null because it creates the list on
 * first access.
 */
using System.Collections.Generic;

namespace CYVIVEX.Data.DynamicLiveMode.Planning.DTO
{
    public class DatabaseAdaptionPlan
    {
        List<AdaptionStep> _adaptionSteps;

        public List<AdaptionStep> AdaptionSteps => _adaptionSteps ?? (_adaptionSteps = new List<AdaptionStep>());
    }
}
