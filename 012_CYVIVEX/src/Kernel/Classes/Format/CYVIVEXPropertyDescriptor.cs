/*
 * Base descriptor for the property-grid entries in this namespace. It reports a read-only property
 * of type string that cannot be reset and is never serialized, so a grid can show the wrapped
 * object but cannot edit or persist it. Subclasses supply the wrapped value, the converter and the
 * description. ToString returns Description, so a descriptor prints as whatever text its subclass
 * gives there.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal partial class CYVIVEXPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// Not read by this class. The Service descriptors set it from their constructors, and
        /// ServiceGroupRightPropertyDescriptor uses it to look up user groups.
        /// </summary>
        private CYVIVEXEnvironment m_environment;

        public CYVIVEXPropertyDescriptor(string name, Attribute[] attrs) : base(name, attrs) { }
        public CYVIVEXPropertyDescriptor(MemberDescriptor descr) : base(descr) { }
        public CYVIVEXPropertyDescriptor(MemberDescriptor descr, Attribute[] attrs) : base(descr, attrs) { }

        public CYVIVEXEnvironment Environment
        {
            get
            {
                return this.m_environment;
            }
            set
            {
                m_environment = value;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        public override AttributeCollection Attributes
        {
            get
            {
                Attribute[] attrs = this.AttributeArray;

                // Attribute does not overload ==, so this matches only the shared
                // ReadOnlyAttribute.Yes instance itself. When it is found, a new collection is
                // returned with one more copy appended at the end; otherwise the base collection
                // is returned unchanged.
                if (Array.FindIndex(attrs, x => x == ReadOnlyAttribute.Yes) >= 0)
                {
                    Attribute[] array = new Attribute[attrs.Length + 1];
                    attrs.CopyTo(array, 0);
                    array[attrs.Length] = ReadOnlyAttribute.Yes;
                    return new AttributeCollection(array);

                }

                return base.Attributes;
            }
        }

        /// <summary>
        /// The base descriptor calls this while building its attribute list. Adding
        /// ReadOnlyAttribute.Yes here marks the property read-only through its attributes as well
        /// as through IsReadOnly.
        /// </summary>
        protected override void FillAttributes(IList attributeList)
        {
            attributeList.Add(ReadOnlyAttribute.Yes);
        }

        public override Type PropertyType
        {
            get
            {
                return typeof(string);
            }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }


        public override string Name
        {
            get
            {
                return base.Name;
            }
        }

        public override string ToString()
        {
            return this.Description;
        }
    }
}
