/*
 * Holds BaseProperty objects and adds bulk queries and state changes over them. It filters for
 * unsaved, still-initializing or same-named properties and looks up the first match by name.
 * Internal steps reset values to null, close init mode or mark every property saved. GenType only
 * types the returned sub-lists; the elements are always BaseProperty. Each filter returns a new
 * list that shares the same property objects.
 */
using CYVIVEX.Format;
using System.ComponentModel;
using System.Linq;
using System;
using CYVIVEX.Content;
using System.Text;

namespace CYVIVEX.Kernel
{
    public class CYVIVEXPropertyList<GenType> : CYVIVEXList<BaseProperty>
    {
        /// <summary>
        /// Gets the properties of the objects in the list.
        /// </summary>
        /// <returns>The properties of the objects in the list</returns>
        public override PropertyDescriptorCollection GetProperties()
        {
            PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);
            for (int i = 0; i < Count; i++)
            {
                // this.ToArray() is a LINQ copy of all properties, taken anew for each position i.
                CYVIVEXListPropertyDescriptor pd = new CYVIVEXListPropertyDescriptor(this.ToArray(), i);
                pdc.Add(pd);
            }
            return pdc;
        }

        /// <summary>
        /// An empty list counts as all saved.
        /// </summary>
        public virtual bool AllSaved()
        {
            for (int i = 0; i < Count; i++)
                if (!this[i].IsSaved()) return false;
            return true;
        }

        public virtual CYVIVEXPropertyList<GenType> UnsavedProperties()
        {
            CYVIVEXPropertyList<GenType> unsavedObjects = new CYVIVEXPropertyList<GenType>();
            for (int i = 0; i < Count; i++)
                if (!this[i].IsSaved()) unsavedObjects.Add(this[i]);
            return unsavedObjects;
        }

        public virtual CYVIVEXPropertyList<GenType> NotInitializedProperties()
        {
            CYVIVEXPropertyList<GenType> notInitializedObjects = new CYVIVEXPropertyList<GenType>();
            for (int i = 0; i < Count; i++)
                if (this[i].InitModeActive) notInitializedObjects.Add(this[i]);
            return notInitializedObjects;
        }

        public virtual CYVIVEXPropertyList<GenType> PropertiesByName(string name)
        {
            CYVIVEXPropertyList<GenType> propertiesFound = new CYVIVEXPropertyList<GenType>();
            // Uses string.Equals, so the name match is ordinal and case-sensitive.
            for (int i = 0; i < Count; i++)
                if (this[i].Name.Equals(name)) propertiesFound.Add(this[i]);
            return propertiesFound;
        }


        /// <summary>
        /// Looks up a property of the specified name in the list.
        /// </summary>
        /// <param name="name">The name of the property to be looked up.</param>
        /// <returns>The property with the specified name or null if the property could not be found.</returns>
        public BaseProperty this[string name]
        {
            get
            {
                // Builds the full match list and returns its first entry in list order, or null
                // when nothing matches.
                CYVIVEXPropertyList<GenType> properties = PropertiesByName(name);
                if (properties.Count > 0) return properties[0]; else return null;
            }
        }


        internal virtual void SetSavedStatus()
        {
            for (int i = 0; i < Count; i++)
                this[i].SetSavedStatus();
        }

        internal virtual void CloseInitMode()
        {
            for (int i = 0; i < Count; i++)
                this[i].CloseInitMode();
        }

        internal virtual void InitSetDefaultValue()
        {
            for (int i = 0; i < Count; i++)
            {
                BaseProperty actProp = this[i];
                // The unindexed value is reset first, then the index values 0 up to the meta
                // property's IndexCount minus one.
                actProp.InitSetValue(null);
                // Every index is reset; init mode stays open, the caller closes it afterwards.
                for (int j = 0; j < actProp.MetaProperty.IndexCount; j++)
                {
                    actProp.InitSetIndexValue(j, null);
                }
            }
        }
        /// <summary>
        /// Each line is a position tag padded to six characters, then the property's text, so "[0]
        /// " precedes the first property. The last newline is trimmed, and an empty list yields an
        /// empty string.
        /// </summary>
        public override string ToString()
        {
            StringBuilder output = new StringBuilder();
            int j = 0;
            foreach (BaseProperty property in this)
            {
                output.Append(string.Format("[{0}]", j++).PadRight(6));
                output.Append(property.ToString());
                output.Append(System.Environment.NewLine);
            }

            return output.ToString().TrimEnd('\r', '\n');

        }
    }
}
