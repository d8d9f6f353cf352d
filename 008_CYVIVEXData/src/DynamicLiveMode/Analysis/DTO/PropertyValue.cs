using System;

namespace CYVIVEX.Data.DynamicLiveMode.Analysis.DTO
{
    /// <summary>
    /// One value of a property container, keyed in the container by its name; the identifier is
    /// the meta property the value stands for.
    /// </summary>
    public class PropertyValue
    {
        public PropertyValue(Guid identifier, string name, object value)
        {
            Identifier = identifier;
            Name = name;
            Value = value;
        }

        public Guid Identifier { get; }

        public string Name { get; }

        public object Value { get; set; }
    }
}
