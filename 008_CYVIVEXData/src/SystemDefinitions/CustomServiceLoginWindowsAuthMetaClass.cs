/*
 * Declares WINDOWSAUTH_SERVICE_LOGIN in Custom.Main.ServiceLogins as a business-object metadata
 * class inheriting from the ServiceLoginWindowsAuthMetaClass passed to the constructor. The
 * constructor registers the identifier and environment, sets the strings, stores the parent, then
 * defines properties from an empty Guid list. Inheritance and ClassType have no setters.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomServiceLoginWindowsAuthMetaClass : SystemDesignMetaClass
    {
		private const string NAME = "WINDOWSAUTH_SERVICE_LOGIN";
		private const string NAMESPACE = "Custom.Main.ServiceLogins";
		private const string DESCRIPTION = "Windows Authentication Service Logins";
		/// <summary>
		/// Private static identifier, not reachable from other classes.
		/// </summary>
		private static Guid UID = Guid.Parse("36910076-d984-48fe-9cfa-6195958d827e");

		#region Constructor
		public CustomServiceLoginWindowsAuthMetaClass(CYVIVEXEnvironment environment, ServiceLoginWindowsAuthMetaClass parent) : base()
        {
			// general init
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);

			this.parent = parent;

			// No property identifiers are given, so the class adds none.
			DefineMetaProperties(new List<Guid>());
        }
        #endregion // Constructor

        #region Properties
        /// <summary>
        /// Read-only; yields the stored parent, which is null when null was supplied.
        /// </summary>
        public override MetaClass Inheritance => parent;

        public override MetaClassTypes ClassType => MetaClassTypes.BUSINESS_OBJECT;
		#endregion // Properties

		#region Helper methods
		#endregion // Helper methods

		#region Shortcuts
		#endregion // Shortcuts

		#region Internal variables
		private ServiceLoginWindowsAuthMetaClass parent;
		#endregion Internal variables
	}
}
