using System;
using System.Linq;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Basic Query Criterion
    /// </summary>
    public class BaseQueryCriterion
    {
        #region properties
        /// <summary>
        /// ame of the property
        /// </summary>
        public virtual String PropertyName
        {
            get;
            set;
        }

        /// <summary>
        /// index 
        /// </summary>
        public virtual int Index
        {
            get;
            set;
        }

        /// <summary>
        /// true: would not be returned in query results
        /// </summary>
        public virtual bool ExtraOrdinaryProperty
        {
            get;
            set;
        }
        #endregion

      
        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public BaseQueryCriterion()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        public BaseQueryCriterion(String name, int index)
        {
            this.PropertyName = name;
            this.Index = index;
        }
        #endregion

        #region methods

        /// <summary>
        /// Creates a copy of the queryitem.
        /// </summary>
        /// <returns>QueryCriterion</returns>
        public virtual BaseQueryCriterion Clone()
        {
            // The name, index and ExtraOrdinaryProperty flag are copied.
            return new BaseQueryCriterion(this.PropertyName, this.Index) { ExtraOrdinaryProperty = this.ExtraOrdinaryProperty };
        }
        #endregion

    }
}
