/*
 * Declares only the metadata of the command for editing an instance's meta class in an inheritance
 * graph: its name, text, tool tip and icon. Its enabling and run logic live in
 * EditInstanceClassCommandHandler, in EditMetaClassCommandDefinition.cs. That handler opens a new
 * graph and drops the instance's meta class into it.
 */
using System;
using System.ComponentModel.Composition;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Commands;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.Commands
{
    /// <summary>
    /// The export contract ties this command to the SMInstance model type, and the attribute marks
    /// it as a command on the selected object.
    /// </summary>
    [SelectedObjectCommandDefinition]
    [Export(typeof(ISmartModelCommand<SMInstance>))]
    public class EditInstanceCommandDefinition : CommandDefinition, ISmartModelCommand<SMInstance>
    {
        /// <summary>
        /// Constant returned by Name, so the command can be referred to without an instance.
        /// </summary>
        public const string CommandName = "Edit.Instance.InheritanceGraph";

        public override string Name
        {
            get
            {
                return EditInstanceCommandDefinition.CommandName;
            }
        }

        public override string Text
        {
            get
            {
                return "Edit MetaClass in InheritanceGraph";
            }
        }

        public override string ToolTip
        {
            get
            {
                return "Opens the MetaClass of this instance for editing in an Inheritance Graph";
            }
        }

        public override Uri IconSource
        {
            get
            {
                return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Inheritance.png");
            }
        }
    }
}
