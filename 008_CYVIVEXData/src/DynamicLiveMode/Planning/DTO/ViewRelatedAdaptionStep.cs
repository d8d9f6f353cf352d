/*
 * Abstract base that gives view steps a string prefix and name, plus the related entity's Guid.
 */
using System;

namespace CYVIVEX.Data.DynamicLiveMode.Planning.DTO
{
    public abstract class ViewRelatedAdaptionStep : AdaptionStep
    {
        public string Prefix { get; set; }

        public string Name { get; set; }

        public Guid EntityID { get; set; }
    }
}
