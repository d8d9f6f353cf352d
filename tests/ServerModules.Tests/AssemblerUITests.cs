using System;
using System.Collections.Generic;
using System.IO;
using CYVIVEX.Compiler;
using CYVIVEX.Content;
using CYVIVEX.Data;
using CYVIVEX.Kernel;
using Moq;
using Xunit;

namespace ServerModules.Tests
{
    public class AssemblerUITests
    {
        /// <summary>
        /// Assemble's compile (CustomCodeCompiler.Compile) of an environment whose root class has a custom property:
        /// the customizing code, then the editing classes AssemblerUI writes for the root classes, into the local compile folder.
        /// </summary>
        [Fact]
        public void EditingClassesOfAnEnvironmentWithACustomPropertyCompile()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // DefaultValue.Mock makes unconfigured members return further mocks instead of null,
            // so the environment can be built without a database.
            var factory = new Mock<IUBIKDataFactory>() { DefaultValue = DefaultValue.Mock };
            // No meta class is found by UID and the class list of derived classes is empty, so the
            // root stands alone in the compile.
            factory.Setup(f => f.MetaClass(It.IsAny<Guid>())).Returns((MetaClass)null);
            factory.Setup(f => f.DerivedMetaClasses(It.IsAny<MetaClass>())).Returns(new CYVIVEXClassList<MetaClass>());
            CYVIVEXEnvironment environment = new CYVIVEXEnvironment(factory.Object, 0);
            environment.InitFileSystem(Mock.Of<IFileSystemFactory>(f => f.FileSystem == Mock.Of<IFileSystem>(s =>
                s.LocalCompilePath == folder && s.AssemblyShortName == "Plant.CUSTOM.dll" && s.AssemblyUIShortName == "Plant.CUSTOM.UI.dll")));
            // The root's objects are content objects (the kernel's GetRuntimeType of the system root).
            SystemDesignMetaClass any = new Mock<SystemDesignMetaClass>() { CallBase = true }.Object;
            // CallBase keeps the class's own behaviour; only RuntimeTypeName is replaced.
            Mock.Get(any).Setup(mc => mc.RuntimeTypeName).Returns(typeof(ContentClass).FullName);
            any.InitUidAndEnvironment(Guid.NewGuid(), environment);
            any.InitStrings("SYSANY", "System", "Root class");
            any.DefineMetaProperties(new CYVIVEXClassList<MetaProperty> { new SystemDesignMetaProperty(environment, Guid.NewGuid(), "FLOW", "Plant", PropertyTypes.Double, false) });
            environment.AddSystemObject(SystemObjects.SysAny, any);
            var compiler = new CustomCodeCompiler(environment);
            var output = new List<string>();
            // Collecting the errors lets a failing compile show them as the assertion message.
            compiler.Output += (sender, e) => output.Add(e.ErrorNumber + " " + e.Message);
            try
            {
                Assert.True(compiler.Compile(new[] { "namespace Plant { public class Customizing { } }" }, false), string.Join("\n", output));
                Assert.Contains("this.MetaPropertyControls.Add(m_FLOW);", File.ReadAllText(compiler.LastUISourceFile));
            }
            finally
            {
                // Runs even when an assertion fails and removes the folder with everything the
                // compile wrote into it.
                Directory.Delete(folder, true);
            }
        }
    }
}
