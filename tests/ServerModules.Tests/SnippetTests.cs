/*
 * Tests the snippet compiler directly. One test compiles a snippet of the shape the editor
 * generates, with an inserted workflow call, while the working directory points elsewhere. The
 * other test executes a method and checks that both the entered parameter and the environment
 * reach it. Compiler output is gathered into m_output and used as the assertion message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CYVIVEX.Compiler;
using CYVIVEX.Data;
using CYVIVEX.Kernel;
using CYVIVEX.SmartModelling.UI.Modules.Debugable.ViewModels;
using Moq;
using Xunit;

namespace ServerModules.Tests
{
    // The snippet editor's view model holds a WPF editor, which Mono can't load: its snippet shape (the sample's
    // Studio.ObjectTest with the Environment an inserted call uses) and its run's parameters are taken here as it joins them.
    public class SnippetTests
    {
        private readonly List<string> m_output = new List<string>();

        private Compiler NewCompiler(CYVIVEXEnvironment environment, string code)
        {
            Compiler compiler = new Compiler(environment) { Code = code };
            // Each message is prefixed with its line number so a failing assertion shows where the
            // snippet broke.
            compiler.Output += (s, e) => m_output.Add(e.LineNumber + ": " + e.Message);
            return compiler;
        }

        [Fact]
        public void SnippetWithTheInsertedWorkflowCallCompilesFromAnotherWorkingDirectory()
        {
            string code = "using System;\nusing CYVIVEX.Kernel;\nusing CYVIVEX.Compiler;\nnamespace Studio\n{\n public class ObjectTest\n {\n"
                + "  public CYVIVEXEnvironment Environment { get; set; }\n  public void TestObject(params BaseClass[] InVariables)\n  {\n"
                + Environment.NewLine + WorkflowAssembler.InvokeWorkflowCode("Approve", Guid.NewGuid().ToString()) + "  }\n }\n}";
            // Captured before the change so the expected reference path points at the program
            // folder and not the temporary one.
            string program = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(Path.GetTempPath());
            try
            {
                // A null environment is enough here, since this snippet is only compiled and not
                // run.
                Compiler compiler = NewCompiler(null, code);
                // The workflow assembly has to be referenced by its absolute path in the program
                // folder, which is why the working directory is moved away from it.
                Assert.Contains(Path.Combine(program, "CYVIVEX.Workflow.dll"), compiler.Assemblies);
                Assert.True(compiler.Compile() != null, code + string.Join("\n", m_output));
            }
            finally
            {
                // Restored in finally so a failure does not leave later tests running in the
                // temporary directory.
                Directory.SetCurrentDirectory(program);
            }
        }

        [Fact]
        public void EnteredParameterValueAndTheEnvironmentReachTheRun()
        {
            // DefaultValue.Mock makes unset factory members return mocks rather than null.
            CYVIVEXEnvironment environment = new CYVIVEXEnvironment(new Mock<IUBIKDataFactory>() { DefaultValue = DefaultValue.Mock }.Object, 0);
            ParameterInfoViewModel parameters = new ParameterInfoViewModel();
            parameters.Input = new List<InputParameter> { new InputParameter { Type = typeof(int), Key = "stages", Value = "3" } };
            Compiler compiler = NewCompiler(environment, "namespace Studio\n{\n public class ObjectTest\n {\n  public CYVIVEX.Kernel.CYVIVEXEnvironment Environment { get; set; }\n"
                + "  public int TestObject(int stages) { return Environment != null ? stages * 2 : -1; }\n }\n}");

            // The entered "3" is converted to int 3, and with Environment set the method returns 3
            // * 2 = 6; -1 would mean the environment was not passed. Equals on the boxed result
            // also requires an int.
            Assert.True(6.Equals(compiler.Execute("Studio", "ObjectTest", "TestObject", parameters.Values)), string.Join("\n", m_output));
        }
    }
}
