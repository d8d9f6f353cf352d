/*
 * Keeps selectable items of type T keyed by their value, so each value appears at most once. Items
 * returns them as a new list sorted by value. CompareTo checks two lists for an equal UID and
 * matching value and display-text pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CYVIVEX.Abstract.Content
{
	public class SelectiveList<T> : ISelectiveList<T>
	{
		private Dictionary<T, ISelectiveItem<T>> m_items = new Dictionary<T, ISelectiveItem<T>>();


		#region ISelectiveList implementation

		public Guid UID{ get; set; }

		public PropertyTypes Type { get; set; }

		public virtual List<ISelectiveItem<T>> Items {
			get {
				var list = new List<ISelectiveItem<T>> ();
				// OrderBy uses T's default comparer to sort by item value.
				list.AddRange (m_items.Values.OrderBy (item => item.Value));
				return list;
			}
		}

		public virtual bool AddListItem (ISelectiveItem newItem)
		{
			if(newItem != null && newItem is ISelectiveItem<T>)
			{
				var newItemCast = (ISelectiveItem<T>) newItem;
				// Null values and values already present are rejected with false; the first item
				// for a value stays.
				if (newItemCast.Value != null && !m_items.ContainsKey (newItemCast.Value)) 
				{
					m_items.Add(newItemCast.Value, newItemCast);
					return true;
				}
			}
			return false;
		}

		private bool CompareValue(T value0, T value1)
		{
			if (value0 == null)
			{
				return (value1 == null);
			}

			if (value1 == null)
			{
				return false;
			}

			return value0.Equals(value1);
		}

		public bool CompareTo(ISelectiveList list)
		{
			if (list != null && list is SelectiveList<T>) 
			{
				if (UID != list.UID) {
					return false;
				}

				if (this.Items != null) 
				{
					if(((SelectiveList<T>) list).Items == null)
						return false;

					if(this.Items.Count != ((SelectiveList<T>) list).Items.Count)
						return false;

					foreach (var item in this.Items) {

						var found = false;
						foreach (var itemToCompareTo in ((SelectiveList<T>) list).Items) {

							// Values are unique keys, so at most one partner matches, and found
							// becomes true only if its display text is also equal. For example,
							// lists {1:"A"} and {1:"B"} with the same UID compare as false.
							if (CompareValue(item.Value, itemToCompareTo.Value)) {
								found = item.DisplayText == itemToCompareTo.DisplayText;
							}
						}

						if (found == false) {
							return false;
						}
					}

					return true;
				} 
				else {
					return ((SelectiveList<T>) list).Items == null;
				}
			}
			// Null or a list of another element type returns false.
			return false;

		}
		#endregion

	}
}
