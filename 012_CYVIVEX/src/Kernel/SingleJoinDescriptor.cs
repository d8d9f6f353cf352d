/*
 * Logic-analysis comparison that also carries a SingleJoin query. The constructor forwards every
 * argument unchanged and leaves SingleJoin null until it is assigned.
 */
using System;

namespace CYVIVEX.Kernel
{
    public class SingleJoinDescriptor : LogicAnalysisDescriptor, ISingleJoinQueryPropertyDescriptor
    {
        

        public SingleJoinDescriptor(String name, int index, bool extraOrdinaryProperty, BaseQueryCriterion compareProperty, QuerySearchItemOperator searchOperator, bool logicalAnd) :
            base(name, index, extraOrdinaryProperty, compareProperty, searchOperator, logicalAnd)
        {

        }

        public Query SingleJoin
        {
            get;
            set;
        }

    }




}
