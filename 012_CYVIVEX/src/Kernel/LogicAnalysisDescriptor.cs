using System;
using System.Linq;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// describes a logical operation on Query property including one join operation
    /// example: [A] = [B], where [A] is normal Queryproperty [B] is the the single join element
    /// </summary>
    public class LogicAnalysisDescriptor : QueryPropertyDescriptor, ILogicalQueryPropertyDescriptor
    {
        
        //Sonderform: Auch die LogicAnalysis ist eine Abfrage auf einer Query Property

        /// <summary>
        /// Creates the descriptor comparing the property with the compare property
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        /// <param name="extraOrdinaryProperty"></param>
        /// <param name="compareProperty"></param>
        /// <param name="searchOperator"></param>
        /// <param name="logicalAnd"></param>
        public LogicAnalysisDescriptor(String name, int index, bool extraOrdinaryProperty, BaseQueryCriterion compareProperty, QuerySearchItemOperator searchOperator, bool logicalAnd) :
            base(name, index, extraOrdinaryProperty, null, PropertyTypes.DoubleProperty, searchOperator, logicalAnd)
        {
            // Only the name and index of the compare criterion are kept, so later changes to it
            // have no effect here.
            MainPropertyDescriptor property = new MainPropertyDescriptor(compareProperty.PropertyName, compareProperty.Index);
            CompareProperty = property;
        }

        public IPropertyDescriptor CompareProperty
        {
            get;
            set;
        }
    }
}
