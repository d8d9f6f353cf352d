using System;
using CYVIVEX.Injection;

namespace CYVIVEX.Kernel.ExclusiveAccess
{
	/// <summary>
	/// Event arguments for a checkout event. The cancel flag determines,
	/// whether the checkout should be cancelled or not.
	/// </summary>
	/// <remarks>It is NOT possible to cancel a forced checkout!</remarks>
	public class CheckOutEventArgs : EventArgs
    {
		/// <summary>
		/// If true the checkout process is cancelled.
		/// </summary>
        public bool Cancel { get; set; }

		/// <summary>
		/// The application that needs a checkout for the item.
		/// </summary>
		public TargetApplication Application { get; internal set; }
	}
}
