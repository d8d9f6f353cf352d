/*
 * Defines the command that opens the Property picker, giving its name, text, tooltip and icon. It
 * also defines the MEF handler, which shows the picker tool through the injected shell when the
 * command runs.
 */
using System;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Modules.PropertyPicker.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.PropertyPicker.Commands
{
    [CommandDefinition]
    public class OpenPropertyPickerCommandDefinition : CommandDefinition
    {

        /// <summary>
        /// A constant, so other code can refer to the command name without an instance.
        /// </summary>
        public const string CommandName = "Tools.OpenPropertyPicker";

        public override string Name
        {
            get { return OpenPropertyPickerCommandDefinition.CommandName; }
        }

        public override string Text
        {
            get
            {
                return "Property Picker";
            }
        }

        public override string ToolTip
        {
            get
            {
                return "Property Picker";
            }
        }

        public override Uri IconSource
        {
            get
            {
                // Pack URI into the UI assembly's resources; the picker view model's IconSource
                // uses the same image.
                return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/MetaProperty.png");
            }
        }
    }

    [CommandHandler]
    public class OpenPropertyPickerCommandHandler : CommandHandlerBase<OpenPropertyPickerCommandDefinition>
    {
        #region Fields

        private readonly IShell _shell;

        #endregion
        #region Constructors

        [ImportingConstructor]
        public OpenPropertyPickerCommandHandler(IShell shell)
        {
            _shell = shell;
        }

        #endregion

        public override System.Threading.Tasks.Task Run(CYVIVEX.WPF.Gemini.Framework.Commands.Command command)
        {
            PropertyPickerViewModel viewModel = IoC.Get<PropertyPickerViewModel>();
            // Shows the tool by view model type and returns an already completed task, so running
            // the command does no asynchronous work.
            _shell.ShowTool<PropertyPickerViewModel>();
            return TaskUtility.Completed;
        }
    }

}
