/*
 * Declares BASICAUTH_SERVICE_LOGIN in Custom.Main.ServiceLogins, a business-object metadata class
 * that inherits from the ServiceLoginBasicAuthMetaClass passed in. The constructor registers the
 * identifier and environment, sets the strings, stores the parent and defines properties from an
 * empty Guid list. Inheritance and ClassType are read-only.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class CustomServiceLoginBasicAuthMetaClass : SystemDesignMetaClass
    {
		private const string NAME = "BASICAUTH_SERVICE_LOGIN";
		private const string NAMESPACE = "Custom.Main.ServiceLogins";
		private const string DESCRIPTION = "Basic Authentication Service Logins";
		/// <summary>
		/// Private here, so only this class can read the identifier.
		/// </summary>
		private static Guid UID = Guid.Parse("f705f09d-af37-4e77-88b1-d8cadcd6401d");

		#region Constructor
		public CustomServiceLoginBasicAuthMetaClass(CYVIVEXEnvironment environment, ServiceLoginBasicAuthMetaClass parent) : base()
        {
			// general init
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);

			this.parent = parent;

            // The list is empty, so no property identifiers are added for this class.
            DefineMetaProperties(new List<Guid>());
        }
        #endregion // Constructor

        #region Properties
        /// <summary>
        /// Read-only and returns the stored parent, which is null if null was passed in.
        /// </summary>
        public override MetaClass Inheritance => parent;

        public override MetaClassTypes ClassType => MetaClassTypes.BUSINESS_OBJECT;
		#endregion // Properties

		#region Helper methods
		#endregion // Helper methods

		#region Shortcuts
		#endregion // Shortcuts

		#region Internal variables
		private ServiceLoginBasicAuthMetaClass parent;
		#endregion Internal variables
	}
}
