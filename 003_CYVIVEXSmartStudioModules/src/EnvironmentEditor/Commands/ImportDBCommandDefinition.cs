using System;
using System.ComponentModel.Composition;

using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;

using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Commands;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentEditor.Commands
{
	/// <summary>
	/// Selected-object command for importing the database. The ellipsis in Text marks that further
	/// input follows before anything runs.
	/// </summary>
	[SelectedObjectCommandDefinition]
    public class ImportDBCommandDefinition : CommandDefinition
    {
        public const string CommandName = "Environment.Import.Database";
        public override string Name { get { return CommandName; } }
        public override string Text { get { return "Import Database..."; } }
        public override string ToolTip { get { return "Import Database"; } }
        /// <summary>
        /// The pack URI finds import.png in the CYVIVEX.SmartStudio assembly. Moving or renaming the
        /// image fails only at runtime.
        /// </summary>
        public override Uri IconSource { get { return new Uri("pack://application:,,,/CYVIVEX.SmartStudio;component/Resources/Images/import.png"); } }
    }
}
