using System;
using System.Collections.Generic;
using CYVIVEX.Injection;

namespace CYVIVEX.Kernel
{
	/// <summary>
	/// Event arguments for contents that a context has serialized for a client.
	/// </summary>
	public class SerializedEventArgs : EventArgs
	{
		private List<ISerializedEventItem> m_items = new List<ISerializedEventItem>();

		/// <summary>
		/// The application the contents were serialized for.
		/// </summary>
		public TargetApplication Application { get; internal set; }

		/// <summary>
		/// The session the contents were serialized for.
		/// </summary>
		public CYVIVEXSession CurrentSession { get; internal set; }

		/// <summary>
		/// The serialized contents.
		/// </summary>
		public IReadOnlyList<ISerializedEventItem> Items
		{
			get { return m_items; }
		}

		internal void SetItems(IEnumerable<ISerializedEventItem> items)
		{
			m_items = items != null ? new List<ISerializedEventItem>(items) : new List<ISerializedEventItem>();
		}
	}
}
