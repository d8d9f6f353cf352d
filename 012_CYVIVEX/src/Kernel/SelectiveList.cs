using System;
using System.ComponentModel;
using System.Collections.Generic;

using CYVIVEX.Content;
using static CYVIVEX.Format.TypeConverters;

namespace CYVIVEX.Kernel
{
	/// <summary>
	/// a class referencing a selective list
	/// </summary>
    public class SelectiveList : CYVIVEX.Content.ContentClass, ISelectiveList
    {
		/// <summary>
		/// gets the meta class of this component
		/// </summary>
		public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
		{
			if (environment != null)
			{
				return environment.GetSystemMetaClass(SystemObjects.SELECTIVELIST);
			}
			return null;
		}

        /// <summary>
        /// Gets the items referenced by this list
        /// </summary>
        [TypeConverter(typeof(SelectiveListItemsListConverter))]        
        public virtual CYVIVEXClassList<SelectiveItem> SelectiveItems
        {
            get
            {
                // Every read stamps the list's current value type onto each item, so the items
                // convert their values consistently.
                CYVIVEXClassList<SelectiveItem> result = this.RelatesTo(SystemObjects.RELATION_SELECTIVELIST_ITEM).ConvertToSelectiveItems();
                var itemValueType = ItemValueType;
                foreach (var item in result)
                {
                    item.ValueType = itemValueType;
                }
                return result;
            }
        }

		/// <summary>
        /// gets a list of selective items represented by this list
		/// </summary>
		/// <returns>A list of selective items</returns>
        public virtual List<ISelectiveItem> Items()
        {
            List<ISelectiveItem> itemsList = new List<ISelectiveItem>();
            foreach (var item in SelectiveItems)
            {
                if (item != null)
                {
                    itemsList.Add(item);
                }
            }
            return itemsList;
        }

        /// <summary>
        /// Gets the actual type of the values of the list.
        /// </summary>
        public virtual PropertyTypes ItemValueType
        {
            get
            {
                // The stored integer Type is turned into a property type through its decimal text.
                return MetaProperty.ConvertToPropertyType(Type.ToString());
            }
        }


        /// <exclude />
        public virtual int Type 
        {
            get
            {
                BaseProperty val;
                if (TryGetSystemProperty(SystemStrings.TYPE, typeof(Property<int>), out val))
                {
                    return ((Property<int>)val).Value;
                }
                // Returns 0 when the type property is missing; a set without the property is
                // silently ignored.
                return 0;
            }
            set
            {
                BaseProperty val;
                if(TryGetSystemProperty(SystemStrings.TYPE, typeof(Property<int>), out val))
                {
                    ((Property<int>)val).Value = value;
                }
            }
        }
	}
}
