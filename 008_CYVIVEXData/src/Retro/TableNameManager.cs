/*
 * Composes bracketed table names from a meta class in the form [Module.SBV_UCT_Name@tenant key].
 * The parts are an optional module prefix, a sandbox prefix, a prefix for the kind of class and a
 * tenant suffix, and each is left empty when it does not apply. The prefixes are virtual
 * properties, so the view manager derived from this class gets view names by overriding four of
 * them. One shared instance is created on the first read of Instance.
 */
using System.Reflection;

using CYVIVEX.Kernel;
using CYVIVEX.Interface;

namespace CYVIVEX.Data.Retro
{
	/// <summary>
	/// Und alles kann sich ändern ...
	/// Dieser Manager erzeugt die Tabellennamen für die physischen Datenbankelemente.
	/// Wenn es mal zu Änderungen der Regeln kommen sollte, müssen nur die entsprechenden Methoden angepasst werden.
	/// </summary>
	internal class TableNameManager
	{
		private static TableNameManager instance = null;
		public static TableNameManager Instance
		{
			get { return instance ?? (instance = new TableNameManager()); }
		}

		private const string SYSTEM_TABLE_PREFIX = "UST_";
		private const string CONTENT_TABLE_PREFIX = "UCT_";
		private const string RELATION_TABLE_PREFIX = "URT_";
		private const string PROXY_TABLE_PREFIX = "PXT_";
		private const string SANDBOX_VIEW_PREFIX = "SBV_";

		private const string MODULE_DELIMETER = ".";
		private const string TENANT_DELIMETER = "@";

		protected TableNameManager() { }

		public virtual string SystemPrefix { get { return SYSTEM_TABLE_PREFIX; } }
		public virtual string ContentPrefix { get { return CONTENT_TABLE_PREFIX; } }
		public virtual string RelationPrefix { get { return RELATION_TABLE_PREFIX; } }
		public virtual string ProxyPrefix { get { return PROXY_TABLE_PREFIX; } }
		public virtual string SandboxPrefix { get { return SANDBOX_VIEW_PREFIX; } }

		private string EvaluateSandBoxPrefix(MetaClass mClass, bool calcLiveMode, bool? systemObject = null)
		{
			// The sandbox prefix applies only outside live mode and only to classes that are not
			// system objects; systemObject, when given, replaces the class's own check.
			if (mClass != null && !calcLiveMode && !(systemObject ?? mClass.IsOrganizationalSystemObject()))
				return SandboxPrefix;

			return "";
		}

		private string EvaluatePrefix(MetaClass mClass, bool? systemObject = null)
		{
			if (mClass != null)
			{
				// The order decides the prefix: relation data wins over proxy, proxy wins over
				// system object, and everything else counts as content.
				if (mClass.IsRelationData)
					return RelationPrefix;
				else if (mClass is MetaProxy)
					return ProxyPrefix;
				else if (systemObject ?? mClass.IsOrganizationalSystemObject())
					return SystemPrefix;
				else
					return ContentPrefix;
			}

			return "";
		}

		private string EvaluateModulePrefix(MetaClass mClass)
		{
			if (mClass != null && !string.IsNullOrEmpty(mClass.ModuleName))
				return string.Format("{0}{1}", mClass.ModuleName, MODULE_DELIMETER);

			return "";
		}

		private string EvaluateTenantSuffix(MetaClass mClass)
		{
			if (mClass != null && mClass.Tenant != null)
				return string.Format("{0}{1}", TENANT_DELIMETER, mClass.Tenant.KEY);

			return "";
		}

		public virtual string CreateName(MetaClass mClass, bool? liveMode = null, bool? systemObject = null)
		{
			if (mClass == null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), (int)DataExceptionSubFlags.TABLE_NAME_IS_NULL, this);
				return "";
			}

			// A missing liveMode counts as false, so names get the sandbox prefix unless live mode
			// is asked for: content class Order in module Sales gives [Sales.SBV_UCT_Order], or
			// [Sales.UCT_Order] in live mode.
			bool calcLiveMode = false;
			if (liveMode != null)
				calcLiveMode = (bool)liveMode;

			var retVal = $"[{EvaluateModulePrefix(mClass)}{EvaluateSandBoxPrefix(mClass, calcLiveMode, systemObject)}{EvaluatePrefix(mClass, systemObject)}{mClass.Name}{EvaluateTenantSuffix(mClass)}]";

			return retVal;
		}
	}
}
