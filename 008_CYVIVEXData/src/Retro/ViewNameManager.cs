using CYVIVEX.Kernel;
using CYVIVEX.Interface;

namespace CYVIVEX.Data.Retro
{
	/// <summary>
	/// Und alles kann sich ändern ...
	/// Dieser Manager erzeugt die Viewnamen für die physischen Datenbankelemente.
	/// Wenn es mal zu Änderungen der Regeln kommen sollte, müssen nur die entsprechenden Methoden angepasst werden.
	/// </summary>
	internal class ViewNameManager : TableNameManager
	{
		/// <summary>
		/// Views reuse the base naming rules, including the SBV_ sandbox prefix, module and tenant
		/// parts. Only the type prefixes change, for example [SBV_UCV_Pump].
		/// </summary>
		private static ViewNameManager instance = null;
		/// <summary>
		/// This hides the base Instance, so the table and view managers are separate objects.
		/// </summary>
		public static new ViewNameManager Instance
		{
			get { return instance ?? (instance = new ViewNameManager()); }
		}

		private const string SYSTEM_VIEW_PREFIX = "USV_";
		private const string CONTENT_VIEW_PREFIX = "UCV_";
		private const string RELATION_VIEW_PREFIX = "URV_";
		private const string PROXY_VIEW_PREFIX = "PXV_";

		protected ViewNameManager() { }

		public override string SystemPrefix { get { return SYSTEM_VIEW_PREFIX; } }
		public override string ContentPrefix { get { return CONTENT_VIEW_PREFIX; } }
		public override string RelationPrefix { get { return RELATION_VIEW_PREFIX; } }
		public override string ProxyPrefix { get { return PROXY_VIEW_PREFIX; } }
	}
}
