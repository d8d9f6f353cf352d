/*
 * Builds the nineteen system meta properties of the "System" namespace whose UIDs and names are
 * the constants below. Each one is created through
 * SystemDesignMetaProperty.CreateSystemDesignMetaProperty with its type, name, namespace and UID,
 * then configured according to its kind. Some PropertyEnum properties are bound to a system
 * selective list, looked up by a SystemObjects value through SystemUIDProvider. Reference
 * properties are indexed, and four of them also get a meta reference ID from
 * SystemDefinitions_V400. The method returns a new list in creation order, and the class keeps no
 * state between calls.
 */
using System;
using CYVIVEX.Data.DynamicLiveMode;
using CYVIVEX.Data.Initialize;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    /* ########################################################################## */
    public class MetaPropertyMetaProperties
    {
        #region CONSTANTS

        // NAMESPACE
        public const string NS_SYSTEM = "System";

        //-- ID -> NAME
        public static Guid PROPERTY_UID_TYPE = Guid.Parse("203e0895-9dd7-4b0e-aeec-5a293365afc2");
        public static Guid PROPERTY_UID_REFERENCE = Guid.Parse("3b9153da-24aa-4a73-9a80-b80d5de826dc");
        public static Guid PROPERTY_UID_VALUEVALIDATION = Guid.Parse("3204cfc1-9041-4731-a0d7-fa4f70d41725");
        public static Guid PROPERTY_UID_BYTESTREAMTYPE = Guid.Parse("31b25be8-9afa-4ab6-b812-6e37a0740ccf");
        /// <summary>
        /// Taken from Constants instead of parsed here, so this UID always equals
        /// Constants.INDEX_TYPE_METAPROPERTY_UID. Changing that constant changes the identity of
        /// the INDEXTYPE property built below.
        /// </summary>
        public static Guid PROPERTY_UID_INDEXTYPE = Constants.INDEX_TYPE_METAPROPERTY_UID;
        public static Guid PROPERTY_UID_PROPERTY_CATEGORY = Guid.Parse("8d8daaf8-bfc6-488d-8971-3452650e7bd1");
        public static Guid PROPERTY_UID_INITIALVALUE = Guid.Parse("7dbd3053-2e6d-409b-b8fa-0b9962b96003");
        public static Guid PROPERTY_UID_DEFAULTVALUE = Guid.Parse("1ba1ac98-aba1-4f91-a359-50a408d976ba");
        public static Guid PROPERTY_UID_FORMAT = Guid.Parse("4c1fca38-bddf-4cc1-86b8-737a9ff5198e");
        public static Guid PROPERTY_UID_METAATTRIBUTE = Guid.Parse("4f7bd1e1-17a1-4508-9fec-f3c6a4e9c04a");
        public static Guid PROPERTY_UID_SERIALIZE = Guid.Parse("53def1c9-20b8-4739-9cea-0faec622e86e");
        public static Guid PROPERTY_UID_UNITITEM = Guid.Parse("54353360-e2d7-4fe8-a704-301fa24c746c");
        public static Guid PROPERTY_UID_SELECTIVELIST = Guid.Parse("5b2f7039-1ff0-47aa-94c4-b2abc96f8dfd");
        /// <summary>
        /// Like the index type UID, this one comes from Constants.INDEX_COUNT_METAPROPERTY_UID and
        /// follows any change made there.
        /// </summary>
        public static Guid PROPERTY_UID_INDEXCOUNT = Constants.INDEX_COUNT_METAPROPERTY_UID;
        public static Guid PROPERTY_UID_INDEXKEYS = Guid.Parse("2d8ec30f-3eaf-4850-a13e-a09591916bde");
        public static Guid PROPERTY_UID_MULTILANGUAGE = Guid.Parse("c5fdca64-2329-4ec2-b53a-70673b3c262f");
        public static Guid PROPERTY_UID_STRLEN = Guid.Parse("28df61a0-6654-4965-b0aa-9de2293756c8");
        public static Guid PROPERTY_UID_ORDER = Guid.Parse("76d92825-ee1b-4449-bbe0-976b7f43cdc5");

        public static Guid PROPERTY_UID_CHANGELOG_ACTIVE = Guid.Parse("44df74f2-7716-41e4-ad47-9809df47fd36");

        //PROPERTY NAME
        public const string PROPERTY_NAME_TYPE = "TYPE";
        public const string PROPERTY_NAME_REFERENCE = "REFERENCE";
        public const string PROPERTY_NAME_VALUEVALIDATION = "VALUEVALIDATION";
        public const string PROPERTY_NAME_BYTESTREAMTYPE = "BYTESTREAMTYPE";
        public const string PROPERTY_NAME_INDEXTYPE = "INDEXTYPE";
        public const string PROPERTY_NAME_CATEGORY = "CATEGORY";
        public const string PROPERTY_NAME_INITIALVALUE = "INITIALVALUE";
        public const string PROPERTY_NAME_DEFAULTVALUE = "DEFAULTVALUE";
        public const string PROPERTY_NAME_FORMAT = "FORMAT";
        public const string PROPERTY_NAME_METAATTRIBUTE = "METAATTRIBUTE";
        public const string PROPERTY_NAME_SERIALIZE = "SERIALIZE";
        public const string PROPERTY_NAME_UNITITEM = "UNITITEM";
        public const string PROPERTY_NAME_SELECTIVELIST = "SELECTIVELIST";
        public const string PROPERTY_NAME_INDEXCOUNT = "INDEXCOUNT";
        public const string PROPERTY_NAME_INDEXKEYS = "INDEXKEYS";
        public const string PROPERTY_NAME_MULTILANGUAGE = "MULTILANGUAGE";
        public const string PROPERTY_NAME_STRLEN = "STRLEN";
        public const string PROPERTY_NAME_ORDER = "ORDER";
        public const string PROPERTY_NAME_CHANGELOG_ACTIVE = "CHANGELOG_ACTIVE";

        #endregion

        /* ########################### METHODS ############################## */

        #region PUBLIC METHODS

        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
            // definition
            CYVIVEXClassList<MetaProperty> mPropertiesMPList = new CYVIVEXClassList<MetaProperty>();

            // TYPE is typed MetaProperty, so the next line casts it to call SetSelectiveList. The
            // cast cannot fail because the factory returns a SystemDesignMetaProperty, as the
            // uncast assignment to referenceMP shows. BYTESTREAMTYPE, INDEXTYPE and CATEGORY use
            // the same cast-and-bind pattern.
            MetaProperty typeMP = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.PropertyEnum, PROPERTY_NAME_TYPE, NS_SYSTEM, PROPERTY_UID_TYPE, false, 0);
            typeMP.Description = "Item type";
            ((SystemDesignMetaProperty)typeMP).SetSelectiveList(SystemUIDProvider.GetSystemUID(SystemObjects.MetaPropertyTypeSelectiveList));

            // REFERENCE, VALUEVALIDATION, UNITITEM and SELECTIVELIST share one pattern. Each is
            // held as SystemDesignMetaProperty, indexed, described, and then given its own meta
            // reference ID, so each points at a different system reference.
            SystemDesignMetaProperty referenceMP = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_REFERENCE, NS_SYSTEM, PROPERTY_UID_REFERENCE, false, 1);
            referenceMP.IndexType = PropertyIndexTypes.Index;
            referenceMP.Description = "Reference";
            referenceMP.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_REFERENCE);

            SystemDesignMetaProperty valueValidationMP = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_VALUEVALIDATION, NS_SYSTEM, PROPERTY_UID_VALUEVALIDATION, false, 2);
            valueValidationMP.IndexType = PropertyIndexTypes.Index;
            valueValidationMP.Description = "Value Validation";
            valueValidationMP.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_VALUEVALIDATION);

            // Each selective-list property gets its list from a distinct SystemObjects value.
            // BYTESTREAMTYPE uses BytestreamTypeSelectiveList, INDEXTYPE uses
            // IndexTypeSelectiveList, and CATEGORY uses PropertyCategorySelectiveList.
            MetaProperty bytestreamtypeMP = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.PropertyEnum, PROPERTY_NAME_BYTESTREAMTYPE, NS_SYSTEM, PROPERTY_UID_BYTESTREAMTYPE, false, 3);
            bytestreamtypeMP.Description = "Bytestream Type";
            ((SystemDesignMetaProperty)bytestreamtypeMP).SetSelectiveList(SystemUIDProvider.GetSystemUID(SystemObjects.BytestreamTypeSelectiveList));

            MetaProperty indextypeMP = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.PropertyEnum, PROPERTY_NAME_INDEXTYPE, NS_SYSTEM, PROPERTY_UID_INDEXTYPE, false, 4);
            indextypeMP.Description = "Index Type";
            ((SystemDesignMetaProperty)indextypeMP).SetSelectiveList(SystemUIDProvider.GetSystemUID(SystemObjects.IndexTypeSelectiveList));

            MetaProperty propertycatMP = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.PropertyEnum, PROPERTY_NAME_CATEGORY, NS_SYSTEM, PROPERTY_UID_PROPERTY_CATEGORY, false, 5);
            propertycatMP.Description = "Propertycategory";
            ((SystemDesignMetaProperty)propertycatMP).SetSelectiveList(SystemUIDProvider.GetSystemUID(SystemObjects.PropertyCategorySelectiveList));

            // INITIALVALUE and DEFAULTVALUE are the only properties here given an explicit
            // IndexCount, both set to 10. Every other property keeps whatever value the factory
            // sets.
            MetaProperty initialvalueMP = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.MultilanguageString, PROPERTY_NAME_INITIALVALUE, NS_SYSTEM, PROPERTY_UID_INITIALVALUE, false, 6);
            initialvalueMP.Description = "Initial Value";
            initialvalueMP.IndexCount = 10;

            MetaProperty defaultvalueMP = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.MultilanguageString, PROPERTY_NAME_DEFAULTVALUE, NS_SYSTEM, PROPERTY_UID_DEFAULTVALUE, false, 7);
            defaultvalueMP.Description = "Default Value";
            defaultvalueMP.IndexCount = 10;

            // FORMAT has the same MultilanguageString type as the two value properties above, but
            // no IndexCount is set for it.
            MetaProperty formatMP = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.MultilanguageString, PROPERTY_NAME_FORMAT, NS_SYSTEM, PROPERTY_UID_FORMAT, false, 8);
            formatMP.Description = "Format";

            // METAATTRIBUTE is an indexed Reference like the four above, but it gets no meta
            // reference ID, so it stays a plain MetaProperty variable.
            MetaProperty metaAttributeMP = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_METAATTRIBUTE, NS_SYSTEM, PROPERTY_UID_METAATTRIBUTE, false, 9);
            metaAttributeMP.IndexType = PropertyIndexTypes.Index;
            metaAttributeMP.Description = "Metaattribute";

            MetaProperty serializeMP = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Boolean, PROPERTY_NAME_SERIALIZE, NS_SYSTEM, PROPERTY_UID_SERIALIZE, false, 10);
            serializeMP.Description = "Serialize";

            SystemDesignMetaProperty unitItemMP = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_UNITITEM, NS_SYSTEM, PROPERTY_UID_UNITITEM, false, 11);
            unitItemMP.IndexType = PropertyIndexTypes.Index;
            unitItemMP.Description = "Unit Item";
            unitItemMP.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_UNITITEM);

            SystemDesignMetaProperty selListMP = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_SELECTIVELIST, NS_SYSTEM, PROPERTY_UID_SELECTIVELIST, false, 12);
            selListMP.IndexType = PropertyIndexTypes.Index;
            selListMP.Description = "Selective List";
            selListMP.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_SELECTIVELIST);

            // INDEXCOUNT is a PropertyEnum without a selective list, like STRLEN and ORDER below.
            // Its description is the name constant itself, so it reads "INDEXCOUNT" rather than a
            // spaced label.
            MetaProperty indexCountMP = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.PropertyEnum, PROPERTY_NAME_INDEXCOUNT, NS_SYSTEM, PROPERTY_UID_INDEXCOUNT, false, 13);
            indexCountMP.Description = PROPERTY_NAME_INDEXCOUNT;

            MetaProperty indexKeysMP = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.MultilanguageString, PROPERTY_NAME_INDEXKEYS, NS_SYSTEM, PROPERTY_UID_INDEXKEYS, false, 14);
            indexKeysMP.Description = "Index Keys";

            // MULTILANGUAGE, like SERIALIZE and CHANGELOG_ACTIVE, is a Boolean property that only
            // receives a description.
            MetaProperty multiLangMP = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Boolean, PROPERTY_NAME_MULTILANGUAGE, NS_SYSTEM, PROPERTY_UID_MULTILANGUAGE, false, 15);
            multiLangMP.Description = "Multi Language";

            MetaProperty strLengthMP = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.PropertyEnum, PROPERTY_NAME_STRLEN, NS_SYSTEM, PROPERTY_UID_STRLEN, false, 16);
            strLengthMP.Description = "String lenght";

            MetaProperty orderMP = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.PropertyEnum, PROPERTY_NAME_ORDER, NS_SYSTEM, PROPERTY_UID_ORDER, false, 17);
            orderMP.Description = "Order";

            // CHANGELOG_ACTIVE, whose UID is declared apart from the others above, is created and
            // added last, after ORDER.
            MetaProperty changelogActiveMP = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Boolean, PROPERTY_NAME_CHANGELOG_ACTIVE, NS_SYSTEM, PROPERTY_UID_CHANGELOG_ACTIVE, false, 0);
            changelogActiveMP.Description = "Changelog Active";

            // The list order follows these Add calls, from TYPE to CHANGELOG_ACTIVE. A property
            // created above but not added here is built and then never returned.
            mPropertiesMPList.Add(typeMP);
            mPropertiesMPList.Add(referenceMP);
            mPropertiesMPList.Add(valueValidationMP);
            mPropertiesMPList.Add(bytestreamtypeMP);
            mPropertiesMPList.Add(indextypeMP);
            mPropertiesMPList.Add(propertycatMP);
            mPropertiesMPList.Add(initialvalueMP);
            mPropertiesMPList.Add(defaultvalueMP);
            mPropertiesMPList.Add(formatMP);
            mPropertiesMPList.Add(metaAttributeMP);
            mPropertiesMPList.Add(serializeMP);
            mPropertiesMPList.Add(unitItemMP);
            mPropertiesMPList.Add(selListMP);
            mPropertiesMPList.Add(indexCountMP);
            mPropertiesMPList.Add(indexKeysMP);
            mPropertiesMPList.Add(multiLangMP);
            mPropertiesMPList.Add(strLengthMP);
            mPropertiesMPList.Add(orderMP);
            mPropertiesMPList.Add(changelogActiveMP);

            return mPropertiesMPList;
        }

        #endregion
    }
}
