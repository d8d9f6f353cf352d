/*
 * Gives content a group ID and an order ID, both read as integers through the inherited property
 * lookup. PropertyNames exposes just GROUPID and ORDERID. Both getters are virtual, so subclasses
 * can replace how the IDs are read.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    class SortedItemClassification : BaseClassification, ISortedItemClassification
    {
        public static Guid GUID = new Guid("1DA5FD30-CA81-40DB-B43A-57E914075261");
        public static string GROUPID_NAME = "GROUPID";
        public static string ORDERID_NAME = "ORDERID";
        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }

        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                return new string[] { GROUPID_NAME, ORDERID_NAME };
            }
        }

        /// <summary>
        /// A found GROUPID with no value yields int.MaxValue rather than 0, so an ascending sort
        /// puts unset items last; e.g. stored values 2, null and 1 read as 2, 2147483647 and 1.
        /// </summary>
        public virtual bool TryGetGroupID(CYVIVEX.Abstract.Content.IContent content, out int groupID)
        {
            groupID = 0;
            Property<int?> prop;
            if (TryGetProperty(content, GROUPID_NAME, out prop))
            {
                groupID = prop.Value.HasValue ? prop.Value.Value : int.MaxValue;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same rule as TryGetGroupID: a missing property gives false and 0, and an empty value
        /// gives true and int.MaxValue.
        /// </summary>
        public virtual bool TryGetOrderID(CYVIVEX.Abstract.Content.IContent content, out int orderID)
        {
            orderID = 0;
            Property<int?> prop;
            if (TryGetProperty(content, ORDERID_NAME, out prop))
            {
                orderID = prop.Value.HasValue ? prop.Value.Value : int.MaxValue;
                return true;
            }
            return false;
        }
    }
}
