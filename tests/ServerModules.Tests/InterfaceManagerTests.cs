/*
 * Tests the interface manager against a connector assembly compiled at run time from the embedded
 * source. The source has one class that implements only the import interface on the interface
 * base, and one that implements both import and export. The source is compiled once per test run
 * through a static Lazy. FindConnectors copies the result into the manager's config folder and
 * asks the manager to scan that folder. Each test gets a fresh manager whose folder is deleted on
 * construction and on disposal, and whose exception events are collected so tests can count them.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CYVIVEX.Interface;
using Microsoft.CSharp;
using Xunit;

namespace ServerModules.Tests
{
    /// <summary>
    /// The manager works in the Interfaces folder beside the program; each test starts with it empty.
    /// </summary>
    public class InterfaceManagerTests : IDisposable
    {
        /// <summary>
        /// PlantImport derives from the interface base and is import only, while PlantSync
        /// implements both directions without the base, so discovery has to report PlantSync once
        /// per direction.
        /// </summary>
        private const string ConnectorSource = @"
using System.Collections.Generic;
using CYVIVEX.Interface;
using CYVIVEX.Kernel;
namespace Connectors
{
    public class PlantImport : CYVIVEXInterfaceBase, IUBIKImport
    {
        public override string ConnectString { get { return ""Server=127.0.0.1""; } }
        public override bool LiveMode { get { return false; } }
        public override int RecordLifeTime { get { return 0; } }
        public override void Init(Dictionary<string, string> parameters) { }
        public override bool IsInitialized(CYVIVEXEnvironment environment) { return true; }
        public override void CleanUp() { }
        public void StartImport() { }
        public void FinishImport() { }
    }
    public class PlantSync : IUBIKImport, IUBIKExport
    {
        public void StartImport() { }
        public void FinishImport() { }
        public void StartExport() { }
        public void FinishExport() { }
    }
}";
        /// <summary>
        /// Static, so every test instance reuses one compiled file; Lazy's default thread-safe mode
        /// runs CompileConnector once even when several tests ask for the value.
        /// </summary>
        private static readonly Lazy<string> Connector = new Lazy<string>(CompileConnector);

        private readonly InterfaceManager m_manager = new InterfaceManager();
        /// <summary>
        /// Filled by the ExceptionEvent handler attached in the constructor; tests assert on how
        /// many entries it holds.
        /// </summary>
        private readonly List<InterfaceManagerExceptionEventArgs> m_exceptions = new List<InterfaceManagerExceptionEventArgs>();

        public InterfaceManagerTests()
        {
            // Clears connector copies and saved configuration left by an earlier test; the
            // recursive flag removes the folder together with its contents.
            Directory.Delete(m_manager.CurrentConfigDirectory, true);
            // The handler casts the event arguments, so an exception event raised with a different
            // argument type would throw inside this handler.
            m_manager.ExceptionEvent += (s, e) => m_exceptions.Add((InterfaceManagerExceptionEventArgs)e);
        }

        public void Dispose()
        {
            // Deletes the folder again so saved configurations and copied assemblies do not reach
            // the next test.
            Directory.Delete(m_manager.CurrentConfigDirectory, true);
        }

        private static string CompileConnector()
        {
            // Compiled into a connector folder under the base directory rather than into the
            // Interfaces folder, so the per-test deletion of the Interfaces folder leaves the
            // compiled file in place.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "connector", "CYVIVEX.Interface.Plant.dll");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // References System.dll and the assemblies that define the interface types and the
            // kernel environment types the source uses; the second argument is the output path of
            // the compiled file.
            CompilerParameters parameters = new CompilerParameters(new[] { "System.dll", typeof(IUBIKImport).Assembly.Location, typeof(CYVIVEX.Kernel.CYVIVEXEnvironment).Assembly.Location, typeof(CYVIVEX.Kernel.IUBIKEnvironment).Assembly.Location }, file);
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, ConnectorSource);
            // On failure the assertion message lists every compiler error, one per line.
            Assert.False(results.Errors.HasErrors, string.Join(Environment.NewLine, results.Errors.Cast<CompilerError>().Select(e => e.ToString())));
            return file;
        }

        private List<InterfaceComponentAssembly> FindConnectors()
        {
            // The copy keeps the name pattern the manager scans for; overwrite is on so a repeated
            // call does not throw.
            File.Copy(Connector.Value, Path.Combine(m_manager.CurrentConfigDirectory, "CYVIVEX.Interface.Plant.dll"), true);
            List<InterfaceComponentAssembly> found = new List<InterfaceComponentAssembly>();
            // GetAllInterfaces fills the list through the ref argument and returns true on
            // success; a false return fails the calling test here.
            Assert.True(m_manager.GetAllInterfaces(ref found));
            return found;
        }

        [Fact]
        public void ConnectorAssemblyInTheInterfacesFolderIsFoundAsImportAndExport()
        {
            // A file that only carries the name pattern is reported and skipped.
            File.WriteAllText(Path.Combine(m_manager.CurrentConfigDirectory, "CYVIVEX.Interface.Broken.dll"), "not an assembly");

            List<InterfaceComponentAssembly> found = FindConnectors();

            // Each entry is the class name plus the direction letter; PlantSync appears twice,
            // once with E and once with I, and sorting makes the check independent of scan order.
            Assert.Equal(new[] { "Connectors.PlantImport I", "Connectors.PlantSync E", "Connectors.PlantSync I" },
                found.Select(c => c.InterfaceClass.FullName + " " + c.Direction).OrderBy(s => s));
            Assert.True(found.Single(c => c.InterfaceClass.Name == "PlantImport").InterfaceDirectionImport());
            // The unreadable Broken file raises exactly one exception event and does not stop the
            // valid connector from being found.
            Assert.Single(m_exceptions);
        }

        [Fact]
        public void ConfigurationIsSavedAndReadBack()
        {
            List<InterfaceComponentAssembly> found = FindConnectors();
            Guid workflow = Guid.NewGuid();

            // Saves the discovered components, one workflow with its run-async flag set and two
            // folders into the config folder.
            Assert.True(m_manager.SaveConfiguration(found,
                new List<InterfaceComponentWorkflow> { new InterfaceComponentWorkflow("Nightly", workflow, true) },
                new List<string> { "/data/in", "/data/out" }));

            // A second manager has to read back what SaveConfiguration wrote, so these checks
            // cover the file round trip and not the first manager's memory.
            InterfaceManager reader = new InterfaceManager();
            // PlantSync is listed among the imports as well as being the only export, since it
            // implements both interfaces.
            Assert.Equal(new[] { "PlantImport", "PlantSync" }, reader.GetImportInterfaces().Select(c => c.InterfaceClass.Name).OrderBy(s => s));
            Assert.Equal("PlantSync", reader.GetExportInterfaces().Single().InterfaceClass.Name);
            InterfaceComponentWorkflow readWorkflow = reader.GetWorkflows().Single();
            Assert.Equal(workflow, readWorkflow.UID);
            Assert.True(readWorkflow.RunAsync);
            Assert.Equal("Nightly", readWorkflow.Name);
            // Folders come back in the order they were saved.
            Assert.Equal(new[] { "/data/in", "/data/out" }, reader.GetConfiguredFolders());
            Assert.Empty(m_exceptions);
        }

        [Fact]
        public void CommandFileCarriesTheComponentAndItsParameters()
        {
            // The parameter key comes from the manager's default server parameter, which the XML
            // below shows as Server.
            InterfaceComponentAssembly import = FindConnectors().First(c => c.InterfaceClass.Name == "PlantImport");
            import.InterfaceParameters.Add(InterfaceManager.DEFAULT_PARAM_SERVER.Key, "127.0.0.1");
            InterfaceComponentWorkflow workflow = new InterfaceComponentWorkflow("Nightly", Guid.NewGuid(), false);
            string importFile = Path.Combine(m_manager.CurrentConfigDirectory, "import" + InterfaceManager.IF_COMMANDFILE_EXTENSION);
            string workflowFile = Path.Combine(m_manager.CurrentConfigDirectory, "workflow" + InterfaceManager.IF_COMMANDFILE_EXTENSION);

            // CreateCommandFile has one overload for a component and one for a workflow; both
            // write an XML document with a Commands element under its root.
            Assert.True(m_manager.CreateCommandFile(import, importFile));
            Assert.True(m_manager.CreateCommandFile(workflow, workflowFile));

            XElement command = XDocument.Load(importFile).Root.Element("Commands").Element("Interface");
            Assert.Equal("Connectors.PlantImport", (string)command.Attribute("Class"));
            Assert.Equal("I", (string)command.Attribute("Direction"));
            // File holds the location of the assembly the component was loaded from.
            Assert.Equal(import.InterfaceAssembly.Location, (string)command.Attribute("File"));
            XElement parameter = command.Element("Parameter");
            Assert.Equal("Server", (string)parameter.Attribute("Key"));
            Assert.Equal("127.0.0.1", (string)parameter.Attribute("Value"));
            XElement workflowCommand = XDocument.Load(workflowFile).Root.Element("Commands").Element("Workflow");
            Assert.Equal("Nightly", (string)workflowCommand.Attribute("Name"));
            // The UID attribute uses Guid.ToString's default hyphenated format.
            Assert.Equal(workflow.UID.ToString(), (string)workflowCommand.Attribute("UID"));
        }

        [Fact]
        public void WithoutConfigurationFileNothingIsConfigured()
        {
            // Collects action events to show that reading an absent configuration raises none.
            List<InterfaceManagerEventArgs> actions = new List<InterfaceManagerEventArgs>();
            m_manager.ActionEvent += (s, e) => actions.Add(e);

            // The constructor deleted the folder, so no configuration file exists and each getter
            // returns an empty result.
            Assert.Empty(m_manager.GetImportInterfaces());
            Assert.Empty(m_manager.GetExportInterfaces());
            Assert.Empty(m_manager.GetWorkflows());
            Assert.Empty(m_manager.GetConfiguredFolders());
            Assert.Empty(actions);
            Assert.Empty(m_exceptions);
        }
    }
}
