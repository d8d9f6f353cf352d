/*
 * Defines the meta class for token-authentication service logins, whose parent is the
 * ServiceLoginMetaClass instance passed to the constructor. The constructor declares a single
 * metaproperty, the token. The class type is always AuthenticatedClass, and both runtime-type
 * overrides return TokenAuthServiceLogin.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ServiceLoginTokenAuthMetaClass : SystemDesignMetaClass
    {
        private const string NAME = "TOKENAUTH_SERVICE_LOGIN";
        private const string NAMESPACE = "System.Main.ServiceLogins";
        private const string DESCRIPTION = "Token Authentication Service Logins";
        /// <summary>
        /// Private, so other classes cannot reach it by this name.
        /// </summary>
        private static Guid UID = Guid.Parse("82e2c528-616d-4627-87b5-a60b8e7b4d8c");
        /// <summary>
        /// Set once from the constructor argument; Inheritance returns it unchanged.
        /// </summary>
        private ServiceLoginMetaClass parent;

        public ServiceLoginTokenAuthMetaClass(CYVIVEXEnvironment environment, ServiceLoginMetaClass parent)
        {
            this.InitUidAndEnvironment(ServiceLoginTokenAuthMetaClass.UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            this.parent = parent;
            // The token is the only credential property declared for this variant.
            DefineMetaProperties(new List<Guid>()
            {
                ServiceLoginMetaProperties.PROPERTY_UID_TOKEN
            });
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Returns the instance passed to the constructor, or null if null was passed.
                return parent;
            }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                // Same class type as the parent and the other login variants.
                return MetaClassTypes.AuthenticatedClass;
            }
        }

        public override Type GetRuntimeType()
        {
            return typeof(TokenAuthServiceLogin);
        }

        public override Type GetSystemRuntimeType()
        {
            // Same type as GetRuntimeType above.
            return typeof(TokenAuthServiceLogin);
        }
    }
}
