/*
 * A value criterion that carries a list of values and reports that list itself as its compare
 * value.
 */
using System.Collections.Generic;

namespace CYVIVEX.Kernel
{
	internal class ListQuerySearchCriterion<T> : ValueQuerySearchCriterion
	{
		public ListQuerySearchCriterion() : base()
		{}

		public ListQuerySearchCriterion(IList<T> searchValue)
		{
			this.SearchValue = searchValue;
		}

		public IList<T> SearchValue { get; set; }

		public override object CompareValue
		{
			get
			{
				return this.SearchValue;
			}
		}

		public override QuerySearchCriterion Clone()
		{
			QuerySearchCriterion clonedCriterion = base.Clone();

			if(clonedCriterion != null && clonedCriterion is ListQuerySearchCriterion<T>)
			{
				ListQuerySearchCriterion<T> searchCriterion = clonedCriterion as ListQuerySearchCriterion<T>;
				// Only the list reference is assigned, so the clone and the original share one
				// list, and changes to its items show in both.
				searchCriterion.SearchValue = SearchValue;

				return searchCriterion;
			}
			else
				return null;
		}

		protected override QuerySearchCriterion CreateCloneInstance()
		{
			return new ListQuerySearchCriterion<T>();
		}
	}
}
