/*
 * Defines the base meta class for service logins under a fixed public UID. The basic, token,
 * Windows and OAuth 2.0 login meta classes take an instance of it as their parent. It registers an
 * empty metaproperty list, so each variant declares its own credentials. It inherits from the
 * environment's MetaRoot meta class on each read and always reports AuthenticatedClass. Both
 * runtime-type overrides return ServiceLogin.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ServiceLoginMetaClass : SystemDesignMetaClass
    {
        private const string NAME = "SERVICE_LOGIN";
        private const string NAMESPACE = "System.Main.ServiceLogins";
        private const string DESCRIPTION = "Service Logins";
        /// <summary>
        /// Public, unlike the private UIDs of the login variants.
        /// </summary>
        public static new System.Guid UID = System.Guid.Parse("f2ae4d3a-bc4e-4bc7-a808-ae2382a9c26a");

        public ServiceLoginMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(ServiceLoginMetaClass.UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            // The list literal is empty, so no shared metaproperties are declared at this level.
            DefineMetaProperties(new List<Guid>()
            {
            });
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Looked up through the environment on each read.
                return this.Environment.GetSystemMetaClass(SystemObjects.MetaRoot);
            }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                // The variants return the same value.
                return MetaClassTypes.AuthenticatedClass;
            }
        }

        public override Type GetRuntimeType()
        {
            return typeof(ServiceLogin);
        }

        public override Type GetSystemRuntimeType()
        {
            // Same type as GetRuntimeType above.
            return typeof(ServiceLogin);
        }
    }
}
