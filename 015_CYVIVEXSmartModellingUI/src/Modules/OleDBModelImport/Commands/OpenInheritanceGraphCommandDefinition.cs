/*
 * Declares three command definitions that show the import situation as a proxy graph, an
 * application graph or an inheritance graph. Like the other definitions, they carry only a name,
 * text, tooltip and icon URI; this file defines no shortcut and no handler. Their names use the
 * "Situation." prefix, not the module's "OleDBModelImport." prefix.
 */
using System;
using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Commands
{
    [CommandDefinition]
    public class OpenSituationInProxyGraphCommandDefinition : CommandDefinition
    {
        #region PROPERTIES

        public const string CommandName = "Situation.ShowInProxyGraph";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Show in Proxy Graph"; }
        }

        public override string ToolTip
        {
            get { return "Opens a proxy graph to show the import situation"; }
        }

        public override Uri IconSource
        {
            // Both the proxy and the application icons come from the Images/Types resource folder.
            get { return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/Proxy.png"); }
        }
        #endregion
    }

    [CommandDefinition]
    public class OpenSituationInAppGraphCommandDefinition : CommandDefinition
    {
        #region PROPERTIES

        public const string CommandName = "Situation.ShowInAppGraph";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Show in Application Graph"; }
        }

        public override string ToolTip
        {
            get { return "Opens an application graph to show the import situation"; }
        }

        public override Uri IconSource
        {
            get { return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/Application.png"); }
        }
        #endregion
    }

    [CommandDefinition]
    public class OpenSituationInInheritanceGraphCommandDefinition : CommandDefinition
    {
        #region PROPERTIES

        public const string CommandName = "Situation.ShowInInheritanceGraph";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Show in Inheritance Graph"; }
        }

        public override string ToolTip
        {
            get { return "Opens an inheritance graph to show the import situation"; }
        }

        public override Uri IconSource
        {
            // Unlike the two icons above, this image sits directly under Images, and its path ends
            // in an upper-case ".PNG".
            get { return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Inheritance.PNG"); }
        }
        #endregion
    }
}
