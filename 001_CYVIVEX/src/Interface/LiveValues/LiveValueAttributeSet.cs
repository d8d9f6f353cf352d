/*
 * Keeps live value attributes in a dictionary by Key. An item with a null or empty Key is dropped,
 * and for a repeated key the first item stays unless overwriting is asked for. Join,
 * JoinOrOverwrite and Intersect change neither set; each builds a new set from fresh copies of the
 * Attributes lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Service.DTO.V264;

namespace CYVIVEX.Interface.LiveValues
{
	public class LiveValueAttributeSet
	{
		object m_lock = new object();
		private Dictionary<string, LiveValueAttribute> m_attributes = new Dictionary<string, LiveValueAttribute>();

		public LiveValueAttributeSet(List<LiveValueAttribute> attributes)
		{
			m_attributes = new Dictionary<string, LiveValueAttribute>();

			if (attributes != null)
			{
				AddAttributes(attributes, false);
			}
		}

		public LiveValueAttributeSet(LiveValueAttribute[] attributes)
		{
			var newItems = new List<LiveValueAttribute>();

			if (attributes != null)
			{
				newItems.AddRange(attributes);
			}

			AddAttributes(newItems, false);
		}

		protected void AddAttributes(List<LiveValueAttribute> newItems, bool overwrite)
		{
			if (newItems != null)
			{
				lock (m_lock)
				{
					foreach (var a in newItems)
					{
						if (!String.IsNullOrEmpty(a.Key))
						{
							var add = !m_attributes.ContainsKey(a.Key);

							// An existing key is replaced only when overwrite is true; otherwise
							// the earlier item wins.
							if (!add && overwrite)
							{
								m_attributes.Remove(a.Key);
								add = true;
							}

							if (add)
							{
								m_attributes.Add(a.Key, a);
							}
						}
					}
				}
			}
		}

		public List<LiveValueAttribute> Attributes
		{
			get
			{
				// A new list is built on each call, so callers can change it without touching the
				// set.
				var result = new List<LiveValueAttribute>();

				if (m_attributes != null)
					result.AddRange(m_attributes.Values);
				return result;
			}
		}

		public bool Contains(LiveValueAttribute item)
		{
			if (item == null) throw new ArgumentNullException("LiveValueAttribute must not be null");
			return m_attributes.ContainsKey(item.Key);
		}

		public LiveValueAttributeSet Join(LiveValueAttributeSet set)
		{
			if (set == null) throw new ArgumentNullException("Set must not be null");

			// For example, {a:1,b:2} joined with {b:3,c:4} gives {a:1,b:2,c:4}.
			var result = new LiveValueAttributeSet(Attributes);
			result.AddAttributes(set.Attributes, false);
			return result;
		}

		public LiveValueAttributeSet JoinOrOverwrite(LiveValueAttributeSet set)
		{
			if (set == null) throw new ArgumentNullException("Set must not be null");

			// With the same inputs this gives {a:1,b:3,c:4}, because the argument's items replace
			// clashing keys.
			var result = new LiveValueAttributeSet(Attributes);
			result.AddAttributes(set.Attributes, true);
			return result;
		}

		public LiveValueAttributeSet Intersect(LiveValueAttributeSet set)
		{
			if (set == null) throw new ArgumentNullException("Set must not be null");

			var sameElements = new List<LiveValueAttribute>();
			// Matching is by Key only, and the items kept come from this set, so {a:1,b:2} with
			// {b:3} gives {b:2}.
			foreach (var item in Attributes)
			{
				if (set.Contains(item))
				{
					sameElements.Add(item);
				}
			}
			return new LiveValueAttributeSet(sameElements);
		}
	}
}
