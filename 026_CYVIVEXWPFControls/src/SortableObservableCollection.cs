/*
 * Observable collection that can reorder itself in place by a key, or insert an item into an
 * already sorted list. Sorting moves items one at a time with Move, so bound views see move
 * notifications rather than a reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace CYVIVEX.WPF.Controls
{
    public class SortableObservableCollection<T>:ObservableCollection<T>
    {
        public SortableObservableCollection():base() { }
        public SortableObservableCollection(List<T> list) : base(list) { }
        public SortableObservableCollection(IEnumerable<T> collection) : base(collection) { }

        public void Sort<TKey>(Func<T, TKey> keySelector, ListSortDirection direction)
        {
            // A direction value other than the two listed leaves the order unchanged.
            switch (direction)
            {
                case ListSortDirection.Ascending:
                    {
                        ApplySort(Items.OrderBy(keySelector));
                        break;
                    }
                case ListSortDirection.Descending:
                    {
                        ApplySort(Items.OrderByDescending(keySelector));
                        break;
                    }
            }
        }

        public void Sort<TKey>(Func<T, TKey> keySelector, IComparer<TKey> comparer)
        {
            ApplySort(Items.OrderBy(keySelector, comparer));
        }

        /// <summary>
        /// Walks the sorted list and moves each item from its current index to its target index.
        /// Example, [3,1,2] ascending: 1 moves from 1 to 0 giving [1,3,2], then 2 moves from 2 to 1
        /// giving [1,2,3], and 3 already sits at index 2.
        /// </summary>
        private void ApplySort(IEnumerable<T> sortedItems)
        {
            var sortedItemsList = sortedItems.ToList();

            try
            {
                foreach (var item in sortedItemsList)
                {
                    Move(IndexOf(item), sortedItemsList.IndexOf(item));
                }
            }
            catch { }
        }

        /// <summary>
        /// Linear scan that inserts before the first element not less than item, so an equal item
        /// goes ahead of existing equals: adding 3 to [1,3,5] inserts at index 1. Assumes the list
        /// is already ascending by the same comparer.
        /// </summary>
        public void AddSortedAscending(T item, IComparer<T> comparer = null)
        {
            if (comparer == null)
                comparer = Comparer<T>.Default;
            int i = 0;
            while (i < Count && comparer.Compare(this[i], item) < 0)
                i++;
            Insert(i, item);
        }
        /// <summary>
        /// Mirror of AddSortedAscending that inserts before the first element not greater than
        /// item, for lists kept in descending order.
        /// </summary>
        public void AddSortedDescending(T item, IComparer<T> comparer = null)
        {
            if (comparer == null)
                comparer = Comparer<T>.Default;
            int i = 0;
            while (i < Count && comparer.Compare(this[i], item) > 0)
                i++;
            Insert(i, item);
        }
    }
}
