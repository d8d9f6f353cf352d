/*
 * Declares OAUTH2_SERVICE_LOGIN in Custom.Main.ServiceLogins as a business-object metadata class
 * inheriting from the ServiceLoginOAuth2MetaClass given to the constructor. Identifier and
 * environment are set first, then the strings and parent, and last an empty Guid list is passed to
 * DefineMetaProperties.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomServiceLoginOAuth2MetaClass : SystemDesignMetaClass
    {
		private const string NAME = "OAUTH2_SERVICE_LOGIN";
		private const string NAMESPACE = "Custom.Main.ServiceLogins";
		private const string DESCRIPTION = "OAuth 2.0 Service Logins";
		/// <summary>
		/// Private static, so the identifier is visible only inside this class.
		/// </summary>
		private static Guid UID = Guid.Parse("90bce3d0-1392-4cf3-ae3d-8a3f09efe81b");

		#region Constructor
		public CustomServiceLoginOAuth2MetaClass(CYVIVEXEnvironment environment, ServiceLoginOAuth2MetaClass parent) : base()
        {
			// general init
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);

			this.parent = parent;

			// The Guid list has no entries, so this class contributes no properties.
			DefineMetaProperties(new List<Guid>());
        }
        #endregion // Constructor

        #region Properties
        /// <summary>
        /// There is no setter, so the parent can only come from the constructor.
        /// </summary>
        public override MetaClass Inheritance => parent;

        public override MetaClassTypes ClassType => MetaClassTypes.BUSINESS_OBJECT;
		#endregion // Properties

		#region Helper methods
		#endregion // Helper methods

		#region Shortcuts
		#endregion // Shortcuts

		#region Internal variables
		private ServiceLoginOAuth2MetaClass parent;
		#endregion Internal variables
	}
}
