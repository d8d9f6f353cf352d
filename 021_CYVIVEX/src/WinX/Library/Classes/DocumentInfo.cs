using System;

namespace CYVIVEX.WinX.Library.Classes
{
	/// <summary>
	/// Infos zu einem bestimmten Dokument.
	/// </summary>
	public class DocumentInfo
	{
		/// <summary>
		/// Task ID. Dies kann die Nachricht ID oder die ID eines Termins/Auftrages sein.
		/// </summary>
		public Guid DocumentID
		{
			get;
			set;
		}

		/// <summary>
		/// Dateiendung/Erweiterung, z.B. TM50.
		/// </summary>
		public string FileEnding
		{
			get;
			set;
		}

		/// <summary>
		/// Dokument soll zur Offline-Verfügung stehen.
		/// </summary>
		public bool IsOfflineAvailable
		{
			// Only carried here; DocumentMemoryStorage keeps every document in RAM whatever this
			// flag says.
			get;
			set;
		}
	}
}
