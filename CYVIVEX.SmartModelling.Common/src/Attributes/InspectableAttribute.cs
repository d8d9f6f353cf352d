using System;
using System.ComponentModel;
using System.Linq;

namespace CYVIVEX.SmartModelling.Common.Attributes
{
    /// <summary>
    /// Marks a view model property for the property inspector, with how far the inspector may
    /// change it. Properties without it are not inspected.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class InspectableAttribute : Attribute
    {
        public enum AccessLevel
        {
            READ_WRITE = 0,
            READ = 1,
            READWRITE = READ_WRITE,
            RO = READ,
            OnlyGet = READ
        }

        public InspectableAttribute()
            : this(AccessLevel.READ_WRITE)
        {
        }

        public InspectableAttribute(AccessLevel access)
        {
            Access = access;
        }

        public AccessLevel Access { get; private set; }

        /// <summary>
        /// True for a property that carries the attribute.
        /// </summary>
        public static bool IsInspectableProperty(PropertyDescriptor property)
        {
            return property != null && property.Attributes.OfType<InspectableAttribute>().Any();
        }
    }
}
