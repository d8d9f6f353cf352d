/*
 * Defines the interface-related system meta properties as a fixed table of Guid identifiers, each
 * paired with a property name and assigned to one of three namespace groups, plus one factory
 * method that turns every pair into a SystemDesignMetaProperty. DefineSystemMetaProperties creates
 * each definition through SystemDesignMetaProperty's factories with the given environment and sets
 * its display Description. For selective-list and reference types it also binds a system list or a
 * meta reference, then appends the definition to a fresh list that it returns. The list bindings
 * are looked up through Initialize.SystemUIDProvider at call time, so that provider has to be set
 * up before the method runs.
 */
using System;
using CYVIVEX.Data;
using CYVIVEX.Kernel;
using CYVIVEX;

namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Every member is static and there is no instance state, so callers use the constants and the
    /// factory method through the class name.
    /// </summary>
    public class InterfacingMetaProperties
    {

        #region "PUBLIC STATICS"
             /// <summary>
             /// Group names passed as the namespace argument to every definition. Most properties
             /// go to System.Interface. ITS, QUALITY and LK_PROXYREFERENCE go to System.Main, and
             /// only ENABLE_EXTENSIVE_LOGGING goes to System.Interface.Adm.
             /// </summary>
             public const String NS_SYSTEM_MAIN = "System.Main";       
             public const String NS_SYSTEM_INTERFACE = "System.Interface";
             public const String NS_SYSTEM_INTERFACE_ADM = "System.Interface.Adm";

             /// <summary>
             /// Each property is identified by a Guid field paired with the name constant below it.
             /// Guid cannot be a C# const, so these are static fields filled by Guid.Parse when the
             /// class is first initialised. Parse reads upper- and lower-case hex alike, so the
             /// mixed casing across this table does not change any value.
             /// </summary>
             public static Guid PROPERTY_UID_INTERFACE_UPDATETYPE = Guid.Parse("0e3a60a1-32fc-42ff-b26c-3f1612f7bc6c");
             /// <summary>
             /// Name string passed to the factory together with the uid above. A name does not
             /// always equal its field suffix: INTERFACE_UPDATETYPE maps to INTERFACE_UPDATE_TYPE
             /// and INTERFACE_SCHEDULE_TS maps to SCHEDULED_TS. Refer to these constants instead of
             /// rebuilding names from field names.
             /// </summary>
             public const String PROPERTY_NAME_INTERFACE_UPDATETYPE = "INTERFACE_UPDATE_TYPE"; 

             /// <summary>
             /// Becomes a SelectiveList property bound to the INTERFACE_HANDSHAKE_MODE system list.
             /// </summary>
             public static Guid PROPERTY_UID_HANDSHAKE_MODE = Guid.Parse("546bf3b3-c24c-402e-bbec-03e7210a6705");
             public const String PROPERTY_NAME_HANDSHAKE_MODE = "HANDSHAKE_MODE"; 

             /// <summary>
             /// Becomes a Bool property, so the method gives it no list or reference binding.
             /// </summary>
             public static Guid PROPERTY_UID_ENABLE_EXTENSIVE_LOGGING = Guid.Parse("BC60B181-EA2D-4D21-9A31-71B9A0C0E9A6");
             public const String PROPERTY_NAME_ENABLE_EXTENSIVE_LOGGING = "ENABLE_EXTENSIVE_LOGGING"; 

             /// <summary>
             /// Becomes a SelectiveList property bound to the INTERFACE_EXECUTION_STATUS system
             /// list.
             /// </summary>
             public static Guid PROPERTY_UID_INTERFACE_EXECUTION_STATUS = Guid.Parse("f4171285-830d-4b03-9d29-6bc5559c4591");
             public const String PROPERTY_NAME_INTERFACE_EXECUTION_STATUS = "INTERFACE_EXECUTION_STATUS"; 

             /// <summary>
             /// Three Datetime properties whose stored names drop the INTERFACE_ prefix:
             /// SCHEDULED_TS, EXECUTION_TS and EXECUTION_END_TS.
             /// </summary>
             public static Guid PROPERTY_UID_INTERFACE_SCHEDULE_TS = Guid.Parse("02F6F8B6-246E-459F-8A25-C2E836A1EF56");
             public const String PROPERTY_NAME_INTERFACE_SCHEDULE_TS = "SCHEDULED_TS";

             public static Guid PROPERTY_UID_INTERFACE_EXECUTION_TS = Guid.Parse("79E7D7CC-3CC8-475F-9732-A6BA0C5FCFEA");
             public const String PROPERTY_NAME_INTERFACE_EXECUTION_TS = "EXECUTION_TS";

             public static Guid PROPERTY_UID_INTERFACE_EXECUTION_END_TS = Guid.Parse("3680F785-38A9-4D4E-9650-CEA390CAB772");
             public const String PROPERTY_NAME_INTERFACE_EXECUTION_END_TS = "EXECUTION_END_TS";

             /// <summary>
             /// Becomes a FullText-indexed Reference property.
             /// </summary>
             public static Guid PROPERTY_UID_INFO_TAG = Guid.Parse("E183A343-BEB3-4231-82F4-E7075272AC8B");
             public const String PROPERTY_NAME_INFO_TAG = "INFO_TAG";

             /// <summary>
             /// Becomes a SelectiveList property bound to the PROXYTYPE system list.
             /// </summary>
             public static Guid PROPERTY_UID_PROXYTYPE = Guid.Parse("4dedff14-1883-49ac-8e18-27e7fc90640c");
             public const String PROPERTY_NAME_PROXYTYPE = "PROXYTYPE";

             public static Guid PROPERTY_UID_TARGET_PROPERTYINDEX = Guid.Parse("14ebd243-575c-4f4e-9414-cfbbd1098425");
             public const String PROPERTY_NAME_TARGET_PROPERTYINDEX= "TARGET_PROPERTYINDEX"; 

             public static Guid PROPERTY_UID_CALCULATED_VALUE = Guid.Parse("b9afbbfa-f0f9-4d1e-a2de-b005c91bb16a");
             public const String PROPERTY_NAME_CALCULATED_VALUE = "CALCULATED_VALUE"; 

             /// <summary>
             /// Becomes a Bool property with no binding.
             /// </summary>
             public static Guid PROPERTY_UID_EXTERNAL_PK = Guid.Parse("9848eaf4-8f2f-45f4-9651-21f454516178");
             public const String PROPERTY_NAME_EXTERNAL_PK = "EXTERNAL_PK";

             /// <summary>
             /// Becomes a FullText-indexed Reference property bound to
             /// SystemDefinitions_V400.REF_UID_SYS_REF_ROOTPROPERTY.
             /// </summary>
             public static Guid PROPERTY_UID_TARGET_PROPERTYNAME = Guid.Parse("c62c39dc-5817-4fb4-bc44-305be4d01605");
             public const String PROPERTY_NAME_TARGET_PROPERTYNAME = "TARGET_PROPERTYNAME";

             /// <summary>
             /// This is a separate property from INTERFACE_UPDATE_TYPE above, with a different uid
             /// and name. The method binds it to the MAPPING_UPDATE_TYPE list instead of the
             /// INTERFACE_UPDATE_TYPE list.
             /// </summary>
             public static Guid PROPERTY_UID_UPDATE_TYPE = Guid.Parse("8216fc39-1cfb-4b36-b514-28f9596b2e92");
             public const String PROPERTY_NAME_UPDATE_TYPE = "UPDATE_TYPE";

             /// <summary>
             /// LK_PROXYREFERENCE, ITS and QUALITY are the three properties the method places in
             /// the System.Main group instead of System.Interface.
             /// </summary>
             public static Guid PROPERTY_UID_LK_PROXYREFERENCE = Guid.Parse("0e86818a-6b52-43d3-8848-4e9e9a0ffd21");
             public const String PROPERTY_NAME_LK_PROXYREFERENCE = "LK_PROXYREFERENCE";

             public static Guid PROPERTY_UID_ITS = Guid.Parse("3f10d78a-204d-43c8-83fd-56325985919c");
             public const String PROPERTY_NAME_ITS = "ITS";

             public static Guid PROPERTY_UID_QUALITY = Guid.Parse("a9197def-ae88-4769-8016-9808cb012df7");
             public const String PROPERTY_NAME_QUALITY = "QUALITY";

             /// <summary>
             /// The import/export pairs from here up to EXPORT_VERSION are created with 6 as the
             /// last factory argument, where the other definitions pass 0. They are also added to
             /// the list as one batch.
             /// </summary>
             public static Guid PROPERTY_UID_EXTERNAL_EXPORT_TS = Guid.Parse("c52a68fc-82a8-4873-bac3-40689c83e05c");
             public const String PROPERTY_NAME_EXTERNAL_EXPORT_TS = "EXTERNAL_EXPORT_TS";

             public static Guid PROPERTY_UID_EXPORT_TS = Guid.Parse("fe86fea3-13c7-4dc2-a761-51c5086ac7fb");
             public const String PROPERTY_NAME_EXPORT_TS = "EXPORT_TS";

             public static Guid PROPERTY_UID_IMPORT_HASH = Guid.Parse("548af351-04f0-4d34-a04f-d008e1de8cc8");
             public const String PROPERTY_NAME_IMPORT_HASH = "IMPORT_HASH";

               /// <summary>
               /// Becomes a SelectiveList property bound to the EXPORT_STATUS system list.
               /// </summary>
               public static Guid PROPERTY_UID_EXPORT_STATUS = Guid.Parse("54b41fd3-c25a-47b9-81df-90a13c775ed1");
             public const String PROPERTY_NAME_EXPORT_STATUS = "EXPORT_STATUS";

             public static Guid PROPERTY_UID_EXTERNAL_IMPORT_TS = Guid.Parse("e10e4985-dfce-46c2-93c0-3a98c8811139");
             public const String PROPERTY_NAME_EXTERNAL_IMPORT_TS = "EXTERNAL_IMPORT_TS";

             /// <summary>
             /// IMPORT_DELETE_STATUS and EXPORT_DELETE_STATUS are both bound to the same
             /// DELETE_OBJECT_BEHAVIOUR list.
             /// </summary>
             public static Guid PROPERTY_UID_IMPORT_DELETE_STATUS = Guid.Parse("5967af71-efb0-4cee-83db-64aa03dac6e8");
             public const String PROPERTY_NAME_IMPORT_DELETE_STATUS = "IMPORT_DELETE_STATUS";

             /// <summary>
             /// Becomes a FullText-indexed Reference property with no meta reference id set.
             /// </summary>
             public static Guid PROPERTY_UID_IMPORT_TARGET = Guid.Parse("d1e601e5-64cb-4ad6-8191-61ed4f9b1779");
             public const String PROPERTY_NAME_IMPORT_TARGET = "IMPORT_TARGET";

             public static Guid PROPERTY_UID_IMPORT_VERSION = Guid.Parse("f3b9b380-52ce-41d4-9f78-ca8d25e00314");
             public const String PROPERTY_NAME_IMPORT_VERSION = "IMPORT_VERSION";

             public static Guid PROPERTY_UID_EXPORT_TARGETVERSION = Guid.Parse("91d56d5d-7a66-4104-b491-555050854207");
             public const String PROPERTY_NAME_EXPORT_TARGETVERSION = "EXPORT_TARGETVERSION";

             public static Guid PROPERTY_UID_EXPORT_HASH = Guid.Parse("ba031f9a-65b3-4fc2-b27f-3918fbc53665");
             public const String PROPERTY_NAME_EXPORT_HASH = "EXPORT_HASH";

             /// <summary>
             /// Becomes a SelectiveList property bound to the IMPORT_STATUS system list.
             /// </summary>
             public static Guid PROPERTY_UID_IMPORT_STATUS = Guid.Parse("0581ee94-e5c5-430e-8d76-20bd25a4ba60");
             public const String PROPERTY_NAME_IMPORT_STATUS = "IMPORT_STATUS";

             public static Guid PROPERTY_UID_IMPORT_TARGETVERSION = Guid.Parse("c0bbc239-8b08-40ee-a2ec-711a0ffa866c");
             public const String PROPERTY_NAME_IMPORT_TARGETVERSION = "IMPORT_TARGETVERSION";

             public static Guid PROPERTY_UID_EXPORT_DELETE_STATUS = Guid.Parse("357f5b5e-70af-4a8c-941b-e7650fbde0ec");
             public const String PROPERTY_NAME_EXPORT_DELETE_STATUS = "EXPORT_DELETE_STATUS";

             public static Guid PROPERTY_UID_IMPORT_TS = Guid.Parse("1351582d-18a9-46bf-8a7b-85a532a30f50");
             public const String PROPERTY_NAME_IMPORT_TS = "IMPORT_TS";

             public static Guid PROPERTY_UID_EXPORT_VERSION = Guid.Parse("49377a7d-c6a9-40e5-906f-e1b93b83851f");
             public const String PROPERTY_NAME_EXPORT_VERSION = "EXPORT_VERSION";


             /// <summary>
             /// The last seven pairs, from EXTERNAL_KEY to CYVIVEX_UID, are each added to the list
             /// directly after they are created.
             /// </summary>
             public static Guid PROPERTY_UID_EXTERNAL_KEY = Guid.Parse("1C1AC606-3665-47C9-88C9-D8BB340A6EED");
             public const String PROPERTY_NAME_EXTERNAL_KEY = "EXTERNAL_KEY";

             public static Guid PROPERTY_UID_ROOT_NODES = Guid.Parse("0CAC872D-7E68-4270-B014-250926553C58");
             public const String PROPERTY_NAME_ROOT_NODES = "ROOT_NODES";

             public static Guid PROPERTY_UID_UPDATE_INTERVAL = Guid.Parse("C3869C9D-FC89-4F07-B12F-5A8524811E07");
             public const String PROPERTY_NAME_UPDATE_INTERVAL = "UPDATE_INTERVAL";

             /// <summary>
             /// Becomes a FullText-indexed Reference property bound to
             /// SystemDefinitions_V400.REF_UID_SERVICE_LOGIN.
             /// </summary>
             public static Guid PROPERTY_UID_SERVICE_LOGIN = Guid.Parse("142A7483-B635-4B42-A697-F3712E70B37B");
             public const String PROPERTY_NAME_SERVICE_LOGIN = "SERVICE_LOGIN";

             public static Guid PROPERTY_UID_LAST_SCAN = Guid.Parse("A89F793A-0F21-458F-AB4E-F9C4D60EF724");
             public const String PROPERTY_NAME_LAST_SCAN = "LAST_SCAN";

             /// <summary>
             /// CONFIG and CYVIVEX_UID are built with the string-specific factory instead of the
             /// general one.
             /// </summary>
             public static Guid PROPERTY_UID_CONFIG = Guid.Parse("5009416C-0A23-4A27-9613-6950704EFDA1");
             public const String PROPERTY_NAME_CONFIG = "CONFIG";

             public static Guid PROPERTY_UID_CYVIVEX_UID = Guid.Parse("97E5F223-7048-4F90-B849-5D003454C520");
             public const String PROPERTY_NAME_CYVIVEX_UID = "CYVIVEX_UID";
        #endregion


            /// <summary>
            /// Builds and returns a new list holding one definition per uid/name pair declared
            /// above, 39 in all, with each pair used exactly once. Every call creates new objects,
            /// so two calls give two separate sets with the same uids. List order follows the Add
            /// calls, which in several places come after a batch of creations and in a different
            /// order. This method does no duplicate check of its own, so a new definition needs its
            /// own new uid and name.
            /// </summary>
            public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
            {


                // The method only appends to this list and never removes anything, so the final
                // count equals the number of Add calls.
                CYVIVEXClassList<MetaProperty> ret = new CYVIVEXClassList<MetaProperty>();
               


                // Each general factory call passes the environment, a PropertyTypes value, the
                // name, the group, the uid, false and a trailing number. The returned object is
                // then completed by setting Description and, where needed, a list or reference
                // binding.
                SystemDesignMetaProperty interfaceupdatetype = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.SelectiveList, InterfacingMetaProperties.PROPERTY_NAME_INTERFACE_UPDATETYPE, InterfacingMetaProperties.NS_SYSTEM_INTERFACE, InterfacingMetaProperties.PROPERTY_UID_INTERFACE_UPDATETYPE, false, 0);
                interfaceupdatetype.Description = "Interface Update Type";
                // A SelectiveList property is tied to its choices through the system uid that
                // Initialize.SystemUIDProvider returns for a SystemObjects key. The lookup runs
                // here, when definitions are built.
                interfaceupdatetype.SetSelectiveList(Initialize.SystemUIDProvider.GetSystemUID(SystemObjects.INTERFACE_UPDATE_TYPE));
                ret.Add(interfaceupdatetype);

                // The group argument here is NS_SYSTEM_INTERFACE, like the other interface
                // definitions.
                SystemDesignMetaProperty handshakemode = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.SelectiveList, InterfacingMetaProperties.PROPERTY_NAME_HANDSHAKE_MODE, InterfacingMetaProperties.NS_SYSTEM_INTERFACE, InterfacingMetaProperties.PROPERTY_UID_HANDSHAKE_MODE, false, 0);
                handshakemode.Description = "Handshake Mode";
                handshakemode.SetSelectiveList(Initialize.SystemUIDProvider.GetSystemUID(SystemObjects.INTERFACE_HANDSHAKE_MODE));
                ret.Add(handshakemode);

                // This is the only definition in the System.Interface.Adm group. It is a Bool, so
                // only Description is set.
                SystemDesignMetaProperty enable_console_logging = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, CYVIVEX.Kernel.PropertyTypes.Bool, InterfacingMetaProperties.PROPERTY_NAME_ENABLE_EXTENSIVE_LOGGING, InterfacingMetaProperties.NS_SYSTEM_INTERFACE_ADM, InterfacingMetaProperties.PROPERTY_UID_ENABLE_EXTENSIVE_LOGGING, false, 0);
                enable_console_logging.Description = "Extensive Logging Enabled";
                ret.Add(enable_console_logging);

                // Bound to the INTERFACE_EXECUTION_STATUS list, which is kept apart from the
                // import and export status lists set further down.
                SystemDesignMetaProperty interfaceexecution_status = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.SelectiveList, InterfacingMetaProperties.PROPERTY_NAME_INTERFACE_EXECUTION_STATUS, InterfacingMetaProperties.NS_SYSTEM_INTERFACE, InterfacingMetaProperties.PROPERTY_UID_INTERFACE_EXECUTION_STATUS, false, 0);
                interfaceexecution_status.Description = "Interface Status";
                interfaceexecution_status.SetSelectiveList(Initialize.SystemUIDProvider.GetSystemUID(SystemObjects.INTERFACE_EXECUTION_STATUS));
                ret.Add(interfaceexecution_status);

                // The unqualified NS_SYSTEM_INTERFACE resolves to the same constant as the
                // class-qualified form used in the other calls.
                SystemDesignMetaProperty proxytype=SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.SelectiveList, InterfacingMetaProperties.PROPERTY_NAME_PROXYTYPE, NS_SYSTEM_INTERFACE, InterfacingMetaProperties.PROPERTY_UID_PROXYTYPE, false, 0);
                proxytype.Description = "Type of the MetaProxy";
                proxytype.SetSelectiveList(Initialize.SystemUIDProvider.GetSystemUID(SystemObjects.PROXYTYPE));
                ret.Add(proxytype);

                // The three timestamps below are plain Datetime properties with no binding. Each
                // is added right after its Description is set, so they take list positions 6 to 8.
                SystemDesignMetaProperty schedule = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Datetime, InterfacingMetaProperties.PROPERTY_NAME_INTERFACE_SCHEDULE_TS, InterfacingMetaProperties.NS_SYSTEM_INTERFACE, InterfacingMetaProperties.PROPERTY_UID_INTERFACE_SCHEDULE_TS, false, 0);
                schedule.Description = "Interface Schedule Timestamp";
                ret.Add(schedule);

                SystemDesignMetaProperty execution = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, CYVIVEX.Kernel.PropertyTypes.Datetime, InterfacingMetaProperties.PROPERTY_NAME_INTERFACE_EXECUTION_TS, InterfacingMetaProperties.NS_SYSTEM_INTERFACE, InterfacingMetaProperties.PROPERTY_UID_INTERFACE_EXECUTION_TS, false, 0);
                execution.Description = "Interface Execution Timestamp";               
                ret.Add(execution);

                SystemDesignMetaProperty executionEnd = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, CYVIVEX.Kernel.PropertyTypes.Datetime, InterfacingMetaProperties.PROPERTY_NAME_INTERFACE_EXECUTION_END_TS, InterfacingMetaProperties.NS_SYSTEM_INTERFACE, InterfacingMetaProperties.PROPERTY_UID_INTERFACE_EXECUTION_END_TS, false, 0);
                executionEnd.Description = "Interface Execution End Timestamp";
                ret.Add(executionEnd);

                // FullText index type is set on every Reference property in this method. INFO_TAG,
                // like IMPORT_TARGET, gets no meta reference id.
                SystemDesignMetaProperty infotag= SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, CYVIVEX.Kernel.PropertyTypes.Reference, InterfacingMetaProperties.PROPERTY_NAME_INFO_TAG, InterfacingMetaProperties.NS_SYSTEM_INTERFACE, InterfacingMetaProperties.PROPERTY_UID_INFO_TAG, false, 0);
                infotag.IndexType = PropertyIndexTypes.FullText;
                infotag.Description = "Additional Info Tag";               
                ret.Add(infotag);

                // The five definitions from here are all created and configured first and then
                // appended in creation order, which puts them at list positions 10 to 14.
                SystemDesignMetaProperty target_index = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.SelectiveList, InterfacingMetaProperties.PROPERTY_NAME_TARGET_PROPERTYINDEX, InterfacingMetaProperties.NS_SYSTEM_INTERFACE, InterfacingMetaProperties.PROPERTY_UID_TARGET_PROPERTYINDEX, false, 0);
                target_index.Description = "Index";

                // Bound to the CALCULATED_VALUE system list.
                SystemDesignMetaProperty target_calculation = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.SelectiveList, InterfacingMetaProperties.PROPERTY_NAME_CALCULATED_VALUE, InterfacingMetaProperties.NS_SYSTEM_INTERFACE, InterfacingMetaProperties.PROPERTY_UID_CALCULATED_VALUE, false, 0);
                target_calculation.Description = "Calculated Value";
                target_calculation.SetSelectiveList(Initialize.SystemUIDProvider.GetSystemUID(SystemObjects.CALCULATED_VALUE));

                SystemDesignMetaProperty external_pk = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Bool, InterfacingMetaProperties.PROPERTY_NAME_EXTERNAL_PK, InterfacingMetaProperties.NS_SYSTEM_INTERFACE, InterfacingMetaProperties.PROPERTY_UID_EXTERNAL_PK, false, 0);
                external_pk.Description = "Is external Primary Key";
                
                // This Reference gets both a FullText index and a meta reference id, here the
                // root-property reference defined in SystemDefinitions_V400.
                SystemDesignMetaProperty target_propertyname = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, InterfacingMetaProperties.PROPERTY_NAME_TARGET_PROPERTYNAME, InterfacingMetaProperties.NS_SYSTEM_INTERFACE, InterfacingMetaProperties.PROPERTY_UID_TARGET_PROPERTYNAME, false, 0);
                target_propertyname.IndexType = PropertyIndexTypes.FullText;
                target_propertyname.Description = "Import Target - Propertyname";
                target_propertyname.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYS_REF_ROOTPROPERTY);

                // Bound to the MAPPING_UPDATE_TYPE list, which is different from the
                // INTERFACE_UPDATE_TYPE list used for the first definition.
                SystemDesignMetaProperty updtype = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.SelectiveList, InterfacingMetaProperties.PROPERTY_NAME_UPDATE_TYPE, InterfacingMetaProperties.NS_SYSTEM_INTERFACE, InterfacingMetaProperties.PROPERTY_UID_UPDATE_TYPE, false, 0);               
                updtype.Description = "Update Type";
                updtype.SetSelectiveList(Initialize.SystemUIDProvider.GetSystemUID(SystemObjects.MAPPING_UPDATE_TYPE));

                // After the nine earlier Adds, these five land at positions 10 to 14 in the order
                // target_index, target_calculation, external_pk, target_propertyname, updtype.
                ret.Add(target_index);
                ret.Add(target_calculation);
                ret.Add(external_pk);
                ret.Add(target_propertyname);
                ret.Add(updtype);

                // Goes in the System.Main group and is bound to REF_UID_SYSREF_PROXYROOT as its
                // meta reference. Together with ITS and QUALITY, it fills positions 15 to 17.
                SystemDesignMetaProperty proxyreference = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, InterfacingMetaProperties.PROPERTY_NAME_LK_PROXYREFERENCE, InterfacingMetaProperties.NS_SYSTEM_MAIN, InterfacingMetaProperties.PROPERTY_UID_LK_PROXYREFERENCE, false, 0);
                proxyreference.IndexType = PropertyIndexTypes.FullText;
                proxyreference.Description = "Reference Proxy";
                proxyreference.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_PROXYROOT);

                // ITS is a Datetime property in the System.Main group with no binding.
                SystemDesignMetaProperty its = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Datetime, InterfacingMetaProperties.PROPERTY_NAME_ITS, InterfacingMetaProperties.NS_SYSTEM_MAIN, InterfacingMetaProperties.PROPERTY_UID_ITS, false, 0);
                its.Description = "Interface Timestamp";

                SystemDesignMetaProperty quality = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.SelectiveList, InterfacingMetaProperties.PROPERTY_NAME_QUALITY, InterfacingMetaProperties.NS_SYSTEM_MAIN, InterfacingMetaProperties.PROPERTY_UID_QUALITY, false, 0);
                quality.Description = "Quality of Value";

                // Added after all three are configured, in creation order.
                ret.Add(proxyreference);
                ret.Add(its);
                ret.Add(quality);

                // The fifteen import/export definitions below all use the System.Interface group
                // and 6 as the last argument. All of them are created before any is added.
                SystemDesignMetaProperty extExportTS = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, CYVIVEX.Kernel.PropertyTypes.Datetime, InterfacingMetaProperties.PROPERTY_NAME_EXTERNAL_EXPORT_TS, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.NS_SYSTEM_INTERFACE, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.PROPERTY_UID_EXTERNAL_EXPORT_TS, false, 6);
                extExportTS.Description = "Export Timstamp to third system";

                SystemDesignMetaProperty extImportTS = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, CYVIVEX.Kernel.PropertyTypes.Datetime, InterfacingMetaProperties.PROPERTY_NAME_EXTERNAL_IMPORT_TS, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.NS_SYSTEM_INTERFACE, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.PROPERTY_UID_EXTERNAL_IMPORT_TS, false, 6);
                extImportTS.Description = "Import Timestamp to third system";

                SystemDesignMetaProperty exportTS = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, CYVIVEX.Kernel.PropertyTypes.Datetime, InterfacingMetaProperties.PROPERTY_NAME_EXPORT_TS, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.NS_SYSTEM_INTERFACE, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.PROPERTY_UID_EXPORT_TS, false, 6);
                exportTS.Description = "Export Timestamp";

                SystemDesignMetaProperty importTS = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, CYVIVEX.Kernel.PropertyTypes.Datetime, InterfacingMetaProperties.PROPERTY_NAME_IMPORT_TS, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.NS_SYSTEM_INTERFACE, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.PROPERTY_UID_IMPORT_TS, false, 6);
                importTS.Description = "Import Timestamp";

                SystemDesignMetaProperty exportHash = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, CYVIVEX.Kernel.PropertyTypes.SelectiveList, InterfacingMetaProperties.PROPERTY_NAME_IMPORT_HASH, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.NS_SYSTEM_INTERFACE, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.PROPERTY_UID_IMPORT_HASH, false, 6);
                exportHash.Description = "Import Hashcode";

                SystemDesignMetaProperty importHash = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, CYVIVEX.Kernel.PropertyTypes.SelectiveList, InterfacingMetaProperties.PROPERTY_NAME_EXPORT_HASH, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.NS_SYSTEM_INTERFACE, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.PROPERTY_UID_EXPORT_HASH, false, 6);
                importHash.Description = "Export Hashcode";

                SystemDesignMetaProperty exportStatus = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, CYVIVEX.Kernel.PropertyTypes.SelectiveList, InterfacingMetaProperties.PROPERTY_NAME_EXPORT_STATUS, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.NS_SYSTEM_INTERFACE, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.PROPERTY_UID_EXPORT_STATUS, false, 6);
                exportStatus.Description = "Export Status";
                // EXPORT_STATUS and IMPORT_STATUS each get their own system list.
                exportStatus.SetSelectiveList(CYVIVEX.Data.Initialize.SystemUIDProvider.GetSystemUID(SystemObjects.EXPORT_STATUS));

                SystemDesignMetaProperty importStatus = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, CYVIVEX.Kernel.PropertyTypes.SelectiveList, InterfacingMetaProperties.PROPERTY_NAME_IMPORT_STATUS, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.NS_SYSTEM_INTERFACE, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.PROPERTY_UID_IMPORT_STATUS, false, 6);
                importStatus.Description = "Import Status";
                importStatus.SetSelectiveList(CYVIVEX.Data.Initialize.SystemUIDProvider.GetSystemUID(SystemObjects.IMPORT_STATUS));

                // Both delete-status properties point at the same DELETE_OBJECT_BEHAVIOUR list, so
                // any change to that list changes the choices for import and export alike.
                SystemDesignMetaProperty importDeleteState = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, CYVIVEX.Kernel.PropertyTypes.SelectiveList, InterfacingMetaProperties.PROPERTY_NAME_IMPORT_DELETE_STATUS, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.NS_SYSTEM_INTERFACE, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.PROPERTY_UID_IMPORT_DELETE_STATUS, false, 6);
                importDeleteState.Description = "Import Delete Status";
                importDeleteState.SetSelectiveList(CYVIVEX.Data.Initialize.SystemUIDProvider.GetSystemUID(SystemObjects.DELETE_OBJECT_BEHAVIOUR));

                SystemDesignMetaProperty exportDeleteState = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, CYVIVEX.Kernel.PropertyTypes.SelectiveList, InterfacingMetaProperties.PROPERTY_NAME_EXPORT_DELETE_STATUS, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.NS_SYSTEM_INTERFACE, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.PROPERTY_UID_EXPORT_DELETE_STATUS, false, 6);
                exportDeleteState.Description = "Export Delete Status";
                exportDeleteState.SetSelectiveList(CYVIVEX.Data.Initialize.SystemUIDProvider.GetSystemUID(SystemObjects.DELETE_OBJECT_BEHAVIOUR));

                // Another FullText-indexed Reference. No meta reference id is set on it.
                SystemDesignMetaProperty importTarget = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, CYVIVEX.Kernel.PropertyTypes.Reference, InterfacingMetaProperties.PROPERTY_NAME_IMPORT_TARGET, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.NS_SYSTEM_INTERFACE, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.PROPERTY_UID_IMPORT_TARGET, false, 6);
                importTarget.IndexType = PropertyIndexTypes.FullText;
                importTarget.Description = "Import Target";

                SystemDesignMetaProperty importVersion = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, CYVIVEX.Kernel.PropertyTypes.SelectiveList, InterfacingMetaProperties.PROPERTY_NAME_IMPORT_VERSION, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.NS_SYSTEM_INTERFACE, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.PROPERTY_UID_IMPORT_VERSION, false, 6);
                importVersion.Description = "Import Version";

                SystemDesignMetaProperty exportVersion = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, CYVIVEX.Kernel.PropertyTypes.SelectiveList, InterfacingMetaProperties.PROPERTY_NAME_EXPORT_VERSION, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.NS_SYSTEM_INTERFACE, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.PROPERTY_UID_EXPORT_VERSION, false, 6);
                exportVersion.Description = "Export Version";

                SystemDesignMetaProperty exportTargeVersionProperty = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, CYVIVEX.Kernel.PropertyTypes.SelectiveList, InterfacingMetaProperties.PROPERTY_NAME_EXPORT_TARGETVERSION, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.NS_SYSTEM_INTERFACE, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.PROPERTY_UID_EXPORT_TARGETVERSION, false, 6);
                exportTargeVersionProperty.Description = "Export Version Target";

                SystemDesignMetaProperty importTargeVersionProperty = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, CYVIVEX.Kernel.PropertyTypes.SelectiveList, InterfacingMetaProperties.PROPERTY_NAME_IMPORT_TARGETVERSION, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.NS_SYSTEM_INTERFACE, CYVIVEX.Data.SystemDefinitions.InterfacingMetaProperties.PROPERTY_UID_IMPORT_TARGETVERSION, false, 6);
                importTargeVersionProperty.Description = "Import Version Target";

                // The add order here does not follow the creation order above. The batch fills
                // positions 18 to 32, starting with EXTERNAL_EXPORT_TS at 18 and ending with
                // EXPORT_TARGETVERSION at 32. Reordering these calls changes only list order, not
                // any uid or name.
                ret.Add(extExportTS);
                ret.Add(exportTS);
                ret.Add(exportHash);
                ret.Add(exportStatus);
                ret.Add(extImportTS);
                ret.Add(importDeleteState);
                ret.Add(importTarget);
                ret.Add(importHash);
                ret.Add(importStatus);
                ret.Add(importTargeVersionProperty);
                ret.Add(exportDeleteState);
                ret.Add(importTS);
                ret.Add(exportVersion);
                ret.Add(importVersion);
                ret.Add(exportTargeVersionProperty);

                // The variable is typed as MetaProperty, the list's element type, instead of
                // SystemDesignMetaProperty. Only Description is used on it, which that type
                // exposes.
                MetaProperty externalKey = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.String, InterfacingMetaProperties.PROPERTY_NAME_EXTERNAL_KEY, InterfacingMetaProperties.NS_SYSTEM_INTERFACE, InterfacingMetaProperties.PROPERTY_UID_EXTERNAL_KEY, false, 0);
                externalKey.Description = "External Key";
                ret.Add(externalKey);

                // From here on, each definition is added right after it is configured, giving
                // positions 34 to 39 after EXTERNAL_KEY at 33.
                SystemDesignMetaProperty rootnodes=SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.String, InterfacingMetaProperties.PROPERTY_NAME_ROOT_NODES, InterfacingMetaProperties.NS_SYSTEM_INTERFACE, InterfacingMetaProperties.PROPERTY_UID_ROOT_NODES, false, 0);
                rootnodes.Description = "Root Nodes";
                ret.Add(rootnodes);

                SystemDesignMetaProperty interval = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.SelectiveList, InterfacingMetaProperties.PROPERTY_NAME_UPDATE_INTERVAL, InterfacingMetaProperties.NS_SYSTEM_INTERFACE, InterfacingMetaProperties.PROPERTY_UID_UPDATE_INTERVAL, false, 0);
                interval.Description = "Update Interval";
                ret.Add(interval);

                // SERVICE_LOGIN is a FullText-indexed Reference bound to REF_UID_SERVICE_LOGIN as
                // its meta reference.
                SystemDesignMetaProperty servicelogin = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, InterfacingMetaProperties.PROPERTY_NAME_SERVICE_LOGIN, InterfacingMetaProperties.NS_SYSTEM_INTERFACE, InterfacingMetaProperties.PROPERTY_UID_SERVICE_LOGIN, false, 0);
                servicelogin.IndexType = PropertyIndexTypes.FullText;
                servicelogin.Description = "Service Login";
                servicelogin.SetMetaReferenceID(Data.SystemDefinitions.SystemDefinitions_V400.REF_UID_SERVICE_LOGIN);
                ret.Add(servicelogin);


                // LAST_SCAN is a Datetime property with no binding.
                SystemDesignMetaProperty lastscan = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Datetime, InterfacingMetaProperties.PROPERTY_NAME_LAST_SCAN, InterfacingMetaProperties.NS_SYSTEM_INTERFACE, InterfacingMetaProperties.PROPERTY_UID_LAST_SCAN, false, 0);
                lastscan.Description = "Last Scan Time";
                ret.Add(lastscan);

                // The string factory takes no PropertyTypes argument and has one more trailing
                // number than the general factory. CONFIG and CYVIVEX_UID differ only in that last
                // number, 0 here against 50 below.
                SystemDesignMetaProperty configuration = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment, InterfacingMetaProperties.PROPERTY_NAME_CONFIG, InterfacingMetaProperties.NS_SYSTEM_INTERFACE, InterfacingMetaProperties.PROPERTY_UID_CONFIG, false, 0,0);
                configuration.Description = "Configuration";
                ret.Add(configuration);

                // This is the 39th and last definition added.
                SystemDesignMetaProperty ubikuid = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment, InterfacingMetaProperties.PROPERTY_NAME_CYVIVEX_UID, InterfacingMetaProperties.NS_SYSTEM_INTERFACE, InterfacingMetaProperties.PROPERTY_UID_CYVIVEX_UID, false, 0,50);
                ubikuid.Description = "Object UID";
                ret.Add(ubikuid);

                // The returned count is 9 + 5 + 3 + 15 + 7 = 39, one per Add call above.
                return ret;
            }
    }
}
