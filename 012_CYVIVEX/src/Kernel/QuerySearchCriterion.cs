/*
 * Base type for query search criteria, adding the combining flag, the operator and a primary
 * marker. Cloning is split so that each subclass supplies a blank instance and the base copies the
 * shared fields. The join criterion also carries another Query.
 */
using System;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
    abstract class QuerySearchCriterion : BaseQueryCriterion
    {
        protected abstract QuerySearchCriterion CreateCloneInstance();

        public virtual bool LogicalAnd { get; set; }

        public virtual QuerySearchItemOperator Operator { get; set; }

        public virtual bool PrimaryCriterion { get; set; }

        /// <summary>
        /// Copies only the fields known to this base onto the blank instance from
        /// CreateCloneInstance.
        /// </summary>
        public virtual QuerySearchCriterion Clone()
        {
            QuerySearchCriterion result = CreateCloneInstance();
            result.PropertyName = PropertyName;
            result.Index = Index;
            // Copied only where it differs, as IDQuerySearchCriteria fixes the flag and refuses a set.
            if (result.ExtraOrdinaryProperty != ExtraOrdinaryProperty)
                result.ExtraOrdinaryProperty = ExtraOrdinaryProperty;
            result.LogicalAnd = LogicalAnd;
            result.Operator = Operator;
            result.PrimaryCriterion = PrimaryCriterion;
            return result;
        }
    }

    class QuerySingleJoinCriterion : LogicQuerySearchCriterion
    {
        public virtual Query SingleJoin { get; set; }

        protected override QuerySearchCriterion CreateCloneInstance()
        {
            return new QuerySingleJoinCriterion();
        }

        /// <summary>
        /// SingleJoin is copied as a reference, so the clone and the original share the same joined
        /// Query. Returns null if the base clone is not a QuerySingleJoinCriterion.
        /// </summary>
        public override QuerySearchCriterion Clone()
        {
            QuerySearchCriterion result = base.Clone();
            if (result != null)
            {
                if (result is QuerySingleJoinCriterion)
                {
                    ((QuerySingleJoinCriterion) result).SingleJoin = SingleJoin;
                    return result;
                }
            }
            return null;
        }
    }
}
