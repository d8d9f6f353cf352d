using System;

using CYVIVEX.Content;
using CYVIVEX.Kernel.Utility;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// an item of selective list with a name and a description
    /// </summary>
    public class SelectiveItem : CYVIVEX.Content.ContentClass, ISelectiveItem
    {
        /// <summary>
        /// gets the meta class of this component
        /// </summary>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            return environment?.GetSystemMetaClass(SystemObjects.SELECTIVEITEM);
        }

        /// <summary>
		/// gets and sets the value of the selective item
		/// </summary>
		public virtual object Value
        {
            get
            {
                // Reference-typed items stand for themselves as their value.
                if (m_valueType == PropertyTypes.Reference)
                {
                    return this;
                }
                BaseProperty prop;
                // A missing or empty stored value is converted from an empty string. If the
                // conversion fails, the result is null.
                string strVal = "";
                if (TryGetSystemProperty(SystemStrings.VALUE, typeof(Property<string>), out prop))
                {
                    string val = ((Property<string>)prop).Value;
                    if (val != null && val.Length > 0)
                    {
                        strVal = val;
                    }
                }
                object result;
                if (PropertyValueUtility.TryConvert(strVal, m_valueType, out result))
                {
                   return result;
                }
                return null;
            }
            set
            {
                BaseProperty prop;
                if (TryGetSystemProperty(SystemStrings.VALUE, typeof(Property<string>), out prop))
                {
                    // Null clears the stored string. Any other value is stored through ToString
                    // and is turned back into a typed value by the getter using m_valueType.
                    if (value != null)
                    {
                        ((Property<string>)prop).SetValue(value.ToString());
                    }
                    else
                    {
                        ((Property<string>)prop).SetValue(null);
                    }
                }
            }
        }
		/// <summary>
		/// Set by the owning list before the value is read; the getter converts the stored string
		/// with this type.
		/// </summary>
		protected PropertyTypes m_valueType;
        /// <summary>
        /// Needed by   <see cref="SystemSelectiveList"/>
        /// </summary>
		/// <exclude/>
        internal virtual PropertyTypes ValueType
        {
            get { return m_valueType; }
            set { m_valueType = value; }
        }
 
        internal virtual void SetEnvironment(CYVIVEXEnvironment environment)
        {
            base.SetEnvironment(environment);
        }

        /// <summary>
        /// Needed for kind of a bottom-up connect to SelectiveItems descripiton -> needed by <see cref="CYVIVEX.Services.DocumentService.DataViewDesignerService"/>
        /// </summary>
        /// <exclude/>
        IBaseProperty ISelectiveItem.GetDescriptionProperty()
        {
            BaseProperty prop;
            string descr;
            // Both description lookups return null when the description system string or the
            // property is missing.
            if (Environment.TryGetSystemString(SystemStrings.DESCRIPTION, out descr))
            {
                if(this.TryGetProperty(descr, out prop))
                {
                    return prop.ConvertToPropertyValueContract();
                }
            }
            return null;
        }
        /// <summary>
        /// Needed for kind of a bottom-up connect to SelectiveItems description-  MetaProperty -> needed by <see cref="CYVIVEX.Services.DocumentService.DataViewDesignerService"/>
        /// </summary>
        /// <exclude/>
        IMetaProperty ISelectiveItem.GetDescriptionMetaProperty()
        {
            BaseProperty prop;
            string descr;
            if (Environment.TryGetSystemString(SystemStrings.DESCRIPTION, out descr))
            {
                if (this.TryGetProperty(descr, out prop))
                {
                    return prop.MetaProperty;
                }
            }
            return null;
        }
    }
}
