/*
 * Builds the eight system meta properties of the "System" namespace whose UIDs and names are the
 * constants below. DefineSystemMetaProperties creates each one through
 * SystemDesignMetaProperty.CreateSystemDesignMetaProperty, passing the environment, a property
 * type, the matching name and UID constants, the namespace, false and a small integer. It then
 * sets a description and, for every Reference-typed property, an index type. The result is a new
 * list in creation order, and the class keeps no state between calls.
 */
using System;
using CYVIVEX.Data.Initialize;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    /* ########################################################################## */
    public class MetaClassMetaProperties
    {
        #region CONSTANTS

        // NAMESPACE
        public const string NS_SYSTEM = "System";

        // PROPERTY UIDS
        public static Guid PROPERTY_UID_INHERITANCE = Guid.Parse("3c481171-20d9-4764-83d1-5ee2f6b2dff6");
        public static Guid PROPERTY_UID_CLASSTYPE = Guid.Parse("a4d15e32-447f-4602-b098-cda1e2e610b0");
        public static Guid PROPERTY_UID_ORDERID = Guid.Parse("652f24ea-1d5f-4028-b568-b23ed8da4fc2");
        public static Guid PROPERTY_UID_DISPLAYOBJECT = Guid.Parse("449f589b-a6f2-4b48-9876-369970ec4a20");
        public static Guid PROPERTY_UID_METADISPLAYOBJECT = Guid.Parse("022faa69-87e5-4254-95d0-b3f872ccf8bc");
        public static Guid PROPERTY_UID_PRELOAD = Guid.Parse("31054db9-e6f4-42c6-86b4-a47efc0c35ee");
        public static Guid PROPERTY_UID_MODULE = Guid.Parse("a3acf1fa-cdc3-433a-9560-43d299eb4373");
        public static Guid PROPERTY_UID_CUSTOM_INHERIT = Guid.Parse("7faa2064-8b6f-40f8-a297-9311aa46fbc4");

        // PROPERTY NAME
        public const string PROPERTY_NAME_INHERITANCE = "INHERIT";
        public const string PROPERTY_NAME_CLASSTYPE = "CLASSTYPE";
        public const string PROPERTY_NAME_ORDERID = "ORDERID";
        public const string PROPERTY_NAME_DISPLAYOBJECT = "DISPLAYOBJECT";
        public const string PROPERTY_NAME_METADISPLAYOBJECT = "METADISPLAYOBJECT";
        public const string PROPERTY_NAME_PRELOAD = "PRELOAD";
        public const string PROPERTY_NAME_MODULE = "MODULE";
        public const string PROPERTY_NAME_CUSTOM_INHERIT = "CUSTOM_INHERIT";

        #endregion

        /* ########################### METHODS ############################## */

        #region PUBLIC METHODS

        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
            // Nothing is added until every property has been created and configured. If any
            // factory call throws, the exception leaves the method and the caller gets no partial
            // list.
            CYVIVEXClassList<MetaProperty> allMps = new CYVIVEXClassList<MetaProperty>();

            // Each Reference-typed property in this class gets IndexType Index: INHERIT,
            // DISPLAYOBJECT, METADISPLAYOBJECT, MODULE and CUSTOM_INHERIT. The PropertyEnum and
            // Boolean ones keep whatever index type the factory gives them.
            MetaProperty inheritMp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_INHERITANCE, NS_SYSTEM, PROPERTY_UID_INHERITANCE, false, 0);
            inheritMp.IndexType = PropertyIndexTypes.Index;
            inheritMp.Description = "Inheritance";
            MetaProperty classTypeMp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.PropertyEnum, PROPERTY_NAME_CLASSTYPE, NS_SYSTEM, PROPERTY_UID_CLASSTYPE, false, 1);
            classTypeMp.Description = "Class type";
            MetaProperty orderIdMp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.PropertyEnum, PROPERTY_NAME_ORDERID, NS_SYSTEM, PROPERTY_UID_ORDERID, false, 2);
            orderIdMp.Description = "Sort order ID";
            MetaProperty displayObjMp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_DISPLAYOBJECT, NS_SYSTEM, PROPERTY_UID_DISPLAYOBJECT, false, 3);
            displayObjMp.IndexType = PropertyIndexTypes.Index;
            displayObjMp.Description = "Display object";
            // Held as SystemDesignMetaProperty, the factory's result type, so SetMetaReferenceID
            // can be called on it without a cast. Of the properties here, only this one and
            // moduleMp get a meta reference ID from SystemDefinitions_V400.
            SystemDesignMetaProperty metaDisplayObjMp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_METADISPLAYOBJECT, NS_SYSTEM, PROPERTY_UID_METADISPLAYOBJECT, false, 4);
            metaDisplayObjMp.IndexType = PropertyIndexTypes.Index;
            metaDisplayObjMp.Description = "Meta display object";
            metaDisplayObjMp.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_DISPLAYDATAMETACLASS);
            MetaProperty preloadMp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Boolean, PROPERTY_NAME_PRELOAD, NS_SYSTEM, PROPERTY_UID_PRELOAD, false, 5);
            preloadMp.Description = "Preload";
            // Declared as SystemDesignMetaProperty for the same reason as metaDisplayObjMp,
            // because its meta reference ID is set three lines below.
            SystemDesignMetaProperty moduleMp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_MODULE, NS_SYSTEM, PROPERTY_UID_MODULE, false, 7);
            moduleMp.IndexType = PropertyIndexTypes.Index;
            moduleMp.Description = "Module";
            moduleMp.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_MODULE);
            // CUSTOM_INHERIT is indexed like INHERIT but, like INHERIT, gets no meta reference ID.
            MetaProperty customInheritMp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_CUSTOM_INHERIT, NS_SYSTEM, PROPERTY_UID_CUSTOM_INHERIT, false, 8);
            customInheritMp.IndexType = PropertyIndexTypes.Index;
            customInheritMp.Description = "Custom inheritance";


            // Added in the same order as created: INHERIT, CLASSTYPE, ORDERID, DISPLAYOBJECT,
            // METADISPLAYOBJECT, PRELOAD, MODULE, CUSTOM_INHERIT. A property created above but not
            // added here is built and then never reaches the caller.
            allMps.Add(inheritMp);
            allMps.Add(classTypeMp);
            allMps.Add(orderIdMp);
            allMps.Add(displayObjMp);
            allMps.Add(metaDisplayObjMp);
            allMps.Add(preloadMp);
            allMps.Add(moduleMp);
            allMps.Add(customInheritMp);

            return allMps;
        }

        #endregion
    }
}
