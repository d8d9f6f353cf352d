using System;
using System.CodeDom.Compiler;
using CYVIVEX.Compiler.Assembler;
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
}
