/*
 * Query criterion built on BasePropertyDescriptor that adds a comparison operator and an AND/OR
 * link and renders both as text tokens. Null tests are derived from the operator instead of being
 * stored.
 */
using System;

namespace CYVIVEX.Kernel
{
    public class QueryPropertyDescriptor : BasePropertyDescriptor, IQueryPropertyDescriptor
    {
        public static string LOGICAL_AND = "AND";
        public static string LOGICAL_OR = "OR";
	   

        /// <summary>
        /// Description is empty and the index type is NoIndex; extraOrdinaryProperty is stored as
        /// IDColumn. The isNull false passed to the base goes to the IsNull setter below, which
        /// ignores it.
        /// </summary>
        public QueryPropertyDescriptor(String name, int index, bool extraOrdinaryProperty, Object value, PropertyTypes propType, QuerySearchItemOperator searchOperator, bool logicalAnd) :
            base(name, index, "", value, false, propType, PropertyIndexTypes.NoIndex)
        {
            this.SearchOperator = searchOperator;
            this.LogicalAnd = logicalAnd;
            this.IDColumn = extraOrdinaryProperty;
        }

        public virtual bool LogicalAnd
        {
            get;
            set;
        }

        public virtual bool LikeComparison
        {
            get
            {
                return this.SearchOperator == QuerySearchItemOperator.Like;
            }
        }

        public virtual QuerySearchItemOperator SearchOperator
        {
            get;
            set;
        }

        /// <summary>
        /// True only for the IsNull and IsNotNull operators; assigned values are discarded.
        /// </summary>
        public override bool IsNull
        {
            get
            {
                if (SearchOperator == QuerySearchItemOperator.IsNull || SearchOperator == QuerySearchItemOperator.IsNotNull)
                {
                    return true;
                }
                return false;
            }
            set
            {
            }
        }

        public virtual String Operator
        {
            get
            {
                // Maps each operator to its SQL-style token, e.g. GreaterAndEqualThan gives ">=".
                // Any value not listed gives the empty string.
                switch (SearchOperator)
                {
                    case QuerySearchItemOperator.Equals: return "=";
                    case QuerySearchItemOperator.Like: return "LIKE";
                    case QuerySearchItemOperator.GreaterThan: return ">";
                    case QuerySearchItemOperator.LowerThan: return "<";
                    case QuerySearchItemOperator.GreaterAndEqualThan: return ">=";
                    case QuerySearchItemOperator.LowerAndEqualThan: return "<=";
                    case QuerySearchItemOperator.NotEqual: return "!=";
                    case QuerySearchItemOperator.IsNull: return "IS NULL";
                    case QuerySearchItemOperator.IsNotNull: return "IS NOT NULL";
                    case QuerySearchItemOperator.IsIn: return "IN";
                    case QuerySearchItemOperator.IsNotIn: return "NOT IN";
                    default: return "";
                }
            }
        }

        public virtual String LogicalOperator
        {
            get
            {
                // LogicalAnd true gives the LOGICAL_AND text "AND"; false gives LOGICAL_OR, "OR".
                if (LogicalAnd)
                    return LOGICAL_AND;
                else
                    return LOGICAL_OR;
            }
        }
    }

}
