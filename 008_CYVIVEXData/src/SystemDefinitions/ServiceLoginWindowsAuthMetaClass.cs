/*
 * Defines the meta class for Windows-authentication service logins, whose parent is the
 * ServiceLoginMetaClass instance passed to the constructor. The constructor declares domain,
 * username and password metaproperties. The class type is always AuthenticatedClass, and both
 * runtime-type overrides return WindowsAuthServiceLogin.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ServiceLoginWindowsAuthMetaClass : SystemDesignMetaClass
    {
        private const string NAME = "WINDOWSAUTH_SERVICE_LOGIN";
        private const string NAMESPACE = "System.Main.ServiceLogins";
        private const string DESCRIPTION = "Windows Authentication Service Logins";
        /// <summary>
        /// Private, so it is not readable by name outside this class.
        /// </summary>
        private static Guid UID = Guid.Parse("b253b682-1774-4df1-89f6-9c010d5028d8");
        /// <summary>
        /// Assigned once in the constructor and returned by Inheritance as given.
        /// </summary>
        private ServiceLoginMetaClass parent;

        public ServiceLoginWindowsAuthMetaClass(CYVIVEXEnvironment environment, ServiceLoginMetaClass parent)
        {
            this.InitUidAndEnvironment(ServiceLoginWindowsAuthMetaClass.UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            this.parent = parent;
            // Declares username and password like the basic authentication variant, with domain
            // added first.
            DefineMetaProperties(new List<Guid>()
            {
                ServiceLoginMetaProperties.PROPERTY_UID_DOMAIN,
                ServiceLoginMetaProperties.PROPERTY_UID_USERNAME,
                ServiceLoginMetaProperties.PROPERTY_UID_PASSWORD,
            });
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Returns the stored constructor argument, or null if null was passed.
                return parent;
            }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                // Matches the parent service login meta class.
                return MetaClassTypes.AuthenticatedClass;
            }
        }

        public override Type GetRuntimeType()
        {
            return typeof(WindowsAuthServiceLogin);
        }

        public override Type GetSystemRuntimeType()
        {
            // Same type as GetRuntimeType above.
            return typeof(WindowsAuthServiceLogin);
        }
    }
}
