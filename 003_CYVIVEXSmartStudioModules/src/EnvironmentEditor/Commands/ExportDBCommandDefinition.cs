using System;
using System.ComponentModel.Composition;

using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;

using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Commands;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentEditor.Commands
{
    /// <summary>
    /// Selected-object command for exporting the database. The ellipsis in Text marks that further
    /// input follows before anything runs.
    /// </summary>
    [SelectedObjectCommandDefinition]
    public class ExportDBCommandDefinition : CommandDefinition
    {
        public const string CommandName = "Environment.Export.Database";
        public override string Name { get { return CommandName; } }
        public override string Text { get { return "Export Database..."; } }
        public override string ToolTip { get { return "Export Database"; } }
        /// <summary>
        /// The pack URI finds export.png in the CYVIVEX.SmartStudio assembly. Moving or renaming the
        /// image fails only at runtime, not at compile time.
        /// </summary>
        public override Uri IconSource { get { return new Uri("pack://application:,,,/CYVIVEX.SmartStudio;component/Resources/Images/export.png"); } }
    }
}
