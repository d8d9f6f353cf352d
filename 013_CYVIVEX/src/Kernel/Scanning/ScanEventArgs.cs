/*
 * Carries one scanned value and its SearchType. When no description is given, TypeDescription
 * falls back to the enum name, e.g. SearchType.Unknown gives "Unknown". Value, type and
 * description are fixed at construction. Forced and OfflineSearchOnly start false and can be set
 * later.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel.Search;

namespace CYVIVEX.Kernel.Scanning
{
	public class ScanEventArgs : EventArgs
	{		
		public ScanEventArgs (string value, SearchType scanType = SearchType.Unknown, string typeDecription = null, Dictionary<string, object> attachments = null)
		{
			TypeDescription = typeDecription;
			Value = value;
			Type = scanType;

			if (string.IsNullOrEmpty (typeDecription))
				TypeDescription = scanType.ToString ();

			Forced = false;
			OfflineSearchOnly = false;

			Attachments = attachments;
		}

		public string TypeDescription {
			get;
			private set;
		}

		public SearchType Type {
			get;
			private set;
		}

		public String Value {
			get;
			private set;
		}

		public bool Forced {
			get;
			set;
		}

		public bool OfflineSearchOnly {
			get;
			set;
		}

		public Dictionary<string, object> Attachments {
			get;
			set;
		}
	}
}
