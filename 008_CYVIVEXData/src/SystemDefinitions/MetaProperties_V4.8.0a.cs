/*
 * Defines fifteen system meta properties, each with a name constant, a GUID in a static field and
 * one of three namespace strings. DefineSystemMetaProperties passes these constants to the
 * SystemDesignMetaProperty factory calls, sets a description on each result and collects them in a
 * new list. Seven properties go under the content classification namespace, seven under the
 * interface namespace and one under the user namespace. The method reads only these static members
 * and its environment argument, so each call produces a separate list built the same way.
 */
using System;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Content;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class MetaProperties_V480a
    {
        #region NAMESPACES
        //	***** NAMESPACES *****

        public const string NAMESPACE = @"System.Classification.Content";
        /// <summary>
        /// KEY, FILE_NAME, CONTENT_TYPE and FILE_CREATION_TIME also appear as names in
        /// MetaProxyProperties_V480a. That class uses a different namespace string and different
        /// GUIDs, so those pairs differ by namespace and UID, not by name.
        /// </summary>
        public const string NAMESPACE_PROXY = @"System.Interface";
        public const string NAMESPACE_USER = @"System.Main.User";
        #endregion //	NAMESPACES


        #region PROPERTY NAMES
        //	***** PROPERTY NAMES *****

        public const string PROPERTY_NAME_CONTENT_SERVICE_URL = "CONTENT_SERVICE_URL";
        public const string PROPERTY_NAME_APPLICATION_POOL_NAME = "APPLICATION_POOL_NAME";
        /// <summary>
        /// The identifier ends in TSE, but the stored name is LICENSE_EXPIRE_TS, and only that
        /// string value reaches the factory.
        /// </summary>
        public const string PROPERTY_NAME_LICENSE_EXPIRE_TSE = "LICENSE_EXPIRE_TS";
        public const string PROPERTY_NAME_CLIENT_NAME = "CLIENT_NAME";
        public const string PROPERTY_NAME_KERNEL_VERSION = "KERNEL_VERSION";
        public const string PROPERTY_NAME_CUSTOMIZING_VERSION = "CUSTOMIZING_VERSION";
        public const string PROPERTY_NAME_LICENSE_KEY = "LICENSE_KEY";
        public const string PROPERTY_NAME_KEY = "KEY";
        /// <summary>
        /// These file-related constants use a NAME/UID suffix style instead of the PROPERTY_NAME_
        /// prefix. DefineSystemMetaProperties binds every one of them to NAMESPACE_PROXY.
        /// </summary>
        public const string FILE_NAME_PROP_NAME = "FILE_NAME";
        public const string PATH_PROP_NAME = "FILE_PATH";
        public const string CONTENT_TYPE_PROP_NAME = "CONTENT_TYPE";
        public const string CREATED_PROP_NAME = "FILE_CREATION_TIME";
        /// <summary>
        /// The import and export hashes have separate names and UIDs, and both are later created as
        /// integer properties rather than strings.
        /// </summary>
        public const string IMP_FILE_HASH_PROP_NAME = "IMPORT_FILE_HASH";
        public const string EXP_FILE_HASH_PROP_NAME = "EXPORT_FILE_HASH";
        public const string PROPERTY_NAME_OS_TYPES = "OS_TYPES";
        #endregion //  PROPERTY NAMES


        #region PROPERTY_UID
        //	***** PROPERTY UIDs *****

        public static Guid PROPERTY_UID_CONTENT_SERVICE_URL = new Guid("1B83CF52-6F6A-44C5-A7D5-FBB4DD8D6875");
        /// <summary>
        /// The UIDs are static fields, not constants, so each is set from its literal once at type
        /// initialization and then read by DefineSystemMetaProperties on every call.
        /// </summary>
        public static Guid PROPERTY_UID_APPLICATION_POOL_NAME = new Guid("62D99883-511C-48A1-8F90-D8D613AAFBEC"); 
        public static Guid PROPERTY_UID_LICENSE_EXPIRE_TS = new Guid("8110C67D-C4D8-4464-ABDD-24C8EC843876");
        public static Guid PROPERTY_UID_CLIENT_NAME = new Guid("E97965CA-3A59-415C-9DB3-2E8C9AAB42EB");
        public static Guid PROPERTY_UID_KERNEL_VERSION = new Guid("E8D30552-064F-475D-A6F8-902A7B9DCA24");
        public static Guid PROPERTY_UID_CUSTOMIZING_VERSION = new Guid("38E97FF2-7076-4766-8A6B-ACE6670C71F9");
        public static Guid PROPERTY_UID_LICENSE_KEY = new Guid("4CCBD42D-32C9-4F1F-B54E-2B9E8FC33703");
        /// <summary>
        /// From here the GUID literals are lowercase. Guid parsing ignores case, so the casing does
        /// not change the value.
        /// </summary>
        public static Guid PROPERTY_UID_KEY = new Guid("6cd4f127-a3b6-49bc-af9e-31e4f3fe5afe");
        public static Guid FILE_NAME_PROP_UID = new Guid("608d42a1-0168-4332-85e9-d2f118e6bf59");
        public static Guid PATH_PROP_UID = new Guid("05008774-e841-4f51-97c0-76fb5c282c39");
        public static Guid CONTENT_TYPE_PROP_UID = new Guid("b3024347-a336-467c-adfb-1f1dc74a389f");
        public static Guid CREATED_PROP_UID = new Guid("b9e5f28d-7d22-4458-b177-9977e7d67585");
        public static Guid IMP_FILE_HASH_PROP_UID = new Guid("c47f090e-06cb-422f-af74-758b9b596a9c");
        public static Guid EXP_FILE_HASH_PROP_UID = new Guid("25013dd2-034b-48eb-8f80-3856ab253d1e");
        public static Guid PROPERTY_UID_OS_TYPES = new Guid("994d1126-2b96-417f-b421-633ed15578fa");

        #endregion //	PROPERTY_UID

        /// <summary>
        /// Creates the System Design MetaProperties 
        /// </summary>
        /// <param name="environment"></param>
        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
            // build the list of all objects

            #region PROPERTIES

            SystemDesignMetaProperty p1w = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment,
                PROPERTY_NAME_CONTENT_SERVICE_URL,
                NAMESPACE,
                PROPERTY_UID_CONTENT_SERVICE_URL,
                false,
                0,
                2000);
            p1w.Description = @"Content Serive Url";

            // Every string property passes false and 0, like all other calls here, and differs
            // only in the last argument. That argument is 2000 for the service URL and client
            // name, 255 for the pool name, both versions and the license key, and 0 for every
            // interface and user string.
            SystemDesignMetaProperty p2w = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment,
                PROPERTY_NAME_APPLICATION_POOL_NAME,
                NAMESPACE,
                PROPERTY_UID_APPLICATION_POOL_NAME,
                false,
                0,
                255);
            p2w.Description = @"Application Pool Name";

            // Non-string properties use the general factory. It takes a PropertyTypes value right
            // after the environment and has no trailing numeric argument; this one is a timestamp.
            SystemDesignMetaProperty p3w = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                PropertyTypes.TimeStampProperty,
                PROPERTY_NAME_LICENSE_EXPIRE_TSE,
                NAMESPACE,
                PROPERTY_UID_LICENSE_EXPIRE_TS,
                false,
                0);
            p3w.Description = @"Session/License Expire";

            SystemDesignMetaProperty p4w = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment,
                PROPERTY_NAME_CLIENT_NAME,
                NAMESPACE,
                PROPERTY_UID_CLIENT_NAME,
                false,
                0,
                2000);
            p4w.Description = @"Client Name";

            SystemDesignMetaProperty p5w = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment,
                PROPERTY_NAME_KERNEL_VERSION,
                NAMESPACE,
                PROPERTY_UID_KERNEL_VERSION,
                false,
                0,
                255);
            p5w.Description = @"Kernel Version";

            SystemDesignMetaProperty p6w = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment,
                PROPERTY_NAME_CUSTOMIZING_VERSION,
                NAMESPACE,
                PROPERTY_UID_CUSTOMIZING_VERSION,
                false,
                0,
                255);
            p6w.Description = @"Customizing Version";

            // Variable numbering is not contiguous. The list order comes only from the Add calls
            // at the end, not from these names.
            SystemDesignMetaProperty p9w = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment,
                PROPERTY_NAME_LICENSE_KEY,
                NAMESPACE,
                PROPERTY_UID_LICENSE_KEY,
                false,
                0,
                255);
            p9w.Description = @"License Key";
            
            // From here on, properties belong to NAMESPACE_PROXY, and each string property among
            // them passes 0 as its last argument.
            SystemDesignMetaProperty p10 = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment,
                PROPERTY_NAME_KEY,
                NAMESPACE_PROXY,
                PROPERTY_UID_KEY,
                false,
                0,
                0);
            p10.Description = @"Proxy Key";

            // p12 through p17 are declared as MetaProperty rather than SystemDesignMetaProperty.
            // Description is still settable through that type, and the list stores MetaProperty
            // anyway, so the declared type does not change the result.
            MetaProperty p12 = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment,
                FILE_NAME_PROP_NAME,
                NAMESPACE_PROXY,
                FILE_NAME_PROP_UID,
                false,
                0,
                0);
            p12.Description = @"File Name (external doc)"; 
            
            MetaProperty p13 = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment,
                PATH_PROP_NAME,
                NAMESPACE_PROXY,
                PATH_PROP_UID,
               false,
                0,
                0);
            p13.Description = @"File Path (external doc)";

            MetaProperty p14 = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment,
                CONTENT_TYPE_PROP_NAME,
                NAMESPACE_PROXY,
                CONTENT_TYPE_PROP_UID,
                false,
                0,
                0);
            p14.Description = @"Content Type (external doc)";

            // Like the license expiry, the external document's creation date is a
            // TimeStampProperty, built through the general factory.
            MetaProperty p15 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                PropertyTypes.TimeStampProperty,
                CREATED_PROP_NAME,
                NAMESPACE_PROXY,
                CREATED_PROP_UID,
                false,
                0);
            p15.Description = @"Creation Date (external doc)";

            // The hash is created as an IntegerProperty, the same type as the export hash below,
            // so values stored under it follow the integer property type.
            MetaProperty p16 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                PropertyTypes.IntegerProperty,
                IMP_FILE_HASH_PROP_NAME,
                NAMESPACE_PROXY,
                IMP_FILE_HASH_PROP_UID,
               false,
                0);
            p16.Description = @"Import File Hashcode";


            MetaProperty p17 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                PropertyTypes.IntegerProperty,
                EXP_FILE_HASH_PROP_NAME,
                NAMESPACE_PROXY,
                EXP_FILE_HASH_PROP_UID,
               false,
                0);
            p17.Description = @"Export File Hashcode";

            // This is the only property in NAMESPACE_USER. The operating system types are held as
            // one string property with 0 as its last argument.
            SystemDesignMetaProperty p18 = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment,
                PROPERTY_NAME_OS_TYPES,
                NAMESPACE_USER,
                PROPERTY_UID_OS_TYPES,
                false,
                0,
                0);
            p18.Description = @"Types of Operating Systems";
            #endregion //	PROPERTIES

            // The list is created new on each call, so a caller that adds or removes entries does
            // not alter the list another call returns.
            CYVIVEXClassList<MetaProperty> allProperies = new CYVIVEXClassList<MetaProperty>();
            // The Add order fixes the list order: the seven content properties first, then the
            // seven interface properties, then the user property.
            allProperies.Add(p1w);
            allProperies.Add(p2w);
            allProperies.Add(p3w);
            allProperies.Add(p4w);
            allProperies.Add(p5w);
            allProperies.Add(p6w);
            allProperies.Add(p9w);
            allProperies.Add(p10);
            allProperies.Add(p12);
            allProperies.Add(p13);
            allProperies.Add(p14);
            allProperies.Add(p15);
            allProperies.Add(p16);
            allProperies.Add(p17);
            allProperies.Add(p18);

            // Returns all fifteen properties. Their fifteen names are distinct, and nothing here
            // checks the list for duplicates.
            return allProperies;
        }
    }
}
