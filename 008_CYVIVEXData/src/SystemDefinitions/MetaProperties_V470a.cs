/*
 * Declares the value types and details meta property UIDs and builds three system design meta
 * properties in one namespace. They are an integer value type bound to a selective list, a string
 * details property, and an integer child-depth property whose UID belongs to
 * OfflineSyncLevelClassification.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class MetaProperties_V470a
    {
        public static Guid PROPERTY_UID_VALUE_TYPES = Guid.Parse("a13b574f-1c6d-4a87-ad1e-c32c83ef5ae7");
        /// <summary>
        /// This is not a meta property itself; it is passed to SetSelectiveList below.
        /// </summary>
        public static Guid PROPERTY_UID_VALUE_TYPES_SELECTIVE_LIST = Guid.Parse("c004df65-a2be-45a5-bb57-84c5bb430ae7");
	    public static Guid PROPERTY_UID_DETAILS = Guid.Parse("88D8A3E2-6804-4884-A510-24B44FAC4CFE");


        public const string NAMESPACE = "System.Classification.Content";
        public const string PROPERTY_NAME_VALUE_TYPES = "VALUE_TYPE";
        public const string PROPERTY_NAME_DETAILS = "DETAILS";

        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
            var metaPropertyList = new CYVIVEXClassList<MetaProperty>();

            var valueType = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                Kernel.PropertyTypes.INTEGER,
                PROPERTY_NAME_VALUE_TYPES,
                NAMESPACE,
                PROPERTY_UID_VALUE_TYPES,
                false,
                0);
            valueType.Description = "Value Types";
            valueType.SetSelectiveList(PROPERTY_UID_VALUE_TYPES_SELECTIVE_LIST);

            // Details uses 0, 0 where the V460a string properties use 0, 255.
            var details = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment,
                PROPERTY_NAME_DETAILS,
                NAMESPACE,
                PROPERTY_UID_DETAILS,
                false,
                0, 0);
            details.Description = "Details";

            // The name is the literal "CHILD_DEPTH" and the UID comes from
            // OfflineSyncLevelClassification, so this class declares no constant for either.
            var offlineSyncLevel = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                Kernel.PropertyTypes.INTEGER, 
                "CHILD_DEPTH",
                NAMESPACE,
                Kernel.Classification.OfflineSyncLevelClassification.PROPERTY_UID_CHILD_DEPTH, 
                false,
                0);
            offlineSyncLevel.Description = "Branchdownload Levels (Child Depth)";

            // The returned order is value type, details, child depth.
            metaPropertyList.Add(valueType);
            metaPropertyList.Add(details);
            metaPropertyList.Add(offlineSyncLevel);

            return metaPropertyList;
        }
    }
}
