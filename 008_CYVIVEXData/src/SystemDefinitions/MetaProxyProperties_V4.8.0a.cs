/*
 * Builds the five proxy meta properties of the Custom.Interface namespace: key, file name, file
 * path, content type and file creation time. Each is a SystemDesignMetaProxyProperty constructed
 * directly with its UID, name, namespace, property type and two further fixed GUIDs. Each is then
 * given a description, the environment's MetaProxyProperty system meta class as its MetaAttribute
 * and, for the four character properties, a string length. Every property is added to the list as
 * soon as it is configured, so the returned order follows construction order.
 */
using System;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Content;

namespace CYVIVEX.Data.SystemDefinitions
{
    #region ***** PROXY PROPERTIES *****

    /// <summary>
    /// Proxy properties to Content service
    /// </summary>
    public class MetaProxyProperties_V480a
    {
        /// <summary>
        /// This namespace is private, so outside code sees only the public UIDs and names. Several
        /// of those names also exist in MetaProperties_V480a under System.Interface with other
        /// UIDs.
        /// </summary>
        private const string NAMESPACE = @"Custom.Interface"; 
        private const int MAX_STRING_LENGTH = 0;
        public static Guid PROPERTY_UID_KEY = new Guid("aed9729b-3263-436c-90e2-1d6c89f2ea05");
        public const string PROPERTY_NAME_KEY = "KEY";

        public static Guid PROPERTY_UID_FILE_NAME = new Guid("51163a94-2ac2-42d2-afe6-288ed8df90b8");
        public const string PROPERTY_NAME_FILE_NAME = "FILE_NAME";

        public static Guid PROPERTY_UID_FILE_PATH = new Guid("775f52d6-aba3-47a6-8854-3aa5058b256e");
        /// <summary>
        /// The stored name is FILEPATH, with no underscore, unlike the FILE_PATH name in
        /// MetaProperties_V480a.
        /// </summary>
        public const string PROPERTY_NAME_FILE_PATH = "FILEPATH";
        /// <summary>
        /// The file name, file path and content type all use this length, not only the path.
        /// </summary>
        private const int PATH_STRING_LENGTH = 255;

        public static Guid PROPERTY_UID_CONTENT_TYPE = new Guid("6f767326-acf3-4ef3-be03-0072cd660faa");
        public const string PROPERTY_NAME_CONTENT_TYPE = "CONTENT_TYPE";

        public static Guid PROPERTY_UID_FILE_CREATION_TIME = new Guid("174f76ff-62d7-452f-b1cd-650308eee980");
        public const string PROPERTY_NAME_FILE_CREATION_TIME = "FILE_CREATION_TIME";

        /// <summary>
        /// Creates the System Design MetaProperties 
        /// </summary>
        /// <param name="environment"></param>
        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
            // build the list of all objects

            CYVIVEXClassList<MetaProperty> allProperies = new CYVIVEXClassList<MetaProperty>();

            #region PROPERTIES

            // The two trailing GUID literals are fixed for each property and passed straight to
            // the constructor. Every property here gets its own distinct pair.
            SystemDesignMetaProxyProperty p1w = new SystemDesignMetaProxyProperty(environment, PROPERTY_UID_KEY, 
                PROPERTY_NAME_KEY,
                NAMESPACE, PropertyTypes.CharacterProperty, 
                new Guid("a871cda6-8173-426a-b3ad-2826dcfbfb89"), 
                new Guid("e2a27860-a3f4-472c-b2e8-d1829ed3188f"));            
            p1w.Description = @"External Primary Key (file path or bytestream)";
            // The MetaAttribute is fetched from the environment again for each property, so all
            // five depend on the environment resolving SystemObjects.MetaProxyProperty when this
            // runs.
            p1w.MetaAttribute = environment.GetSystemMetaClass(SystemObjects.MetaProxyProperty);
            p1w.SetStringLen(MAX_STRING_LENGTH); // unlimited string length
            allProperies.Add(p1w);

            SystemDesignMetaProxyProperty p2w = new SystemDesignMetaProxyProperty(environment, PROPERTY_UID_FILE_NAME, 
                PROPERTY_NAME_FILE_NAME,
                NAMESPACE, PropertyTypes.CharacterProperty, 
                new Guid("b4fbfe26-eb9e-4401-993b-bd145ad23011"), 
                new Guid("82afb373-8504-4113-ad41-d25064af33af"));            
            p2w.Description = @"File name";
            p2w.MetaAttribute = environment.GetSystemMetaClass(SystemObjects.MetaProxyProperty);
            p2w.SetStringLen(PATH_STRING_LENGTH); // 255 chars for path
            allProperies.Add(p2w);

            SystemDesignMetaProxyProperty p3w = new SystemDesignMetaProxyProperty(environment, PROPERTY_UID_FILE_PATH, 
                PROPERTY_NAME_FILE_PATH,
                NAMESPACE, PropertyTypes.CharacterProperty, 
                new Guid("2dac1a7b-9d36-4c1f-98f6-6d5ed0aee357"), 
                new Guid("ab19310b-5175-4593-9f39-0dbbe86ba111"));            
            p3w.Description = @"File path";
            p3w.MetaAttribute = environment.GetSystemMetaClass(SystemObjects.MetaProxyProperty);
            p3w.SetStringLen(PATH_STRING_LENGTH); // 255 chars for path
            allProperies.Add(p3w);


            SystemDesignMetaProxyProperty p4w = new SystemDesignMetaProxyProperty(environment, PROPERTY_UID_CONTENT_TYPE,
                PROPERTY_NAME_CONTENT_TYPE, 
                NAMESPACE, PropertyTypes.CharacterProperty,
                new Guid("09f6b884-4960-4a25-a219-bcd1bf7cc8cd"), 
                new Guid("a2ca6c24-2a24-4ed0-ae74-388abb5e960c"));            
            p4w.Description = @"File content type";
            p4w.MetaAttribute = environment.GetSystemMetaClass(SystemObjects.MetaProxyProperty);
            p4w.SetStringLen(PATH_STRING_LENGTH); // 255 chars for path
            allProperies.Add(p4w);

            // Only the character properties get a SetStringLen call, so this timestamp property is
            // configured without a length.
            SystemDesignMetaProxyProperty p5w = new SystemDesignMetaProxyProperty(environment, PROPERTY_UID_FILE_CREATION_TIME,
                PROPERTY_NAME_FILE_CREATION_TIME, 
                NAMESPACE, PropertyTypes.TimeStampProperty,
                new Guid("475466c3-71a7-42b0-8e8d-15033b170390"), 
                new Guid("ad9c2e30-261f-4168-87ba-a1e4778e5595"));            
            p5w.Description = @"File creation time";
            p5w.MetaAttribute = environment.GetSystemMetaClass(SystemObjects.MetaProxyProperty);
            allProperies.Add(p5w);
            #endregion //	PROPERTIES

            return allProperies;
        }

    }

    #endregion //  PROXY PROPERTIES
}
