using System;
using System.ComponentModel.Composition;

namespace CYVIVEX.WPF.Gemini.Framework.Commands
{
    /// <summary>
    /// Exports a command definition to the command service.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class CommandDefinitionAttribute : ExportAttribute
    {
        public CommandDefinitionAttribute()
            : base(typeof(CommandDefinitionBase))
        {
        }
    }
}
