/*
 * Declares TOKENAUTH_SERVICE_LOGIN in Custom.Main.ServiceLogins, a business-object metadata class
 * whose parent is the ServiceLoginTokenAuthMetaClass passed in. The constructor sets the
 * identifier, environment and strings, keeps the parent, and defines properties from an empty Guid
 * list. Both overridden properties are read-only.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomServiceLoginTokenAuthMetaClass : SystemDesignMetaClass
    {
		private const string NAME = "TOKENAUTH_SERVICE_LOGIN";
		private const string NAMESPACE = "Custom.Main.ServiceLogins";
		private const string DESCRIPTION = "Token Authentication Service Logins";
		/// <summary>
		/// Private, so this identifier is reachable only inside this class.
		/// </summary>
		private static Guid UID = Guid.Parse("08c36079-62f5-45f7-bea4-7b800e4cb262");

		#region Constructor
		public CustomServiceLoginTokenAuthMetaClass(CYVIVEXEnvironment environment, ServiceLoginTokenAuthMetaClass parent) : base()
        {
			// general init
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);

			this.parent = parent;

			// The empty list means this class defines no properties of its own.
			DefineMetaProperties(new List<Guid>());
        }
        #endregion // Constructor

        #region Properties
        /// <summary>
        /// Returns the constructor's parent, null if null was given; there is no setter.
        /// </summary>
        public override MetaClass Inheritance => parent;

        public override MetaClassTypes ClassType => MetaClassTypes.BUSINESS_OBJECT;
		#endregion // Properties

		#region Helper methods
		#endregion // Helper methods

		#region Shortcuts
		#endregion // Shortcuts

		#region Internal variables
		private ServiceLoginTokenAuthMetaClass parent;
		#endregion Internal variables
	}
}
