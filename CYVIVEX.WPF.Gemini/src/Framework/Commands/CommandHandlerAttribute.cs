using System;
using System.ComponentModel.Composition;

namespace CYVIVEX.WPF.Gemini.Framework.Commands
{
    /// <summary>
    /// Exports a global command handler, which runs a command when no active document or tool handles
    /// it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class CommandHandlerAttribute : ExportAttribute
    {
        public CommandHandlerAttribute()
            : base(typeof(ICommandHandler))
        {
        }
    }
}
