/*
 * Two PropertyDescriptor subclasses present each slot of an object array as a pseudo-property
 * named "#" plus its index, for ComponentModel consumers. Each descriptor keeps the array
 * reference and a fixed index and reads the slot live on every call, so later writes to that slot
 * show through GetValue, PropertyType and the label texts. Labels come from the element when it is
 * a BaseProperty or BaseClass; the second class requires BaseProperty elements. SetValue and
 * ResetValue leave the array unchanged.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using CYVIVEX.Kernel;

namespace CYVIVEX.Format
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    class CYVIVEXListPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// Held by reference, not copied, so the array is shared with the caller.
        /// </summary>
        private Object[] collection;
        private int index = -1;
        private string m_name = null;
 
        /// <summary>
        /// The base name is "#" plus the index, e.g. idx 3 gives "#3", matching Name below; the
        /// null attribute array gives the base no attributes.
        /// </summary>
        public CYVIVEXListPropertyDescriptor(object[] coll, int idx): base("#"+idx.ToString(), null){
            collection =coll;
            index = idx;
        }

        /// <summary>
        /// A non-null name replaces the element-derived DisplayName; Description still comes from
        /// the element.
        /// </summary>
        public CYVIVEXListPropertyDescriptor(object[] coll, int idx, string name) : base("#" + idx.ToString(), null)
        {
            collection = coll;
            index = idx;
            m_name = name;
        }
 
        public override AttributeCollection Attributes {
            get {
                return new AttributeCollection(null);
            }
        }
 
        public override bool CanResetValue(object component){
            return true;
        }
 
        /// <summary>
        /// The array's own type, e.g. typeof(object[]) for an array created as object[].
        /// </summary>
        public override Type ComponentType {
            get {
                return collection.GetType();
            }
        }
 
        /// <summary>
        /// Falls back in order: explicit name, then BaseProperty.Name, then BaseClass.Name, then an
        /// empty string for any other element or for null.
        /// </summary>
        public override string DisplayName {
            get {
                if (m_name != null)
                    return m_name;
                if (collection[index] is BaseProperty)
                    return ((BaseProperty)collection[index]).Name;
                else if (collection[index] is BaseClass)
                    return ((BaseClass)collection[index]).Name;
                return "";
            }
        }
 
        public override string Description {
            get {
                if (collection[index] is BaseProperty)
                    return ((BaseProperty)collection[index]).Description;
                else if (collection[index] is BaseClass)
                    return ((BaseClass)collection[index]).Description;
                return "";
            }
        }
 
        /// <summary>
        /// component is ignored; the value is whatever the array slot holds now. An index outside
        /// the array throws IndexOutOfRangeException here and in the other slot readers.
        /// </summary>
        public override object GetValue(object component)
        {
            return collection[index];
        }
 
        public override bool IsReadOnly {
            get {
                return false;
            }
        }
 
        public override string Name {
            get {
                return "#" + index.ToString();
            }
        }
 
        /// <summary>
        /// The runtime type of the current element; a null slot throws NullReferenceException.
        /// </summary>
        public override Type PropertyType {
            get {
                return collection[index].GetType();
            }
        }
 
        public override void ResetValue(object component)
        {
        }
 
        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }
 
        public override void SetValue(object component, object value)
        {
        }
    }

    /// <summary>
    /// Like CYVIVEXListPropertyDescriptor but every element must be a BaseProperty, or the cast
    /// throws.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    class CYVIVEXPropertyListPropertyDescriptor : PropertyDescriptor
    {
        private Object[] collection;
        private int index = -1;
 
        public CYVIVEXPropertyListPropertyDescriptor(object[] coll, int idx): base("#"+idx.ToString(), null){
            collection =coll;
            index = idx;
        }
 
        public override AttributeCollection Attributes {
            get {
                return new AttributeCollection(null);
            }
        }
 
        public override bool CanResetValue(object component){
            return true;
        }
 
        public override Type ComponentType {
            get {
                return collection.GetType();
            }
        }
 
        /// <summary>
        /// Name and Description joined by one space, e.g. Name "Width" and Description "Outer
        /// width" give "Width Outer width".
        /// </summary>
        public override string DisplayName {
            get {
                BaseProperty bp = (BaseProperty)collection[index];
                return bp.Name + " " + bp.Description;
            }
        }
 
        /// <summary>
        /// The same parts joined by a comma with no space, giving "Width,Outer width" for the
        /// example above.
        /// </summary>
        public override string Description {
            get {
                BaseProperty bp = (BaseProperty)collection[index];
                StringBuilder strbuilder = new StringBuilder();
                strbuilder.Append(bp.Name);
                strbuilder.Append(",");
                strbuilder.Append(bp.Description);
                return strbuilder.ToString();
            }
        }
 
        public override object GetValue(object component)
        {
            return collection[index];
        }
 
        public override bool IsReadOnly {
            get {
                return false;
            }
        }
 
        public override string Name {
            get {
                return "#" + index.ToString();
            }
        }
 
        public override Type PropertyType {
            get {
                return collection[index].GetType();
            }
        }
 
        public override void ResetValue(object component)
        {
        }
 
        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }
 
        public override void SetValue(object component, object value)
        {

        }
    }
}
