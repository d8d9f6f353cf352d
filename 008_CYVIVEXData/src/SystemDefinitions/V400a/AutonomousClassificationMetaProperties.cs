/*
 * Builds the system meta properties for autonomous classification, and marks every one of them
 * Autonomous. Each one comes from SystemDesignMetaProperty.CreateSystemDesignMetaProperty, given a
 * property type, a name and a UID taken mostly from classification constants. There are four: two
 * integer document counters, a Guid property for meta class IDs with a non-unique index, and an
 * external authorization token string with its access settings set.
 */
using CYVIVEX.Data.SQLServer;

using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Kernel.Classification.SSO;

namespace CYVIVEX.Data.SystemDefinitions.V400a
{
    public class AutonomousClassificationMetaProperties
    {
        public const string NS_SYSTEM = "System.Classification.Autonomous";

        /// <summary>
        /// Each call returns a new list in this order: document count, non-document count, meta
        /// class IDs, authorization token.
        /// </summary>
        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
            var metaProperties = new CYVIVEXClassList<MetaProperty>();

            var documentCountProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.pInteger,
                DocumentOwnerClassification.DOCCOUNT_PROPERTY_NAME,
                DocumentOwnerClassification.DOCCOUNT_PROPERTY_UID);

            documentCountProp.Description = "Document Count";
            documentCountProp.Autonomous = true;

            metaProperties.Add(documentCountProp);

            var nondocumentCountProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.pInteger,
                DocumentOwnerClassification.NONDOCCOUNT_PROPERTY_NAME,
                DocumentOwnerClassification.NONDOCCOUNT_PROPERTY_UID);

            nondocumentCountProp.Description = "No Document Count";
            nondocumentCountProp.Autonomous = true;

            metaProperties.Add(nondocumentCountProp);

            var metaClassesProp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.pGuid,
                OfflineQueryClassification.METACLASS_IDS_PROPERTY_NAME,
                OfflineQueryClassification.METAPROP_GUID);

            // notUnique corresponds to DBIndexType.notUniqueValues in
            // DBColumnDescriptor.SetIndexType.
            metaClassesProp.IndexType = PropertyIndexTypes.notUnique;
            metaClassesProp.Description = "MetaClass ID's";
            metaClassesProp.Autonomous = true;

            metaProperties.Add(metaClassesProp);

            // The SystemDesignMetaProperty result gives access to the predefined ACM settings, which are set only on this
            // property.
            var authToken = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.pString,
                "MP_EXTAUTHTOKEN",
                ExternalEntityClassification.EXTERNAL_AUTHORIZATION_TOKEN_PROPERTY_UID);
            authToken.Description = "External Authorization Token";
            // The predefined user rights are set to UserRights.NoRight, while predefined system
            // writability is set to true.
            authToken.PredefinedACMUserRights = UserRights.NoRight;
            authToken.PredefinedACMSystemWritability = true;
            authToken.Autonomous = true;

            metaProperties.Add(authToken);

            return metaProperties;
        }
    }
}
