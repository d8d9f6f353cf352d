/*
 * Builds the fixed set of system meta property definitions for sessions, users, mobile presets and
 * LDAP, and declares the names, namespaces and GUIDs those definitions are keyed on. The one
 * factory method creates each definition through SystemDesignMetaProperty from the environment, a
 * property type, a name constant, a namespace constant, a GUID field and a placement index. It
 * then sets a description and, for reference properties, a unique index and a target reference ID.
 * The constants and GUID fields below are public, so the same keys are available outside this
 * class, and each call builds and returns a new list.
 */
namespace CYVIVEX.Data.SystemDefinitions
{
    using System;
    using CYVIVEX.Kernel;

    /// <summary>
    /// Has no instance members; everything is static, so the class serves only as a container for
    /// the definition method and its keys.
    /// </summary>
    public class SessionMetaProperties
    {
        /// <summary>
        /// Creates one definition for each of the 28 name constants, each paired with the GUID
        /// field of the same suffix; the environment is only forwarded to the factory calls, and
        /// nothing here validates or deduplicates what is passed on.
        /// </summary>
        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
            // Filled by the Add calls in the order they appear and returned at the end; a fresh
            // list is created per call, so separate callers never receive the same instance from
            // this method.
            CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();

            // The first definition is assembled from named locals instead of inline arguments;
            // they hold the same kinds of values the later calls pass directly, here a Boolean in
            // System.Main.User at placement index 0.
            var presetMetaName = SessionMetaProperties.PROPERTY_NAME_USE_DOMAIN_CREDENTIALS;
            var presetMetaNameSpace = SessionMetaProperties.NS_SYSTEM_MAIN_USER;
            var presetMetaUid = PROPERTY_UID_USE_DOMAIN_CREDENTIALS;
            var presetMetaType = PropertyTypes.Boolean;
            var presetMetaPlacementIndex = 0;

            // Every factory call in this method takes, in order, environment, property type, name,
            // namespace, GUID, a boolean (false in every call here) and placement index; name and
            // namespace are both strings, so swapping them would still compile and yield a
            // definition under the wrong keys.
            var presetMeta = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, presetMetaType, presetMetaName, presetMetaNameSpace, presetMetaUid, false, presetMetaPlacementIndex);
            presetMeta.Description = "Use Domain Credentials";
            metaProperties.Add(presetMeta);

