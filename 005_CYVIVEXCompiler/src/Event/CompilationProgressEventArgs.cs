namespace CYVIVEX.Compiler.Event
{
    using System;

    /// <summary>
    /// Carried by ICustomCodeCompiler.Progress: which compilation phase is running.
    /// </summary>
    public class CompilationProgressEventArgs : EventArgs
    {
        public CompilationProgressEventArgs(ProgressType type)
        {
            Type = type;
        }

        public ProgressType Type { get; private set; }
    }
}
