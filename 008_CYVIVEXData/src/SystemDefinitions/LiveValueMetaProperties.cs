/*
 * Builds the definitions of the OPC UA interface properties. Each UID/name constant pair below
 * goes to a SystemDesignMetaProperty factory together with the environment, a property type and
 * the shared namespace, and DefineSystemMetaProperties collects the thirteen resulting
 * MetaProperty objects into one list. Every call builds a fresh list and new property objects
 * rather than returning cached ones. The constants are public so other code can find the same
 * properties by UID or by name, and the two values of a pair belong together because the method
 * always passes them side by side.
 */
using System;

using CYVIVEX.Data;
using CYVIVEX.Kernel;
using CYVIVEX.Data.Initialize;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class LiveValueMetaProperties
    {
        /// <summary>
        /// Each property is identified by a fixed GUID plus a name constant. Changing a GUID here
        /// gives the property a new identity for anything that stores or looks up properties by
        /// UID.
        /// </summary>
        public static Guid PROPERTY_UID_SUBSCRIBE = Guid.Parse("a786637e-d245-4770-a326-253f7c1bc1ea");
        public const string PROPERTY_NAME_SUBSCRIBE = "SUBSCRIBE";

        public static Guid PROPERTY_UID_REF_OPC_SERVER = Guid.Parse("d4f9344d-63b2-4c6f-9407-24c20ec037e2");
        public const string PROPERTY_NAME_REF_OPC_SERVER = "REF_OPC_SERVER";

        public static Guid PROPERTY_UID_NODE_ID = Guid.Parse("ffcb33c9-eed5-4bc6-8f1b-eaaa4211e00b");
        public const string PROPERTY_NAME_NODE_ID = "NODE_ID";

        public static Guid PROPERTY_UID_CERTIFICATESTORETYPE = Guid.Parse("18078081-1b6f-4245-867b-432b1c69402f");
        public const string PROPERTY_NAME_CERTIFICATESTORETYPE = "CERTIFICATESTORETYPE";

        public static Guid PROPERTY_UID_CERTIFICATESUBJECT = Guid.Parse("b9a7f5fd-06bd-4942-adf7-f7b41a8bf0d6");
        public const string PROPERTY_NAME_CERTIFICATESUBJECT = "CERTIFICATESUBJECT";

        public static Guid PROPERTY_UID_UPDATE_INTERVAL = Guid.Parse("da33bc08-7cd9-4161-a52b-28a6675bc978");
        public const string PROPERTY_NAME_UPDATE_INTERVAL = "UPDATE_INTERVAL";

        public static Guid PROPERTY_UID_FORMATTING_CULTURE = Guid.Parse("8FE96225-AB31-4A42-A507-C31C71DB9124");
        public const string PROPERTY_NAME_FORMATTING_CULTURE = "FORMATTING_CULTURE";

        public static Guid PROPERTY_UID_TRIM_LEADING_ZEROES = Guid.Parse("785A2FB6-EA70-4D5C-9C18-B35DF1115262");
        public const string PROPERTY_NAME_TRIM_LEADING_ZEROES = "TRIM_LEADING_ZEROES";

        public static Guid PROPERTY_UID_ACTIVE = Guid.Parse("84b694fb-d6fc-4f94-8aa5-7e03e90e56ac");
        public const string PROPERTY_NAME_ACTIVE = "ACTIVE";
        public static Guid PROPERTY_UID_URL = Guid.Parse("0d8160ee-b7c7-43ad-8277-ad2b7496eb33");
        public const string PROPERTY_NAME_URL = "URL";

        public static Guid PROPERTY_UID_CERTIFICATESTOREPATH = Guid.Parse("f317aed4-3121-4719-9bf0-e7820459e732");
        public const string PROPERTY_NAME_CERTIFICATESTOREPATH = "CERTIFICATESTOREPATH";

        public static Guid PROPERTY_UID_TRANSPORTPROFILETYPE = Guid.Parse("295f0a9f-4730-4f3a-ad96-56f43a01a27f");
        public const string PROPERTY_NAME_TRANSPORTPROFILETYPE = "TRANSPORTPROFILETYPE";

        public static Guid PROPERTY_UID_OPCUA_MESSAGE_SECURITY_MODE = Guid.Parse("48FB7E98-8076-4FC6-A7C8-79E31D250221");
        public const string PROPERTY_NAME_OPCUA_MESSAGE_SECURITY_MODE = "OPCUA_MESSAGE_SECURITY_MODE";

        /// <summary>
        /// Every property created in DefineSystemMetaProperties is placed in this one namespace, so
        /// all thirteen share it.
        /// </summary>
        public const string NS_SYSTEM_INTERFACE_OPCUA = "System.Interface.OPCUA";

        /// <summary>
        /// Creates each property in turn and sets its Description and any extra settings. It then
        /// adds the properties to the list in the order they were created, and that list order is
        /// the only order callers get. Every factory call passes false as its last argument and
        /// passes the environment through unchanged.
        /// </summary>
        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
            CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();

            var localDisplay = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_SUBSCRIBE, NS_SYSTEM_INTERFACE_OPCUA, PROPERTY_UID_SUBSCRIBE, false);
            {
                localDisplay.Description = "Subscribe interval for value changes";
            }

            // This is the only property of type Reference here, and the only one given an index
            // type and a meta reference ID. Both are set on the object the factory returns, before
            // it is added to the list.
            var refPLCProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_REF_OPC_SERVER, NS_SYSTEM_INTERFACE_OPCUA, PROPERTY_UID_REF_OPC_SERVER, false);
            {
                refPLCProp.IndexType = PropertyIndexTypes.TreeIndexed;
                refPLCProp.Description = "Referecne to OPC/UA Server Config";
                // Ties this reference property by UID to the target identified by
                // SystemDefinitions_V400.REF_UID_REF_OPC_SERVER.
                refPLCProp.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_REF_OPC_SERVER);
            }

            var tagNameProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.String, PROPERTY_NAME_NODE_ID, NS_SYSTEM_INTERFACE_OPCUA, PROPERTY_UID_NODE_ID, false);
            tagNameProp.Description = "OPCUA Node ID";

            var refStoreType = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.String, PROPERTY_NAME_CERTIFICATESTORETYPE, NS_SYSTEM_INTERFACE_OPCUA, PROPERTY_UID_CERTIFICATESTORETYPE, false);
            refStoreType.Description = "Certificate Store Type";

            var refCertSubject = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.String, PROPERTY_NAME_CERTIFICATESUBJECT, NS_SYSTEM_INTERFACE_OPCUA, PROPERTY_UID_CERTIFICATESUBJECT, false);
            refCertSubject.Description = "Certificate Subject";

            // Despite the variable name, this defines the UPDATE_INTERVAL integer property.
            var relativePathProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_UPDATE_INTERVAL, NS_SYSTEM_INTERFACE_OPCUA, PROPERTY_UID_UPDATE_INTERVAL, false);
            relativePathProp.Description = "Update Interval";

            // Unlike the others, this property goes through the string-specific factory. That
            // factory takes no PropertyTypes argument but two extra numeric arguments, here 0 and
            // 255.
            var formattingCultureProp = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment, PROPERTY_NAME_FORMATTING_CULTURE, NS_SYSTEM_INTERFACE_OPCUA, PROPERTY_UID_FORMATTING_CULTURE, false, 0, 255);
            {
                formattingCultureProp.Description = "Formatting Culture";
            }

            var trimLeadingZeroes = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Boolean, PROPERTY_NAME_TRIM_LEADING_ZEROES, NS_SYSTEM_INTERFACE_OPCUA, PROPERTY_UID_TRIM_LEADING_ZEROES, false);
            {
                trimLeadingZeroes.Description = "Trim Leading Zeros";
            }

            var activeProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Boolean, PROPERTY_NAME_ACTIVE, NS_SYSTEM_INTERFACE_OPCUA, PROPERTY_UID_ACTIVE, false);
            {
                activeProp.Description = "Service is active";
            }

            var urlProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.String, PROPERTY_NAME_URL, NS_SYSTEM_INTERFACE_OPCUA, PROPERTY_UID_URL, false);
            {
                // The description is the name constant itself, so it reads URL.
                urlProp.Description = PROPERTY_NAME_URL;
            }

            var certStorePath = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.String, PROPERTY_NAME_CERTIFICATESTOREPATH, NS_SYSTEM_INTERFACE_OPCUA, PROPERTY_UID_CERTIFICATESTOREPATH, false);
            {
                certStorePath.Description = "Certificate Store Path";
            }

            var transportProfile = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_TRANSPORTPROFILETYPE, NS_SYSTEM_INTERFACE_OPCUA, PROPERTY_UID_TRANSPORTPROFILETYPE, false);
            transportProfile.Description = "Server URL";

            // Declared with the MetaProperty type rather than var, and added to the same
            // MetaProperty list as the rest below.
            MetaProperty opcuaMessageSecurityModeMP = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_OPCUA_MESSAGE_SECURITY_MODE, NS_SYSTEM_INTERFACE_OPCUA, PROPERTY_UID_OPCUA_MESSAGE_SECURITY_MODE, false);
            {
                opcuaMessageSecurityModeMP.Description = "OPCUA Message Security Mode";
            }

            // There is one Add call per property created above. A new property needs both a
            // factory call and an Add here, or it is built but never returned.
            metaProperties.Add(localDisplay);
            metaProperties.Add(refPLCProp);
            metaProperties.Add(tagNameProp);
            metaProperties.Add(refStoreType);
            metaProperties.Add(refCertSubject);
            metaProperties.Add(relativePathProp);
            metaProperties.Add(formattingCultureProp);
            metaProperties.Add(trimLeadingZeroes);
            metaProperties.Add(activeProp);
            metaProperties.Add(urlProp);
            metaProperties.Add(certStorePath);
            metaProperties.Add(transportProfile);
            metaProperties.Add(opcuaMessageSecurityModeMP);

            return metaProperties;
        }
    }
}
