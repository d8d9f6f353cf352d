using System;

namespace CYVIVEX.Kernel.ExclusiveAccess
{
	/// <summary>
	/// The final implementation of the checkout status for the server.
	/// </summary>
    public class CustomCheckOutStatus 
    {
        /// <summary>
        /// The current holder of the lock otherwise null.
        /// </summary>
		public Login CheckedOutBy { get; set; }
		/// <summary>
		/// Datetime when the item has been checked out
		/// </summary>
		public DateTime? CheckedOutTS { get; set; }
    }
}
