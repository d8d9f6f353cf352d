/*
 * Defines the command that opens the Classification picker, together with its MEF-discovered
 * handler. The definition supplies the name, menu text, tooltip and icon. The handler receives the
 * shell by injection, shows the picker tool when the command runs, and reports completion at once.
 */
using System;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Modules.ClassificationPicker.ViewModels;
namespace CYVIVEX.SmartModelling.UI.Modules.ClassificationPicker.Commands
{
    [CommandDefinition]
    public class OpenClassificationPickerCommandDefinition : CommandDefinition
    {

        /// <summary>
        /// A constant, so other code can refer to the command name without creating the definition.
        /// </summary>
        public const string CommandName = "Tools.OpenClassificationPicker";

        public override string Name
        {
            get { return OpenClassificationPickerCommandDefinition.CommandName; }
        }

        public override string Text
        {
            get
            {
                return "Classification Picker";
            }
        }

        public override string ToolTip
        {
            get
            {
                return "Classification Picker";
            }
        }

        public override Uri IconSource
        {
            get
            {
                // Pack URI into the UI assembly's resources; the image must be compiled there as a
                // resource or WPF cannot load the icon.
                return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/Classification.PNG");
            }
        }
    }

    [CommandHandler]
    public class OpenClassificationPickerCommandHandler : CommandHandlerBase<OpenClassificationPickerCommandDefinition>
    {
        #region Fields

        private readonly IShell _shell;

        #endregion
        #region Constructors

        [ImportingConstructor]
        public OpenClassificationPickerCommandHandler(IShell shell)
        {
            _shell = shell;
        }

        #endregion

        public override System.Threading.Tasks.Task Run(CYVIVEX.WPF.Gemini.Framework.Commands.Command command)
        {
            ClassificationPickerViewModel viewModel = IoC.Get<ClassificationPickerViewModel>();
            // Shows the tool by its view model type; returning an already completed task means the
            // command finishes synchronously.
            _shell.ShowTool<ClassificationPickerViewModel>();
            return TaskUtility.Completed;
        }
    }

}
