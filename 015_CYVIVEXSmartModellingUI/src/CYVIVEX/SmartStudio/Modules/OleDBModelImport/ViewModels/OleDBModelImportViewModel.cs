/*
 * Runs a spreadsheet import of meta model definitions inside a worksheet. The settings collection
 * holds every option, and GetConfiguration hands each reader only the values of its own group. The
 * readers are built with this view model, which offers Set and Add methods to store results and
 * Get methods to look them up. Analyze resets those stores, reads the whole workbook into tables,
 * runs the readers on the sheets the settings name, and gathers every model, children included,
 * into the import situation. Changing the file or a setting drops that situation, and Import and
 * the Show-in commands are enabled only while one exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Microsoft.Win32;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.Common.SmartModels;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Commands;
using CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Import;
using CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;

namespace CYVIVEX.SmartStudio.Modules.OleDBModelImport.ViewModels
{
    /// <summary>
    /// The Excel meta model import worksheet (.smmi): Pick chooses the workbook, Analyze reads its
    /// sheets (meta classes and proxies, selective lists, meta properties, meta proxy properties)
    /// with the readers as the settings configure them into a situation, Import queues that
    /// situation's models as changes of the worksheet (confirmed into the project like any
    /// worksheet's), and the Show-in commands open the situation in a graph. The workbook is read
    /// through OleDb (the ACE provider).
    /// </summary>
    [Export(typeof(OleDBModelImportViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class OleDBModelImportViewModel : WorksheetViewModel,
        ICommandHandler<PickFileCommandDefinition>, ICommandHandler<AnalyzeFileCommandDefinition>, ICommandHandler<ImportFileCommandDefinition>,
        ICommandHandler<OpenSituationInAppGraphCommandDefinition>, ICommandHandler<OpenSituationInInheritanceGraphCommandDefinition>, ICommandHandler<OpenSituationInProxyGraphCommandDefinition>
    {
        /// <summary>
        /// Group names that GetConfiguration filters by, so each reader receives only its own
        /// group's keys. SetElements also matches restored settings within their group.
        /// </summary>
        public const string SHEETS_GROUP = "Sheets";
        public const string METACLASS_GROUP = "MetaClass";
        public const string METAPROPERTY_GROUP = "MetaProperty";
        public const string METAPROXYPROPERTY_GROUP = "MetaProxyProperty";
        public const string SELECTIVELIST_GROUP = "SelectiveList";

        /// <summary>
        /// Every setting of every group, in the order added. GetElements and SetElements read and
        /// restore this collection.
        /// </summary>
        private readonly BindableCollection<SettingViewModel> _settings = new BindableCollection<SettingViewModel>();
        /// <summary>
        /// Reader result stores. Analyze replaces each with an empty one before reading, and the
        /// Set methods below swap in whole dictionaries.
        /// </summary>
        private Dictionary<string, SMMetaClass> _metaClasses = new Dictionary<string, SMMetaClass>();
        private Dictionary<string, SMMetaProxy> _metaProxies = new Dictionary<string, SMMetaProxy>();
        private Dictionary<SMMetaClass, SMScopedMetaClass> _scopes = new Dictionary<SMMetaClass, SMScopedMetaClass>();
        private Dictionary<string, SMMetaProperty> _metaProperties = new Dictionary<string, SMMetaProperty>();
        /// <summary>
        /// Keyed by sheet row index rather than by name; see GetMetaProperty(int).
        /// </summary>
        private Dictionary<int, SMMetaProperty> _metaPropertyTemplates = new Dictionary<int, SMMetaProperty>();
        private Dictionary<int, SMMetaProxyProperty> _metaProxyPropertyTemplates = new Dictionary<int, SMMetaProxyProperty>();
        private readonly List<SMSelectiveList> _selectiveLists = new List<SMSelectiveList>();
        /// <summary>
        /// Null until Analyze or ShowSituation sets it. A new file or a changed setting clears it,
        /// which disables Import and all three Show-in commands.
        /// </summary>
        private Situation _importSituation;
        private string _fileName;

        /// <summary>
        /// Registers the defaults a fresh worksheet shows: four sheet names, then for each group a
        /// flag and its column settings. SetElements may later replace any of them with saved
        /// settings.
        /// </summary>
        public OleDBModelImportViewModel()
            : base(null)
        {
            // Sheet names are matched case-insensitively, because ReadWorkbook builds its
            // dictionary that way.
            AddSetting(new StringSettingViewModel(SHEETS_GROUP, "MetaClassSheet", "MetaClasses"));
            AddSetting(new StringSettingViewModel(SHEETS_GROUP, "SelectiveListSheet", "SelectiveLists"));
            AddSetting(new StringSettingViewModel(SHEETS_GROUP, "MetaPropertySheet", "MetaProperties"));
            AddSetting(new StringSettingViewModel(SHEETS_GROUP, "MetaProxyPropertySheet", "MetaProxyProperties"));
            AddSetting(new BooleanSettingViewModel(METACLASS_GROUP, MetaClassReader.METACLASS_SHEET_HAS_NO_HEADERS_SETTING, false));
            // Key order matters, because AddColumns gives each key its position as the default
            // column. Here the meta class name defaults to "0" and the meta proxy external key to
            // "7".
            AddColumns(METACLASS_GROUP, MetaClassReader.METACLASS_NAME_COLUMN_SETTING, MetaClassReader.METACLASS_DESCRIPTION_COLUMN_SETTING,
                MetaClassReader.METACLASS_NAMESPACE_COLUMN_SETTING, MetaClassReader.METACLASS_PARENT_COLUMN_SETTING, MetaClassReader.METAPROXY_NAME_COLUMN_SETTING,
                MetaClassReader.METAPROXY_DESCRIPTION_COLUMN_SETTING, MetaClassReader.METAPROXY_NAMESPACE_COLUMN_SETTING, MetaClassReader.METAPROXY_EXTERNALKEY_COLUMN_SETTING);
            AddSetting(new BooleanSettingViewModel(METAPROPERTY_GROUP, MetaPropertyReader.IS_SIMPLE_MAPPING_SETTING, true));
            // The mapping start column is listed last and defaults to "7"; the reference target
            // defaults to "6".
            AddColumns(METAPROPERTY_GROUP, MetaPropertyReader.METAPROPERTY_NAME_COLUMN_SETTING, MetaPropertyReader.METAPROPERTY_DESCRIPTION_COLUMN_SETTING,
                MetaPropertyReader.METAPROPERTY_NAMESPACE_COLUMN_SETTING, MetaPropertyReader.METAPROPERTY_DATATYPE_COLUMN_SETTING, MetaPropertyReader.METAPROPERTY_LENGTH_COLUMN_SETTING,
                MetaPropertyReader.METAPROPERTY_SELECTIVELIST_COLUMN_SETTING, MetaPropertyReader.METAPROPERTY_REFERENCE_TARGET_COLUMN_SETTING, MetaPropertyReader.METAPROPERTY_2_METACLASS_MAPPING_START_COLUMN_SETTING);
            AddSetting(new BooleanSettingViewModel(METAPROXYPROPERTY_GROUP, MetaProxyPropertyReader.IS_SIMPLE_MAPPING_SETTING, true));
            // There are seven keys here, so the mapping start defaults to "6".
            AddColumns(METAPROXYPROPERTY_GROUP, MetaProxyPropertyReader.METAPROXYPROPERTY_NAME_COLUMN_SETTING, MetaProxyPropertyReader.METAPROXYPROPERTY_DESCRIPTION_COLUMN_SETTING,
                MetaProxyPropertyReader.METAPROXYPROPERTY_NAMESPACE_COLUMN_SETTING, MetaProxyPropertyReader.METAPROXYPROPERTY_DATATYPE_COLUMN_SETTING,
                MetaProxyPropertyReader.METAPROXYPROPERTY_CYVIVEX_PROPERTY_NAME_COLUMN_SETTING, MetaProxyPropertyReader.METAPROXYPROPERTY_REFERENCE_TARGET_PROXY_COLUMN_SETTING,
                MetaProxyPropertyReader.METAPROXYPROPERTY_2_METAPROXY_MAPPING_START_COLUMN_SETTING);
            // The selective list group has no column settings, so its configuration holds only
            // this one bool.
            AddSetting(new BooleanSettingViewModel(SELECTIVELIST_GROUP, SelectiveListReader.IS_SIMPLE_MAPPING_SETTING, true));
        }

        /// <summary>
        /// Each column setting names its column by index (the position of the key) or by header
        /// text.
        /// </summary>
        private void AddColumns(string group, params string[] keys)
        {
            // The default value is the index as text; for example, the third key gets "2".
            for (int i = 0; i < keys.Length; i++)
                AddSetting(new StringSettingViewModel(group, keys[i], i.ToString()));
        }

        private void AddSetting(SettingViewModel setting)
        {
            // Each setting gets its back-reference here before it is listed. The constructor and
            // SetElements both add settings through this method, so no setting is listed without
            // one.
            setting.Worksheet = this;
            _settings.Add(setting);
        }

        protected override string DefaultName => "ModelImport";

        /// <summary>
        /// The worksheet's own extension. The Show-in graphs are named with .smapp, .smmeta or
        /// .smmpx instead (see ExtensionOf).
        /// </summary>
        protected override string Extension => ".smmi";

        public override Uri IconSource => new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/import.png");

        #region Settings and file

        public BindableCollection<SettingViewModel> Settings
        {
            get { return _settings; }
        }

        /// <summary>
        /// A setting changed: the analysis made with the old settings is dropped.
        /// </summary>
        public void OnConfigurationUpdated(SettingViewModel setting)
        {
            // Clearing the situation keeps Import and the Show-in commands disabled until the next
            // Analyze, so models read under the old settings cannot be queued. IsDirty marks the
            // changed settings for saving.
            _importSituation = null;
            IsDirty = true;
            NotifyOfPropertyChange(() => ImportSituation);
        }

        /// <summary>
        /// The settings of a group as the readers take them: flags as bool, columns as column
        /// identifiers.
        /// </summary>
        public Dictionary<string, object> GetConfiguration(string group)
        {
            // Settings that are neither boolean nor string are skipped, and a later setting with
            // the same key overwrites an earlier one. In the selective list group the map holds
            // only the flag.
            var configuration = new Dictionary<string, object>();
            foreach (var setting in _settings.Where(s => s.SettingsGroup == group))
            {
                if (setting is BooleanSettingViewModel)
                    configuration[setting.SettingKey] = ((BooleanSettingViewModel)setting).Value;
                else if (setting is StringSettingViewModel)
                    configuration[setting.SettingKey] = new ColumnIdentifier(((StringSettingViewModel)setting).Value);
            }
            return configuration;
        }

        private string GetString(string group, string key)
        {
            // Gives null when no string setting with that group and key exists. Analyze turns that
            // null into an empty name, because TryGetValue throws on a null key.
            return (_settings.FirstOrDefault(s => s.SettingsGroup == group && s.SettingKey == key) as StringSettingViewModel)?.Value;
        }

        /// <summary>
        /// The workbook to import.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set
            {
                // The old situation described the previous workbook, so it is dropped. Both
                // properties are notified so bindings to either refresh.
                _fileName = value;
                _importSituation = null;
                NotifyOfPropertyChange(() => FileName);
                NotifyOfPropertyChange(() => ImportSituation);
            }
        }

        /// <summary>
        /// The models the last analysis read (null before an analysis).
        /// </summary>
        public Situation ImportSituation
        {
            get { return _importSituation; }
        }

        #endregion

        #region Reader results

        /// <summary>
        /// A null argument resets the store to an empty dictionary, so the lookups below never see
        /// a null store.
        /// </summary>
        public void SetMetaClasses(Dictionary<string, SMMetaClass> metaClasses)
        {
            _metaClasses = metaClasses ?? new Dictionary<string, SMMetaClass>();
        }

        public void SetMetaProxies(Dictionary<string, SMMetaProxy> metaProxies)
        {
            _metaProxies = metaProxies ?? new Dictionary<string, SMMetaProxy>();
        }

        public void SetScopes(Dictionary<SMMetaClass, SMScopedMetaClass> scopes)
        {
            _scopes = scopes ?? new Dictionary<SMMetaClass, SMScopedMetaClass>();
        }

        /// <summary>
        /// The named properties and the row templates are replaced together, each with the same
        /// null rule.
        /// </summary>
        public void SetMetaProperties(Dictionary<string, SMMetaProperty> metaProperties, Dictionary<int, SMMetaProperty> templates)
        {
            _metaProperties = metaProperties ?? new Dictionary<string, SMMetaProperty>();
            _metaPropertyTemplates = templates ?? new Dictionary<int, SMMetaProperty>();
        }

        /// <summary>
        /// Only the templates are kept here. Proxy properties reach the situation through each
        /// proxy's MetaProxyProperties.
        /// </summary>
        public void SetMetaProxyPropertyTemplates(Dictionary<int, SMMetaProxyProperty> templates)
        {
            _metaProxyPropertyTemplates = templates ?? new Dictionary<int, SMMetaProxyProperty>();
        }

        public void AddSelectiveList(SMSelectiveList selectiveList)
        {
            // A list is added only once; equality is decided by the list type through Contains. If
            // several lists share a name, GetSelectiveList returns the first one added.
            if (selectiveList != null && !_selectiveLists.Contains(selectiveList))
                _selectiveLists.Add(selectiveList);
        }

        public SMMetaClass GetMetaClass(string name)
        {
            SMMetaClass result;
            // A null name gives null and does not throw from TryGetValue. A missing name gives
            // null as well. The other name lookups follow the same rule.
            return name != null && _metaClasses.TryGetValue(name, out result) ? result : null;
        }

        public SMScopedMetaClass GetScopedMetaClass(SMMetaClass metaClass)
        {
            SMScopedMetaClass result;
            return metaClass != null && _scopes.TryGetValue(metaClass, out result) ? result : null;
        }

        public SMMetaProxy GetMetaProxy(string name)
        {
            SMMetaProxy result;
            return name != null && _metaProxies.TryGetValue(name, out result) ? result : null;
        }

        public SMMetaProperty GetMetaProperty(string name)
        {
            SMMetaProperty result;
            return name != null && _metaProperties.TryGetValue(name, out result) ? result : null;
        }

        /// <summary>
        /// The meta property defined on the row (row indices count the header row).
        /// </summary>
        public SMMetaProperty GetMetaProperty(int rowIndex)
        {
            SMMetaProperty result;
            // Row keys count the header row, so with one header row the first data row is index 1.
            return _metaPropertyTemplates.TryGetValue(rowIndex, out result) ? result : null;
        }

        public SMMetaProxyProperty GetMetaProxyPropertyTemplate(int rowIndex)
        {
            SMMetaProxyProperty result;
            return _metaProxyPropertyTemplates.TryGetValue(rowIndex, out result) ? result : null;
        }

        public SMSelectiveList GetSelectiveList(string name)
        {
            // A linear search by Name over the lists in the order they were added.
            return name != null ? _selectiveLists.FirstOrDefault(l => l.Name == name) : null;
        }

        #endregion

        #region Analyze and import

        /// <summary>
        /// Reads the workbook's sheets and builds the import situation from what the readers
        /// found.
        /// </summary>
        public void Analyze()
        {
            // Every store is reset first so a repeated analysis starts empty. The old situation
            // stays in place until the new one is assigned below.
            _metaClasses = new Dictionary<string, SMMetaClass>();
            _metaProxies = new Dictionary<string, SMMetaProxy>();
            _scopes = new Dictionary<SMMetaClass, SMScopedMetaClass>();
            _metaProperties = new Dictionary<string, SMMetaProperty>();
            _metaPropertyTemplates = new Dictionary<int, SMMetaProperty>();
            _metaProxyPropertyTemplates = new Dictionary<int, SMMetaProxyProperty>();
            _selectiveLists.Clear();

            // The whole workbook is read before any reader runs. When started from the Analyze
            // command, a missing file or provider throws here and HandleException reports the
            // error.
            var sheets = ReadWorkbook(FileName);

            DataTable table;
            // The readers run in a fixed order: meta classes, selective lists, meta properties,
            // meta proxy properties. A sheet whose name is not found is skipped without a message,
            // and its reader does not run.
            if (sheets.TryGetValue(GetString(SHEETS_GROUP, "MetaClassSheet") ?? "", out table))
            {
                var reader = new MetaClassReader(this);
                // The configuration is checked and applied before the sheet is read, so the read
                // uses this group's column settings.
                reader.CheckAndApplyConfiguration(table, GetConfiguration(METACLASS_GROUP));
                reader.ReadMetaClassSheet(table);
            }
            if (sheets.TryGetValue(GetString(SHEETS_GROUP, "SelectiveListSheet") ?? "", out table))
            {
                var reader = new SelectiveListReader(this);
                reader.CheckAndApplyConfiguration(table, GetConfiguration(SELECTIVELIST_GROUP));
                reader.ReadSelectiveListSheet(table);
            }
            if (sheets.TryGetValue(GetString(SHEETS_GROUP, "MetaPropertySheet") ?? "", out table))
            {
                var reader = new MetaPropertyReader(this);
                reader.CheckAndApplyConfiguration(table, GetConfiguration(METAPROPERTY_GROUP));
                reader.ReadMetaPropertySheet(table);
            }
            if (sheets.TryGetValue(GetString(SHEETS_GROUP, "MetaProxyPropertySheet") ?? "", out table))
            {
                var reader = new MetaProxyPropertyReader(this);
                reader.CheckAndApplyConfiguration(table, GetConfiguration(METAPROXYPROPERTY_GROUP));
                reader.ReadMetaProxyPropertySheet(table);
            }

            // Models come from every store, children included: the meta properties of meta
            // classes, the properties of proxies, and the items of selective lists.
            var situation = new Situation();
            situation.AllModels.AddRange(_metaClasses.Values);
            situation.AllModels.AddRange(_metaClasses.Values.SelectMany(m => m.MetaProperties));
            situation.AllModels.AddRange(_metaProperties.Values);
            situation.AllModels.AddRange(_metaProxies.Values);
            situation.AllModels.AddRange(_metaProxies.Values.SelectMany(p => p.MetaProxyProperties));
            situation.AllModels.AddRange(_scopes.Values);
            situation.AllModels.AddRange(_selectiveLists);
            situation.AllModels.AddRange(_selectiveLists.SelectMany(l => l.SelectiveItems));
            // Assigned only once the situation is complete. The notification then refreshes
            // ImportSituation bindings and the commands that depend on it.
            _importSituation = situation;
            NotifyOfPropertyChange(() => ImportSituation);
            // The reported count is the total number of gathered models across every kind.
            SmartModelerUIService.PostOutputMessage(this, string.Format("Analyzed {0}: {1} models", FileName, situation.AllModels.Count));
        }

        /// <summary>
        /// The workbook's sheets by name (without the trailing "$" OleDb adds), every row read as
        /// data (the readers handle header rows themselves).
        /// </summary>
        private static Dictionary<string, DataTable> ReadWorkbook(string fileName)
        {
            // Keys ignore case, so the setting "metaclasses" finds a sheet named MetaClasses.
            var sheets = new Dictionary<string, DataTable>(StringComparer.OrdinalIgnoreCase);
            // HDR=NO treats the first row as data, which is why row indices count the header row.
            // IMEX=1 reads columns of mixed type as text.
            var connectionString = string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=\"Excel 12.0;HDR=NO;IMEX=1\"", fileName);
            using (var connection = new OleDbConnection(connectionString))
            {
                connection.Open();
                var schema = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                foreach (DataRow row in schema.Rows)
                {
                    var sheet = row["TABLE_NAME"].ToString();
                    // OleDb quotes sheet names that contain spaces. Trimming the quotes and then
                    // the trailing $ turns 'My Sheet$' into My Sheet.
                    var name = sheet.Trim('\'').TrimEnd('$');
                    var table = new DataTable(name);
                    // The query keeps the $, which addresses the whole sheet, and the brackets
                    // allow spaces in the name.
                    using (var adapter = new OleDbDataAdapter(string.Format("SELECT * FROM [{0}]", sheet.Trim('\'')), connection))
                        adapter.Fill(table);
                    // Two schema entries that trim to the same name leave only the later table.
                    sheets[name] = table;
                }
            }
            return sheets;
        }

        /// <summary>
        /// Queues the analysed models as added models of the worksheet.
        /// </summary>
        public void Import()
        {
            // With no analysis there is nothing to queue; the command's Update disables Import in
            // that case as well.
            if (_importSituation == null)
                return;
            // Every model in the situation is logged as Added. Nothing here checks the project for
            // an existing model.
            var changes = new SmartModelChangeLog(true);
            foreach (var model in _importSituation.AllModels)
                changes.Add(model, Added.Instance);
            QueueChanges(changes, true);
        }

        /// <summary>
        /// An externally supplied situation also becomes the import situation, so Import and the
        /// Show-in commands work without an Analyze. The returned task is already completed.
        /// </summary>
        public override Task ShowSituation(Situation situation, Source primarySource, CancellationToken? cancelToken, string situationInfo = null)
        {
            _importSituation = situation;
            Situation = situation;
            WorksheetInfo = situationInfo;
            NotifyOfPropertyChange(() => ImportSituation);
            return Task.FromResult(0);
        }

        #endregion

        #region Worksheet elements

        /// <summary>
        /// Elements that are not settings are ignored. A restored setting that equals an existing
        /// one in the same group replaces it; otherwise it is added. Either way it goes through
        /// AddSetting, gets this worksheet, and ends up last in the collection.
        /// </summary>
        public override Task SetElements(ICollection<ViewModelBase> value)
        {
            foreach (var setting in value.OfType<SettingViewModel>())
            {
                var existing = _settings.FirstOrDefault(s => s.Equals(setting) && s.SettingsGroup == setting.SettingsGroup);
                if (existing != null)
                    _settings.Remove(existing);
                AddSetting(setting);
            }
            return Task.FromResult(0);
        }

        public override List<ViewModelBase> GetElements()
        {
            // Only the settings are returned; the file name and the analysed models are not
            // elements.
            return _settings.Cast<ViewModelBase>().ToList();
        }

        #endregion

        #region Commands

        void ICommandHandler<PickFileCommandDefinition>.Update(Command command)
        {
            // Picking is blocked while an analysis holds a busy token.
            command.Enabled = !IsBusy;
        }

        Task ICommandHandler<PickFileCommandDefinition>.Run(Command command)
        {
            PickFile();
            return Task.FromResult(0);
        }

        /// <summary>
        /// Lets the user pick the workbook (from the toolbar or the worksheet's view).
        /// </summary>
        public void PickFile()
        {
            // Only .xls and .xlsx files are offered. Cancelling the dialog leaves FileName and the
            // situation unchanged.
            var dialog = new OpenFileDialog { Filter = "Excel workbooks (*.xls;*.xlsx)|*.xls;*.xlsx" };
            if (dialog.ShowDialog() == true)
                FileName = dialog.FileName;
        }

        void ICommandHandler<AnalyzeFileCommandDefinition>.Update(Command command)
        {
            // File.Exists returns false for a null name, so Analyze stays disabled until a file is
            // picked.
            command.Enabled = !IsBusy && File.Exists(FileName);
        }

        async Task ICommandHandler<AnalyzeFileCommandDefinition>.Run(Command command)
        {
            // The busy token disables Pick, Analyze and Import while Analyze runs on a pool
            // thread. The finally block removes the token even when Analyze throws, and
            // HandleException reports the exception so it does not escape.
            var token = AddBusyToken("Analyze " + FileName);
            try
            {
                await Task.Run(() => Analyze());
            }
            catch (Exception ex)
            {
                HandleException(ex, "Analyze");
            }
            finally
            {
                RemoveBusyToken(token);
            }
        }

        void ICommandHandler<ImportFileCommandDefinition>.Update(Command command)
        {
            // Both conditions must hold: no busy token, and an analysed situation.
            command.Enabled = !IsBusy && _importSituation != null;
        }

        Task ICommandHandler<ImportFileCommandDefinition>.Run(Command command)
        {
            Import();
            return Task.FromResult(0);
        }

        void ICommandHandler<OpenSituationInAppGraphCommandDefinition>.Update(Command command)
        {
            // The Show-in commands check only for a situation, not for IsBusy.
            command.Enabled = _importSituation != null;
        }

        Task ICommandHandler<OpenSituationInAppGraphCommandDefinition>.Run(Command command)
        {
            // Each Show-in command asks IoC for its graph; whether the instance is new or shared
            // depends on that graph's export.
            return ShowIn(IoC.Get<ApplicationGraphViewModel>());
        }

        void ICommandHandler<OpenSituationInInheritanceGraphCommandDefinition>.Update(Command command)
        {
            command.Enabled = _importSituation != null;
        }

        Task ICommandHandler<OpenSituationInInheritanceGraphCommandDefinition>.Run(Command command)
        {
            return ShowIn(IoC.Get<InheritanceGraphViewModel>());
        }

        void ICommandHandler<OpenSituationInProxyGraphCommandDefinition>.Update(Command command)
        {
            command.Enabled = _importSituation != null;
        }

        Task ICommandHandler<OpenSituationInProxyGraphCommandDefinition>.Run(Command command)
        {
            return ShowIn(IoC.Get<MetaProxyGraphViewModel>());
        }

        /// <summary>
        /// Does nothing when there is no situation. Otherwise it builds a fresh situation, so the
        /// import situation itself is not changed.
        /// </summary>
        private Task ShowIn(WorksheetViewModel graph)
        {
            if (_importSituation == null)
                return Task.FromResult(0);
            var situation = new Situation();
            // Only the models that the graph's filter predicate accepts are passed on.
            situation.AllModels.AddRange(_importSituation.AllModels.Where(graph.GetFilterPredicate().Invoke));
            // The graph is named after the workbook, so Model.xlsx shown in the application graph
            // becomes Model.smapp. With a null FileName the name is just the extension.
            graph.WorksheetName = Path.GetFileNameWithoutExtension(FileName) + ExtensionOf(graph);
            // The document is opened in the shell before its situation is shown. The workbook path
            // is passed as the situation info.
            IoC.Get<IShell>().OpenDocument(graph);
            return graph.ShowSituation(situation, Source.LOCAL, graph.FetchCancellationToken(), FileName);
        }

        private static string ExtensionOf(WorksheetViewModel graph)
        {
            // The types are tested in this order; any other graph, including the application
            // graph, gets .smapp.
            if (graph is MetaProxyGraphViewModel) return ".smmpx";
            if (graph is InheritanceGraphViewModel) return ".smmeta";
            return ".smapp";
        }

        #endregion
    }
}
