using System;

namespace CYVIVEX.Kernel.ExclusiveAccess
{
	/// <summary>
	/// Presents a single item of the checkout history. It contains additional infomations
	/// about the release process which is not available fith the current checkout status.
	/// </summary>
    public class CheckOutHistoryItem : CheckOutStatus, IComparable<CheckOutHistoryItem>
    {
		/// <summary>
		/// Timestamp, when the item was released. If the item has not been released,
		/// this value is null.
		/// </summary>
		public DateTime? ReleaseTS { get; internal set; }

		/// <summary>
		/// Orders by CheckedOutTS ascending; items without a timestamp sort after those with one,
		/// and ties are broken by ReleaseTS only when both items have one.
		/// </summary>
		public int CompareTo(CheckOutHistoryItem other)
		{
			// When the other item has no timestamp this item sorts first, even if it has none
			// either, so two items without timestamps each report themselves as smaller.
			if(other == null || !other.CheckedOutTS.HasValue)
                return -1;
            if(CheckedOutTS.HasValue)
            {
                int retVal = CheckedOutTS.Value.CompareTo(other.CheckedOutTS.Value);
                if(retVal == 0)
                    if (ReleaseTS.HasValue)
                        if (other.ReleaseTS.HasValue)
                            retVal = ReleaseTS.Value.CompareTo(other.ReleaseTS.Value);
                return retVal;
            }
            return 1;
		}
	}
}
