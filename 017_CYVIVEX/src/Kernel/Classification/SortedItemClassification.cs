/*
 * Reads two integer properties, GROUPID and ORDERID, used to place content in a group and an
 * order. A missing value is reported as Int32.MaxValue. Under ascending comparison, an item
 * without a value therefore ranks after every item that has one.
 */
using System;

using CYVIVEX.Abstract.Content;


namespace CYVIVEX.Kernel.Classification
{
    internal class SortedItemClassification : BaseClassification, ISortedItemClassification
    {
        public readonly static Guid GUID = new Guid("1DA5FD30-CA81-40DB-B43A-57E914075261");
        public readonly static string GROUPID_NAME = "GROUPID";
        public readonly static string ORDERID_NAME = "ORDERID";

        public SortedItemClassification(string sessionId)
            : base(sessionId)
        { }

        #region BaseClassification Method Overrides
        public override Guid ClassificationUID
        {
            get { return SortedItemClassification.GUID; }
        }
        #endregion

        #region ISortedItemClassification Members
        /// <summary>
        /// Three outcomes: property absent gives false with 0; present but null gives true with
        /// Int32.MaxValue; present with 3 gives true with 3.
        /// </summary>
        public virtual Boolean TryGetGroupID(IContent content, out Int32 groupID)
        {
            groupID = 0;
            IProperty<int?> groupProperty;
            if (BaseClassification.TryGetProperty<int?>(content, SortedItemClassification.GROUPID_NAME, out groupProperty))
            {
                groupID = groupProperty.Value.HasValue ? groupProperty.Value.Value : Int32.MaxValue;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same three outcomes as TryGetGroupID, applied to ORDERID.
        /// </summary>
        public virtual Boolean TryGetOrderID(IContent content, out Int32 orderID)
        {
            orderID = 0;
            IProperty<int?> orderProperty;
            if (BaseClassification.TryGetProperty<int?>(content, SortedItemClassification.ORDERID_NAME, out orderProperty))
            {
                orderID = orderProperty.Value.HasValue ? orderProperty.Value.Value : Int32.MaxValue;
                return true;
            }

            return false;
        }
        #endregion
    }
}
