/*
 * Converts service selective list DTOs into typed ISelectiveList objects through the factory,
 * building one typed item for each DTO item. It needs no setup. Its array overload returns a
 * List<ISelectiveList>, which is the type MetaPropertyDeSerializer.Initialize takes.
 */
using System;
using CYVIVEX.Service;

namespace CYVIVEX.Abstract.Content
{
    public class SelectiveListDeserializer : Deserializer<Service.SelectiveList, ISelectiveList>
    {
        /// <summary>
        /// Always ready, so the array overload never returns early because setup is missing.
        /// </summary>
        public override bool Initialized()
        {
            return true;
        }

        /// <summary>
        /// Returns null for a null DTO, an unknown type code, or a type the factory has no list
        /// for. Items that cannot be initialized are left out, so a list may end up empty.
        /// </summary>
        public override ISelectiveList Deserialize(Service.SelectiveList listDefinition)
        {
            ISelectiveList newList = null;
            if (listDefinition != null && Factory != null)
            {
                PropertyTypes type = ConvertToPropertyType(listDefinition.Type);
                if (type != PropertyTypes.UNDEFINED)
                {
                    newList = Factory.CreateSelectiveListInstance(listDefinition.ID, type);

                    if (newList != null && listDefinition.Items != null)
                    {
                        foreach (SelectiveItem item in listDefinition.Items)
                        {
                            ISelectiveItem newItem = DeserializeSelectiveListItem(item, type);
                            if (newItem != null)
                            {
                                newList.AddListItem(newItem);
                            }
                        }
                    }
                }
            }
            return newList;
        }

        /// <summary>
        /// Succeeds only when the factory's item and the DTO item are both typed with the same T;
        /// the item is then initialized with the DTO value and the text of its Description.
        /// </summary>
        private bool TryToInitialize<T>(ISelectiveItem newItem, SelectiveItem item)
        {
            if (newItem != null && item != null && newItem is ISelectiveItem<T> && item is TypedSelectiveItem<T>)
            {
                var typeditem = (TypedSelectiveItem<T>)item;
                ((ISelectiveItem<T>)newItem).Init(typeditem.Value, typeditem.Description.Value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only YESNO, TEXT, INTEGER, NUMERICAL, DATE and CHALLENGE items are initialized. For
        /// GEODATA, DEVICE, FILEREFERENCE, ICON21 and CHART the factory creates an item but no case
        /// fills it, so null is returned and such lists end up without items.
        /// </summary>
        public virtual ISelectiveItem DeserializeSelectiveListItem(SelectiveItem listItem, PropertyTypes type)
        {
            if (listItem != null && type != PropertyTypes.UNDEFINED)
            {
                ISelectiveItem newItem = Factory.CreateSelectiveListItemInstance(type);
                if (newItem != null)
                {
                    bool initialized = false;
                    switch (type)
                    {
                        case PropertyTypes.YESNO:
                            initialized = TryToInitialize<bool>(newItem, listItem);
                            break;
                        case PropertyTypes.TEXT:
                            initialized = TryToInitialize<string>(newItem, listItem);
                            break;
                        case PropertyTypes.INTEGER:
                            initialized = TryToInitialize<int>(newItem, listItem);
                            break;
                        case PropertyTypes.NUMERICAL:
                            initialized = TryToInitialize<double>(newItem, listItem);
                            break;
                        case PropertyTypes.DATE:
                            initialized = TryToInitialize<DateTime>(newItem, listItem);
                            break;
                        case PropertyTypes.CHALLENGE:
                            initialized = TryToInitialize<Guid>(newItem, listItem);
                            break;
                        default:
                            break;
                    }
                    if (initialized)
                    {
                        return newItem;
                    }
                }
            }
            return null;
        }
    }
}