            // All six reference properties (CONSUMER, LOGIN, SATELLITE, LK_SUPERGROUP, LDAPGROUP,
            // LDAPSERVICE) follow the same steps after creation: IndexType set to Unique, a
            // description, and SetMetaReferenceID with a reference GUID from
            // SystemDefinitions_V400; a new reference property matches the others only if it
            // repeats all three.
            var consumerMeta = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_CONSUMER, NS_SYSTEM_MAIN_USER, PROPERTY_UID_CONSUMER, false, 1);
            consumerMeta.IndexType = PropertyIndexTypes.Unique;
            consumerMeta.Description = "Consumer";
            consumerMeta.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_CONSUMER);

            metaProperties.Add(consumerMeta);

            // PASSWORD sits in System.Main, not in System.Main.User like its neighbours, so the
            // namespace must be read from each call rather than assumed from position; no call in
            // this method uses placement index 3 or 8.
            var passwordMeta = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Encrypted, PROPERTY_NAME_PASSWORD, NS_SYSTEM_MAIN, PROPERTY_UID_PASSWORD, false, 2);
            passwordMeta.Description = "Password";
            metaProperties.Add(passwordMeta);

            // DOMAINNAME, SYSADMINRIGHTS, LOGINNAME and PASSWORDHASH share System.Main.UBIKSession
            // with placement indices 4, 5, 6 and 7; LK_SUPERGROUP, later in the same namespace,
            // uses 0.
            var domainNameMeta = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.String, PROPERTY_NAME_DOMAINNAME, NS_SYSTEM_MAIN_UBIKSESSION, PROPERTY_UID_DOMAINNAME, false, 4);
            domainNameMeta.Description = "Domain Name";

            metaProperties.Add(domainNameMeta);

            var systemRightsMeta = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Boolean, PROPERTY_NAME_SYSADMINRIGHTS, NS_SYSTEM_MAIN_UBIKSESSION, PROPERTY_UID_SYSADMINRIGHTS, false, 5);
            systemRightsMeta.Description = "System Adminrights";

            metaProperties.Add(systemRightsMeta);

            var usernameMeta = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.String, PROPERTY_NAME_LOGINNAME, NS_SYSTEM_MAIN_UBIKSESSION, PROPERTY_UID_LOGINNAME, false, 6);
            usernameMeta.Description = "Login Name";

            metaProperties.Add(usernameMeta);

            // PASSWORDHASH is created as an Integer, unlike PASSWORD, which is Encrypted, so any
            // value stored under it is held as a number.
            var passwordHashMeta = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_PASSWORDHASH, NS_SYSTEM_MAIN_UBIKSESSION, PROPERTY_UID_PASSWORDHASH, false, 7);
            passwordHashMeta.Description = "Password hashvalue";

            metaProperties.Add(passwordHashMeta);

            // USER
            var loginMeta = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_LOGIN, NS_SYSTEM_MAIN_USER, PROPERTY_UID_LOGIN, false, 0);
            // LOGIN, LOGINTS and LOGOUTTS join System.Main.User with indices 0, 1 and 2, while
            // USE_DOMAIN_CREDENTIALS and CONSUMER in that namespace already have 0 and 1; the
            // method does not compare placement indices, so each value reaches the factory as
            // written.
            loginMeta.IndexType = PropertyIndexTypes.Unique;
            loginMeta.Description = "Login";
            loginMeta.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_LOGIN);

            metaProperties.Add(loginMeta);

            // Both timestamp properties use PropertyTypes.Date and need no further setup beyond a
            // description.
            var userLastLoginMeta = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Date, PROPERTY_NAME_LOGINTS, NS_SYSTEM_MAIN_USER, PROPERTY_UID_LOGINTS, false, 1);
            userLastLoginMeta.Description = "Login Timestamp";

            metaProperties.Add(userLastLoginMeta);


            var userLastLogoutMeta = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Date, PROPERTY_NAME_LOGOUTTS, NS_SYSTEM_MAIN_USER, PROPERTY_UID_LOGOUTTS, false, 2);
            userLastLogoutMeta.Description = "Logout Timestamp";

            metaProperties.Add(userLastLogoutMeta);

            // /USER

            var satMeta = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_SATELLITE, NS_SYSTEM, PROPERTY_UID_SATELLITE, false, 9);
            // SATELLITE is the only definition placed in the bare System namespace and the only
            // one given placement index 9.
            satMeta.IndexType = PropertyIndexTypes.Unique;
            satMeta.Description = "Satellite";
            satMeta.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_SATELLITE);

            metaProperties.Add(satMeta);

            // ADMINRIGHTS is an Integer in System.Main, separate from the Boolean SYSADMINRIGHTS
            // in System.Main.UBIKSession; the constant's identifier ends in _INT but the name it
            // passes is "ADMINRIGHTS".
            var adminRights = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_ADMINRIGHTS_INT, NS_SYSTEM_MAIN, PROPERTY_UID_ADMINRIGHTS_INT, false, 0);
            adminRights.Description = "Admin rights";
            metaProperties.Add(adminRights);

            // LK_SUPERGROUP targets SystemDefinitions_V400.REF_UID_SYSREF_USER_GROUP, so its
            // values reference user group objects rather than logins or consumers.
            var superGroupMeta = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_LK_SUPERGROUP, NS_SYSTEM_MAIN_UBIKSESSION, PROPERTY_UID_LK_SUPERGROUP, false, 0);
            superGroupMeta.IndexType = PropertyIndexTypes.Unique;
            superGroupMeta.Description = "Parent Group";
            superGroupMeta.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_USER_GROUP);


            metaProperties.Add(superGroupMeta);

            // RESTRICTION is the only definition in System.Mobile.Preset.
            var restrictionMeta = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_RESTRICTION, NS_SYSTEM_MOBILE_PRESET, PROPERTY_UID_RESTRICTION, false, 0);
            restrictionMeta.Description = "Settings restriction";

            metaProperties.Add(restrictionMeta);

            var oSTypeMeta = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_OSTYPE, NS_SYSTEM_MAIN_SESSION, PROPERTY_UID_OSTYPE, false, 0);
            oSTypeMeta.Description = "Operating System";
            // OSTYPE is the only definition given a selective list, and its ID is fetched from
            // Initialize.SystemUIDProvider at call time, so that provider must be reachable
            // whenever this method runs; every other step relies only on constants here or in
            // SystemDefinitions_V400.
            oSTypeMeta.SetSelectiveList(Initialize.SystemUIDProvider.GetSystemUID(SystemObjects.OSType));
            metaProperties.Add(oSTypeMeta);

            // The string variant of the factory takes the same arguments minus the property type,
            // plus a trailing integer that is 255 for every string definition in this method.
            var versionCodeMeta = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment, PROPERTY_NAME_OS_VERSION_CODE, NS_SYSTEM_MAIN_SESSION, PROPERTY_UID_OS_VERSION_CODE, false, 0, 255);
            versionCodeMeta.Description = "Version Code";
            metaProperties.Add(versionCodeMeta);

            var modelMeta = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment, PROPERTY_NAME_MODEL, NS_SYSTEM_MAIN_SESSION, PROPERTY_UID_MODEL, false, 0, 255);
            modelMeta.Description = "Model";
            metaProperties.Add(modelMeta);

            var manufacturerMeta = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment, PROPERTY_NAME_MANUFACTURER, NS_SYSTEM_MAIN_SESSION, PROPERTY_UID_MANUFACTURER, false, 0, 255);
            manufacturerMeta.Description = "Manufacturer";
            metaProperties.Add(manufacturerMeta);

            // From IDENTIFIER through PRINCIPAL, all nine definitions sit in System.LDAP and all
            // use placement index 0.
            var uniqueIdentifierMeta = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment, PROPERTY_NAME_IDENTIFIER, NS_SYSTEM_LDAP, PROPERTY_UID_IDENTIFIER, false, 0, 255);
            uniqueIdentifierMeta.Description = "Unique Identifier";
            metaProperties.Add(uniqueIdentifierMeta);

            var searchBase = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment, PROPERTY_NAME_SEARCHBASE, NS_SYSTEM_LDAP, PROPERTY_UID_SEARCHBASE, false, 0, 255);
            searchBase.Description = "Start point for LDAP Search";
            metaProperties.Add(searchBase);

            // LDAPGROUP and LDAPSERVICE take their reference IDs from REF_UID_REF_* constants,
            // whereas the other four reference properties use REF_UID_SYSREF_* constants.
            var ldapGroupMeta = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_LDAPGROUP, NS_SYSTEM_LDAP, PROPERTY_UID_LDAPGROUP, false, 0);
            ldapGroupMeta.IndexType = PropertyIndexTypes.Unique;
            ldapGroupMeta.Description = "Group object, to which the LOGINLDAP object is belonging to";
            ldapGroupMeta.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_REF_LDAP_GROUP);
            metaProperties.Add(ldapGroupMeta);

            var baseDn = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment, PROPERTY_NAME_BASEDN, NS_SYSTEM_LDAP, PROPERTY_UID_BASEDN, false, 0, 255);
            baseDn.Description = "Base Directory";
            metaProperties.Add(baseDn);

            var groupIdentifier = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment, PROPERTY_NAME_GROUPIDENTIFIER, NS_SYSTEM_LDAP, PROPERTY_UID_GROUPIDENTIFIER, false, 0, 255);
            groupIdentifier.Description = "Identifies to which internal LDAP-Group the Ubik LDAPGROUP is belonging to";
            metaProperties.Add(groupIdentifier);

            var ldapService = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_LDAPSERVICE, NS_SYSTEM_LDAP, PROPERTY_UID_LDAPSERVICE, false, 0);
            ldapService.IndexType = PropertyIndexTypes.Unique;
            ldapService.Description = "LDAPSERVICE where the search for users starts";
            ldapService.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_REF_LDAP_SERVICE);
            metaProperties.Add(ldapService);

            var baseProviderUrl = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment, PROPERTY_NAME_BASEPROVIDERURL, NS_SYSTEM_LDAP, PROPERTY_UID_BASEPROVIDERURL, false, 0, 255);
            baseProviderUrl.Description = "Base url for the LDAP Server";
            metaProperties.Add(baseProviderUrl);

            // CREDENTIALS is the service user's secret in System.LDAP, so it is an Encrypted field
            // like the PASSWORD field, though a different one.
            var crendentials = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Encrypted, PROPERTY_NAME_CREDENTIALS, NS_SYSTEM_LDAP, PROPERTY_UID_CREDENTIALS, false, 0);
            crendentials.Description = "Credentials of the Service User";
            metaProperties.Add(crendentials);

            var principal = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment, PROPERTY_NAME_PRINCIPAL, NS_SYSTEM_LDAP, PROPERTY_UID_PRINCIPAL, false, 0, 255);
            principal.Description = "Username of the Service User";
            metaProperties.Add(principal);

            // SATELLITE_ID is a string in System.Main.Session and is independent of the SATELLITE
            // reference in System; the two have different names and GUIDs.
            var satelliteID = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment, PROPERTY_NAME_SATELLITE_ID, NS_SYSTEM_MAIN_SESSION, PROPERTY_UID_SATELLITE_ID, false, 0, 255);
            satelliteID.Description = "Satellite ID";
            metaProperties.Add(satelliteID);

            // The list goes to the caller as is; this method keeps no reference to it afterwards.
            return metaProperties;
        }

        #region NameSpace

        /// <summary>
        /// Namespaces are joined by compile-time concatenation, e.g. NS_SYSTEM_MAIN_UBIKSESSION is
        /// "System" + ".Main" + ".UBIKSession" = "System.Main.UBIKSession", and NS_SYSTEM_LDAP is
        /// "System.LDAP"; as consts, their values are copied into any assembly that uses them when
        /// it compiles, so a change here requires rebuilding those assemblies.
        /// </summary>
        public const string NS_SYSTEM = "System";
        public const string NS_SYSTEM_LDAP = NS_SYSTEM + ".LDAP";
        public const string NS_SYSTEM_MAIN = NS_SYSTEM + ".Main";
        public const string NS_SYSTEM_MOBILE_PRESET = NS_SYSTEM + ".Mobile.Preset";
        public const string NS_SYSTEM_MAIN_SESSION = NS_SYSTEM_MAIN + ".Session";
        public const string NS_SYSTEM_MAIN_USER = NS_SYSTEM_MAIN + ".User";
        public const string NS_SYSTEM_MAIN_UBIKSESSION = NS_SYSTEM_MAIN + ".UBIKSession";

        #endregion

        #region MetaPropertyNames
        /// <summary>
        /// Each name constant is the property name passed to the factory, always together with the
        /// GUID field of the same suffix below; renaming a value changes the key under which that
        /// definition is created.
        /// </summary>
        public const string PROPERTY_NAME_USE_DOMAIN_CREDENTIALS = "USE_DOMAIN_CREDENTIALS";
        public const string PROPERTY_NAME_CONSUMER = "CONSUMER";
        public const string PROPERTY_NAME_PASSWORD = "PASSWORD";
        public const string PROPERTY_NAME_DOMAINNAME = "DOMAINNAME";
        public const string PROPERTY_NAME_SYSADMINRIGHTS = "SYSADMINRIGHTS";
        public const string PROPERTY_NAME_LOGINNAME = "LOGINNAME";
        public const string PROPERTY_NAME_PASSWORDHASH = "PASSWORDHASH";
        public const string PROPERTY_NAME_LOGIN = "LOGIN";
        public const string PROPERTY_NAME_SATELLITE = "SATELLITE";
        public const string PROPERTY_NAME_LOGINTS = "LOGINTS";
        public const string PROPERTY_NAME_LOGOUTTS = "LOGOUTTS";
        public const string PROPERTY_NAME_ADMINRIGHTS_INT = "ADMINRIGHTS";
        public const string PROPERTY_NAME_LK_SUPERGROUP = "LK_SUPERGROUP";
        public const string PROPERTY_NAME_RESTRICTION = "RESTRICTION";
        public const string PROPERTY_NAME_OSTYPE = "OSTYPE";
        public const string PROPERTY_NAME_OS_VERSION_CODE = "OS_VERSION_CODE";
        public const string PROPERTY_NAME_MODEL = "MODEL";
        public const string PROPERTY_NAME_MANUFACTURER = "MANUFACTURER";
        public const string PROPERTY_NAME_SATELLITE_ID = "SATELLITE_ID";
        public const string PROPERTY_NAME_IDENTIFIER = "IDENTIFIER";
        public const string PROPERTY_NAME_SEARCHBASE = "SEARCHBASE";
        public const string PROPERTY_NAME_LDAPGROUP = "LDAPGROUP";
        public const string PROPERTY_NAME_BASEDN = "BASEDN";
        public const string PROPERTY_NAME_GROUPIDENTIFIER = "GROUPIDENTIFIER";
        public const string PROPERTY_NAME_LDAPSERVICE = "LDAPSERVICE";
        public const string PROPERTY_NAME_BASEPROVIDERURL = "BASEPROVIDERURL";
        public const string PROPERTY_NAME_CREDENTIALS = "CREDENTIALS";
        public const string PROPERTY_NAME_PRINCIPAL = "PRINCIPAL";
        #endregion

        #region uids
        /// <summary>
        /// These GUIDs are parsed at run time during static field initialization rather than
        /// compiled into callers; Guid.Parse throws FormatException on a malformed string, which
        /// would surface as a TypeInitializationException the first time the class is touched.
        /// </summary>
        public static Guid PROPERTY_UID_USE_DOMAIN_CREDENTIALS = Guid.Parse("3c5ecb48-bf44-4446-99a6-0a23ed65e580");
        public static Guid PROPERTY_UID_CONSUMER = Guid.Parse("54a3d4aa-b669-4b38-8be9-d6a791a00db8");
        public static Guid PROPERTY_UID_PASSWORD = Guid.Parse("e831b4ae-91b0-47ca-b261-a37ffc967d6b");
        public static Guid PROPERTY_UID_DOMAINNAME = Guid.Parse("271319ff-1d15-4af2-82d5-de17c5878f21");
        public static Guid PROPERTY_UID_SYSADMINRIGHTS = Guid.Parse("0543ba99-88b0-4a37-819b-aaf2cc98d749");
        public static Guid PROPERTY_UID_LOGINNAME = Guid.Parse("0398cb86-85b9-40a1-820f-1f26fb54da79");
        public static Guid PROPERTY_UID_PASSWORDHASH = Guid.Parse("2e742829-c50d-4b3f-a098-5683769f50e2");
        public static Guid PROPERTY_UID_LOGIN = Guid.Parse("6d2f7e60-0ace-484b-8dc1-bc24ca30785f");
        public static Guid PROPERTY_UID_SATELLITE = Guid.Parse("31a9f561-90d4-49cf-b966-e566ba783134");
        public static Guid PROPERTY_UID_LOGINTS = Guid.Parse("bd616227-90ed-468e-a14e-e8e68e561ef1");
        public static Guid PROPERTY_UID_LOGOUTTS = Guid.Parse("edc44a93-10bb-4d87-b3a5-ecac0f162191");
        public static Guid PROPERTY_UID_ADMINRIGHTS_INT = Guid.Parse("fa0f0315-7827-4435-8424-6d4798e75a6f");
        public static Guid PROPERTY_UID_LK_SUPERGROUP = Guid.Parse("4888eff4-9e2c-46b9-94bb-5e6b507cc125");
        public static Guid PROPERTY_UID_RESTRICTION = Guid.Parse("335aa89c-400f-4162-a4f4-2a4649b0ae8f");
        public static Guid PROPERTY_UID_OSTYPE = Guid.Parse("40ef8a8f-4dba-46f1-b9d8-b9336f150b70");
        public static Guid PROPERTY_UID_OS_VERSION_CODE = Guid.Parse("cb767507-d6b9-4e34-8719-eacdb3e9e058");
        public static Guid PROPERTY_UID_MODEL = Guid.Parse("e6ccf5b9-d667-4033-8284-88694538ad92");
        public static Guid PROPERTY_UID_MANUFACTURER = Guid.Parse("ed1ef324-6d4e-4f10-b171-2e1272baa41e");
        public static Guid PROPERTY_UID_SATELLITE_ID = Guid.Parse("7855a712-259b-4d05-b7eb-100e55462c10");

        // LDAP
        public static Guid PROPERTY_UID_IDENTIFIER = Guid.Parse("0761dd69-00ac-4a25-9d03-cd0ff0e29c4f");
        /// <summary>
        /// Together with PROPERTY_UID_IDENTIFIER above, this and the seven GUIDs that follow key
        /// the nine System.LDAP definitions.
        /// </summary>
        public static Guid PROPERTY_UID_SEARCHBASE = Guid.Parse("781eb73c-0971-4b18-b342-498aff90ed5b");
        public static Guid PROPERTY_UID_LDAPGROUP = Guid.Parse("758cc9c3-362b-48f0-bd66-cb163d906e23");
        public static Guid PROPERTY_UID_BASEDN = Guid.Parse("ee132e81-011a-4011-841d-93aaf6b27dce");
        public static Guid PROPERTY_UID_GROUPIDENTIFIER = Guid.Parse("4831bd3c-aec9-4815-b434-c321d9ef1d6e");
        public static Guid PROPERTY_UID_LDAPSERVICE = Guid.Parse("389fc8d2-bc99-407f-abdf-f5e7d660371c");
        public static Guid PROPERTY_UID_BASEPROVIDERURL = Guid.Parse("1769d2c8-ed23-48d0-a20e-2e1526b3c5fb");
        public static Guid PROPERTY_UID_CREDENTIALS = Guid.Parse("85683788-fd04-4569-81fd-e0f0a36e93e9");
        public static Guid PROPERTY_UID_PRINCIPAL = Guid.Parse("8c978698-015b-4fe1-8609-57f27a306da4");
        #endregion
    }
}
