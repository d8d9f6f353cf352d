/*
 * Converts a data-model ISelectiveList into a serializable list of typed items. Init copies ID,
 * Name and Type, then SetSelectiveItems turns each data-model item into a TypedSelectiveItem
 * through CreateTypedSelectiveItem. That method chooses the generic type from the list's
 * ItemValueType and builds an item only when the item's runtime value has that type. Items that do
 * not match, or that throw during conversion, come back null and are left out.
 * MetaDefinition.AddSelectiveList creates instances through DataFactory and calls Init.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using CYVIVEX.Kernel;
using CYVIVEX.Service.Tool;

namespace CYVIVEX.Service
{
    [Serializable]
    [DataContract]
    public class SelectiveList : DTOInstance
    {
        /// <summary>
        /// ServiceVersion is inherited from DTOInstance and set by DataFactory when
        /// MetaDefinition.AddSelectiveList asks it for an instance.
        /// </summary>
        public SelectiveList(ServiceVersions version)
        {
            this.ServiceVersion = version;
        }

        /// <summary>
        /// Init the service with a ISelectiveList
        /// </summary>
        /// <param name="selectiveList"></param>
        public virtual void Init(ISelectiveList selectiveList)
        {
            // A null list leaves the instance unchanged.
            if (selectiveList != null)
            {
                this.ID = selectiveList.UID;
                this.Name = selectiveList.Name;
                this.Type = selectiveList.Type;
                this.SetSelectiveItems(selectiveList);
            }
        }

        /// <summary>
        /// Sets the selecttive items as strings
        /// </summary>
        /// <param name="selectiveList">The datamodels selective list</param>
        protected virtual void SetSelectiveItems(ISelectiveList selectiveList)
        {
            // MetaDefinition.AddSelectiveList only calls Init when Items() is non-null and
            // non-empty; an empty list here leaves Items as it was.
            if (selectiveList != null)
            {
                List<ISelectiveItem> dmItems = selectiveList.Items();
                if (dmItems.Count > 0)
                {
                    List<SelectiveItem> typedItems = new List<SelectiveItem>();
                    foreach (ISelectiveItem dmItem in dmItems)
                    {
                        // Null results are skipped, so Items can be shorter than the source: with
                        // three source items, one of which holds a value of the wrong type, Items
                        // gets length 2.
                        SelectiveItem typedItem = CreateTypedSelectiveItem(selectiveList, dmItem);
                        if (typedItem != null)
                        {
                            typedItems.Add(typedItem);
                        }
                    }
                    // Replaces any earlier array rather than appending to it.
                    this.Items = typedItems.ToArray();
                }
            }
        }

        /// <summary>
        /// Converts an ISelectiveItem into a typed content service instance
        /// </summary>
        /// <param name="list"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        private SelectiveItem CreateTypedSelectiveItem(ISelectiveList list, ISelectiveItem item)
        {
            SelectiveItem newSelItem = null;

            // Exceptions from reading the value or building the item are swallowed, and the item
            // is then returned as null.
            try
            {
                // Checks use the boxed runtime type, so an Int list item that holds a long or a
                // string is not converted and is dropped. Types without a case, such as XML,
                // always give null.
                switch (list.ItemValueType)
                {
                    case PropertyTypes.Bool:
                        if (item.Value is Boolean)
                        {
                            newSelItem = new TypedSelectiveItem<bool>(item, (bool)item.Value);
                        }
                        break;
                    case PropertyTypes.DateTime:
                        if (item.Value is DateTime)
                        {
                            newSelItem = new TypedSelectiveItem<DateTime>(item, (DateTime)item.Value);
                        }
                        break;
                    case PropertyTypes.Double:
                        if (item.Value is Double)
                        {
                            newSelItem = new TypedSelectiveItem<double>(item, (double)item.Value);
                        }
                        break;
                    case PropertyTypes.Guid:
                        // Guid lists take either a plain Guid or a data-model object, whose UID is
                        // stored in its place.
                        if (item.Value is Guid)
                        {
                            newSelItem = new TypedSelectiveItem<Guid>(item, (Guid)item.Value);
                        }
                        else if (item.Value is IBaseClass)
                        {
                            newSelItem = new TypedSelectiveItem<Guid>(item, ((IBaseClass)item.Value).UID);
                        }
                        break;
                    case PropertyTypes.Int:
                        if (item.Value is Int32)
                        {
                            newSelItem = new TypedSelectiveItem<int>(item, (int)item.Value);
                        }
                        break;
                    case PropertyTypes.String:
                        if (item.Value is String)
                        {
                            newSelItem = new TypedSelectiveItem<string>(item, item.Value.ToString());
                        }
                        break;
                    case PropertyTypes.GeoData:
                        if (item.Value is GeoData)
                        {
                            newSelItem = new TypedSelectiveItem<GeoData>(item, (GeoData)item.Value);
                        }
                        break;
                }
            }
            catch
            {
            }

            return newSelItem;

        }

        #region Properties
        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Type { get; set; }

        [DataMember]
        public SelectiveItem[] Items { get; set; }

        #endregion

        #region IEquatable

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object. </param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false. </returns>
        public override bool Equals(object obj)
        {
            if (obj is SelectiveList)
                return Equals((SelectiveList)obj);
            return false;
        }


        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object. </param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false. </returns>
        public bool Equals(SelectiveList other)
        {
            // Compares ID, Name (ordinal, with null matching only null) and Items through
            // DataComparationUtil.CompareList; Type does not take part.
            if (other != null)
            {
                if (!ID.Equals(other.ID)) return false;

                if (this.Name != null)
                {
                    if (!Name.Equals(other.Name)) return false;
                }
                else
                {
                    if (other.Name != null)
                        return false;
                }

                if (!DataComparationUtil.CompareList(this.Items, other.Items)) return false;

                return true;
            }
            return false;
        }

        #endregion    
    }
}
