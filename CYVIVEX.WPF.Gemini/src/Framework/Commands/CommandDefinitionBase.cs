using System;

namespace CYVIVEX.WPF.Gemini.Framework.Commands
{
    /// <summary>
    /// A command as the shell knows it: its unique name, its text and tool tip in menus and toolbars,
    /// and its icon.
    /// </summary>
    public abstract class CommandDefinitionBase
    {
        public abstract string Name { get; }

        public abstract string Text { get; }

        public abstract string ToolTip { get; }

        public abstract Uri IconSource { get; }
    }
}
