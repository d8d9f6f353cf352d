using System;

namespace CYVIVEX.Kernel.ExclusiveAccess
{
	/// <summary>
	/// The class contains informations about a checkout status for a content item.
	/// Instances of CheckOutStatus are immutable.
	/// </summary>
	public class CheckOutStatus
    {
		/// <summary>
		/// Indicates whether the item has a checkout active or not.
		/// </summary>
		public bool CheckedOut { get; internal set; }
		/// <summary>
		/// Login for the owner of the checkout. If null, the checkout has been carried out
		/// by a hidden user.
		/// </summary>
		public Login CheckedOutBy { get; internal set; }
		/// <summary>
		/// Datetime when the item has been checked out
		/// </summary>
		public DateTime? CheckedOutTS { get; internal set; }
		/// <summary>
		/// Content that is locked by this checkout or ex-checkout
		/// </summary>
        public IExclusiveAccessItem Content { get; internal set; }

		/// <summary>
		/// The stored record behind this status; release and revert change and save it, so this
		/// status is not fully immutable.
		/// </summary>
		internal ExclusiveAccessItem DatabaseItem { get; set; }
	}
}
