/*
 * Backs the studio's start page as one shared view model: it lists recent database connections,
 * recent projects and local video files, connects to one database at a time, and backs up or
 * restores a database and its file storage. Recent connections and projects are read from
 * RecentSettings.Default at construction and written back whenever one is added or removed.
 * Connect, Disconnect and the selection setters keep CurrentConnection, the web services view
 * model and the environment on SmartModelerObjectService in step. A connection can be saved to and
 * loaded from a .smconnection XML file, and a dropped .smconnection or .bacpac file leads to that
 * loading or to a database import. Backup and restore run an external command-line tool or the
 * file system helpers off the UI thread, wrapped in busy tokens and IsBusy flags.
 */
using Caliburn.Micro;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using CYVIVEX.Injection;
using CYVIVEX.Kernel;
using CYVIVEX.SmartModelling.UI.Commands;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector;
using CYVIVEX.SmartModelling.UI.Events;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Menu;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartStudio.Modules.DBConnection.Commands;
using CYVIVEX.SmartStudio.Modules.EnvironmentEditor.Commands;
using CYVIVEX.SmartStudio.Modules.ProjectEditor.ViewModels;
using CYVIVEX.SmartStudio.Modules.ProjectView;
using CYVIVEX.SmartStudio.Modules.WebServices.ViewModels;
using CYVIVEX.SmartStudio.Startup;
using CYVIVEX.SmartStudio.Tools;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;
namespace CYVIVEX.SmartStudio.Modules.DBConnection.ViewModels
{
    /// <summary>
    /// MEF exports one shared instance as the start module, so every importer of IStartModule gets
    /// the same lists and the same current connection.
    /// </summary>
    [Export(typeof(IStartModule)), PartCreationPolicy(CreationPolicy.Shared)]
    public class DBConnectionViewModel : PersistedDocument, IStartModule, ICanImportFile, IHasContextMenu,
        ICommandHandler<ExportDBCommandDefinition>,ICommandHandler<ImportDBCommandDefinition>
    {
        #region Fields

        /// <summary>
        /// Backing fields for the three lists; each is created on first read by its property, so
        /// the lists are never null when read through the properties.
        /// </summary>
        BindableCollection<IDBConnection> _connections;
        BindableCollection<IProjectSetting> _projects;
        BindableCollection<VideoViewModel> _videos;
        IDBConnection _currentConnection;
        /// <summary>
        /// _selectedItem and _currentConnection normally hold the same object, because the
        /// SelectedItem setter also assigns CurrentConnection.
        /// </summary>
        IDBConnection _selectedItem;
        /// <summary>
        /// Holds the path of a file being dragged over the page, for ImportFileName; it is set
        /// while a valid file hovers and cleared when it leaves or is dropped.
        /// </summary>
        string _draggedFileName;
        #endregion

        #region Constructor

        [ImportingConstructor]
        public DBConnectionViewModel()
        {
            // The document gets its default file name before the context commands and the recent
            // lists are loaded.
            New("DBConnection.smconnection");
            CommandList = CYVIVEX.SmartModelling.UI.Services.SmartModelerUIService.GetContextCommands(this.GetType());
            // Loading recent connections also appends the dummy entry that later inserts keep at
            // the end of Connections.
            LoadRecentDBSettings();
            LoadRecentProjectSettings();
            LoadRecentVideos();
        }

        /// <summary>
        /// The start page opened as the studio starts: a recent connection marked AutoConnect is connected.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Only the first recent connection with AutoConnect set is connected, and the returned
            // task is not awaited, so initialization finishes while the database is still opening.
            var autoConnect = Connections.OfType<DBSettings>().FirstOrDefault(c => c.AutoConnect);
            if (autoConnect != null)
                Connect(autoConnect);
        }

        public override void CanClose(Action<bool> callback)
        {

            // Runs the close check as a Caliburn coroutine; the callback receives true unless the
            // DocumentCloseResult step cancelled, so the shell closes the page only when that step
            // lets it through.
            Coroutine.BeginExecute(CanClose().GetEnumerator(), null, (s, e) => callback(!e.WasCancelled));
        }
        IEnumerable<IResult> CanClose()
        {
            yield return new DocumentCloseResult(IsDirty, DisplayName);
        }
        #endregion

        #region Properties
        public BindableCollection<ContextMenuViewModel> CommandList { get; set; }
        public BindableCollection<IDBConnection> Connections
        {
            // Creates the list on first read, so the collection exists even when the setter was
            // never called.
            get { return _connections ?? (_connections = new BindableCollection<IDBConnection>()); }
            set { _connections = value; }
        }
        public BindableCollection<IProjectSetting> Projects
        {
            get { return _projects ?? (_projects = new BindableCollection<IProjectSetting>()); }
            set { _projects = value; }
        }
        public BindableCollection<VideoViewModel> Videos
        {
            get { return _videos ?? (_videos = new BindableCollection<VideoViewModel>()); }
            set { _videos = value; }
        }
        public IDBConnection CurrentConnection
        {
            get { return _currentConnection; }
            // Each assignment also hands the connection to the web services view model, which is
            // resolved from IoC on every access, so both views share one current connection.
            set
            {
                _currentConnection = value;
                WebServicesViewModel.DBConnection = _currentConnection;
                NotifyOfPropertyChange(() => CurrentConnection);
            }
        }

