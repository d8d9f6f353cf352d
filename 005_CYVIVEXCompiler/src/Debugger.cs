namespace CYVIVEX.Compiler
{
    using System;

    /// <summary>
    /// Output channel for compiled snippets: code calls Debugger.Output(this, text) and whoever
    /// listens on OutputChanged (the snippet editor) shows the text.
    /// </summary>
    public static class Debugger
    {
        public static event DebuggerEventHandler OutputChanged;

        public static void Output(object sender, string message)
        {
            DebuggerEventHandler handler = OutputChanged;
            if (handler != null) handler(sender, new DebuggerEventArgs(message));
        }
    }

    public class DebuggerEventArgs : EventArgs
    {
        public DebuggerEventArgs(string outputMessage)
        {
            OutputMessage = outputMessage;
        }

        public string OutputMessage { get; private set; }
    }
}
