/*
 * Builds the system selective lists, each generated from an enum type, registers each one with the
 * environment under its SystemObjects key and keeps it in a local collection. The lists are
 * created lazily: reading SystemSelectiveLists runs Initialize while that collection is empty and
 * then hands out a copy. Initialize runs version-grouped steps from the base set up to 2.4, and
 * most groups add their lists only when CheckMinimumVersionRequirement passes for a database
 * version constant, so an older database yields fewer lists. Every list is built the same way:
 * create it from the enum, name it after its SystemObjects member, assign that member's system
 * UID, register it, then add it locally.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Content.ACM;
using CYVIVEX.DataExchange;
using CYVIVEX.Document;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.Initialize {

    /// <summary>
    /// Default system selective list provider
    /// </summary>
    internal class SelectiveListInitializer : ISelectiveListInitializer
    {

        /// <summary>
        /// Default system selective list items
        /// </summary>
        protected CYVIVEX.Kernel.CYVIVEXClassList<SelectiveList> m_selectiveLists = new CYVIVEX.Kernel.CYVIVEXClassList<SelectiveList>();

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="environment"></param>
        public SelectiveListInitializer(CYVIVEXEnvironment environment)
        {

            // The environment stored here is used for every version check, every list construction
            // and every registration below.
            Environment = environment;

        }

        /// <summary>
        /// Gets the CYVIVEX environment
        /// </summary>
        protected CYVIVEXEnvironment Environment { get; set; }


        /// <summary>
        /// Gets a copy of the system selective lists
        /// </summary>
        public CYVIVEX.Kernel.CYVIVEXClassList<SelectiveList> SystemSelectiveLists
        {
            // The collection doubles as the initialized flag, so an empty collection triggers
            // Initialize on read. Callers get a new list holding the same SelectiveList objects,
            // so adding or removing entries in it leaves this initializer's collection unchanged.
            get
            {
                if (!Initialized())
                    this.Initialize();

                var list = new CYVIVEX.Kernel.CYVIVEXClassList<SelectiveList>();
                list.AddRange(m_selectiveLists);
                return list;
            }
        }

        /// <summary>
        /// Has list be initialized
        /// </summary>
        /// <returns></returns>
        private bool Initialized()
        {
            // Count above zero stands in for a flag; InitializeStandardLists adds the
            // PropertyTypes list with no version check, so a completed Initialize normally makes
            // this true.
            return m_selectiveLists.Count > 0;
        }

        /// <summary>
        /// Adds a new system selective list
        /// </summary>
        /// <param name="list"></param>
        protected void AddSelectiveList(SelectiveList list)
        {

            // Null lists are ignored. This only records the list locally; registration with the
            // environment happens separately at each call site.
            if (list != null)
                m_selectiveLists.AddUnique(list);
        }

        private void InitializeStandardLists()
        {

            // System.PropertyTypes
            SystemSelectiveList ssl1_1 = new SystemSelectiveList(Environment, typeof(PropertyTypes));

            // The Code item is removed when the database is older than V211_CodePropertyType, so
            // property type lists on such databases lack that entry; the Thumbnail item is removed
            // next on every version.
            if (!Environment.CheckMinimumVersionRequirement(CYVIVEXDatabaseVersions.V211_CodePropertyType))
                ssl1_1.RemoveSelectiveItem((int)PropertyTypes.Code);

            // Also Thumbnail (16) cannot be addd as property (in later versions we may allow this) (B305)
            ssl1_1.RemoveSelectiveItem((int)PropertyTypes.Thumbnail);

            // nameof yields the member name, for example "PropertyTypeSelectiveList", and the UID
            // comes from the same member, so the name and the UID stay tied to one SystemObjects
            // key.
            ssl1_1.Name = nameof(SystemObjects.PropertyTypeSelectiveList);
            ssl1_1.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.PropertyTypeSelectiveList));

            // The environment is keyed explicitly by the SystemObjects member; AddSelectiveList
            // only records the list for SystemSelectiveLists.
            Environment.AddSystemObject(SystemObjects.PropertyTypeSelectiveList, ssl1_1);
            AddSelectiveList(ssl1_1);

            // #2 System.SystemObjects

            SystemSelectiveList ssl1_2 = new SystemSelectiveList(Environment, typeof(SystemObjects));
            // The same pattern applies to the SystemObjects enum itself; every list in this
            // method, through the data exchange list, is added on every database version.
            ssl1_2.Name = nameof(SystemObjects.SystemObjectsSelectiveList);
            ssl1_2.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.SystemObjectsSelectiveList));

            Environment.AddSystemObject(SystemObjects.SystemObjectsSelectiveList, ssl1_2);
            AddSelectiveList(ssl1_2);

            // #3 System.SystemStrings

            SystemSelectiveList ssl1_3 = new SystemSelectiveList(Environment, typeof(SystemStrings));
            ssl1_3.Name = nameof(SystemObjects.SystemStringsSelectiveList);
            ssl1_3.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.SystemStringsSelectiveList));

            Environment.AddSystemObject(SystemObjects.SystemStringsSelectiveList, ssl1_3);
            AddSelectiveList(ssl1_3);

            // #4 System.SystemSettings

            SystemSelectiveList ssl1_4 = new SystemSelectiveList(Environment, typeof(SystemSettings));
            ssl1_4.Name = nameof(SystemObjects.SystemSettingsSelectiveList);
            ssl1_4.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.SystemSettingsSelectiveList));

            Environment.AddSystemObject(SystemObjects.SystemSettingsSelectiveList, ssl1_4);
            AddSelectiveList(ssl1_4);

            // #6 System.ConditionalOperator

            SystemSelectiveList ssl1_6 = new SystemSelectiveList(Environment, typeof(RuleOperator));
            ssl1_6.Name = nameof(SystemObjects.ConditionalOperatorSelectiveList);
            ssl1_6.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.ConditionalOperatorSelectiveList));

            Environment.AddSystemObject(SystemObjects.ConditionalOperatorSelectiveList, ssl1_6);
            AddSelectiveList(ssl1_6);

            // #7 ACMSelectiveList

            SystemSelectiveList ssl1_7 = new SystemSelectiveList(Environment, typeof(DeviceStatus));
            // The device status list comes from the ACM namespace and, like the lists above, has
            // no version check.
            ssl1_7.Name = nameof(SystemObjects.DeviceStatusSelectiveList);
            ssl1_7.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.DeviceStatusSelectiveList));

            Environment.AddSystemObject(SystemObjects.DeviceStatusSelectiveList, ssl1_7);
            AddSelectiveList(ssl1_7);

            // Report type
            var rt1_7 = new SystemSelectiveList(Environment, typeof(ReportType));
            // Report types use a differently named variable but follow the same steps and are
            // added unconditionally.
            rt1_7.Name = nameof(SystemObjects.ReportTypeSelectiveList);
            rt1_7.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.ReportTypeSelectiveList));

            Environment.AddSystemObject(SystemObjects.ReportTypeSelectiveList, rt1_7);
            AddSelectiveList(rt1_7);

            // Data exchange (V2_0)
            var ssl1_8 = new SystemSelectiveList(Environment, typeof(DataExchangeImportStatus));
            // The import status enum is registered under the DataExchangeStatusSelectiveList key,
            // so the list's name differs from its enum type's name.
            ssl1_8.Name = nameof(SystemObjects.DataExchangeStatusSelectiveList);
            ssl1_8.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.DataExchangeStatusSelectiveList));

            Environment.AddSystemObject(SystemObjects.DataExchangeStatusSelectiveList, ssl1_8);
            AddSelectiveList(ssl1_8);

        }

        private void InitializeStandardListsVersion2_0()
        {

            // The property index type list exists only from V202_PartialLiveMode on; below that
            // version this method adds nothing.
            if (Environment.CheckMinimumVersionRequirement(CYVIVEXDatabaseVersions.V202_PartialLiveMode))
            {

                // PropertyIndexType (V2_0)
                var ssl2_1 = new SystemSelectiveList(Environment, typeof(PropertyIndexTypes));
                ssl2_1.Name = nameof(SystemObjects.PropertyIndexTypeSelectiveList);
                ssl2_1.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.PropertyIndexTypeSelectiveList));

                Environment.AddSystemObject(SystemObjects.PropertyIndexTypeSelectiveList, ssl2_1);
                AddSelectiveList(ssl2_1);

            }
        }

        private void InitializeStandardListsVersion2_1()
        {

            // One variable is reused for every list here; each list is registered and stored
            // before the variable is reassigned, so no earlier list is lost.
            SystemSelectiveList list = null;

            // The two checks are independent: a database at V210_Thumbnails but below V2_1_16 gets
            // the byte stream list only, without the ACM visibility and proxy lists.
            if (Environment.CheckMinimumVersionRequirement(CYVIVEXDatabaseVersions.V210_Thumbnails))
            {

                // Byte stream type (V2_1)
                list = new SystemSelectiveList(Environment, typeof(ByteStreamTypes));
                list.Name = nameof(SystemObjects.ByteStreamTypeSelectiveList);
                list.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.ByteStreamTypeSelectiveList));

                Environment.AddSystemObject(SystemObjects.ByteStreamTypeSelectiveList, list);
                AddSelectiveList(list);

            }

            // From V2_1_16 three lists are added together: ACM visibility, proxy type and proxy
            // import status.
            if (Environment.CheckMinimumVersionRequirement(CYVIVEXDatabaseVersions.V2_1_16))
            {

                // ACM visibility (V2_1)
                 list = new SystemSelectiveList(Environment, typeof(ACMVisibility));
                 list.Name = nameof(SystemObjects.ACMVisibilitySelectiveList);
                 list.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.ACMVisibilitySelectiveList));

                 Environment.AddSystemObject(SystemObjects.ACMVisibilitySelectiveList, list);
                 AddSelectiveList(list);

                 // Data proxy type (V2_1)
                 list = new SystemSelectiveList(Environment, typeof(Interface.ProxyType));
                 list.Name = nameof(SystemObjects.DataProxyTypeSelectiveList);
                 list.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.DataProxyTypeSelectiveList));

                 Environment.AddSystemObject(SystemObjects.DataProxyTypeSelectiveList, list);
                 AddSelectiveList(list);

                 // Data proxy status (V2_1)
                 list = new SystemSelectiveList(Environment, typeof(Interface.ProxyImportStatus));
                 // This SystemObjects member ends in "List" rather than "SelectiveList", so both
                 // the list name and its UID key carry that shorter name.
                 list.Name = nameof(SystemObjects.DataProxyImportStatusList);
                 list.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.DataProxyImportStatusList));

                 Environment.AddSystemObject(SystemObjects.DataProxyImportStatusList, list);
                 AddSelectiveList(list);
            }

        }

        private void InitializeStandardListsVersion2_2()
        {

            SystemSelectiveList list = null;

            // Four separate checks, V2_2_0 through V2_2_3, add lists one version step at a time; a
            // database at V2_2_1 gets the kernel version and value compare mode lists but none of
            // the proxy export or interface lists.
            if (Environment.CheckMinimumVersionRequirement(CYVIVEXDatabaseVersions.V2_2_0))
            {

                // Kernel versions (V2_2)
                list = new SystemSelectiveList(Environment, typeof(KernelVersions));
                list.Name = nameof(SystemObjects.KernelVersionsSelectiveList);
                list.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.KernelVersionsSelectiveList));

                Environment.AddSystemObject(SystemObjects.KernelVersionsSelectiveList, list);
                AddSelectiveList(list);

            }

            if (Environment.CheckMinimumVersionRequirement(CYVIVEXDatabaseVersions.V2_2_1))
            {

                // Value compare modes (V2_2_1)
                list = new SystemSelectiveList(Environment, typeof(ValueCompareModes));
                list.Name = nameof(SystemObjects.ValueCompareModesSelectiveList);
                list.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.ValueCompareModesSelectiveList));

                Environment.AddSystemObject(SystemObjects.ValueCompareModesSelectiveList, list);
                AddSelectiveList(list);

            }

            if (Environment.CheckMinimumVersionRequirement(CYVIVEXDatabaseVersions.V2_2_2))
            {

                // DataProxyExport status (V2_2_2)
                list = new SystemSelectiveList(Environment, typeof(Interface.ProxyExportStatus));
                list.Name = nameof(SystemObjects.DataProxyExportStatusList);
                list.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.DataProxyExportStatusList));

                Environment.AddSystemObject(SystemObjects.DataProxyExportStatusList, list);
                AddSelectiveList(list);

                // DataProxyExport update modes (V2_2_2)
                list = new SystemSelectiveList(Environment, typeof(Interface.ProxyUpdateModes));
                list.Name = nameof(SystemObjects.DataProxyUpdateModesList);
                list.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.DataProxyUpdateModesList));

                Environment.AddSystemObject(SystemObjects.DataProxyUpdateModesList, list);
                AddSelectiveList(list);

            }

            // V2_2_3 adds three interface lists: handshake modes, execution status and update
            // modes.
            if (Environment.CheckMinimumVersionRequirement(CYVIVEXDatabaseVersions.V2_2_3))
            {

                // Interface.HandShakeModes
                list = new SystemSelectiveList(Environment, typeof(Interface.HandshakeModes));
                list.Name = nameof(SystemObjects.InterfaceHandShakeModesList);
                list.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.InterfaceHandShakeModesList));

                Environment.AddSystemObject(SystemObjects.InterfaceHandShakeModesList, list);
                AddSelectiveList(list);

                // Interface.InterfaceExecutionStatus
                list = new SystemSelectiveList(Environment, typeof(Interface.InterfaceExecutionStatus));
                list.Name = nameof(SystemObjects.InterfaceExecutionStatusList);
                list.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.InterfaceExecutionStatusList));

                Environment.AddSystemObject(SystemObjects.InterfaceExecutionStatusList, list);
                AddSelectiveList(list);

                // Interface.InterfaceUpdateModes
                list = new SystemSelectiveList(Environment, typeof(Interface.InterfaceUpdateModes));
                list.Name = nameof(SystemObjects.InterfaceUpdateModesList);
                list.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.InterfaceUpdateModesList));

                Environment.AddSystemObject(SystemObjects.InterfaceUpdateModesList, list);
                AddSelectiveList(list);

            }

        }

        private void InitializeStandardListsVersion2_3()
        {

            SystemSelectiveList list = null;

            // The three control lists for UI action keys, parameter keys and parameter evaluation
            // types appear together and only from V2_3_2 on.
            if (Environment.CheckMinimumVersionRequirement(CYVIVEXDatabaseVersions.V2_3_2))
            {

                // UIActionKey (V2_3_2) SL1_12 (V2.3.2) BDM6
                list = new SystemSelectiveList(Environment, typeof(Controls.UIActionKey));
                list.Name = nameof(SystemObjects.UIActionKeySelectiveList);
                list.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.UIActionKeySelectiveList));

                Environment.AddSystemObject(SystemObjects.UIActionKeySelectiveList, list);
                AddSelectiveList(list);

                // ParameterKey (V2_3_2) SL1_13 (V2.3.2) BDM6
                list = new SystemSelectiveList(Environment, typeof(Controls.ParameterKey));
                list.Name = nameof(SystemObjects.ParameterKeySelectiveList);
                list.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.ParameterKeySelectiveList));

                Environment.AddSystemObject(SystemObjects.ParameterKeySelectiveList, list);
                AddSelectiveList(list);

                // ParameterEvaluationType (V2_3_2) SL1_14 (V2.3.2) BDM6
                list = new SystemSelectiveList(Environment, typeof(Controls.ParameterEvaluationType));
                list.Name = nameof(SystemObjects.ParameterEvaluationTypeSelectiveList);
                list.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.ParameterEvaluationTypeSelectiveList));

                Environment.AddSystemObject(SystemObjects.ParameterEvaluationTypeSelectiveList, list);
                AddSelectiveList(list);
            }


        }

        /// <summary>
        /// Initializes the system lists
        /// </summary>
        /// <returns></returns>
        public virtual bool Initialize()
        {

            // The groups run in a fixed order, so lists are registered from the base set upward;
            // each group checks its own version, and none depends on an earlier group having added
            // anything.
            InitializeStandardLists();
            InitializeStandardListsVersion2_0();
            InitializeStandardListsVersion2_1();
            InitializeStandardListsVersion2_2();
            InitializeStandardListsVersion2_3();

            SystemSelectiveList ssl2_4 = null;

            // The user rights list is built directly in Initialize rather than in a helper, and
            // only from V2_4_0 on.
            if (Environment.CheckMinimumVersionRequirement(CYVIVEXDatabaseVersions.V2_4_0))
            {
                // UserRights (V2_4_0)

                ssl2_4 = new SystemSelectiveList(Environment, typeof(UserRights));
                ssl2_4.Name = nameof(SystemObjects.UserRightsSelectiveList);
                ssl2_4.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.UserRightsSelectiveList));

                Environment.AddSystemObject(SystemObjects.UserRightsSelectiveList, ssl2_4);
                AddSelectiveList(ssl2_4);

            }

            // Nothing in this method reports failure through the result; it returns true on every
            // path.
            return true;

        }
    }
}