        public WebServicesViewModel WebServicesViewModel
        {
            get { return IoC.Get<WebServicesViewModel>(); }
        }
        /// <summary>
        /// Recomputed on each read from the IsConnected flags, so Connect and Disconnect raise its
        /// change notification by hand.
        /// </summary>
        public bool HasConnection
        {
            get { return Connections.FirstOrDefault(a => a.IsConnected) != null; }
            set { }
        }

        public override string DisplayName
        {
            get { return "Start"; }
        }

        public IDBConnection SelectedItem
        {
            get { return _selectedItem; }
            // Assigning the selection also assigns CurrentConnection, so a pick in the list drives
            // the web services view and the Save and Export commands.
            set
            {
                _selectedItem = value;
                CurrentConnection = _selectedItem;
            }
        }
        #endregion

        #region Methods

        #region Connection
        /// <summary>
        /// Creates an enabled, unsaved connection, places it in the list and shows it in the
        /// inspector for editing; it joins the recent settings only after a successful Connect.
        /// </summary>
        public void AddConnection()
        {
            DBSettings connection = new DBSettings()
            {
                IsEnabled = true,
                Name = "UBIKDB"
            };
            // Inserting at Count - 1 keeps the dummy entry last: with [dummy] the new item goes to
            // index 0, giving [new, dummy]; with [A, dummy] it goes to index 1, giving [A, new,
            // dummy].
            Connections.Insert(Connections.Count - 1, connection);
            IoC.Get<IInspectorTool>().SelectedObject = connection.InspectableObject;
            IoC.Get<IShell>().ShowTool<IInspectorTool>();
        }
        #endregion

