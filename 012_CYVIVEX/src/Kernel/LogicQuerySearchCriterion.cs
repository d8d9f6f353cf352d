/*
 * A criterion that wraps another query criterion as its compare property. Cloning goes through the
 * base clone and then clones the wrapped criterion too, so the copy does not share it with the
 * original.
 */
namespace CYVIVEX.Kernel
{
	internal class LogicQuerySearchCriterion : QuerySearchCriterion
	{
		public virtual BaseQueryCriterion CompareProperty		{ get; set; }

		protected override QuerySearchCriterion CreateCloneInstance()
		{
			return new LogicQuerySearchCriterion();
		}

		public override QuerySearchCriterion Clone()
		{
			QuerySearchCriterion clonedCriterion = base.Clone();

			if(clonedCriterion != null && clonedCriterion is LogicQuerySearchCriterion)
			{
				LogicQuerySearchCriterion criterion = clonedCriterion as LogicQuerySearchCriterion;
				criterion.CompareProperty = this.CompareProperty.Clone();

				return criterion;
			}
			else
				return null;
		}
	}
}
