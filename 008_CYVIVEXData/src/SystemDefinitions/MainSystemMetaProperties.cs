/*
 * Defines the fixed names, namespaces and Guid identities of the built-in meta properties, and
 * builds one definition object for each. DefineSystemMetaProperties passes each name constant,
 * namespace constant and Guid field to a SystemDesignMetaProperty factory method, together with a
 * PropertyTypes value, a boolean and an integer. It then sets a description and, where needed, an
 * index type, a reference target, a selective list or byte-stream options on the result. The same
 * environment goes to every factory call, and the configured objects are gathered into one
 * CYVIVEXClassList that is returned. The static Guid fields are read by the method, so C# sets
 * them during type initialization before the method first runs.
 */
using System;
using CYVIVEX.Kernel;
using CYVIVEX.Data.DynamicLiveMode;
using CYVIVEX.Data.Initialize;

namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Holds only constants, static fields and one static method, with no instance state, so
    /// nothing here depends on an instance. The class is not declared static, so an instance can
    /// still be created.
    /// </summary>
    public class MainSystemMetaProperties
    {
        #region namespaces

        /// <summary>
        /// Namespace strings form a dotted hierarchy below "System", and each property passes
        /// exactly one of them as its namespace argument. NS_SYSTEM takes most of the properties.
        /// Because these are const, their values are copied into any other assembly that reads them
        /// at build time, so changing one here also needs those assemblies rebuilt.
        /// </summary>
        public const string NS_SYSTEM = "System";
        /// <summary>
        /// NS_SYSTEM_KERNEL is used only by CONFIGURATION, SUB_LEVELS and BINARIES.
        /// NS_SYSTEM_CATEGORY is used only by CATEGORY, and NS_SYSTEM_REPLICATION only by
        /// REPLICATION.
        /// </summary>
        public const string NS_SYSTEM_KERNEL = "System.Kernel";
        public const string NS_SYSTEM_CATEGORY = "System.Category";
        public const string NS_SYSTEM_REPLICATION = "System.Replication";
        /// <summary>
        /// NS_SYSTEM_MAIN groups VALIDATIONUSER, VTS, LOCALIZABLEOBJECT, ADMINRIGHTS,
        /// RUNONINSTANCE, RUNONMETACLASS and XAML. NS_SYSTEM_MAIN_SETTINGS groups ACTION_KEY,
        /// PARAMETER_KEY and EVALUATION_TYPE. NS_SYSTEM_MAIN_SEQUENCE holds NUMERIC_GROUP and
        /// SEQUENCE.
        /// </summary>
        public const string NS_SYSTEM_MAIN = "System.Main";
        public const string NS_SYSTEM_MAIN_SETTINGS = "System.Main.Settings";
        public const string NS_SYSTEM_MAIN_SEQUENCE = "System.Main.Sequence";

        /// <summary>
        /// NS_SYSTEM_MAIN_BASE groups CHECKOUT_STATUS, CHECKOUT_TS, RELEASE_TS, LOGIN_RESTRICTIVE
        /// and the soft and hard delete limits. NS_SYSTEM_MAIN_UBIKSESSION is used by a single
        /// property, the one built from PROPERTY_NAME_TENANT_KEY.
        /// </summary>
        public const string NS_SYSTEM_MAIN_BASE = "System.Main.Base";
        public const string NS_SYSTEM_MAIN_UBIKSESSION = "System.Main.UBIKSession";

        #endregion

        #region meta property names

        /// <summary>
        /// Each name constant is the short property name handed to the factory, and each has a
        /// PROPERTY_UID field with the matching suffix further down. DefineSystemMetaProperties
        /// creates one property for each of the 72 pairs. Names are not unique across constants:
        /// some share a string and differ only in namespace or Guid.
        /// </summary>
        public const string PROPERTY_NAME_CTS = "CTS";
        public const string PROPERTY_NAME_UTS = "UTS";
        public const string PROPERTY_NAME_VERSION = "VERSION";
        public const string PROPERTY_NAME_DELSTATUS = "DELSTATUS";
        public const string PROPERTY_NAME_TENANT = "TENANT";
        public const string PROPERTY_NAME_CREATESESSION = "CREATESESSION";
        public const string PROPERTY_NAME_UPDATESESSION = "UPDATESESSION";
        public const string PROPERTY_NAME_VALIDATIONUSER = "VALIDATIONUSER";
        public const string PROPERTY_NAME_VTS = "VTS";
        /// <summary>
        /// The string "KEY" is used twice. PROPERTY_NAME_KEY is created under NS_SYSTEM as an
        /// Integer, and PROPERTY_NAME_TENANT_KEY is created under NS_SYSTEM_MAIN_UBIKSESSION as a
        /// String. The pair therefore differs in namespace, type and Guid.
        /// </summary>
        public const string PROPERTY_NAME_KEY = "KEY";
        /// <summary>
        /// "VALUE" is the stored name of three constants: this one, PROPERTY_NAME_SLI_VALUE and
        /// PROPERTY_NAME_SYSSTRING_VALUE. All three are created under NS_SYSTEM with
        /// PropertyTypes.String, so name plus namespace is identical for them. Only their Guid
        /// fields and descriptions set them apart.
        /// </summary>
        public const string PROPERTY_NAME_VALUE = "VALUE";
        public const string PROPERTY_NAME_OWNER = "OWNER";
        public const string PROPERTY_NAME_LK_METAPROPERTY = "LK_METAPROPERTY";
        public const string PROPERTY_NAME_NAME = "NAME";
        public const string PROPERTY_NAME_NAMESPACE = "NAMESPACE";
        public const string PROPERTY_NAME_DESCR = "DESCR";
        public const string PROPERTY_NAME_CUSTOMIZED_UID = "CUSTOMIZED_UID";
        public const string PROPERTY_NAME_CUSTOMIZED_METAUID = "CUSTOMIZED_METAUID";
        public const string PROPERTY_NAME_ICON = "ICON";
        public const string PROPERTY_NAME_METACLASS = "METACLASS";
        public const string PROPERTY_NAME_REFERENCELANG = "REFERENCELANG";
        public const string PROPERTY_NAME_ORDER = "ORDER";
        public const string PROPERTY_NAME_DATETIMEFORMAT = "DATETIMEFORMAT";
        public const string PROPERTY_NAME_LOCALIZABLEOBJECT = "LOCALIZABLEOBJECT";
        public const string PROPERTY_NAME_CODE = "CODE";
        public const string PROPERTY_NAME_INDEX = "INDEX";
        public const string PROPERTY_NAME_TARGETTYPE = "TARGETTYPE";
        public const string PROPERTY_NAME_LEFTUID = "LEFTUID";
        public const string PROPERTY_NAME_RIGHTUID = "RIGHTUID";
        public const string PROPERTY_NAME_TARGETTYPELEFT = "TARGETTYPELEFT";
        public const string PROPERTY_NAME_TARGETTYPERIGHT = "TARGETTYPERIGHT";
        public const string PROPERTY_NAME_RELATIONDATA = "RELATIONDATA";
        public const string PROPERTY_NAME_RELATIONDATAMETACLASS = "RELATIONDATAMETACLASS";
        public const string PROPERTY_NAME_RELATION = "RELATION";
        public const string PROPERTY_NAME_ENABLED = "ENABLED";
        public const string PROPERTY_NAME_REPLICATION = "REPLICATION";
        public const string PROPERTY_NAME_DEVICESTATUS = "DEVICESTATUS";
        /// <summary>
        /// SLI_VALUE shares the string "VALUE" with PROPERTY_NAME_VALUE. In the method it is
        /// created next to TYPE and added alongside it.
        /// </summary>
        public const string PROPERTY_NAME_SLI_VALUE = "VALUE";
        public const string PROPERTY_NAME_TYPE = "TYPE";
        /// <summary>
        /// The constant suffixes IDENTIFIER and META_IDENTIFIER map to the stored names "UID" and
        /// "METAUID". Any lookup by stored name must therefore use those strings, not the constant
        /// suffix.
        /// </summary>
        public const string PROPERTY_NAME_IDENTIFIER = "UID";
        public const string PROPERTY_NAME_META_IDENTIFIER = "METAUID";
        /// <summary>
        /// SYSSTRING_VALUE is the third constant whose stored name is "VALUE". It is described in
        /// the method as "System property name".
        /// </summary>
        public const string PROPERTY_NAME_SYSSTRING_VALUE = "VALUE";
        public const string PROPERTY_NAME_TENANT_KEY = "KEY";
        public const string PROPERTY_NAME_ACTION_KEY = "ACTION_KEY";
        public const string PROPERTY_NAME_PARAMETER_KEY = "PARAMETER_KEY";
        public const string PROPERTY_NAME_EVALUATION_TYPE = "EVALUATION_TYPE";
        public const string PROPERTY_NAME_ADMINRIGHTS = "ADMINRIGHTS";
        /// <summary>
        /// The constant suffix here is NAME_RULE_REF_NAME_CONFIG, but the stored name is just
        /// "NAME_RULE". Its Guid field uses the same long suffix.
        /// </summary>
        public const string PROPERTY_NAME_NAME_RULE_REF_NAME_CONFIG = "NAME_RULE";
        public const string PROPERTY_NAME_SIOFFSET = "SIOFFSET";
        public const string PROPERTY_NAME_SYMBOL = "SYMBOL";
        public const string PROPERTY_NAME_SIFACTOR = "SIFACTOR";
        public const string PROPERTY_NAME_SIBASE = "SIBASE";
        public const string PROPERTY_NAME_BASEUNIT = "BASEUNIT";
        public const string PROPERTY_NAME_QSYMBOL = "QSYMBOL";
        public const string PROPERTY_NAME_DSYMBOL = "DSYMBOL";
        public const string PROPERTY_NAME_QUANTITY = "QUANTITY";
        public const string PROPERTY_NAME_RUNONINSTANCE = "RUNONINSTANCE";
        public const string PROPERTY_NAME_RUNONMETACLASS = "RUNONMETACLASS";
        public const string PROPERTY_NAME_XAML = "XAML";
        public const string PROPERTY_NAME_CATEGORY = "CATEGORY";
        public const string PROPERTY_NAME_NUMERIC_GROUP = "NUMERIC_GROUP";
        public const string PROPERTY_NAME_SEQUENCE = "SEQUENCE";
        public const string PROPERTY_NAME_CONFIGURATION = "CONFIGURATION";
        public const string PROPERTY_NAME_SUB_LEVELS = "SUB_LEVELS";
        public const string PROPERTY_NAME_BINARIES = "BINARIES";
        public const string PROPERTY_NAME_CHECKOUT_STATUS = "CHECKOUT_STATUS";
        public const string PROPERTY_NAME_CHECKOUT_TS = "CHECKOUT_TS";
        public const string PROPERTY_NAME_RELEASE_TS = "RELEASE_TS";
        public const string PROPERTY_NAME_LOGIN_RESTRICTIVE = "LOGIN_RESTRICTIVE";
        public const string PROPERTY_NAME_DELETE_TARGET = "DELETE_TARGET";
        public const string PROPERTY_NAME_SOFT_DELETE_LIMIT = "SOFT_DELETE_LIMIT";
        public const string PROPERTY_NAME_HARD_DELETE_LIMIT = "HARD_DELETE_LIMIT";

        #endregion

        #region PROPERTY_UID consts

        /// <summary>
        /// The Guid fields give each property a fixed identity. CTS and UTS reuse values from
        /// Constants in CYVIVEX.Kernel, and every other field is parsed from a literal here. C#
        /// does not allow a Guid to be const, so these are static fields, set in textual order when
        /// the type initializes. A malformed literal would make Guid.Parse throw FormatException,
        /// which surfaces as a TypeInitializationException on first use of any static member. The
        /// fields are writable, so an assignment changes the identity later calls to
        /// DefineSystemMetaProperties pass on.
        /// </summary>
        public static Guid PROPERTY_UID_CTS = Constants.CTS_METAPROPERTY_UID;
        public static Guid PROPERTY_UID_UTS = Constants.UTS_METAPROPERTY_UID;
        public static Guid PROPERTY_UID_VERSION = Guid.Parse("7cad6fa1-4290-4c97-beee-9c732e0609a7");
        public static Guid PROPERTY_UID_DELSTATUS = Guid.Parse("58891d6a-682a-43f1-a8ba-70e8100555e4");
        public static Guid PROPERTY_UID_TENANT = Guid.Parse("9fd20463-cf4a-4b91-9db2-3faf4f453768");
        public static Guid PROPERTY_UID_CREATESESSION = Guid.Parse("73708145-62fc-4520-8c24-6e7f71036413");
        public static Guid PROPERTY_UID_UPDATESESSION = Guid.Parse("179d4a77-4531-44d9-a615-a0aead0697a1");
        public static Guid PROPERTY_UID_VALIDATIONUSER = Guid.Parse("6e124bd3-8efc-40e8-bbff-953bd51b70fe");
        public static Guid PROPERTY_UID_VTS = Guid.Parse("801125cf-7818-40a9-82c3-d6ae95e2dcb4");
        public static Guid PROPERTY_UID_KEY = Guid.Parse("8bea1d6a-f98b-4647-9d31-7118b5a90814");
        public static Guid PROPERTY_UID_VALUE = Guid.Parse("7eaea820-1059-4094-a85a-ca62710af84f");
        public static Guid PROPERTY_UID_OWNER = Guid.Parse("01edb16b-2c7e-4d75-89d6-69f49fc61f41");
        public static Guid PROPERTY_UID_LK_METAPROPERTY = Guid.Parse("51d3f29f-8003-4694-a662-61714914a930");
        public static Guid PROPERTY_UID_NAME = Guid.Parse("4ec5281a-e0bd-4917-aff5-708352fc6953");
        public static Guid PROPERTY_UID_NAMESPACE = Guid.Parse("1ccf56a9-84b1-492b-a9f1-3e2c3fb15852");
        public static Guid PROPERTY_UID_DESCR = Guid.Parse("e460f8da-8523-47db-88f3-ad2cfcb7ec64");
        public static Guid PROPERTY_UID_CUSTOMIZED_UID = Guid.Parse("ec86b3f4-4579-40a0-b40c-1f87f2ca014b");
        public static Guid PROPERTY_UID_CUSTOMIZED_METAUID = Guid.Parse("3e6967b9-3ceb-47e4-8e89-8a54034cb394");
        public static Guid PROPERTY_UID_ICON = Guid.Parse("59c6d2b5-5e77-422b-b6f1-125921464819");
        public static Guid PROPERTY_UID_METACLASS = Guid.Parse("b5ef78de-1ccb-4236-b5ed-13aa79e6ca28");
        public static Guid PROPERTY_UID_REFERENCELANG = Guid.Parse("432d8aa5-3dec-4c9d-b476-4be3e126c85a");
        public static Guid PROPERTY_UID_ORDER = Guid.Parse("4dfde7c0-0e6d-4d74-85b7-62d9f4d3f957");
        public static Guid PROPERTY_UID_DATETIMEFORMAT = Guid.Parse("4cec556e-c0cb-4645-9891-17254dcc4caa");
        public static Guid PROPERTY_UID_LOCALIZABLEOBJECT = Guid.Parse("0066d1a0-e415-458a-ac44-ae2687edf88c");
        public static Guid PROPERTY_UID_CODE = Guid.Parse("79d0a215-4060-4da1-a78b-073820249a68");
        public static Guid PROPERTY_UID_INDEX = Guid.Parse("119e5a05-d6dd-41fd-890b-1ad905d36f06");
        public static Guid PROPERTY_UID_TARGETTYPE = Guid.Parse("11b2a6aa-69d2-432c-9596-4388674118ea");
        public static Guid PROPERTY_UID_LEFTUID = Guid.Parse("1bf65633-7efe-46f3-ba8a-b0d35a553e3a");
        public static Guid PROPERTY_UID_RIGHTUID = Guid.Parse("14d3ff9f-e2c9-4c76-b81f-07d8e18ada67");
        public static Guid PROPERTY_UID_TARGETTYPELEFT = Guid.Parse("635bcaf8-143b-4fdf-90e1-dfe9a3b83968");
        public static Guid PROPERTY_UID_TARGETTYPERIGHT = Guid.Parse("0e39a3a6-0ff7-49bb-b420-4fb623c8b125");
        public static Guid PROPERTY_UID_RELATIONDATA = Guid.Parse("2c9918cf-de80-4c41-8e1b-681de63f4009");
        public static Guid PROPERTY_UID_RELATIONDATAMETACLASS = Guid.Parse("d8487214-4a45-4ffc-ae8a-938cac7354f9");
        public static Guid PROPERTY_UID_RELATION = Guid.Parse("4dfad0da-cc90-4a4b-9e63-1fc8dc487f73");
        public static Guid PROPERTY_UID_ENABLED = Guid.Parse("9b4ca987-66d8-40e5-a989-3357299eb9cc");
        public static Guid PROPERTY_UID_REPLICATION = Guid.Parse("44d1cbf6-00e7-4d2d-aaec-2f6163b0c1a4");
        public static Guid PROPERTY_UID_DEVICESTATUS = Guid.Parse("0ae1ec29-7a33-48f1-9861-f6fe31941447");
        public static Guid PROPERTY_UID_SLI_VALUE = Guid.Parse("b427d560-b95a-4f20-940a-755be3737db3");
        public static Guid PROPERTY_UID_TYPE = Guid.Parse("1fbd489c-5a18-474d-bd13-41ffcd78ec87");
        public static Guid PROPERTY_UID_IDENTIFIER = Guid.Parse("676c8673-72fb-41b3-9e75-e703fc2be018");
        public static Guid PROPERTY_UID_META_IDENTIFIER = Guid.Parse("9399c614-6c03-40d6-91a2-ba22b6431ba5");
        public static Guid PROPERTY_UID_SYSSTRING_VALUE = Guid.Parse("e47e06f1-19ec-4aac-8065-d2b0c84dca26");
        public static Guid PROPERTY_UID_TENANT_KEY = Guid.Parse("8ea9af2b-7d28-4427-a9c8-3a1cda0cdec9");
        public static Guid PROPERTY_UID_ACTION_KEY = Guid.Parse("d5654adc-4e14-4122-ac00-efd22fb1dbd3");
        public static Guid PROPERTY_UID_PARAMETER_KEY = Guid.Parse("80fdc935-0b4e-4292-8fa4-5ca964b11f66");
        public static Guid PROPERTY_UID_EVALUATION_TYPE = Guid.Parse("eb5109bb-e3a3-418a-b8ca-da4bcd4727e9");
        public static Guid PROPERTY_UID_ADMINRIGHTS = Guid.Parse("69634c9f-880d-42aa-a74b-f7b92223f67e");
        public static Guid PROPERTY_UID_NAME_RULE_REF_NAME_CONFIG = Guid.Parse("3707d380-c0cc-408b-bd7e-467ad783845d");
        public static Guid PROPERTY_UID_SIOFFSET = Guid.Parse("4e6e25cf-71a2-463e-a116-6b1aa635b546");
        public static Guid PROPERTY_UID_SYMBOL = Guid.Parse("10fe4f04-90ec-4bcc-acc5-ece3667643b8");
        public static Guid PROPERTY_UID_SIFACTOR = Guid.Parse("eb7cae9d-a36d-415d-8369-2f266a10ab3f");
        public static Guid PROPERTY_UID_SIBASE = Guid.Parse("cd18fd1e-96ca-4d5a-a555-55e03e7379de");
        public static Guid PROPERTY_UID_BASEUNIT = Guid.Parse("68c3b849-9be9-494b-9b7e-16f1703fde4c");
        public static Guid PROPERTY_UID_QSYMBOL = Guid.Parse("2517fec8-f351-41a0-af12-41dfea2b1bae");
        public static Guid PROPERTY_UID_DSYMBOL = Guid.Parse("62e94ff7-50fb-4adf-9445-76a30475ec57");
        public static Guid PROPERTY_UID_QUANTITY = Guid.Parse("64e82653-9302-4c41-8d71-df59a98a44c9");
        public static Guid PROPERTY_UID_RUNONINSTANCE = Guid.Parse("3cb43be7-4dcc-4fa8-8210-22a3b326d360");
        public static Guid PROPERTY_UID_RUNONMETACLASS = Guid.Parse("b6a5dd0e-2ea9-4a3a-b27c-6609dc853fe3");
        public static Guid PROPERTY_UID_XAML = Guid.Parse("2d8225f2-8ded-47d6-b1d6-dcb1d292d0fb");
        /// <summary>
        /// This field's suffix, WORKFLOW_CATEGORY, does not match its name constant
        /// PROPERTY_NAME_CATEGORY. It is still the Guid passed when CATEGORY is created.
        /// </summary>
        public static Guid PROPERTY_UID_WORKFLOW_CATEGORY = Guid.Parse("45c4aae3-7141-49f3-bcab-33cb915cc81f");
        /// <summary>
        /// Guid.Parse ignores the case of hex letters, so the uppercase literals from here on parse
        /// the same way as the lowercase ones above.
        /// </summary>
        public static Guid PROPERTY_UID_NUMERIC_GROUP = Guid.Parse("6F60088D-4DE5-433D-98CF-FAF78019B1E6");
        public static Guid PROPERTY_UID_SEQUENCE = Guid.Parse("CD581C17-8C7B-4BB1-853B-ADF9E31318CC");
        public static Guid PROPERTY_UID_CONFIGURATION = Guid.Parse("D52BBBA5-D220-4B57-B43C-F5B5B3DA9A64");
        public static Guid PROPERTY_UID_SUB_LEVELS = Guid.Parse("79BB049F-B72C-41B4-B759-CB0A373B8975");
        public static Guid PROPERTY_UID_BINARIES = Guid.Parse("a1fa7911-0fb2-446c-9c65-3ebbb9b4a9c6");
        public static Guid PROPERTY_UID_CHECKOUT_STATUS = Guid.Parse("f8efa8f1-3d4a-4e1b-8a8e-963a92808c38");
        public static Guid PROPERTY_UID_CHECKOUT_TS = Guid.Parse("696bc623-b953-4405-913d-0024b6f900ce");
        public static Guid PROPERTY_UID_RELEASE_TS = Guid.Parse("27bdf30b-d08d-4048-a640-59274ad6c59f");
        public static Guid PROPERTY_UID_LOGIN_RESTRICTIVE = Guid.Parse("6877C26D-797F-4D26-BDDD-2F87380005D0");
        public static Guid PROPERTY_UID_DELETE_TARGET = Guid.Parse("B4F5D7C4-0ABC-4909-97F9-82BDE03B20AE");
        public static Guid PROPERTY_UID_SOFT_DELETE_LIMIT = Guid.Parse("C8E41A85-2325-46C1-AC60-5343F40C062C");
        public static Guid PROPERTY_UID_HARD_DELETE_LIMIT = Guid.Parse("B47D9BCD-DB7C-4117-BDFD-E12A94FAC47C");

        #endregion


        /// <summary>
        /// Creates Factory for mainsystem MetaProperties
        /// </summary>
        /// <param name="environment"></param>
        /// <returns></returns>
        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
#pragma warning disable 612, 618

            CYVIVEXClassList<CYVIVEX.Kernel.MetaProperty> Properties = new CYVIVEXClassList<MetaProperty>();



            // System.CTS
            var cts = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Create, PROPERTY_NAME_CTS, NS_SYSTEM, PROPERTY_UID_CTS, false, 10);
            // CTS through TENANT are the only properties marked probably irrelevant for the user.
            // Their trailing integer arguments run from 10 to 16 in creation order. CTS, UTS and
            // later VTS use PropertyTypes.Create, while CHECKOUT_TS and RELEASE_TS use
            // PropertyTypes.Timestamp.
            cts.SetProbablyIrrelevantForUser(true);
            cts.Description = "Create timestamp";

            // System.UTS
            var uts = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Create, PROPERTY_NAME_UTS, NS_SYSTEM, PROPERTY_UID_UTS, false, 11);
            uts.SetProbablyIrrelevantForUser(true);
            uts.Description = "Update timestamp";

            // System.VERSION
            var version = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_VERSION, NS_SYSTEM, PROPERTY_UID_VERSION, false, 12);
            // VERSION is a plain Integer with no selective list or index. It differs from the
            // neighbouring DELSTATUS only by that missing configuration.
            version.Description = "Version";
            version.SetProbablyIrrelevantForUser(true);

            // System.DELSTATUS
            var delstatus = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_DELSTATUS, NS_SYSTEM, PROPERTY_UID_DELSTATUS, false, 13);
            delstatus.Description = "Delete status";
            delstatus.SetProbablyIrrelevantForUser(true);
            // DELSTATUS gets a selective list whose UID SystemUIDProvider resolves from
            // SystemObjects.UDL_DELSTATUS_CONCRETE. It is also the only non-reference property
            // given FullIndexing. DEVICESTATUS, TYPE, ACTION_KEY, PARAMETER_KEY, EVALUATION_TYPE,
            // CATEGORY and CONFIGURATION use the same selective-list call, and all of them are
            // Integer properties too.
            delstatus.SetSelectiveList(SystemUIDProvider.GetSystemUID(SystemObjects.UDL_DELSTATUS_CONCRETE));
            delstatus.IndexType = PropertyIndexTypes.FullIndexing;

            // System.CREATESESSION
            var createsession = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_CREATESESSION, 
                                                                                            NS_SYSTEM, PROPERTY_UID_CREATESESSION, false, 14);
            // Every Reference-typed property in this method receives FullIndexing. Most also get
            // SetMetaReferenceID naming what they point at, here REF_UID_SYSREF_UBIKSESSION. A new
            // Reference property meant to match the rest needs both lines.
            createsession.IndexType = PropertyIndexTypes.FullIndexing;
            createsession.Description = "Create session";
            createsession.SetProbablyIrrelevantForUser(true);
            createsession.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_UBIKSESSION);

            // System.UPDATESESSION
            var updatesession = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_UPDATESESSION,
                                                                                            NS_SYSTEM, PROPERTY_UID_UPDATESESSION, false, 15);
            updatesession.IndexType = PropertyIndexTypes.FullIndexing;
            updatesession.Description = "Update session";
            updatesession.SetProbablyIrrelevantForUser(true);
            // UPDATESESSION repeats the CREATESESSION setup line for line. The only differences
            // are the name, the Guid, the description and the trailing integer (15 against 14);
            // both point at the same reference target.
            updatesession.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_UBIKSESSION);

            // System.TENANT
            var tenant = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_TENANT,
                                                                                            NS_SYSTEM, PROPERTY_UID_TENANT, false, 16);
            tenant.IndexType = PropertyIndexTypes.FullIndexing;
            tenant.Description = "Tenant";
            tenant.SetProbablyIrrelevantForUser(true);
            // TENANT points at REF_UID_SYSREF_TENANT. It is the last of the seven properties
            // configured before this first batch is handed to Properties.
            tenant.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_TENANT);

            // Each group is fully configured before any of it is added. What Properties receives
            // follows the sequence of these Add calls, not the sequence in which the objects were
            // created, so moving an Add changes the result even if the creation line stays put.
            Properties.Add(cts);
            Properties.Add(uts);
            Properties.Add(version);
            Properties.Add(delstatus);
            Properties.Add(createsession);
            Properties.Add(updatesession);
            Properties.Add(tenant);


            // System.Main.VALIDATIONUSER
            var validationuser = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_VALIDATIONUSER, NS_SYSTEM_MAIN,
                                                                                              PROPERTY_UID_VALIDATIONUSER, false, 0);
            // VALIDATIONUSER goes into NS_SYSTEM_MAIN and points at REF_UID_SYSREF_LOGIN, and it
            // is not marked irrelevant for the user. The trailing integers in this batch restart
            // at 0 and repeat: 0 to 4 for the first five, then 1, 0, 1 and 2 for VALUE, NAME,
            // NAMESPACE and DESCR.
            validationuser.IndexType = PropertyIndexTypes.FullIndexing;
            validationuser.Description = "Validation user";
            validationuser.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_LOGIN);

            // System.Main.VTS
            var validationts = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Create, PROPERTY_NAME_VTS, NS_SYSTEM_MAIN,
                                                                                              PROPERTY_UID_VTS, false, 1);
            // VTS shares PropertyTypes.Create with CTS and UTS but sits in NS_SYSTEM_MAIN. It gets
            // no index, reference target or relevance flag.
            validationts.Description = "Validation timestamp";


            // System.KEY
            var key = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_KEY, NS_SYSTEM,
                                                                                              PROPERTY_UID_KEY, false, 2);
            // KEY is an Integer with no selective list. Its string namesake, TENANT_KEY, is built
            // much later under the UBIKSession namespace.
            key.Description = "Key";

            // System.OWNER
            var owner = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_OWNER, NS_SYSTEM,
                                                                                              PROPERTY_UID_OWNER, false, 3);
            // OWNER is a Reference with FullIndexing but no SetMetaReferenceID call.
            // CUSTOMIZED_UID, CUSTOMIZED_METAUID, LOCALIZABLEOBJECT, TARGETTYPE, LEFTUID,
            // RIGHTUID, UID, METAUID and DELETE_TARGET are set up the same way, ten references in
            // all without a target.
            owner.IndexType = PropertyIndexTypes.FullIndexing;
            owner.Description = "Owner";

            // System.LK_METAPROPERTY
            var lk_metaproperty = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_LK_METAPROPERTY, NS_SYSTEM,
                                                                                              PROPERTY_UID_LK_METAPROPERTY, false, 4);
            lk_metaproperty.IndexType = PropertyIndexTypes.FullIndexing;
            lk_metaproperty.Description = "Meta property";
            // LK_METAPROPERTY points at REF_UID_SYSREF_METAPROPERTY, so it differs from OWNER by
            // that target as well as by name and description.
            lk_metaproperty.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_METAPROPERTY);

            // System.VALUE
            var value = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.String, PROPERTY_NAME_VALUE, NS_SYSTEM,
                                                                                              PROPERTY_UID_VALUE, false, 1);
            // VALUE is created before NAME, but the Add calls below take NAME first.
            value.Description = "Value";

            // System.NAME
            var name = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.String, PROPERTY_NAME_NAME, NS_SYSTEM,
                                                                                              PROPERTY_UID_NAME, false, 0);
            name.Description = "Name";

            // System.NAMESPACE
            var namespce = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.String, PROPERTY_NAME_NAMESPACE, NS_SYSTEM,
                                                                                              PROPERTY_UID_NAMESPACE, false, 1);
            namespce.Description = "Namespace";

            // System.DESCR
            var descr = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.String, PROPERTY_NAME_DESCR, NS_SYSTEM,
                                                                                              PROPERTY_UID_DESCR, true, 2);
            // DESCR is one of only two calls that pass true as the boolean argument; QUANTITY is
            // the other. Every other call, including the three
            // CreateStringSystemDesignMetaProperty calls, passes false.
            descr.Description = "Description";

            // The Add order here differs from creation order: NAME comes before VALUE, although
            // VALUE's object was created first.
            Properties.Add(validationuser);
            Properties.Add(validationts);
            Properties.Add(key);
            Properties.Add(owner);
            Properties.Add(lk_metaproperty);
            Properties.Add(name);
            Properties.Add(value);
            Properties.Add(namespce);
            Properties.Add(descr);


            // System.CUSTOMIZED_UID
            var customuid = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_CUSTOMIZED_UID, NS_SYSTEM,
                                                                                		    PROPERTY_UID_CUSTOMIZED_UID, false, 0);
            // CUSTOMIZED_UID and CUSTOMIZED_METAUID are a pair of Reference properties with
            // FullIndexing and no reference target. Their trailing integers are 0 and 1.
            customuid.IndexType = PropertyIndexTypes.FullIndexing;
            customuid.Description = "Custom UID";

            // System.CUSTOMIZED_METAUID
            var custommetauid = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_CUSTOMIZED_METAUID, NS_SYSTEM,
                                                                                		    PROPERTY_UID_CUSTOMIZED_METAUID, false, 1);
            custommetauid.IndexType = PropertyIndexTypes.FullIndexing;
            custommetauid.Description = "Custom Meta UID";

            Properties.Add(customuid);
            Properties.Add(custommetauid);

            // System.ICON
            var icon = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.ByteStream, PROPERTY_NAME_ICON, NS_SYSTEM,
                                                                                            PROPERTY_UID_ICON, false, 0);
            // ICON is the only ByteStream-typed property and the only one on which
            // SetSerialized(true) is called. CODE and BINARIES also set ByteStreamType, to Binary
            // and Folder, but they are created with the Binary and Binaries types instead.
            icon.Description = "Icon";
            icon.ByteStreamType = ByteStreamTypes.Image;
            icon.SetSerialized(true);

            // System.METACLASS
            var metaclass = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_METACLASS, NS_SYSTEM,
                                                                                            PROPERTY_UID_METACLASS, false, 20);
            // METACLASS points at REF_UID_SYSREF_METACLASS. Its trailing integer, 20, is the
            // largest passed to any factory call in this method.
            metaclass.IndexType = PropertyIndexTypes.FullIndexing;
            metaclass.Description = "Meta class";
            metaclass.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_METACLASS);

            Properties.Add(icon);
            Properties.Add(metaclass);


            // System.REFERENCELANG
            var ref_lang = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Language, PROPERTY_NAME_REFERENCELANG, NS_SYSTEM,
                                                                                            PROPERTY_UID_REFERENCELANG, false, 0);
            // REFERENCELANG uses PropertyTypes.Language. The same type is given to INDEX, ENABLED,
            // ADMINRIGHTS, BASEUNIT, RUNONINSTANCE, RUNONMETACLASS and LOGIN_RESTRICTIVE, eight
            // properties in total.
            ref_lang.Description = "Reference language";

            // System.ORDER
            var meta_order = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_ORDER, NS_SYSTEM,
                                                                                            PROPERTY_UID_ORDER, false, 0);
            // ORDER is an Integer and DATETIMEFORMAT, built next, is a String. Neither carries any
            // setting beyond its description.
            meta_order.Description = "Sort order";

            // System.DATETIMEFORMAT
            var datetime_format = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.String, PROPERTY_NAME_DATETIMEFORMAT, NS_SYSTEM,
                                                                                        PROPERTY_UID_DATETIMEFORMAT, false, 0);
            datetime_format.Description = "Date/time format string";

            Properties.Add(ref_lang);
            Properties.Add(meta_order);
            Properties.Add(datetime_format);


            // System.LOCALIZABLEOBJECT
            var localizable_object = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_LOCALIZABLEOBJECT, NS_SYSTEM_MAIN,
                                                                                        PROPERTY_UID_LOCALIZABLEOBJECT, false, 0);
            // The namespace argument for LOCALIZABLEOBJECT is NS_SYSTEM_MAIN, while the comment
            // above it reads System; the argument is what the factory receives. It is a Reference
            // with FullIndexing and no reference target.
            localizable_object.Description = "Localizable SystemObject";
            localizable_object.IndexType = PropertyIndexTypes.FullIndexing;

            Properties.Add(localizable_object);


            // System.CODE
            var code = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Binary, PROPERTY_NAME_CODE, NS_SYSTEM,
                                                                                  PROPERTY_UID_CODE, false, 0);
            // CODE is created with PropertyTypes.Binary and ByteStreamType Binary. It is the only
            // property in this method given an IndexCount, set here to 3.
            code.Description = "Source code";
            code.IndexCount = 3;
            code.ByteStreamType = ByteStreamTypes.Binary;

       

            Properties.Add(code);

            // System.INDEX
            var index = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Language, PROPERTY_NAME_INDEX, NS_SYSTEM,
                                                                                  PROPERTY_UID_INDEX, false, 0);
            // INDEX is created with PropertyTypes.Language, not an Integer type, and has nothing
            // set beyond its description.
            index.Description = "Index";

            // System.TARGETTYPE
            var targettype = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_TARGETTYPE, NS_SYSTEM,
                                                                                  PROPERTY_UID_TARGETTYPE, false, 0);
            // TARGETTYPE is a Reference with FullIndexing but no target. The left and right
            // target-type properties below do set one, REF_TARGETTYPE_LEFT_GUID and
            // REF_TARGETTYPE_RIGHT_GUID.
            targettype.IndexType = PropertyIndexTypes.FullIndexing;
            targettype.Description = "Target type";

            Properties.Add(index);
            Properties.Add(targettype);


            // System.LEFTUID
            var leftuid = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_LEFTUID, NS_SYSTEM,
                                                                          PROPERTY_UID_LEFTUID, false, 7);
            // LEFTUID and RIGHTUID take trailing integers 7 and 8 and no reference target. The
            // variable holding RIGHTUID is named rightguid.
            leftuid.IndexType = PropertyIndexTypes.FullIndexing;
            leftuid.Description = "Left target";

            // System.RIGHTUID
            var rightguid = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_RIGHTUID, NS_SYSTEM,
                                                                                    PROPERTY_UID_RIGHTUID, false, 8);
            rightguid.IndexType = PropertyIndexTypes.FullIndexing;
            rightguid.Description = "Right target";

            Properties.Add(leftuid);
            Properties.Add(rightguid);


            // System.TARGETTYPELEFT
            var targettypeleft = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_TARGETTYPELEFT, NS_SYSTEM,
                                                                          PROPERTY_UID_TARGETTYPELEFT, false, 0);
            targettypeleft.IndexType = PropertyIndexTypes.FullIndexing;
            targettypeleft.Description = "Left target type";
            // TARGETTYPELEFT and TARGETTYPERIGHT take trailing integers 0 and 1. They are the only
            // properties whose targets come from the REF_TARGETTYPE constants rather than a
            // REF_UID_SYSREF constant.
            targettypeleft.SetMetaReferenceID(SystemDefinitions_V400.REF_TARGETTYPE_LEFT_GUID);

            // System.TARGETTYPERIGHT
            var targettyperight = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_TARGETTYPERIGHT, NS_SYSTEM,
                                                                                    PROPERTY_UID_TARGETTYPERIGHT, false, 1);
            targettyperight.IndexType = PropertyIndexTypes.FullIndexing;
            targettyperight.Description = "Right target type";
            targettyperight.SetMetaReferenceID(SystemDefinitions_V400.REF_TARGETTYPE_RIGHT_GUID);

            // System.RELATIONDATA
            var relationdata = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_RELATIONDATA, NS_SYSTEM,
                                                                                        PROPERTY_UID_RELATIONDATA, false, 2);
            relationdata.IndexType = PropertyIndexTypes.FullIndexing;
            relationdata.Description = "Relation data template";
            relationdata.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_RELATIONDATA);

            // System.RELATIONDATAMETACLASS
            var relationdatametaclass = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_RELATIONDATAMETACLASS, NS_SYSTEM,
                                                                                        PROPERTY_UID_RELATIONDATAMETACLASS, false, 3);
            relationdatametaclass.IndexType = PropertyIndexTypes.FullIndexing;
            relationdatametaclass.Description = "Relation data meta class";
            // RELATIONDATA and RELATIONDATAMETACLASS both point at REF_UID_SYSREF_RELATIONDATA.
            // They differ only in name, Guid, description and trailing integer (2 and 3).
            relationdatametaclass.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_RELATIONDATA);

            // This batch is added in creation order, so TARGETTYPELEFT, TARGETTYPERIGHT,
            // RELATIONDATA and RELATIONDATAMETACLASS reach Properties as they were built.
            Properties.Add(targettypeleft);
            Properties.Add(targettyperight);
            Properties.Add(relationdata);
            Properties.Add(relationdatametaclass);


            // System.RELATION
            var relation = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_RELATION, NS_SYSTEM,
                                                                                  PROPERTY_UID_RELATION, false, 0);
            relation.IndexType = PropertyIndexTypes.FullIndexing;
            relation.Description = "Relation";
            // RELATION points at REF_UID_SYSREF_RELATION, a different target from the one the two
            // relation-data properties share.
            relation.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_RELATION);

            Properties.Add(relation);
            
            // System.ENABLED
            var enabled = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Language, PROPERTY_NAME_ENABLED, NS_SYSTEM,
                                                                                  PROPERTY_UID_ENABLED, false, 0);
            // ENABLED is a Language property with only a description. It is added right after
            // being built, as are the single-property groups that follow.
            enabled.Description = "Enabled";

            Properties.Add(enabled);

            // System.Replication.REPLICATION
            var mobilesyncreplication = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_REPLICATION, NS_SYSTEM_REPLICATION,
                                                                                  PROPERTY_UID_REPLICATION, false, 0);
            // REPLICATION is the only property in NS_SYSTEM_REPLICATION, and it points at
            // REF_UID_SYSREF_INSTANCE_REPLICATION. Its description is the literal "Reference", not
            // the property name.
            mobilesyncreplication.IndexType = PropertyIndexTypes.FullIndexing;
            mobilesyncreplication.Description = "Reference";
            mobilesyncreplication.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_INSTANCE_REPLICATION);
            Properties.Add(mobilesyncreplication);

            // System.DEVICESTATUS
            var devicestatus = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_DEVICESTATUS, NS_SYSTEM,
                                                                                  PROPERTY_UID_DEVICESTATUS, false, 0);
            devicestatus.Description = "Device status";
            // DEVICESTATUS is an Integer whose selective list comes from
            // SystemObjects.UDL_DEVICESTATUS. Unlike DELSTATUS, it gets no index type and no
            // relevance flag.
            devicestatus.SetSelectiveList(SystemUIDProvider.GetSystemUID(SystemObjects.UDL_DEVICESTATUS));

            Properties.Add(devicestatus);


            // System.SLI_VALUE
             var sli_value = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.String, PROPERTY_NAME_SLI_VALUE, NS_SYSTEM,
                                                                                  PROPERTY_UID_SLI_VALUE, false, 0);
             // SLI_VALUE is stored as "VALUE" under NS_SYSTEM, the same as the earlier VALUE
             // property, and both have the description "Value".
             sli_value.Description = "Value";

            // System.TYPE
             var sli_type = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_TYPE, NS_SYSTEM,
                                                                  PROPERTY_UID_TYPE, false, 0);
             sli_type.Description = "Type";
             // TYPE is an Integer whose selective list comes from SystemObjects.UDL_SYSTEM,
             // resolved through SystemUIDProvider on each call.
             sli_type.SetSelectiveList(SystemUIDProvider.GetSystemUID(SystemObjects.UDL_SYSTEM));

            Properties.Add(sli_value);
            Properties.Add(sli_type);


            // System.UID
            var identifier = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_IDENTIFIER, NS_SYSTEM,
                                                                  PROPERTY_UID_IDENTIFIER, false, 1);
            identifier.IndexType = PropertyIndexTypes.FullIndexing;
            // UID's description is the name constant itself, so it reads "UID". Changing
            // PROPERTY_NAME_IDENTIFIER therefore changes both the stored name and the description,
            // while METAUID uses a literal description.
            identifier.Description = PROPERTY_NAME_IDENTIFIER;
            // System.METAUID
            var metaidentifier = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_META_IDENTIFIER, NS_SYSTEM,
                                                                                PROPERTY_UID_META_IDENTIFIER, false, 2);
            metaidentifier.IndexType = PropertyIndexTypes.FullIndexing;
            metaidentifier.Description = "Meta UID";

            Properties.Add(identifier);
            Properties.Add(metaidentifier);


            // System.VALUE
            var sysstring_value = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.String, PROPERTY_NAME_SYSSTRING_VALUE, NS_SYSTEM,
                                                                  PROPERTY_UID_SYSSTRING_VALUE, false, 1);
            // This is the third NS_SYSTEM String property stored as "VALUE". Its trailing integer,
            // 1, matches the first VALUE property, so it is set apart by Guid and description.
            sysstring_value.Description = "System property name";

            Properties.Add(sysstring_value);


            // System.Main.UBIKSession.KEY
            var tenant_key = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.String, PROPERTY_NAME_TENANT_KEY, NS_SYSTEM_MAIN_UBIKSESSION,
                                                    PROPERTY_UID_TENANT_KEY, false, 0);
            // Stored under the name "KEY" in NS_SYSTEM_MAIN_UBIKSESSION and created as a String.
            // The earlier System KEY is an Integer.
            tenant_key.Description = "Unique key";

            Properties.Add(tenant_key);


            // System.Main.Settings.ACTION_KEY
            var action_key = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_ACTION_KEY, NS_SYSTEM_MAIN_SETTINGS,
												    PROPERTY_UID_ACTION_KEY, false, 0);
            action_key.Description = "Action";
            // ACTION_KEY, PARAMETER_KEY and EVALUATION_TYPE are Integers in
            // NS_SYSTEM_MAIN_SETTINGS. Their selective lists are resolved from UDL_ACTIONKEY_ENUM,
            // UDL_PARAMETERKEY_ENUM and UDL_EVALUATIONKEY_ENUM.
            action_key.SetSelectiveList(SystemUIDProvider.GetSystemUID(SystemObjects.UDL_ACTIONKEY_ENUM));

            // System.Main.Settings.PARAMETER_KEY
            var parameter_key = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_PARAMETER_KEY, NS_SYSTEM_MAIN_SETTINGS,
												    PROPERTY_UID_PARAMETER_KEY, false, 0);
            parameter_key.Description = "Parameter key of UI action";
            parameter_key.SetSelectiveList(SystemUIDProvider.GetSystemUID(SystemObjects.UDL_PARAMETERKEY_ENUM));


             // System.Main.Settings.EVALUATION_TYPE
            var eval_type = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_EVALUATION_TYPE, NS_SYSTEM_MAIN_SETTINGS,
                                                                                            PROPERTY_UID_EVALUATION_TYPE, false, 0);
            eval_type.Description = "Evaluation type";
            eval_type.SetSelectiveList(SystemUIDProvider.GetSystemUID(SystemObjects.UDL_EVALUATIONKEY_ENUM));

            Properties.Add(action_key);
            Properties.Add(parameter_key);
            Properties.Add(eval_type);


             // System.Main.ADMINRIGHTS
            var admin_rights = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Language, PROPERTY_NAME_ADMINRIGHTS, NS_SYSTEM_MAIN,
                                                                                            PROPERTY_UID_ADMINRIGHTS, false, 0);
            // ADMINRIGHTS is a Language property in NS_SYSTEM_MAIN with only a description.
            admin_rights.Description ="Admin rights";
            
            Properties.Add(admin_rights);
            // System.NAME_RULE
              var name_rule_ref_name_config = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_NAME_RULE_REF_NAME_CONFIG, NS_SYSTEM,
                                                                                            PROPERTY_UID_NAME_RULE_REF_NAME_CONFIG, false, 0);
            name_rule_ref_name_config.IndexType = PropertyIndexTypes.FullIndexing;
            name_rule_ref_name_config.Description = "Configured name rule";
            // The reference targets REF_UID_SYSREF_NAMECONFIG, while the stored name is
            // "NAME_RULE".
            name_rule_ref_name_config.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_NAMECONFIG);

            Properties.Add(name_rule_ref_name_config);


            // System.SIOFFSET value
            var siOffset = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Double, PROPERTY_NAME_SIOFFSET, NS_SYSTEM,
                                                                                  PROPERTY_UID_SIOFFSET, false, 0);
            // SIOFFSET and SIFACTOR are the only Double-typed properties. Each has only a
            // description, and nothing here ties their values to SIBASE.
            siOffset.Description = "Conversion offset to base unit";


            //symbol metaitem
            var siSymbol = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment, PROPERTY_NAME_SYMBOL, NS_SYSTEM, PROPERTY_UID_SYMBOL, false, 0, 50);
            // SYMBOL is built with CreateStringSystemDesignMetaProperty, which takes no
            // PropertyTypes argument and one extra trailing integer, here 50. DSYMBOL passes 50 as
            // well and NUMERIC_GROUP passes 255. QSYMBOL uses the general factory with
            // PropertyTypes.String and has no such argument.
            siSymbol.Description = "Symbol";

            // System.SIFACTOR value
            var siFactor = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Double, PROPERTY_NAME_SIFACTOR, NS_SYSTEM,
                                                                                  PROPERTY_UID_SIFACTOR, false, 0);
            siFactor.Description = "Conversion factor to base unit";


            // System.SIBASE value
            var siBase = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_SIBASE, NS_SYSTEM,
                                                                                  PROPERTY_UID_SIBASE, false, 0);
            siBase.IndexType = PropertyIndexTypes.FullIndexing;
            siBase.Description = "Base unit";
            // SIBASE points at REF_UID_SYSREF_SIBASE. BASEUNIT, built next, is a Language property
            // with no reference.
            siBase.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_SIBASE);

            // These four are added in creation order, with SYMBOL between the two Double
            // properties.
            Properties.Add(siOffset);
            Properties.Add(siSymbol);
            Properties.Add(siFactor);
            Properties.Add(siBase);

            //SI Base Webservice property
            var siBaseUnit = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Language, PROPERTY_NAME_BASEUNIT, NS_SYSTEM,
                                                                                  PROPERTY_UID_BASEUNIT, false, 0);
            siBaseUnit.Description = "SI base unit";
         
            Properties.Add(siBaseUnit);


            //System.QSYMBOL metaitem
            var qSymbol = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.String, PROPERTY_NAME_QSYMBOL, NS_SYSTEM,
                                                                                  PROPERTY_UID_QSYMBOL, false, 0);
            // QSYMBOL, DSYMBOL and QUANTITY are all strings but are built through two different
            // factory methods, as noted at SYMBOL.
            qSymbol.Description = "Quantity symbol";

            // System.DSYMBOL metaitem
            var dSymbol = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment, PROPERTY_NAME_DSYMBOL, NS_SYSTEM, PROPERTY_UID_DSYMBOL, false, 0, 50);
            dSymbol.Description = "Dimension symbol";

            //System.QUANTITY
            var quantity = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.String, PROPERTY_NAME_QUANTITY, NS_SYSTEM,
                                                                                  PROPERTY_UID_QUANTITY, true, 0);
            // QUANTITY is the second call passing true as the boolean argument, after DESCR.
            quantity.Description = "Dimension name";

            Properties.Add(qSymbol);
            Properties.Add(dSymbol);
            Properties.Add(quantity);

            // System.Main.RUNONINSTANCE
            var runoninstance = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Language, PROPERTY_NAME_RUNONINSTANCE, NS_SYSTEM_MAIN,
                                                                                  PROPERTY_UID_RUNONINSTANCE, false, 0);
            runoninstance.Description = "Run on instance";

            // System.Main.RUNONMETACLASS
            var runonmetaclass = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Language, PROPERTY_NAME_RUNONMETACLASS, NS_SYSTEM_MAIN,
                                                                                  PROPERTY_UID_RUNONMETACLASS, false, 0);
            runonmetaclass.Description = "Run on meta class";

            // System.Main.XAML
            var xaml = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Xml, PROPERTY_NAME_XAML, NS_SYSTEM_MAIN,
                                                                                  PROPERTY_UID_XAML, false, 0);
            // XAML is the only property created with PropertyTypes.Xml.
            xaml.Description = "XAML code";


            //CATEGORY
            var category = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_CATEGORY, NS_SYSTEM_CATEGORY,
                                                                                            PROPERTY_UID_WORKFLOW_CATEGORY, false, 0);
            category.Description = "Workflow category";
            // CATEGORY is the only property in NS_SYSTEM_CATEGORY. Its list comes from
            // SystemObjects.UDL_CATEGORY, and its Guid is PROPERTY_UID_WORKFLOW_CATEGORY.
            category.SetSelectiveList(SystemUIDProvider.GetSystemUID(SystemObjects.UDL_CATEGORY));

            Properties.Add(runoninstance);
            Properties.Add(runonmetaclass);
            Properties.Add(xaml);
            Properties.Add(category);


            //NUMERIC_GROUP
            var numeric_group = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment, PROPERTY_NAME_NUMERIC_GROUP, NS_SYSTEM_MAIN_SEQUENCE, PROPERTY_UID_NUMERIC_GROUP, false, 0, 255);
            // NUMERIC_GROUP and SEQUENCE share NS_SYSTEM_MAIN_SEQUENCE. The first is a string from
            // the string factory, with 255 as its extra argument; the second is an Integer held in
            // a variable named numeric.
            numeric_group.Description = "Numeric group";

            Properties.Add(numeric_group);

            //SEQUENCE
            var numeric = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_SEQUENCE, NS_SYSTEM_MAIN_SEQUENCE,
                                                                                            PROPERTY_UID_SEQUENCE, false, 0);
            numeric.Description = "Sequence";

            Properties.Add(numeric);

            //CONFIGURATION
            var configuration = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_CONFIGURATION, NS_SYSTEM_KERNEL,
                                                                                            PROPERTY_UID_CONFIGURATION, false, 0);
            configuration.Description = "Offline sync config";
            // CONFIGURATION is an Integer in NS_SYSTEM_KERNEL whose selective list comes from
            // SystemObjects.UDL_CONFIGURATION.
            configuration.SetSelectiveList(SystemUIDProvider.GetSystemUID(SystemObjects.UDL_CONFIGURATION));

            Properties.Add(configuration);

            //SUB_LEVELS
            var subLevels = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_SUB_LEVELS, NS_SYSTEM_KERNEL,
                                                                                            PROPERTY_UID_SUB_LEVELS, false, 0);
            // SUB_LEVELS is a plain Integer with no list or index.
            subLevels.Description = "Sub levels";

            Properties.Add(subLevels);

            //BINARIES
            var binaries = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Binaries, PROPERTY_NAME_BINARIES, NS_SYSTEM_KERNEL,
                                                                                            PROPERTY_UID_BINARIES, false, 0);
            binaries.Description = "Binaries";
            // BINARIES uses PropertyTypes.Binaries with ByteStreamType Folder.
            binaries.ByteStreamType = ByteStreamTypes.Folder;

            Properties.Add(binaries);


            // System.Main.Base.CHECKOUT_STATUS
            var checkoutStatus = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_CHECKOUT_STATUS, NS_SYSTEM_MAIN_BASE,
                                                                                            PROPERTY_UID_CHECKOUT_STATUS, false, 0);
            // CHECKOUT_STATUS is an Integer without a selective list, unlike DELSTATUS and
            // DEVICESTATUS.
            checkoutStatus.Description = "Checkout status";

            // System.Main.Base.CHECKOUT_TS
            var checkoutTimestamp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Timestamp, PROPERTY_NAME_CHECKOUT_TS, NS_SYSTEM_MAIN_BASE,
                                                                                            PROPERTY_UID_CHECKOUT_TS, false, 0);
            // CHECKOUT_TS and RELEASE_TS are the only properties created with
            // PropertyTypes.Timestamp.
            checkoutTimestamp.Description = "Checkout timestamp";

            // System.Main.Base.RELEASE_TS
            var releaseTimestamp = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Timestamp, PROPERTY_NAME_RELEASE_TS, NS_SYSTEM_MAIN_BASE,
                                                                                            PROPERTY_UID_RELEASE_TS, false, 0);
            releaseTimestamp.Description = "Release timestamp";

            // System.Main.Base.LOGIN_RESTRICTIVE
            var loginRestrictive = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Language, PROPERTY_NAME_LOGIN_RESTRICTIVE, NS_SYSTEM_MAIN_BASE,
                                                                                            PROPERTY_UID_LOGIN_RESTRICTIVE, false, 0);
            // LOGIN_RESTRICTIVE is a Language property in NS_SYSTEM_MAIN_BASE.
            loginRestrictive.Description = "Login restrictive";


            // These four NS_SYSTEM_MAIN_BASE properties are added together in creation order.
            Properties.Add(checkoutStatus);
            Properties.Add(checkoutTimestamp);
            Properties.Add(releaseTimestamp);
            Properties.Add(loginRestrictive);


            // System.DELETE_TARGET
            var deleteTarget = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_DELETE_TARGET, NS_SYSTEM,
                PROPERTY_UID_DELETE_TARGET, false, 0);
            // DELETE_TARGET sits in NS_SYSTEM and is a Reference with FullIndexing and no target.
            // The two delete limits below are in NS_SYSTEM_MAIN_BASE.
            deleteTarget.IndexType = PropertyIndexTypes.FullIndexing;
            deleteTarget.Description = "Delete target";

            Properties.Add(deleteTarget);

            // System.Main.Base.SOFT_DELETE_LIMIT
            var softDeleteLimit = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_SOFT_DELETE_LIMIT, NS_SYSTEM_MAIN_BASE,
                PROPERTY_UID_SOFT_DELETE_LIMIT, false, 0);
            // SOFT_DELETE_LIMIT and HARD_DELETE_LIMIT are plain Integers with no list or index,
            // and nothing here relates their values to each other.
            softDeleteLimit.Description = "Soft delete limit";

            Properties.Add(softDeleteLimit);

            // System.Main.Base.HARD_DELETE_LIMIT
            var hardDeleteLimit = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_HARD_DELETE_LIMIT, NS_SYSTEM_MAIN_BASE,
                PROPERTY_UID_HARD_DELETE_LIMIT, false, 0);
            hardDeleteLimit.Description = "Hard delete limit";

            Properties.Add(hardDeleteLimit);

            return Properties;
#pragma warning restore 612, 618

        }

    }
}
