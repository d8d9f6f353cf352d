using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using CYVIVEX.Compiler.Assembler;
using CYVIVEX.Compiler.Event;
using CYVIVEX.Kernel;

namespace CYVIVEX.Compiler
{
    public delegate void CompilerEventHandler(object sender, CompilerEventArgs e);
    public delegate void CustomizingCompilerEventHandler(object sender, Event.CompilationProgressEventArgs e);
    public delegate void DebuggerEventHandler(object sender, DebuggerEventArgs e);

    public interface ICustomCodeCompiler
    {
         event CustomizingCompilerEventHandler Progress;

         /// <summary>
         /// Compiles the given sources; by default the result becomes a deployment candidate and is
         /// built without debug.
         /// </summary>
         bool Compile(string[] code, bool asDeploymentCandidate = true, bool debug = false);
         bool DeployCurrentCandidate(CustomizingClass candidateToDeploy, out CustomizingClass deployedCandidate, bool onServer = true, bool debug = false);
         /// <summary>
         /// All version parts and the comment are optional filters.
         /// </summary>
         string[] GetCustomCode(int? major = null, int? minor = null, int? revision = null, string comment = null);
         string LastSourceFile { get; set; }
         string LastUISourceFile { get; set; }
    }

    /// <summary>
    /// The customizing compiler of an environment: collects the source code kept with its
    /// customizing versions, compiles it into the customizing assembly in the local compile folder
    /// (with the editing classes AssemblerUI writes for the environment's classes in the UI
    /// assembly beside it) and deploys the last compiled candidate as a customizing version, into
    /// the local copy folder or, through the environment's deployment manager, on the server.
    /// </summary>
    public class CustomCodeCompiler : ICustomCodeCompiler
    {
        private readonly CYVIVEXEnvironment m_environment;
        private string m_candidateCode;
        private string m_candidateAssembly;
        private string m_candidateUIAssembly;

        public CustomCodeCompiler(CYVIVEXEnvironment environment)
        {
            m_environment = environment;
        }

        public event CustomizingCompilerEventHandler Progress;

        /// <summary>
        /// The compiler's messages (errors with their lines).
        /// </summary>
        public event CompilerEventHandler Output;

        public string LastSourceFile { get; set; }

        public string LastUISourceFile { get; set; }

        public string[] GetCustomCode(int? major = null, int? minor = null, int? revision = null, string comment = null)
        {
            OnProgress(ProgressType.COLLECTING_CODE);
            return m_environment.CustomizingManager.GetAvailableCustomizings(m_environment.KERNEL_VERSION)
                .Where(c => (major == null || c.VersionMajor == major) && (minor == null || c.VersionMinor == minor)
                    && (revision == null || c.VersionRevision == revision) && (comment == null || c.Comment == comment)
                    && !string.IsNullOrEmpty(c.SourceCode))
                .Select(c => c.SourceCode).ToArray();
        }

        public bool Compile(string[] code, bool asDeploymentCandidate = true, bool debug = false)
        {
            OnProgress(ProgressType.COMPILING_CODE);
            IFileSystem fileSystem = m_environment.FileSystem;
            Directory.CreateDirectory(fileSystem.LocalCompilePath);
            string source = string.Join(Environment.NewLine, code);
            LastSourceFile = Path.Combine(fileSystem.LocalCompilePath, Path.ChangeExtension(fileSystem.AssemblyShortName, ".cs"));
            File.WriteAllText(LastSourceFile, source);
            string assembly = CompileFile(source, Path.Combine(fileSystem.LocalCompilePath, fileSystem.AssemblyShortName), debug);
            if (assembly == null)
                return false;

            // The editing classes of the root classes and all classes derived from them.
            AssemblerUI assemblerUI = new AssemblerUI();
            string uiSource = string.Join(Environment.NewLine, AssemblerClass.SystemRootMetaClasses(m_environment)
                .SelectMany(root => new[] { root }.Concat(root.AllDerivates())).Distinct()
                .Select(mc => assemblerUI.AssembleMetaClassUI(mc)));
            LastUISourceFile = Path.Combine(fileSystem.LocalCompilePath, Path.ChangeExtension(fileSystem.AssemblyUIShortName, ".cs"));
            File.WriteAllText(LastUISourceFile, uiSource);
            // The editing classes add their controls to MetaPropertyControls, a list of UIBase's IUBIKMetaProperty.
            string uiAssembly = CompileFile(uiSource, Path.Combine(fileSystem.LocalCompilePath, fileSystem.AssemblyUIShortName), debug,
                assembly, "CYVIVEX.WPF.Controls.dll", "CYVIVEX.UIBase.dll", "PresentationFramework.dll", "PresentationCore.dll", "WindowsBase.dll");
            if (uiAssembly == null)
                return false;

            if (asDeploymentCandidate)
            {
                m_candidateCode = source;
                m_candidateAssembly = assembly;
                m_candidateUIAssembly = uiAssembly;
            }
            return true;
        }

        private string CompileFile(string source, string outputFile, bool debug, params string[] references)
        {
            Compiler compiler = new Compiler(m_environment) { Code = source, OutputFile = outputFile, JobDescription = Path.GetFileName(outputFile) };
            // As the default references: those beside the program are named by their path there.
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            compiler.Assemblies.AddRange(references.Select(name => File.Exists(Path.Combine(folder, name)) ? Path.Combine(folder, name) : name));
            compiler.Output += (sender, e) => Output?.Invoke(this, e);
            return compiler.CompileWithoutLoading(debug);
        }

        /// <summary>
        /// Stores the candidate's source code in the customizing version and its assemblies under the
        /// version's file names, then releases the version. Without a compiled candidate nothing is
        /// deployed.
        /// </summary>
        public bool DeployCurrentCandidate(CustomizingClass candidateToDeploy, out CustomizingClass deployedCandidate, bool onServer = true, bool debug = false)
        {
            deployedCandidate = null;
            if (m_candidateAssembly == null || candidateToDeploy == null)
                return false;

            candidateToDeploy.SourceCode = m_candidateCode;
            bool result;
            if (onServer)
            {
                AbstractDeploymentManager deployment = m_environment.CreateDeploymentManagerInstance(candidateToDeploy);
                deployment.DeployFile(m_candidateAssembly, candidateToDeploy.AssemblyFile);
                deployment.DeployFile(m_candidateUIAssembly, candidateToDeploy.AssemblyUIFile);
                if (debug)
                    deployment.DeployFile(Path.ChangeExtension(m_candidateAssembly, ".pdb"), Path.ChangeExtension(candidateToDeploy.AssemblyFile, ".pdb"));
                result = deployment.Execute();
                candidateToDeploy.Released = result;
            }
            else
            {
                string localFolder = m_environment.FileSystem.LocalBinaryCopyPath;
                Directory.CreateDirectory(localFolder);
                File.Copy(m_candidateAssembly, Path.Combine(localFolder, candidateToDeploy.AssemblyFile), true);
                File.Copy(m_candidateUIAssembly, Path.Combine(localFolder, candidateToDeploy.AssemblyUIFile), true);
                result = true;
            }
            if (result && candidateToDeploy.Save())
                deployedCandidate = candidateToDeploy;
            return deployedCandidate != null;
        }

        protected virtual void OnProgress(ProgressType type)
        {
            Progress?.Invoke(this, new CompilationProgressEventArgs(type));
        }
    }
}
