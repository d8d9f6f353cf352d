/*
 * Selectable lists keyed by UID and property type; the generic form exposes typed items.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Abstract.Content
{
    public interface ISelectiveList
    {
        Guid UID { get; }
        PropertyTypes Type { get; }
        bool AddListItem(ISelectiveItem newItem);
      
        /// <summary>
        /// Returns bool, not an ordering as IComparable's CompareTo does.
        /// </summary>
        bool CompareTo(ISelectiveList list);
    }

    public interface ISelectiveList<T> : ISelectiveList
    {
        List<ISelectiveItem<T>> Items { get; }
    }
}
