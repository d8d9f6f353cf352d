/*
 * Wraps the CodeDOM C# provider to compile the source text in Code into an assembly and report
 * progress through the Output event. The constructor fixes the reference list from default, plugin
 * and customizing sources. Compile loads the result, CompileWithoutLoading returns its path, and
 * Execute compiles in memory and runs one method through an Invoker. Code and OutputFile must be
 * set before compiling. Every compile reuses one CompilerParameters object, so settings from an
 * earlier call, such as TempFiles or IncludeDebugInformation, carry over to later ones.
 */
namespace CYVIVEX.Compiler
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Microsoft.CSharp;
    using System.CodeDom.Compiler;
    using System.Reflection;
    using CYVIVEX.Kernel;

    public class Compiler
    {
        private string m_Code;
        private string m_Outputfile;
        private string m_JobDescription;
        private bool m_InMemory;
        private CYVIVEXEnvironment m_environment;

        public event CompilerEventHandler Output;

        /// <summary>
        /// Reference list handed to the compiler; the Assemblies getter returns this same list, so
        /// callers can add references before compiling.
        /// </summary>
        private List<string> m_Assemblies;
        private CSharpCodeProvider m_Compiler;
        private System.CodeDom.Compiler.CompilerParameters m_CompilerParameters;

        public Compiler(CYVIVEXEnvironment environment)
        {
            m_environment = environment;
            m_Compiler = new CSharpCodeProvider();
            m_CompilerParameters = new System.CodeDom.Compiler.CompilerParameters();
            m_Assemblies = new List<string>();
            // Defaults go in first; plugin and customizing entries follow and are added only if
            // not already present, matched by exact string.
            m_Assemblies.AddRange(GetDefaultAssemblies());

            List<string> aList = new List<string>();
            aList.AddRange(GetPluginAssemblies(environment));
            aList.AddRange(GetCustomizedAssemblies(environment));

            foreach (string alist in aList)
            {
                if (m_Assemblies.Contains(alist) == false)
                {
                    m_Assemblies.Add(alist);
                }
            }
        }

        public string Code
        {
            get { return m_Code; }
            set { m_Code = value; }
        }

        public string JobDescription
        {
            get { return m_JobDescription; }
            set { m_JobDescription = value; }
        }

        public string OutputFile
        {
            get { return m_Outputfile; }
            set { m_Outputfile = value; }
        }

        public List<string> Assemblies
        {
            get { return m_Assemblies; }
        }

        public bool CompileInMemory
        {
            get { return m_InMemory; }
            set { m_InMemory = value; }
        }

        private void RaiseOutput(string message)
        {
            CompilerEventArgs e = new CompilerEventArgs();
            // LineNumber -1 marks a plain status message rather than a compiler diagnostic;
            // Description is left unset here.
            e.LineNumber = -1;
            e.ErrorNumber = "";
            e.Message = message;
            OnOutput(e);
        }

        private void RaiseOutput(int line, string error, string message, bool iswarning)
        {
            CompilerEventArgs e = new CompilerEventArgs();
            e.LineNumber = line;
            e.ErrorNumber = error;
            e.Message = message;
            e.IsWarning = iswarning;
            e.Description = this.JobDescription;
            OnOutput(e);
        }

        private void RaiseOutput(int line, int column, string error, string message, bool iswarning)
        {
            // Besides raising the event, this overload writes the diagnostic with its column to
            // the console.
            Console.WriteLine(string.Format("CYVIVEX Compiler-Error (line:{0}, column:{1}). {2}. {3}", line, column, error, message));
            CompilerEventArgs e = new CompilerEventArgs();
            e.LineNumber = line;
            e.ColumnNumber = column;
            e.ErrorNumber = error;
            e.Message = message;
            e.IsWarning = iswarning;
            e.Description = this.JobDescription;
            OnOutput(e);
        }

        public Assembly Compile()
        {
            Assembly output = null;

            RaiseOutput("Compiler started");
            m_CompilerParameters.GenerateInMemory = m_InMemory;
            m_CompilerParameters.OutputAssembly = this.OutputFile;
            m_CompilerParameters.ReferencedAssemblies.AddRange(m_Assemblies.ToArray());

            RaiseOutput("GenerateInMemory: " + m_InMemory.ToString() + ", Outputfile: " + this.OutputFile);

            // The source is compiled as one unit, so line numbers in diagnostics refer to lines of
            // Code.
            CompilerResults results = m_Compiler.CompileAssemblyFromSource(m_CompilerParameters, new string[] { m_Code });
            
            // HasErrors counts only real errors, but once it is true the loop reports warnings
            // too, each marked by IsWarning; after a successful build no warnings are raised.
            if (results.Errors.HasErrors)
            {
                foreach (CompilerError error in results.Errors)
                {
                    RaiseOutput(error.Line, error.ErrorNumber, error.ErrorText, error.IsWarning);
                }
                RaiseOutput("Compiler finished with errors!");
            }
            else
            {
                // CompiledAssembly loads the built assembly into the current process; a failed
                // build returns null.
                output = results.CompiledAssembly;
                RaiseOutput("Compiler finished succesfully!");
            }

            RaiseOutput("Compiler ended");
            return output;
        }

        public string CompileWithoutLoading()
        {
            return CompileWithoutLoading(false);
        }

        /// <summary>
        /// The flag drives IncludeDebugInformation; the parameterless overload passes false.
        /// </summary>
        public string CompileWithoutLoading(bool debug)
        {
            string output = null;

            RaiseOutput("Compiler started");
            m_CompilerParameters.GenerateInMemory = m_InMemory;
            m_CompilerParameters.OutputAssembly = this.OutputFile;
            m_CompilerParameters.IncludeDebugInformation = debug;
            // With debug on, temporary files go into the environment's local compile path and are
            // kept after compilation instead of being deleted.
            if (debug == true)
            {
                m_CompilerParameters.TempFiles = new TempFileCollection(m_environment.FileSystem.LocalCompilePath, true);
            }
            m_CompilerParameters.ReferencedAssemblies.AddRange(m_Assemblies.ToArray());

            RaiseOutput("GenerateInMemory: " + m_InMemory.ToString() + ", Outputfile: " + this.OutputFile);

            CompilerResults results = m_Compiler.CompileAssemblyFromSource(m_CompilerParameters, new string[] { m_Code });

            if (results.Errors.HasErrors)
            {
                foreach (CompilerError error in results.Errors)
                {
                    RaiseOutput(error.Line, error.Column, error.ErrorNumber, error.ErrorText, error.IsWarning);
                }
                RaiseOutput("Compiler finished with errors!");
            }
            else
            {
                // Gives the output path without loading the assembly; LastTempFiles changes only
                // on success, so after a failed build it still holds the previous run's files.
                output = results.PathToAssembly;
                LastTempFiles = results.TempFiles;
                RaiseOutput("Compiler finished succesfully!");
            }

            RaiseOutput("Compiler ended");
            return output;
        }

        public TempFileCollection LastTempFiles
        {
            get; set;
        }

        public object Execute(string namespc, string classname, string methodname, Dictionary<string, object> parameters)
        {
            object output = null;
            // Forces an in-memory build and leaves CompileInMemory true for any later call.
            m_InMemory = true;

            Assembly assemb = Compile();

            if (assemb != null)
            {
                Invoker invoker = new Invoker();
                invoker.Assembly = assemb;
                invoker.NameSpace = namespc;
                invoker.ClassName = classname;
                invoker.MethodName = methodname;
                invoker.Environment = m_environment;
                // Only the dictionary's values are passed, in its enumeration order, and its keys
                // are ignored; parameters must not be null once compilation succeeds.
                invoker.MethodParameters.AddRange(parameters.Values);
                // OutputAssembly holds whatever OutputFile was when Compile ran.
                output = invoker.InvokeMethod(m_CompilerParameters.OutputAssembly);
            }

            return output;
        }

        private List<String> GetDefaultAssemblies()
        {
            List<String> output = new List<string>();
            output.Add("System.dll");
            output.Add("System.Data.dll");
            output.Add("System.Windows.Forms.dll");
            output.Add("CYVIVEX.Data.dll");
            output.Add("CYVIVEX.Kernel.dll");
            output.Add("CYVIVEX.Contracts.Server.dll");
            output.Add("CYVIVEX.Compiler.dll");
            output.Add("CYVIVEX.Cloud.dll");
            output.Add("CYVIVEX.Workflow.dll");
            output.Add("System.Xml.dll");
            output.Add("System.Xaml.dll");
            output.Add("System.Core.dll");
            output.Add("System.Activities.dll");
            // A bare name is looked for in the working directory: those beside the program are named by their path there.
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            return output.ConvertAll(name => File.Exists(Path.Combine(folder, name)) ? Path.Combine(folder, name) : name);
        }

        private List<String> GetPluginAssemblies(CYVIVEXEnvironment environment)
        {
            List<String> output = new List<string>();
            if (environment != null)
            {
                //Plugins Loading
                if (environment.GetInjectionManager() != null)
                {
                    // Only plugins registered for the entry application are referenced; with no
                    // environment or no injection manager none are.
                    foreach (string pluginAssembly in environment.GetInjectionManager().PluginAssemblies(CYVIVEX.Injection.TargetApplication.EntryApplication))
                    {
                        output.Add(pluginAssembly);
                    }
                }
            }
            return output;
        }

        private List<string> GetCustomizedAssemblies(CYVIVEXEnvironment environment)
        {
            List<string> output = new List<string>();
            if (environment != null)
            {
                if (environment.Customizing != null)
                {
                    // A null result from the customizing object adds nothing.
                    string[] alist = environment.Customizing.AddSystemAssemblies();
                    if (alist != null)
                    {
                        output.AddRange(alist);
                    }
                }
            }
            return output;
        }

        protected virtual void OnOutput(CompilerEventArgs e)
        {
            // With no subscribers nothing happens; handlers run synchronously on the compiling
            // thread.
            if (Output != null) Output(this, e);
        }
    }
}
