/*
 * Compiles small plugin assemblies into a temporary folder at run time and checks which of their
 * exports the injection manager composes and offers. Compose reports every export found. Plugins
 * and PluginTypes offer only the newest version of each ID that suits the application and the
 * kernel and database versions. With no folder registered, or only one that does not exist,
 * Compose returns null and nothing is offered.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using CYVIVEX.Injection;
using Microsoft.CSharp;
using Moq;
using Xunit;

namespace CYVIVEX.Tests.Kernel
{
    public class InjectionManagerTests
    {
        // Plugins as an add-on assembly exports them: two versions of one ID, one for another
        // application and one that needs a newer kernel.
        const string PluginSource = @"
using System.ComponentModel.Composition;
using CYVIVEX.Injection;
namespace TestPlugins
{
    [Export(typeof(ICyvivexPlugin)), ExportMetadata(""ID"", ""sample""), ExportMetadata(""Version"", 1), ExportMetadata(""Type"", typeof(SampleV1))]
    public class SampleV1 : ICyvivexPlugin { }

    [Export(typeof(ICyvivexPlugin)), ExportMetadata(""ID"", ""sample""), ExportMetadata(""Version"", 2), ExportMetadata(""Type"", typeof(SampleV2))]
    public class SampleV2 : ICyvivexPlugin { }

    [Export(typeof(ICyvivexPlugin)), ExportMetadata(""ID"", ""desk""), ExportMetadata(""Version"", 1), ExportMetadata(""Type"", typeof(DeskPlugin)),
     ExportMetadata(""TargetApplication"", TargetApplication.IDESK)]
    public class DeskPlugin : ICyvivexPlugin { }

    [Export(typeof(ICyvivexPlugin)), ExportMetadata(""ID"", ""future""), ExportMetadata(""Version"", 1), ExportMetadata(""Type"", typeof(FuturePlugin)),
     ExportMetadata(""MinimumKernelVersion"", ""99.0"")]
    public class FuturePlugin : ICyvivexPlugin { }
}";

        // A desk plugin that needs a newer database than the one the kernel runs on.
        const string NewerDatabasePluginSource = @"
using System.ComponentModel.Composition;
using CYVIVEX.Injection;
namespace NewerDatabasePlugins
{
    [Export(typeof(ICyvivexPlugin)), ExportMetadata(""ID"", ""desk""), ExportMetadata(""Version"", 1), ExportMetadata(""Type"", typeof(DeskPlugin)),
     ExportMetadata(""TargetApplication"", TargetApplication.IDESK), ExportMetadata(""MinimumDatabaseVersion"", ""99.0"")]
    public class DeskPlugin : ICyvivexPlugin { }
}";

        /// <summary>
        /// The assembly is written to disk rather than kept in memory because the manager finds
        /// plugins by scanning a folder, and every call uses a new uniquely named folder so tests
        /// never share assemblies.
        /// </summary>
        static DirectoryInfo CompilePluginFolder(string source = PluginSource, string assemblyName = "TestPlugins")
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "kernel-plugins-" + Guid.NewGuid().ToString("N")));
            var parameters = new CompilerParameters
            {
                OutputAssembly = Path.Combine(folder.FullName, assemblyName + ".dll"),
                GenerateInMemory = false
            };
            // The kernel's injection assembly and MEF are referenced so ICyvivexPlugin,
            // TargetApplication and the export attributes resolve in the compiled source.
            parameters.ReferencedAssemblies.Add(typeof(ICyvivexPlugin).Assembly.Location);
            parameters.ReferencedAssemblies.Add(typeof(System.ComponentModel.Composition.ExportAttribute).Assembly.Location);
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, source);
            // On failure the compiler errors become the assertion message.
            Assert.False(results.Errors.HasErrors, string.Join(Environment.NewLine, results.Errors.Cast<CompilerError>()));
            return folder;
        }

        [Fact]
        public void LoadsTheNewestFittingPluginsFromARegisteredFolder()
        {
            var manager = new CyvivexInjectionManager(KernelEnvironment.Create());
            manager.AddInjectionFolders(new[] { CompilePluginFolder() });

            ICyvivexInjectionMetaData[] composed = manager.Compose();

            // Compose lists all four exports, including the superseded SampleV1 and FuturePlugin,
            // which needs kernel 99.0; filtering happens only when plugins are offered.
            Assert.Equal(4, composed.Length);
            // SampleV1 gives way to SampleV2 of the same ID and FuturePlugin is dropped for its
            // kernel version, leaving two; ordering by name makes the check independent of load
            // order.
            Assert.Equal(new[] { "SampleV2", "DeskPlugin" }, manager.Plugins<ICyvivexPlugin>().Select(p => p.GetType().Name).OrderByDescending(n => n));
            // For IDESK both remain: SampleV2 names no target application and DeskPlugin targets
            // IDESK.
            Assert.Equal(new[] { "SampleV2", "DeskPlugin" }, manager.PluginTypes<ICyvivexPlugin>(TargetApplication.IDESK).Select(t => t.Name).OrderByDescending(n => n));
            // For Services only the plugin without a target application is left.
            Assert.Equal(new[] { "SampleV2" }, manager.PluginTypes<ICyvivexPlugin>(TargetApplication.Services).Select(t => t.Name));
            Assert.Single(manager.PluginAssemblies());
        }

        [Fact]
        public void APluginThatNeedsANewerDatabaseIsNotLoadedForItsApplication()
        {
            var kernel = new KernelEnvironment();
            // The mocked database reports version 4.0, below the 99.0 that the plugin requires.
            kernel.Factory.Setup(f => f.GetDatabaseVersion(It.IsAny<Guid>(), null)).Returns(new Version(4, 0));
            var manager = new CyvivexInjectionManager(kernel.Environment);
            manager.AddInjectionFolders(new[] { CompilePluginFolder(NewerDatabasePluginSource, "NewerDatabasePlugins") });

            // The export is still composed; only offering it for IDESK is refused.
            Assert.Single(manager.Compose());
            Assert.Empty(manager.PluginTypes<ICyvivexPlugin>(TargetApplication.IDESK));
        }

        [Fact]
        public void NothingIsComposedWithoutAnExistingFolder()
        {
            var manager = new CyvivexInjectionManager(KernelEnvironment.Create());
            // With no folder registered, Compose gives null, not an empty array.
            Assert.Null(manager.Compose());
            manager.AddInjectionFolders(new[] { new DirectoryInfo(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))) });
            // A registered folder that does not exist also gives null.
            Assert.Null(manager.Compose());
            Assert.Empty(manager.Plugins<ICyvivexPlugin>());
        }
    }
}
