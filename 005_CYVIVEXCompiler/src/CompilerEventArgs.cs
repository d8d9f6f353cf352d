namespace CYVIVEX.Compiler
{
    using System;

    /// <summary>
    /// One message of a compile run, raised through Compiler.Output: a progress text (LineNumber -1)
    /// or a compiler error or warning with its position and number.
    /// </summary>
    public class CompilerEventArgs : EventArgs
    {
        public int LineNumber { get; set; }

        public int ColumnNumber { get; set; }

        public string ErrorNumber { get; set; }

        public string Message { get; set; }

        public bool IsWarning { get; set; }

        /// <summary>
        /// The compiler's JobDescription at the time of the message.
        /// </summary>
        public string Description { get; set; }
    }
}
