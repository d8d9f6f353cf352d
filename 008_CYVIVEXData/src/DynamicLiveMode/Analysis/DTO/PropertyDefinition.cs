/*
 * A property container whose Guid identifier goes to the base constructor, paired with a name that
 * can be changed.
 */
using System;

namespace CYVIVEX.Data.DynamicLiveMode.Analysis.DTO
{
    public class PropertyDefinition : PropertyContainer
    {
        public PropertyDefinition(Guid identifier, string name)
            : base(identifier)
        {
            this.Name = name;
        }

        public string Name { get; set; }
    }
}
