/*
 * Defines the "File.OpenMetaProxyGraph" command with its label, tooltip and a proxy icon loaded
 * from a pack URI in this assembly, and exports a Ctrl+P shortcut bound to it.
 */
using System.Windows.Input;

using System.ComponentModel.Composition;
using System;
using CYVIVEX.WPF.Gemini.Framework.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph.Commands
{
    [CommandDefinition]
    public class OpenMetaProxyGraphCommandDefinition : CommandDefinition
    {
        /// <summary>
        /// Name returns this constant, so other code can refer to the command by the same string.
        /// </summary>
        public const string CommandName = "File.OpenMetaProxyGraph";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "MetaProxy Graph"; }
        }

        public override string ToolTip
        {
            get { return "Opens an MetaProxy Graph to design Meta Models"; }
        }
        
        public override Uri IconSource
        {
            // A new Uri object is built on every get.
            get { return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/Proxy.png"); }
        }

        [Export]
        public static CommandKeyboardShortcut KeyGesture =
            new CommandKeyboardShortcut<OpenMetaProxyGraphCommandDefinition>(new KeyGesture(Key.P, ModifierKeys.Control), 5);
    }
}
