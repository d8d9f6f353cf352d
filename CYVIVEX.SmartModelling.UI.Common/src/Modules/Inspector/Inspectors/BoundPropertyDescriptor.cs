/*
 * Pairs a component-model property with the object it belongs to, so an editor can get, set and
 * watch that value through one reference.
 */
using System;
using System.ComponentModel;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors
{
    /// <summary>
    /// A property of one object: reads and writes its value, and tells when it changed.
    /// </summary>
    public class BoundPropertyDescriptor
    {
        public BoundPropertyDescriptor(object propertyOwner, PropertyDescriptor propertyDescriptor)
        {
            PropertyOwner = propertyOwner;
            PropertyDescriptor = propertyDescriptor;
        }

        public object PropertyOwner { get; private set; }

        public PropertyDescriptor PropertyDescriptor { get; private set; }

        public object Value
        {
            get { return PropertyDescriptor.GetValue(PropertyOwner); }
            set
            {
                // Writes only when Equals reports a difference. Assigning an equal value, such as
                // a boxed 5 over a boxed 5, makes no SetValue call.
                if (!Equals(Value, value))
                    PropertyDescriptor.SetValue(PropertyOwner, value);
            }
        }

        public event EventHandler ValueChanged
        {
            // Handlers are registered per owner, so they fire only for this object's value and not
            // for other instances of its type.
            add { PropertyDescriptor.AddValueChanged(PropertyOwner, value); }
            remove { PropertyDescriptor.RemoveValueChanged(PropertyOwner, value); }
        }
    }
}
