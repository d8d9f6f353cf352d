/*
 * Builds the eleven meta property definitions that describe a service login, all placed in the
 * "System.Main.ServiceLogins" namespace. Each definition pairs a fixed Guid from the first block
 * of fields with a name constant from the second block. DefineSystemMetaProperties passes each
 * pair, with a property type, to SystemDesignMetaProperty.CreateSystemDesignMetaProperty. It then
 * sets a readable description on each result and collects all eleven into a list that it builds on
 * every call. Apart from these static identifiers, no state is kept between calls.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ServiceLoginMetaProperties
    {
        /// <summary>
        /// Every definition built below gets this same namespace, so all eleven properties are
        /// grouped under it.
        /// </summary>
        public const string NS_SYSTEM_MAIN_SERVICELOGINS = "System.Main.ServiceLogins";

        #region Property Uids

        /// <summary>
        /// Each Guid in this region matches one PROPERTY_NAME_ constant below by suffix. USERNAME
        /// goes with USERNAME, and so on. Each pair is handed to the factory together, so a changed
        /// Guid gives that property a different identity while its name stays the same.
        /// </summary>
        public static Guid PROPERTY_UID_USERNAME = new Guid("a8826743-2e00-43b7-a082-847fbf814b22");

        public static Guid PROPERTY_UID_PASSWORD = new Guid("9bab415e-908a-4390-8415-11f97265ef7f");

        public static Guid PROPERTY_UID_TOKEN = new Guid("0433a19f-5001-4616-9605-a69d2fad29fd");

        public static Guid PROPERTY_UID_DOMAIN = new Guid("f0848484-284a-45cc-ba16-043fd8334afe");

        public static Guid PROPERTY_UID_TENANT_ID = new Guid("50a174dc-ea60-4408-9762-4fe6acf3bcca");

        public static Guid PROPERTY_UID_CLIENT_ID = new Guid("562974fc-03b2-4b5c-abdc-05c7adcedfc5");

        public static Guid PROPERTY_UID_CLIENT_SECRET = new Guid("2f4958ff-7ed3-4614-96d4-e885e5179737");

        public static Guid PROPERTY_UID_CLIENT_CERTIFICATE = new Guid("748f7310-f723-4c37-ab05-b6c6714338b8");

        public static Guid PROPERTY_UID_IDP_URL = new Guid("0990f942-0ccd-47af-8f13-a1cb91621255");

        public static Guid PROPERTY_UID_GRANT_TYPE = new Guid("35ddf19b-172f-41c9-bbf5-4df1be9119dd");

        public static Guid PROPERTY_UID_SCOPE = new Guid("8fc22bc0-5869-492d-a7c5-be281f2740c6");

        #endregion

        /// <summary>
        /// These names are the property names given to the factory. The Description set later is a
        /// separate, human-readable label.
        /// </summary>
        public const string PROPERTY_NAME_USERNAME = "USERNAME";

        public const string PROPERTY_NAME_PASSWORD = "PASSWORD";

        public const string PROPERTY_NAME_TOKEN = "TOKEN";

        public const string PROPERTY_NAME_DOMAIN = "DOMAIN";

        public const string PROPERTY_NAME_TENANT_ID = "TENANT_ID";

        public const string PROPERTY_NAME_CLIENT_ID = "CLIENT_ID";

        public const string PROPERTY_NAME_CLIENT_SECRET = "CLIENT_SECRET";

        public const string PROPERTY_NAME_CLIENT_CERTIFICATE = "CLIENT_CERTIFICATE";

        public const string PROPERTY_NAME_IDP_URL = "IDP_URL";

        public const string PROPERTY_NAME_GRANT_TYPE = "GRANT_TYPE";

        public const string PROPERTY_NAME_SCOPE = "SCOPE";

        /// <summary>
        /// Makes one factory call per property with the same environment and namespace each time.
        /// Only the property type, name and Guid differ between calls, and the last two arguments
        /// stay false and 1 throughout. The definitions are collected into a new list on every
        /// call, so callers do not share one list instance.
        /// </summary>
        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
            CYVIVEXClassList<MetaProperty> metaPropertyDefinitions = new CYVIVEXClassList<MetaProperty>();

            // Arguments are positional: environment, property type, property name, namespace,
            // Guid, then the two trailing values that every call here repeats.
            MetaProperty metaProperty1 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.String,
                PROPERTY_NAME_USERNAME,
                NS_SYSTEM_MAIN_SERVICELOGINS,
                PROPERTY_UID_USERNAME,
                false,
                1);
            metaProperty1.Description = "Username";

            // Password is the first definition to use PropertyTypes.Password instead of
            // PropertyTypes.String. Token, client secret and client certificate use it as well,
            // which makes four such properties in all.
            MetaProperty metaProperty2 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Password,
                PROPERTY_NAME_PASSWORD,
                NS_SYSTEM_MAIN_SERVICELOGINS,
                PROPERTY_UID_PASSWORD,
                false,
                1);

            metaProperty2.Description = "Password";

            // The token uses the same Password type as the password, not String.
            MetaProperty metaProperty3 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Password,
                PROPERTY_NAME_TOKEN,
                NS_SYSTEM_MAIN_SERVICELOGINS,
                PROPERTY_UID_TOKEN,
                false,
                1);

            metaProperty3.Description = "Token";

            MetaProperty metaProperty4 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.String,
                PROPERTY_NAME_DOMAIN,
                NS_SYSTEM_MAIN_SERVICELOGINS,
                PROPERTY_UID_DOMAIN,
                false,
                1);
            metaProperty4.Description = "Domain";

            MetaProperty metaProperty5 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.String,
                PROPERTY_NAME_TENANT_ID,
                NS_SYSTEM_MAIN_SERVICELOGINS,
                PROPERTY_UID_TENANT_ID,
                false,
                1);
            metaProperty5.Description = "Tenant ID";

            MetaProperty metaProperty6 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.String,
                PROPERTY_NAME_CLIENT_ID,
                NS_SYSTEM_MAIN_SERVICELOGINS,
                PROPERTY_UID_CLIENT_ID,
                false,
                1);
            metaProperty6.Description = "Client ID";

            // The client secret is typed like the password, so it is grouped with the other
            // Password-typed values.
            MetaProperty metaProperty7 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Password,
                PROPERTY_NAME_CLIENT_SECRET,
                NS_SYSTEM_MAIN_SERVICELOGINS,
                PROPERTY_UID_CLIENT_SECRET,
                false,
                1);

            metaProperty7.Description = "Client Secret";

            // The client certificate is also declared with PropertyTypes.Password, not a string or
            // binary type.
            MetaProperty metaProperty8 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Password,
                PROPERTY_NAME_CLIENT_CERTIFICATE,
                NS_SYSTEM_MAIN_SERVICELOGINS,
                PROPERTY_UID_CLIENT_CERTIFICATE,
                false,
                1);

            metaProperty8.Description = "Client Certificate";

            // The identity provider URL is declared as a plain String property, like the tenant
            // ID, client ID, grant type and scope.
            MetaProperty metaProperty9 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.String,
                PROPERTY_NAME_IDP_URL,
                NS_SYSTEM_MAIN_SERVICELOGINS,
                PROPERTY_UID_IDP_URL,
                false,
                1);
            metaProperty9.Description = "Identity Provider URL";

            MetaProperty metaProperty10 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.String,
                PROPERTY_NAME_GRANT_TYPE,
                NS_SYSTEM_MAIN_SERVICELOGINS,
                PROPERTY_UID_GRANT_TYPE,
                false,
                1);
            metaProperty10.Description = "Grant Type";

            MetaProperty metaProperty11 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.String,
                PROPERTY_NAME_SCOPE,
                NS_SYSTEM_MAIN_SERVICELOGINS,
                PROPERTY_UID_SCOPE,
                false,
                1);
            metaProperty11.Description = "Scope";

            // Each property is added in the order it was created, from username through scope.
            // Adding a new property means creating it above and adding it here; otherwise it is
            // built but never returned.
            metaPropertyDefinitions.Add(metaProperty1);
            metaPropertyDefinitions.Add(metaProperty2);
            metaPropertyDefinitions.Add(metaProperty3);
            metaPropertyDefinitions.Add(metaProperty4);
            metaPropertyDefinitions.Add(metaProperty5);
            metaPropertyDefinitions.Add(metaProperty6);
            metaPropertyDefinitions.Add(metaProperty7);
            metaPropertyDefinitions.Add(metaProperty8);
            metaPropertyDefinitions.Add(metaProperty9);
            metaPropertyDefinitions.Add(metaProperty10);
            metaPropertyDefinitions.Add(metaProperty11);

            // The returned list holds eleven entries, one for each name and Guid pair defined in
            // this class.
            return metaPropertyDefinitions;
        }
    }
}
