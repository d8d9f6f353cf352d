/*
 * Defines the meta class for OAuth 2.0 service logins, whose parent is the ServiceLoginMetaClass
 * instance passed to the constructor. The constructor declares seven metaproperties: tenant id,
 * client id, client secret, client certificate, identity provider URL, grant type and scope. The
 * class type is always AuthenticatedClass, and both runtime-type overrides return
 * OAuth2ServiceLogin.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ServiceLoginOAuth2MetaClass : SystemDesignMetaClass
    {
        private const string NAME = "OAUTH2_SERVICE_LOGIN";
        private const string NAMESPACE = "System.Main.ServiceLogins";
        private const string DESCRIPTION = "OAuth 2.0 Service Logins";
        /// <summary>
        /// Private, so it cannot be read by name outside this class.
        /// </summary>
        private static Guid UID = Guid.Parse("ac62fa67-a308-4bba-be75-8ba9c3689dc9");
        /// <summary>
        /// Assigned once in the constructor; Inheritance returns it as given.
        /// </summary>
        private ServiceLoginMetaClass parent;

        public ServiceLoginOAuth2MetaClass(CYVIVEXEnvironment environment, ServiceLoginMetaClass parent)
        {
            this.InitUidAndEnvironment(ServiceLoginOAuth2MetaClass.UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            this.parent = parent;
            // Seven ids are declared, the most of any login variant.
            DefineMetaProperties(new List<Guid>()
            {
                ServiceLoginMetaProperties.PROPERTY_UID_TENANT_ID,
                ServiceLoginMetaProperties.PROPERTY_UID_CLIENT_ID,
                ServiceLoginMetaProperties.PROPERTY_UID_CLIENT_SECRET,
                ServiceLoginMetaProperties.PROPERTY_UID_CLIENT_CERTIFICATE,
                ServiceLoginMetaProperties.PROPERTY_UID_IDP_URL,
                ServiceLoginMetaProperties.PROPERTY_UID_GRANT_TYPE,
                ServiceLoginMetaProperties.PROPERTY_UID_SCOPE,
            });
        }

        public override MetaClass Inheritance
        {
            // Returns the stored constructor argument; null if null was passed.
            get { return parent; }
        }

        public override MetaClassTypes ClassType
        {
            // Matches the base service login meta class.
            get { return MetaClassTypes.AuthenticatedClass; }
        }

        public override Type GetRuntimeType()
        {
            return typeof(OAuth2ServiceLogin);
        }

        public override Type GetSystemRuntimeType()
        {
            // Same type as GetRuntimeType above.
            return typeof(OAuth2ServiceLogin);
        }
    }
}
