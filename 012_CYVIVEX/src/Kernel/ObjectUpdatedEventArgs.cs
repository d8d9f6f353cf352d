using System;
using CYVIVEX.Injection;

namespace CYVIVEX.Kernel
{
	/// <summary>
	/// Event arguments for an object about to be saved or to have its unsaved changes reverted.
	/// </summary>
	public class ObjectUpdatedEventArgs : EventArgs
	{
		/// <summary>
		/// Names of the properties with unsaved changes when the event was raised.
		/// </summary>
		public string[] ChangedProperties { get; internal set; }

		/// <summary>
		/// The session the update runs in.
		/// </summary>
		public CYVIVEXSession CurrentSession { get; internal set; }

		public IValidationInformation ValidationInformation { get; internal set; }

		/// <summary>
		/// The application that caused the update.
		/// </summary>
		public TargetApplication Application { get; internal set; }

		public bool StagedProcessing { get; internal set; }

		/// <summary>
		/// The interface execution the update is part of, if any.
		/// </summary>
		public CYVIVEX.Interface.InterfaceExecution InterfaceExecution { get; internal set; }
	}
}
