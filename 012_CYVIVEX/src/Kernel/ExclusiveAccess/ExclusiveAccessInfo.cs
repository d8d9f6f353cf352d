using CYVIVEX.Injection;

namespace CYVIVEX.Kernel.ExclusiveAccess
{
	/// <summary>
	/// The final implementation for ExclusiveAccessInformations.
	/// </summary>
    internal class ExclusiveAccessInfo : IExclusiveAccessInformation
    {
		/// <summary>
		/// Only the target application is carried; a null update information gives
		/// TargetApplication.Undefined.
		/// </summary>
		public TargetApplication Application { get; set; }
	}
}