        #region Project
        /// <summary>
        /// The project is opened in the shell before it is initialized, and nothing happens when
        /// CreateProjectViewModel reports failure.
        /// </summary>
        public void NewProject()
        {
            ProjectViewModel vm = null;
            if (ProjectLifeCycleHandler.CreateProjectViewModel(out vm))
            {
                IoC.Get<IShell>().OpenDocument(vm);
                ProjectLifeCycleHandler.InitializeNewProject(vm);
            }
        }
        public void OpenProject()
        {
            var dlg = new OpenFileDialog();
            dlg.Filter = "SmartModeler Project (*.smp)|*.smp";
            // The default projects folder under the user's documents folder is created if missing,
            // so the dialog can start in it; the project loads only when the dialog returns true.
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\CYVIVEX Projects";
            Directory.CreateDirectory(dlg.InitialDirectory);

            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                ProjectViewModel vm = null;
                if (ProjectLifeCycleHandler.CreateProjectViewModel(out vm))
                {
                    IoC.Get<IShell>().OpenDocument(vm);
                    ProjectLifeCycleHandler.LoadProject(vm, dlg.FileName);
                }
            }
        }
        /// <summary>
        /// Opens a recent project; a setting whose file no longer exists is ignored without a
        /// message.
        /// </summary>
        public void InitProject(ProjectSettings setting)
        {
            if (System.IO.File.Exists(setting.FileName))
            {
                ProjectViewModel vm = null;
                if (ProjectLifeCycleHandler.CreateProjectViewModel(out vm))
                {
                    IoC.Get<IShell>().OpenDocument(vm);
                    ProjectLifeCycleHandler.LoadProject(vm, setting.FileName);
                }
            }
            return;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Connects a connection that is not yet connected and returns whether it succeeded; an
        /// already connected connection returns false at once. Selection, disconnecting the others
        /// and disabling them happen first on the UI thread, then InitDatabase runs on a worker
        /// task, and the continuation moves the flag updates back to the UI thread before handing
        /// InitDatabase's result to the awaiting caller.
        /// </summary>
        public async Task<bool> Connect(IDBConnection connection)
        {
            if (!connection.IsConnected)
            {
                SelectedItem = connection;
                // Only one database is open at a time: every other connected entry goes through
                // Disconnect, which also closes environment-dependent documents and clears the
                // shared environment.
                DisconnectOthers(connection);
                EnableOthers(connection, false);
                var conn = new CYVIVEXConnection();
                // IsBusy and IsEnabled mark the entry as working; both are reset on the UI thread
                // when InitDatabase returns, whatever its result.
                connection.IsBusy = true;
                connection.IsEnabled = false;
                return await Task.Factory.StartNew(() => conn.InitDatabase(connection as DBSettings)).ContinueWith((ret) =>
                {
                    Execute.OnUIThread(() =>
                    {
                        // ret.Result is the value of InitDatabase on the worker task, and it
                        // becomes both the IsConnected flag and the method's result.
                        connection.IsConnected = ret.Result;
                        connection.IsBusy = false;
                        connection.IsEnabled = true;
                        if (connection.IsConnected)
                        {
                            NotifyOfPropertyChange(() => HasConnection);
                            // add to recent settings
                            DBSettingsProxy proxy = new DBSettingsProxy(connection as DBSettings);
                            // The proxy is added to the recent settings only if an equal one is
                            // not already stored, so reconnecting a known database neither
                            // duplicates it nor saves again.
                            if (!RecentSettings.Default.DBSettings.Contains(proxy))
                            {
                                RecentSettings.Default.DBSettings.Add(proxy);
                                RecentSettings.Default.Save();
                            }
                            connection.IsRecent = false;
                            // The environment that InitDatabase prepared becomes the shared one
                            // that RequestNavigate, ExportFileSystem and ConfigureFileSystem read.
                            SmartModelerObjectService.CYVIVEXEnvironment = conn.CYVIVEXEnvironment;
                            SmartModelerUIService.PostOutputMessage(this, string.Format("Connected to database {0}", connection.Name));
                            SmartModelerUIService.PostEventMessage(new DBEvent(DBEvent.DBActions.Connect));
                        }
                    });
                    return ret.Result;
                });
            }
            return false;
        }
        /// <summary>
        /// Removes the project from the page list and, if an equal proxy is stored, from the recent
        /// settings; settings are saved only when something was removed.
        /// </summary>
        public void DeleteRecentProject(IProjectSetting project)
        {
            if (Projects.Contains(project))
            {
                Projects.Remove(project);
                ProjectSettingsProxy proxy1 = new ProjectSettingsProxy(project as ProjectSettings);
                if (RecentSettings.Default.ProjectSettings.Contains(proxy1))
                {
                    RecentSettings.Default.ProjectSettings.Remove(proxy1);
                    RecentSettings.Default.Save();
                }
            }
        }
        /// <summary>
        /// Adds a project only if it is not listed yet and its file exists; the recent settings are
        /// extended and saved only when no equal proxy is already stored.
        /// </summary>
        public void AddRecentProject(IProjectSetting project)
        {
            if (!Projects.Contains(project) && System.IO.File.Exists(project.FileName))
            {
                Projects.Add(project);
                ProjectSettingsProxy proxy1 = new ProjectSettingsProxy(project as ProjectSettings);
                if (!RecentSettings.Default.ProjectSettings.Contains(proxy1))
                {
                    RecentSettings.Default.ProjectSettings.Add(proxy1);
                    RecentSettings.Default.Save();
                }
            }
        }
        /// <summary>
        /// Asks for confirmation through a coroutine; the private overload receives true unless the
        /// DeleteConnectionResult step cancelled.
        /// </summary>
        public void DeleteConnection(IDBConnection connection)
        {
            if (Connections.Contains(connection))
            {
                Coroutine.BeginExecute(CanDelete(connection).GetEnumerator(), null,
                    (s, e) => DeleteConnection(!e.WasCancelled, connection));
            }
        }
        private void DeleteConnection(bool delete, IDBConnection connection)
        {
            if (delete)
            {
                // The dummy entry can never be removed, so the insert-before-last rule stays
                // valid; a real connection is removed from the list and, through its Proxy, from
                // the saved recent settings.
                if (!connection.IsDummy)
                {
                    Connections.Remove(connection);
                    RecentSettings.Default.DBSettings.Remove(connection.Proxy);
                    RecentSettings.Default.Save();
                }
            }
        }
        IEnumerable<IResult> CanDelete(IDBConnection connection)
        {
            yield return new DeleteConnectionResult(connection);
        }

        /// <summary>
        /// Only flags change on the connection itself; re-enabling the others undoes Connect's
        /// EnableOthers(false), and every document or tool that depends on the environment is
        /// closed before the shared environment is cleared.
        /// </summary>
        public void Disconnect(IDBConnection connection)
        {
            connection.IsConnected = false;
            connection.IsBusy = false;
            EnableOthers(connection, true);
            CloseAllEnvironmentDependencies();
            SmartModelerObjectService.CYVIVEXEnvironment = null;
            NotifyOfPropertyChange(() => HasConnection);
            SmartModelerUIService.PostOutputMessage(this, string.Format("Disconnected from database {0}", connection.Name));
            // Unlike Connect, which uses PostEventMessage, the disconnect event is published
            // directly on the event aggregator's UI thread.
            SmartModelerUIService.EventAggregator.PublishOnUIThread(new DBEvent(DBEvent.DBActions.Disconnect));
        }

        /// <summary>
        /// Disconnect changes flags only and does not add or remove list items, so the foreach over
        /// Connections can call it.
        /// </summary>
        public void DisconnectOthers(IDBConnection connection)
        {
            foreach (var conn in Connections)
            {
                if (conn.IsConnected && conn != connection)
                    Disconnect(conn);
            }
        }
        /// <summary>
        /// Sets IsEnabled on every entry except the given one, including the dummy; Connect passes
        /// false and Disconnect passes true.
        /// </summary>
        public void EnableOthers(IDBConnection connection, bool enabled)
        {
            foreach (var conn in Connections)
            {
                if (conn != connection)
                    conn.IsEnabled = enabled;
            }
        }
        /// <summary>
        /// Clicks on the dummy entry are ignored; any other entry becomes the selection and is
        /// shown in the inspector.
        /// </summary>
        public void OnSelectionChanged(IDBConnection connection)
        {
            if (!connection.IsDummy)
            {
                SelectedItem = connection;
                IoC.Get<IInspectorTool>().SelectedObject = connection.InspectableObject;
            }
        }
        /// <summary>
        /// Rebuilds the connection list from the saved proxies: the dummy goes in first and each
        /// recent connection is inserted before it, so the saved order is kept. For proxies P1, P2
        /// the list grows [dummy], [P1, dummy], [P1, P2, dummy].
        /// </summary>
        private void LoadRecentDBSettings()
        {
            Connections.Clear();
            Connections.Add(new DBSettings() { IsDummy = true, IsEnabled = true });
            foreach (var proxy in RecentSettings.Default.DBSettings)
            {
                DBSettings dbSetting = new DBSettings();
                dbSetting.ConstructFromProxy(proxy);
                // IsRecent marks entries read from settings; Connect clears it once the connection
                // succeeds.
                dbSetting.IsRecent = true;
                dbSetting.IsEnabled = true;
                Connections.Insert(Connections.Count - 1, dbSetting);
            }
        }
        /// <summary>
        /// Every saved project is listed, but one whose file is missing at load time is shown
        /// disabled rather than dropped.
        /// </summary>
        private void LoadRecentProjectSettings()
        {
            Projects.Clear();
            foreach (var proxy in RecentSettings.Default.ProjectSettings)
            {
                ProjectSettings projectSettings = new ProjectSettings();
                projectSettings.ConstructFromProxy(proxy);
                projectSettings.IsEnabled = System.IO.File.Exists(projectSettings.FileName);
                Projects.Add(projectSettings);
            }
        }
        /// <summary>
        /// Each file in the Modules\DBConnection\Deploy folder under the process's current
        /// directory becomes one video entry titled by its file name without extension, so
        /// "Intro.mp4" is listed as "Intro".
        /// </summary>
        private void LoadRecentVideos()
        {
            Videos.Clear();
            string directory = Environment.CurrentDirectory + "\\Modules\\DBConnection\\Deploy\\";

            string[] files = Directory.GetFiles(directory);
            foreach (var file in files)
            {
                FileInfo fi = new FileInfo(file);
                VideoViewModel vm = new VideoViewModel()
                {
                    Title = Path.GetFileNameWithoutExtension(file),
                    File = fi
                };
                Videos.Add(vm);
            }
        }
        /// <summary>
        /// Hands the file path to Process.Start; anything other than a VideoViewModel is ignored.
        /// </summary>
        public void OpenVideo(object dataContext)
        {
            VideoViewModel vm = dataContext as VideoViewModel;
            if (vm != null)
            {
                System.Diagnostics.Process.Start(vm.File.FullName);
            }
        }
        #endregion

        #region Documents
        /// <summary>
        /// Loading is synchronous, so an already completed task is returned; errors are reported by
        /// DeSerializeDC rather than thrown.
        /// </summary>
        protected override Task DoLoad(string filePath)
        {
            DeSerializeDC(filePath);
            return TaskUtility.Completed;
        }

        protected override Task DoNew()
        {
            return TaskUtility.Completed;
        }

        protected override Task DoSave(string filePath)
        {
            // Without a selected connection nothing is written, and an info message is shown. The
            // database behind the connection is copied beside its file (a .bacpac export) if the
            // user wants (CopyDatabaseResult).
            if (CurrentConnection != null)
            {
                // SerializeDC writes CurrentConnection.Proxy, which is why it is only reached
                // inside the null check.
                SerializeDC(filePath);
                DBSettings connection = CurrentConnection as DBSettings;
                // The single CopyDatabaseResult runs as a coroutine; unless it is cancelled, the
                // database is exported beside the saved file, so
                // "C:\Data\DBConnection.smconnection" produces "C:\Data\DBConnection.bacpac". The
                // export is not awaited, so DoSave completes first.
                Coroutine.BeginExecute(new List<IResult> { new CopyDatabaseResult(connection) }.GetEnumerator(), null, (s, e) =>
                {
                    if (!e.WasCancelled)
                        ExportBacpac(connection, Path.ChangeExtension(filePath, ".bacpac"));
                });
            }
            else
                SmartModelerUIService.PostSmartMessage(this, "No connection selected", SmartModelerUIService.SmartMessageItemType.Info);

            return TaskUtility.Completed;
        }

        /// <summary>
        /// Opens the environment view only while a database environment is loaded; otherwise the
        /// request does nothing.
        /// </summary>
        public void RequestNavigate(object dataContext)
        {
            if (SmartModelerObjectService.CYVIVEXEnvironment != null)
            {
                IEnvironmentViewModule environmentViewModule = IoC.Get<IEnvironmentViewModule>();
                IoC.Get<IShell>().OpenDocument(environmentViewModule);
            }
        }

        protected static void CloseAllEnvironmentDependencies()
        {
            IShell shell = IoC.Get<IShell>();
            // Copies: closing removes from the shell's lists.
            foreach (IDocument doc in shell.Documents.ToList())
            {
                var env = doc as IEnvironmentDependency;
                if (env != null)
                {
                    // CloseWithoutAsking is set before each close so that the close request sees
                    // it; Disconnect relies on this to shut all environment documents and tools in
                    // one pass.
                    env.CloseWithoutAsking = true;
                    shell.CloseDocument(doc);
                }
            }
            foreach (ITool doc in shell.Tools.ToList())
            {
                var env = doc as IEnvironmentDependency;
                if (env != null)
                {
                    env.CloseWithoutAsking = true;
                    doc.TryClose();
                }
            }
        }

        /// <summary>
        /// Reads one DBSettingsProxy from an XML file and adds the matching connection; any
        /// exception is shown as an error message instead of reaching the caller.
        /// </summary>
        public void DeSerializeDC(string fileName)
        {
            try
            {
                SmartModelerUIService.PostOutputMessage(this, string.Format("Deserialize {0}", fileName));
                DataContractSerializer ser = new DataContractSerializer(typeof(DBSettingsProxy));
                // CloseInput makes disposing the reader also close the StreamReader and its file.
                using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(new StreamReader(fileName), new System.Xml.XmlReaderSettings { CloseInput = true }))
                {
                    var p = ser.ReadObject(reader);
                    // A root object of another type yields null through the as cast and is passed
                    // on as null.
                    PostDeSerializeDC(p as DBSettingsProxy);
                }
            }
            catch (Exception ex)
            {
                SmartModelerUIService.PostSmartMessage(ex.Source, ex.Message, SmartModelerUIService.SmartMessageItemType.Error, ex);
            }
        }
        /// <summary>
        /// Writes CurrentConnection.Proxy as indented XML; errors go to both the message list and
        /// the output window.
        /// </summary>
        public void SerializeDC(string fileName)
        {
            try
            {
                SmartModelerUIService.PostOutputMessage(this, string.Format("Serialize {0}", fileName));
                // The arguments are: no extra known types, at most 32767 objects in the graph,
                // extension data kept, object references preserved (written as Id and Ref
                // attributes), and no surrogate.
                DataContractSerializer ser = new DataContractSerializer(typeof(DBSettingsProxy), null, 32767, false, true, null);
                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                settings.Indent = true;
                using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(fileName, settings))
                {
                    ser.WriteObject(writer, CurrentConnection.Proxy);
                }
            }
            catch (Exception ex)
            {
                SmartModelerUIService.PostSmartMessage(ex.Source, ex.Message, SmartModelerUIService.SmartMessageItemType.Error, ex);
                SmartModelerUIService.PostOutputMessage(ex.Source, ex.Message);
            }
        }

        /// <summary>
        /// Builds a DBSettings from the proxy and inserts it before the dummy entry, unless
        /// Connections already contains an equal one.
        /// </summary>
        protected virtual void PostDeSerializeDC(DBSettingsProxy proxy)
        {
            DBSettings dbSetting = new DBSettings();
            dbSetting.ConstructFromProxy(proxy);
            if (!Connections.Contains(dbSetting))
                Connections.Insert(Connections.Count - 1, dbSetting);
        }
        #endregion

        #region IDropable

        public Type DataType
        {
            // No typed object is accepted; drops are recognised only through the file-drop format
            // below.
            get { return null; }
        }

        public string DataFormat
        {
            get { return DataFormats.FileDrop; }
        }

        /// <summary>
        /// Only the first dropped path is checked; when valid it is remembered in ImportFileName,
        /// which the view can show while the drag hovers, and true accepts the drop.
        /// </summary>
        public bool PostCheckData(object data)
        {
            string[] arr = data as string[];
            if ((arr != null) && (arr.Length > 0))
            {
                string filePath = arr[0];
                if (ImportFileIsValid(filePath))
                {
                    ImportFileName = filePath;
                    return true;
                }
            }
            return false;
        }


        public void TargetLeft()
        {
            ImportFileName = null;
        }

        /// <summary>
        /// Only the first path is used; a .smconnection file is loaded as a document and a .bacpac
        /// file is imported into the current connection without awaiting the import. ImportFileName
        /// is cleared on every drop.
        /// </summary>
        public void Drop(object sender, object data, int index = -1)
        {
            string[] arr = data as string[];
            if ((arr != null) && (arr.Length > 0))
            {
                string filePath = arr[0];
                if (ImportFileIsValid(filePath))
                {
                    if (Path.GetExtension(filePath) == ".smconnection")
                        Load(filePath);
                    if (Path.GetExtension(filePath) == ".bacpac")
                        ImportBacpac(CurrentConnection as DBSettings, filePath);
                }
            }
            ImportFileName = null;
        }
        #endregion

        #region Backup and Restore
        /// <summary>
        /// Shows the export wizard as a modal dialog for the current connection; on OK, the
        /// database and the file storage are exported independently, each only when chosen and
        /// given a target file.
        /// </summary>
        public void ExportCurrentDatabase()
        {
            if (CurrentConnection != null)
            {
                IWindowManager windowManager = new WindowManager();
                var vm = IoC.Get<DBExportWizardViewModel>();
                vm.CurrentConnection = CurrentConnection;
                bool? ret = windowManager.ShowDialog(vm);
                if (ret.HasValue && ret.Value)
                {
                    if (vm.ExportDataBase && !string.IsNullOrEmpty(vm.DataBaseExportFile))
                        ExportBacpac(CurrentConnection as DBSettings, vm.DataBaseExportFile);
                    if(vm.ExportFileSystem && !string.IsNullOrEmpty(vm.FileSystemExportFile))
                        ExportFileSystem(CurrentConnection as DBSettings, vm.FileSystemExportFile);
                }
            }
        }

        /// <summary>
        /// Shows the import wizard; on OK, the database import is awaited before the file storage
        /// import starts, so ConfigureFileSystem later connects to a database whose restore has
        /// already been run.
        /// </summary>
        public async void ImportDatabase()
        {
            if (CurrentConnection != null)
            {
                IWindowManager windowManager = new WindowManager();
                var vm = IoC.Get<DBImportWizardViewModel>();
                vm.CurrentConnection = CurrentConnection;
                bool? ret = windowManager.ShowDialog(vm);
                if (ret.HasValue && ret.Value)
                {
                    if (vm.ImportDataBase && !string.IsNullOrEmpty(vm.DataBaseImportFile))
                        await ImportBacpac(CurrentConnection as DBSettings, vm.DataBaseImportFile);
                    if (vm.ImportFileSystem && !string.IsNullOrEmpty(vm.FileSystemImportFile))
                    {
                        // A cloud import passes the container destination, account and key; a
                        // local import passes only a destination folder, leaving account and key
                        // null.
                        if (vm.IsCloudFileSystem)
                            ImportFileSystem(CurrentConnection as DBSettings, vm.FileSystemImportFile,
                                vm.FileSystemImportContainerDestination, vm.FileSystemImportContainerAccount, vm.FileSystemImportContainerKey);
                        else
                            ImportFileSystem(CurrentConnection as DBSettings, vm.FileSystemImportFile,
                                vm.FileSystemImportFileDestination);
                    }
                }
            }
        }

        /// <summary>
        /// Quotes one value for a Windows command line: a run of backslashes is doubled and given
        /// one more when it precedes a quote, and a trailing run is doubled before the closing
        /// quote. For example a"b becomes "a\"b", C:\dir\ becomes "C:\dir\\", and null becomes "".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (value == null)
                return "\"\"";
            var builder = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    // Backslashes are counted rather than written at once, because their number
                    // depends on the character that follows them.
                    backslashes++;
                    continue;
                }
                if (c == '"')
                    builder.Append('\\', backslashes * 2 + 1);
                else
                    builder.Append('\\', backslashes);
                backslashes = 0;
                builder.Append(c);
            }
            // A trailing run is doubled so the closing quote is not escaped: one trailing
            // backslash is written as two.
            builder.Append('\\', backslashes * 2);
            builder.Append('"');
            return builder.ToString();
        }

        /// <summary>
        /// Runs the command-line tool at the SQLPackageExePath setting to export the database to a
        /// .bacpac file. The tool runs on a worker task and is not awaited; the busy token is
        /// removed on both the started and the missing-tool paths.
        /// </summary>
        private void ExportBacpac(DBSettings connection, string fileName)
        {
            var token = Guid.NewGuid();
            SmartModelerUIService.PostBusyToken(token, "Export database");

            if (File.Exists(Properties.DBConnection.Default.SQLPackageExePath))
            {
                SmartModelerUIService.PostSmartMessage(this, string.Format("Export of {0} to {1} started", connection.Name, fileName), 
                    SmartModelerUIService.SmartMessageItemType.Info, fileName);
                connection.IsBusy = true;
                string arguments;
                // With Windows authentication no user or password is passed; otherwise both are
                // added, and every value goes through QuoteArgument so spaces and quotes survive.
                if (connection.WindowsAuthentication)
                    arguments = string.Format("/a:Export /ssn:{0} /sdn:{1} /tf:{2}", QuoteArgument(connection.DataSource),
                        QuoteArgument(connection.DataBase), QuoteArgument(fileName));
                else
                    arguments = string.Format("/a:Export /ssn:{0} /sdn:{1} /tf:{2} /su:{3} /sp:{4}", QuoteArgument(connection.DataSource), 
                        QuoteArgument(connection.DataBase), QuoteArgument(fileName), QuoteArgument(connection.User), QuoteArgument(connection.Password));
                Task.Run(() =>
                {
                    CommandLineHelper.ExecuteProcess(Properties.DBConnection.Default.SQLPackageExePath, arguments, true);
                }).ContinueWith((a) =>
                {
                    Execute.OnUIThread(() => connection.IsBusy = false);
                    SmartModelerUIService.PostSmartMessage(this, string.Format("Export of {0} to {1} finished", connection.Name, fileName), 
                        SmartModelerUIService.SmartMessageItemType.Info, fileName, 0, 0,()=>Process.Start(Path.GetDirectoryName(fileName)));
                    SmartModelerUIService.RemoveBusyToken(token);
                });
            }
            else
            {
                // When the tool is missing, the error message gives an action that opens the
                // DBConnection settings page where the path is set.
                SmartModelerUIService.PostSmartMessage(this, string.Format("Export of {0} failed, unable to locate {1}. Please check settings!", 
                    connection.Name, Properties.DBConnection.Default.SQLPackageExePath), SmartModelerUIService.SmartMessageItemType.Error, fileName, 0, 0,
                    ()=>SmartModelerUIService.NavigateToSettings(typeof(DBConnectionSettingsViewModel)));
                SmartModelerUIService.RemoveBusyToken(token);
            }
        }

        /// <summary>
        /// Exports the current environment's file storage as an archive: an Azure store is first
        /// copied into a temp folder, any other store is packed straight from its server root path.
        /// </summary>
        private async void ExportFileSystem(DBSettings connection, string fileName)
        {
            var token = Guid.NewGuid();
            SmartModelerUIService.PostBusyToken(token, "Export File System");
            SmartModelerUIService.PostSmartMessage(this, string.Format("Export of storage for {0} started", connection.Name),
                SmartModelerUIService.SmartMessageItemType.Info, fileName);

            connection.IsBusy = true;
            // Spaces in the connection name become underscores for the temp folder, so "My DB" is
            // copied to the temp path followed by "My_DB".
            string targetName = connection.Name.Replace(' ', '_');
            string target = null;
            // The file system type is read from the shared environment of the connected database,
            // not from the connection argument.
            if (SmartModelerObjectService.CYVIVEXEnvironment.FileSystem.Type == FileSystemTypes.Azure)
            {
                Uri baseUri = SmartModelerObjectService.CYVIVEXEnvironment.FileSystem.GetUri(string.Empty);
                if (await FileSystemHelper.CopyAzureFileSystem(baseUri, SmartModelerObjectService.CYVIVEXEnvironment.DatabaseSettings[SystemSettings.FileSystemAuthentication].Value, Path.GetTempPath() + targetName))
                    target = Path.GetTempPath() + targetName;
            }
            else
            {
                target = SmartModelerObjectService.CYVIVEXEnvironment.FileSystem.ServerRootPath;
            }
            // No archive is created when the Azure copy failed or the root path is empty; the
            // finished message and busy reset below still follow.
            if (!string.IsNullOrEmpty(target))
            {
                SmartModelerUIService.PostSmartMessage(this, string.Format("Creating archive for {0} started", connection.Name),
                    SmartModelerUIService.SmartMessageItemType.Info, fileName);
                if (await FileSystemHelper.CreatePackage(target, fileName))
                {
                    SmartModelerUIService.PostSmartMessage(this, string.Format("Successfully created archive for {0}", connection.Name),
                        SmartModelerUIService.SmartMessageItemType.Info, fileName);
                }
            }
            connection.IsBusy = false;
            SmartModelerUIService.PostSmartMessage(this, string.Format("Export of storage for {0} finished", connection.Name),
                SmartModelerUIService.SmartMessageItemType.Info, fileName, 0, 0, () => Process.Start(Path.GetDirectoryName(fileName)));
            SmartModelerUIService.RemoveBusyToken(token);
        }

        /// <summary>
        /// Runs the same tool with Import options so the .bacpac file is restored into the
        /// connection's database; it waits for the tool, then clears IsBusy on the UI thread and
        /// removes the busy token.
        /// </summary>
        private async Task<bool> ImportBacpac(DBSettings connection, string fileName)
        {
            var token = Guid.NewGuid();
            SmartModelerUIService.PostBusyToken(token, "Import database");
            if (File.Exists(Properties.DBConnection.Default.SQLPackageExePath))
            {
                SmartModelerUIService.PostSmartMessage(this, string.Format("Import to {0} started", connection.Name), SmartModelerUIService.SmartMessageItemType.Info, fileName);
                connection.IsBusy = true;
                string arguments;
                // Mirrors the export options with target-side switches: Windows authentication
                // omits user and password, and every value is quoted.
                if (connection.WindowsAuthentication)
                    arguments = string.Format("/a:Import /tsn:{0} /tdn:{1} /sf:{2}", QuoteArgument(connection.DataSource), QuoteArgument(connection.DataBase), QuoteArgument(fileName));
                else
                    arguments = string.Format("/a:Import /tsn:{0} /tdn:{1} /sf:{2} /tu:{3} /tp:{4}", QuoteArgument(connection.DataSource), QuoteArgument(connection.DataBase),
                        QuoteArgument(fileName), QuoteArgument(connection.User), QuoteArgument(connection.Password));
                await Task.Run(() =>
                {
                    CommandLineHelper.ExecuteProcess(Properties.DBConnection.Default.SQLPackageExePath, arguments, true);
                }).ContinueWith((a) =>
                {
                    Execute.OnUIThread(() => connection.IsBusy = false);
                    SmartModelerUIService.PostSmartMessage(this, string.Format("Import to {0} finished", connection.Name), SmartModelerUIService.SmartMessageItemType.Info, fileName);
                    SmartModelerUIService.RemoveBusyToken(token);
                    return true;
                });
            }
            else
            {
                SmartModelerUIService.PostSmartMessage(this, string.Format("Import to {0} failed, unable to locate {1}. Please check settings!", connection.Name, Properties.DBConnection.Default.SQLPackageExePath), SmartModelerUIService.SmartMessageItemType.Error, fileName, 0, 0,
                    () => SmartModelerUIService.NavigateToSettings(typeof(DBConnectionSettingsViewModel)));
                SmartModelerUIService.RemoveBusyToken(token);
            }
            return false;
        }

        /// <summary>
        /// Restores file storage from an archive: it is extracted into a new uniquely named temp
        /// folder, copied to a blob container or a local path, the temp folder is deleted, and the
        /// database is then set to point at the new location.
        /// </summary>
        private async void ImportFileSystem(DBSettings connection, string fileName, string destinationPath, 
            string containerAccount = null, string containerKey = null)
        {
            var token = Guid.NewGuid();
            SmartModelerUIService.PostBusyToken(token, "Import File System");
            connection.IsBusy = true;
            string extractedPath = Path.GetTempPath() + Guid.NewGuid().ToString();
            SmartModelerUIService.PostSmartMessage(this, string.Format("Extracting archive for {0} started", connection.Name),
                    SmartModelerUIService.SmartMessageItemType.Info, fileName);
            if (await FileSystemHelper.ExtractPackage(fileName, extractedPath))
            {
                SmartModelerUIService.PostSmartMessage(this, string.Format("Extracting archive for {0} finished", connection.Name),
                    SmartModelerUIService.SmartMessageItemType.Info, fileName);
                SmartModelerUIService.PostSmartMessage(this, string.Format("Import of files for {0} to {1} started", connection.Name, fileName),
                    SmartModelerUIService.SmartMessageItemType.Info, fileName);
                // The blob container is used only when both account and key are non-empty;
                // otherwise the files are copied to destinationPath as a folder.
                if (!string.IsNullOrEmpty(containerKey) && !string.IsNullOrEmpty(containerAccount))
                {
                    // AzureBlobBaseUrl is a format string whose first placeholder takes the
                    // account and whose second takes the destination container path.
                    Uri destinationUri = new Uri(string.Format(Properties.DBConnection.Default.AzureBlobBaseUrl, containerAccount, destinationPath));
                    await FileSystemHelper.CopyAzureFileSystem(extractedPath, destinationUri, containerKey);
                }
                else
                {
                    await FileSystemHelper.CopyFileSystem(extractedPath, destinationPath);
                }
                Directory.Delete(extractedPath, true);
                // ConfigureFileSystem is not awaited, so the finished message and busy reset below
                // can come before the database settings are written.
                ConfigureFileSystem(connection, destinationPath, containerAccount, containerKey);

            }
            connection.IsBusy = false;
            SmartModelerUIService.PostSmartMessage(this, string.Format("Import of files for {0} to {1} finished", connection.Name, fileName),
               SmartModelerUIService.SmartMessageItemType.Info, fileName);
            SmartModelerUIService.RemoveBusyToken(token);
        }

        /// <summary>
        /// Connects to the restored database and writes its file system settings; a failed
        /// connection only posts an error and writes nothing.
        /// </summary>
        private async void ConfigureFileSystem(DBSettings connection, string destinationPath,
            string containerAccount = null, string containerKey = null)
        {
            SmartModelerUIService.PostSmartMessage(this, string.Format("Connecting {0} for configuration", connection.Name),
                    SmartModelerUIService.SmartMessageItemType.Info);
            // Connect disconnects every other connection and loads this one's environment. The
            // settings below are then written through SmartModelerObjectService.CYVIVEXEnvironment
            // into the database that was just imported.
            if (await Connect(connection))
            {
                // A non-null key selects the cloud settings (URL type, root path, account, key);
                // otherwise the store is recorded as a UNC share rooted at destinationPath.
                if (containerKey != null)
                {
                    SmartModelerObjectService.CYVIVEXEnvironment.UpdateSystemSettingInDatabase(SystemSettings.FileSystemURL, FileSystemTypes.Cloud.ToString());
                    SmartModelerObjectService.CYVIVEXEnvironment.UpdateSystemSettingInDatabase(SystemSettings.FileSystemRootPath, destinationPath);
                    SmartModelerObjectService.CYVIVEXEnvironment.UpdateSystemSettingInDatabase(SystemSettings.FileSystemLocation, containerAccount);
                    SmartModelerObjectService.CYVIVEXEnvironment.UpdateSystemSettingInDatabase(SystemSettings.FileSystemAuthentication, containerKey);
                }
                else
                {
                    SmartModelerObjectService.CYVIVEXEnvironment.UpdateSystemSettingInDatabase(SystemSettings.FileSystemURL, "UNC");
                    SmartModelerObjectService.CYVIVEXEnvironment.UpdateSystemSettingInDatabase(SystemSettings.FileSystemServerRootPath, destinationPath);
                }
                SmartModelerUIService.PostSmartMessage(this, string.Format("Configuration of {0} finished", connection.Name),
                        SmartModelerUIService.SmartMessageItemType.Info);
            }
            else
                SmartModelerUIService.PostSmartMessage(this, string.Format("Connection to {0} failed", connection.Name),
                        SmartModelerUIService.SmartMessageItemType.Error);
        }
        #endregion

        /// <summary>
        /// Holds the path of a file currently dragged over the page; it raises change notification
        /// so the view can react while the drag is in progress.
        /// </summary>
        public string ImportFileName
        {
            get
            {
                return _draggedFileName;
            }
            set
            {
                _draggedFileName = value;
                NotifyOfPropertyChange(() => ImportFileName);
            }
        }
        /// <summary>
        /// Compares the extension case-insensitively: a .smconnection file is always accepted,
        /// while a .bacpac file is accepted only when a connection is selected. "x.BACPAC" with a
        /// connection gives true, and a name with no extension gives false.
        /// </summary>
        public bool ImportFileIsValid(string fileName)
        {
            var extension = Path.GetExtension(fileName);
            if (!string.IsNullOrEmpty(extension))
                return extension.ToLower() == ".smconnection" ||
                    (extension.ToLower() == ".bacpac" && CurrentConnection != null);
            return false;
        }

        /// <summary>
        /// Export is enabled only while the selected connection is connected and no listed
        /// connection is busy.
        /// </summary>
        void ICommandHandler<ExportDBCommandDefinition>.Update(Command command)
        {
            command.Enabled = CurrentConnection != null && CurrentConnection.IsConnected && Connections.Where(a => a.IsBusy).Count() == 0;
        }

        Task ICommandHandler<ExportDBCommandDefinition>.Run(Command command)
        {
            ExportCurrentDatabase();
            return TaskUtility.Completed;
        }

        void ICommandHandler<ImportDBCommandDefinition>.Update(Command command)
        {
            // Import is enabled only when a connection is selected, none is busy and none is
            // connected, since the import later connects to the target itself.
            command.Enabled = CurrentConnection != null && Connections.Where(a => a.IsBusy).Count() == 0 &&
                Connections.Where(a=>a.IsConnected).Count() == 0;
        }

        Task ICommandHandler<ImportDBCommandDefinition>.Run(Command command)
        {
            // ImportDatabase is async void, so Run returns a completed task while the wizard and
            // the import are still running.
            ImportDatabase();
            return TaskUtility.Completed;
        }
        #endregion
    }

}
