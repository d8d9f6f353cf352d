/*
 * Describes a shell command by its fixed name, text, tooltip and a trash icon loaded from a pack
 * URI.
 */
using System;
using System.ComponentModel.Composition;

using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;

using CYVIVEX.SmartModelling.UI.Services;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentEditor.Commands
{
    [CommandDefinition]
    public class DeleteACMCommandDefinition : CommandDefinition
    {
        public const string CommandName = "Environment.ACM.Delete";
        public override string Name { get { return CommandName; } }
        public override string Text { get { return "Delete Meta-definitions"; } }
        public override string ToolTip { get { return "Delete Meta-definitions"; } }
        /// <summary>
        /// No shortcut is exported here, so in these files the command is reached through its menu
        /// and toolbar entries.
        /// </summary>
        public override Uri IconSource { get { return new Uri("pack://application:,,,/CYVIVEX.SmartStudio;component/Modules/EnvironmentView/Resources/Trash.png"); } }
    }
}
