/*
 * Exercises the runtime compiler and the UI code generator. Snippets are compiled and executed
 * through Compiler.Execute while its Output event fills a shared list.
 * AssemblerUI.AssembleMetaClassUI is checked for the members, accessors and base class it writes
 * for meta classes built in memory. xUnit creates a new instance for each test, so m_output starts
 * empty in every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CYVIVEX.Compiler;
using CYVIVEX.Data;
using CYVIVEX.Kernel;
using Moq;
using Xunit;

namespace ServerModules.Tests
{
    public class CompilerTests
    {
        /// <summary>
        /// Collects every Output event from compilers made in NewCompiler; the tests read messages,
        /// line numbers and the final two status messages from it.
        /// </summary>
        private readonly List<CompilerEventArgs> m_output = new List<CompilerEventArgs>();

        /// <summary>
        /// Each call wires Output to m_output, so several compilers in one test would add to the
        /// same list.
        /// </summary>
        private Compiler NewCompiler(string code)
        {
            // No environment: the default references only, resolved beside the program.
            Compiler compiler = new Compiler(null);
            // Parts whose assemblies this build does not hold yet cannot be referenced.
            compiler.Assemblies.RemoveAll(a => a.StartsWith("CYVIVEX.") && !File.Exists(a));
            compiler.Code = code;
            compiler.JobDescription = "snippet";
            compiler.Output += (s, e) => m_output.Add(e);
            return compiler;
        }

        [Fact]
        public void SnippetIsCompiledAndExecuted()
        {
            // The snippet editor's entry point: Studio.ObjectTest.TestObject(params BaseClass[]) called with no parameters.
            Compiler compiler = NewCompiler(@"using System;
using CYVIVEX.Kernel;
using CYVIVEX.Compiler;
namespace Studio
{
    public class ObjectTest
    {
        public string TestObject(params BaseClass[] InVariables)
        {
            Debugger.Output(this, ""*** Started with "" + InVariables.Length);
            return (6 * 7).ToString();
        }
    }
}");
            List<string> debugOutput = new List<string>();
            DebuggerEventHandler handler = (s, e) => debugOutput.Add(e.OutputMessage);
            // Debugger.OutputChanged is static, so the handler is removed in finally to keep it
            // from hearing other tests.
            Debugger.OutputChanged += handler;
            try
            {
                // Execute returns the entry point's result, here "42" from 6 * 7; if compilation
                // fails, the collected messages become the assertion text.
                Assert.True("42".Equals(compiler.Execute("Studio", "ObjectTest", "TestObject", new Dictionary<string, object>())), string.Join("\n", m_output.Select(e => e.Message)));
            }
            finally
            {
                Debugger.OutputChanged -= handler;
            }

            // An empty parameter dictionary reaches the snippet as a params array of length 0.
            Assert.Equal(new[] { "*** Started with 0" }, debugOutput);
            Assert.Contains(m_output, e => e.Message == "Compiler finished succesfully!");
        }

        [Fact]
        public void SyntaxErrorIsReportedThroughTheOutputEvent()
        {
            // The missing semicolon after return 42 sits on the third line of the source, which is
            // the line number the error must carry.
            Compiler compiler = NewCompiler("namespace Studio\n{\n    public class ObjectTest { public int TestObject() { return 42 } }\n}");

            // A failed compile makes Execute return null instead of throwing.
            Assert.Null(compiler.Execute("Studio", "ObjectTest", "TestObject", new Dictionary<string, object>()));

            // Single demands exactly one event with a positive line number, so a second diagnostic
            // also fails the test.
            CompilerEventArgs error = m_output.Single(e => e.LineNumber > 0);
            Assert.Equal(3, error.LineNumber);
            Assert.StartsWith("CS", error.ErrorNumber);
            Assert.False(error.IsWarning);
            Assert.Equal("snippet", error.Description);
            // The last two events must be the error status and then the end message, in that
            // order.
            Assert.Equal(new[] { "Compiler finished with errors!", "Compiler ended" }, m_output.Skip(m_output.Count - 2).Select(e => e.Message));
        }
    
        [Fact]
        public void EditingClassIsGeneratedForAMetaClassWithSeveralPropertyTypes()
        {
            // Meta classes held in memory, over a data factory without a database.
            CYVIVEXEnvironment environment = new CYVIVEXEnvironment(new Mock<IUBIKDataFactory>() { DefaultValue = DefaultValue.Mock }.Object, 0);
            SystemDesignMetaClass pump = NewMetaClass(environment, "Pump",
                new SystemDesignMetaProperty(environment, Guid.NewGuid(), "TAG", "Plant", PropertyTypes.String, false),
                new SystemDesignMetaProperty(environment, Guid.NewGuid(), "RUNNING", "Plant", PropertyTypes.Bool, false),
                new SystemDesignMetaProperty(environment, Guid.NewGuid(), "STAGES", "Plant", PropertyTypes.Int, false),
                new SystemDesignMetaProperty(environment, Guid.NewGuid(), "FLOW", "Plant", PropertyTypes.Double, false),
                new SystemDesignMetaProperty(environment, Guid.NewGuid(), "INSTALLED", "Plant", PropertyTypes.DateTime, false),
                new SystemDesignMetaProperty(environment, Guid.NewGuid(), "SERIAL", "Plant", PropertyTypes.Guid, false),
                new SystemDesignMetaProperty(environment, Guid.NewGuid(), "READINGS", "Plant", PropertyTypes.DataValue, false));
            SystemDesignMetaClass booster = NewMetaClass(environment, "BoosterPump");
            // Setting Inheritance makes BoosterPump derive from Pump, which the second generated
            // class must reflect.
            booster.Inheritance = pump;

            string code = new AssemblerUI().AssembleMetaClassUI(pump);

            const string controls = "CYVIVEX.WPF.Controls.MetaProperties.";
            Assert.StartsWith("namespace CYVIVEX.Runtime.Sys.UI" + Environment.NewLine + "{", code);
            Assert.Contains("    public class Pump : " + controls + "CmpMetaPropertyHost", code);
            Assert.Contains("        public Pump()" + Environment.NewLine, code);
            foreach (string member in new[] { "CmpMPString m_TAG", "CmpMPBoolean m_RUNNING", "CmpMPInt32 m_STAGES", "CmpMPDouble m_FLOW", "CmpMPDateTime m_INSTALLED", "CmpMPGUID m_SERIAL" })
            {
                Assert.Contains("        private " + controls + member + ";", code);
            }
            Assert.Contains("             this.MetaPropertyControls.Add(m_FLOW);", code);
            Assert.Contains("        public System.Int32 STAGES" + Environment.NewLine, code);
            Assert.Contains("                return (System.DateTime)m_INSTALLED.Value;", code);
            // Data values get no control and no member.
            Assert.DoesNotContain("READINGS", code);
            // Equal counts of opening and closing braces are a cheap check that the generated
            // blocks are balanced.
            Assert.Equal(code.Count(c => c == '{'), code.Count(c => c == '}'));

            // A derived class takes the UI class of its base and calls its constructor.
            string derived = new AssemblerUI().AssembleMetaClassUI(booster);
            Assert.Contains("    public class BoosterPump : " + pump.RuntimeUITypeName, derived);
            Assert.Contains("        public BoosterPump() : base()", derived);
        }

        /// <summary>
        /// Sets UID and environment before the strings and the properties. With no properties the
        /// class gets an empty list.
        /// </summary>
        private static SystemDesignMetaClass NewMetaClass(CYVIVEXEnvironment environment, string name, params MetaProperty[] properties)
        {
            SystemDesignMetaClass metaClass = new SystemDesignMetaClass();
            metaClass.InitUidAndEnvironment(Guid.NewGuid(), environment);
            metaClass.InitStrings(name, "Plant", name + " class");
            CYVIVEXClassList<MetaProperty> list = new CYVIVEXClassList<MetaProperty>();
            list.AddRange(properties.ToList());
            metaClass.DefineMetaProperties(list);
            return metaClass;
        }
    }
}
