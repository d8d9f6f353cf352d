/*
 * Defines the meta class for basic-authentication service logins. It takes the
 * ServiceLoginMetaClass instance passed to the constructor as its parent. The constructor declares
 * username and password metaproperties. The class type is always AuthenticatedClass, and both
 * runtime-type overrides return BasicAuthServiceLogin.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ServiceLoginBasicAuthMetaClass : SystemDesignMetaClass
    {
        private const string NAME = "BASICAUTH_SERVICE_LOGIN";
        private const string NAMESPACE = "System.Main.ServiceLogins";
        private const string DESCRIPTION = "Basic Authentication Service Logins";
        /// <summary>
        /// Private, unlike the public UID of ServiceLoginMetaClass, so other classes cannot read it
        /// by this name.
        /// </summary>
        private static Guid UID = Guid.Parse("9e67ba02-552f-4123-a129-f8bfae47bcff");
        /// <summary>
        /// Set once from the constructor argument and returned by Inheritance; a null argument
        /// makes Inheritance return null.
        /// </summary>
        private ServiceLoginMetaClass parent;

        public ServiceLoginBasicAuthMetaClass(CYVIVEXEnvironment environment, ServiceLoginMetaClass parent)
        {
            this.InitUidAndEnvironment(ServiceLoginBasicAuthMetaClass.UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            this.parent = parent;
            // The username and password ids are also declared by the Windows authentication
            // variant.
            DefineMetaProperties(new List<Guid>()
            {
                ServiceLoginMetaProperties.PROPERTY_UID_USERNAME,
                ServiceLoginMetaProperties.PROPERTY_UID_PASSWORD,
            });
        }

        /// <summary>
        /// This override supplies only a getter.
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                // Returns the instance given to the constructor.
                return parent;
            }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                // Same class type as the parent service login meta class.
                return MetaClassTypes.AuthenticatedClass;
            }
        }

        public override Type GetRuntimeType()
        {
            return typeof(BasicAuthServiceLogin);
        }

        public override Type GetSystemRuntimeType()
        {
            // Same type as GetRuntimeType above.
            return typeof(BasicAuthServiceLogin);
        }
    }
}
