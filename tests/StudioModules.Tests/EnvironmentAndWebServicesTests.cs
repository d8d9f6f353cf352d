/*
 * Covers three studio modules: disconnecting from a database closes the open environment document,
 * activating an environment document fills the inspector, and a web services document lists the
 * services of a package found under the current directory. xUnit creates a new instance for each
 * test, so the constructor installs the inline platform provider and a fresh event aggregator
 * before every test. Each test sets the static IoC.GetInstance to the few services it needs.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartStudio.Modules.DBConnection;
using CYVIVEX.SmartStudio.Modules.DBConnection.ViewModels;
using CYVIVEX.SmartStudio.Modules.EnvironmentEditor.ViewModels;
using CYVIVEX.SmartStudio.Modules.EnvironmentView.Inspectors;
using CYVIVEX.SmartStudio.Modules.WebServices.ViewModels;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Services;
using Xunit;

namespace StudioModules.Tests
{
    public class EnvironmentAndWebServicesTests
    {
        // Mono has no WPF dispatcher: the studio's UI-thread work runs inline.
        private class InlinePlatform : XamlPlatformProvider, IPlatformProvider
        {
            /// <summary>
            /// Each member runs the action at once on the calling thread, so work the studio posts
            /// to the UI thread is finished before the next assertion.
            /// </summary>
            void IPlatformProvider.BeginOnUIThread(Action action) => action();
            void IPlatformProvider.OnUIThread(Action action) => action();
            Task IPlatformProvider.OnUIThreadAsync(Func<Task> action) => action();
        }

        public EnvironmentAndWebServicesTests()
        {
            PlatformProvider.Current = new InlinePlatform();
            SmartModelerUIService.EventAggregator = new EventAggregator();
        }

        /// <summary>
        /// Unlike a shell that only tracks the active item, this one adds and removes documents, so
        /// the disconnect test can check that the document was closed.
        /// </summary>
        private class Shell : IShell
        {
            public IDocument ActiveItem { get; set; }
            public ILayoutItem ActiveLayoutItem { get; set; }
            public IObservableCollection<IDocument> Documents { get; } = new BindableCollection<IDocument>();
            public IObservableCollection<ITool> Tools { get; } = new BindableCollection<ITool>();
            public void ShowTool<TTool>() where TTool : ITool { }
            public void ShowTool(ITool model) { }
            public void OpenDocument(IDocument model) { ActiveItem = model; Documents.Add(model); }
            public void CloseDocument(IDocument document) { Documents.Remove(document); }
        }

        [Fact]
        public void Disconnect_closes_the_open_environment_document()
        {
            var shell = new Shell();
            // IShell resolves to this shell; any other type gets a new instance from its
            // parameterless constructor.
            IoC.GetInstance = (type, key) => type == typeof(IShell) ? shell : Activator.CreateInstance(type);
            var environment = new EnvironmentViewModel();
            shell.OpenDocument(environment);
            var connection = new DBSettings { Name = "Plant", IsConnected = true };

            // The start page's constructor builds its context menu, whose items hold WPF icons Mono can't load: the page is taken without it.
            var page = (DBConnectionViewModel)FormatterServices.GetUninitializedObject(typeof(DBConnectionViewModel));
            page.Disconnect(connection);

            // The environment document is expected to be removed and flagged to close without
            // asking.
            Assert.Empty(shell.Documents);
            Assert.True(environment.CloseWithoutAsking);
        }

        [Fact]
        public async Task Activated_environment_document_gives_its_settings_and_plug_ins_to_the_inspector()
        {
            var inspector = new InspectorViewModel();
            // The inspector is the only service that resolves. The module is initialized before
            // the document is activated, and activation is then expected to fill the inspector's
            // selected object.
            IoC.GetInstance = (type, key) => type == typeof(IInspectorTool) ? inspector : null;
            new CYVIVEX.SmartStudio.Modules.EnvironmentEditor.Module().Initialize();

            await new EnvironmentViewModel().ActivateAsync();

            // The editors are sorted by type name so the check does not depend on the order in
            // which they are produced.
            Assert.Collection(inspector.SelectedObject.Inspectors.OrderBy(i => i.GetType().Name), i => Assert.IsType<InjectionMetaDataEditorViewModel>(i),
                i => Assert.IsType<SystemSettingsEditorViewModel>(i));
        }

        [Fact]
        public async Task Web_services_document_lists_the_deployables_of_the_active_package()
        {
            // The current directory is saved so the finally block can restore it.
            string program = Directory.GetCurrentDirectory();
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // The package is placed under Modules/WebServices/Deploy/Binaries inside a unique
            // temporary folder, and that folder becomes the current directory below. This lets the
            // view model find the package by that relative path.
            string binaries = Path.Combine(folder, "Modules", "WebServices", "Deploy", "Binaries");
            Directory.CreateDirectory(binaries);
            // The archive holds two empty entries.
            using (ZipArchive package = ZipFile.Open(Path.Combine(binaries, "CONTENT_480.zip"), ZipArchiveMode.Create))
            {
                package.CreateEntry("Web.config");
                package.CreateEntry("Injection/Plant.Plugin.dll");
            }
            Directory.SetCurrentDirectory(folder);
            try
            {
                var webServices = new WebServicesViewModel();
                webServices.DBConnection = new DBSettings { DataSource = "sql", DataBase = "Plant" };
                await webServices.ActivateAsync();

                // Four services are expected, in this order, each with its own view model type.
                Assert.Equal(new[] { "USAM", "Content", "External access", "Visual Studio" }, webServices.WebServices.Select(s => s.Name));
                var usam = Assert.IsType<WebServiceViewModel>(webServices.WebServices[0]);
                var content = Assert.IsType<ContentWebServiceViewModel>(webServices.WebServices[1]);
                Assert.IsType<ExternalAccessViewModel>(webServices.WebServices[2]);
                Assert.IsType<VisualStudioViewModel>(webServices.WebServices[3]);
                // The content service refers to the same service instance listed first, and its
                // connection string comes from the document's database connection.
                Assert.Same(usam, content.USAM);
                Assert.Equal("http://localhost:8733/ContentService/CYVIVEXContent.svc/SOAP", content.SOAPEndpoint);
                Assert.Equal("http://localhost:8732/Service/USAM.svc", usam.Endpoint);
                Assert.Equal(webServices.DBConnection.Proxy.ConnectString, content.DBConnectString);
                // After activation, every service's SourceFile is expected to exist on disk.
                Assert.All(webServices.WebServices, s => Assert.True(File.Exists(s.SourceFile), s.SourceFile));
            }
            finally
            {
                // The directory is restored first, so the temporary folder is no longer current
                // when it is deleted.
                Directory.SetCurrentDirectory(program);
                Directory.Delete(folder, true);
            }
        }
    }
}
