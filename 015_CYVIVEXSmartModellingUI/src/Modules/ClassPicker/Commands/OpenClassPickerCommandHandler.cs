/*
 * Handles the open-class-picker command by asking the shell to show the class picker tool window.
 * The shell arrives through MEF's importing constructor and is kept for every run. Run resolves
 * the picker view model from the IoC container and then shows the tool through the shell.
 */
using CYVIVEX.WPF.Gemini.Framework.Commands;
using System.Threading.Tasks;
using CYVIVEX.WPF.Gemini.Framework.Threading;
using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.SmartModelling.UI.Modules.ClassPicker.ViewModels;
using Caliburn.Micro;

namespace CYVIVEX.SmartModelling.UI.Modules.ClassPicker.Commands
{

    [CommandHandler]
    public class OpenClassPickerCommandHandler : CommandHandlerBase<OpenClassPickerCommandDefinition>
    {
        private readonly IShell _shell;

        #region Constructor
        [ImportingConstructor]
        public OpenClassPickerCommandHandler(IShell shell)
        {
            _shell = shell;
        }
        #endregion

        public override Task Run(Command command)
        {
            ClassPickerViewModel _viewer = IoC.Get<ClassPickerViewModel>(null);
            _shell.ShowTool<ClassPickerViewModel>();

            // Nothing runs asynchronously here, so an already completed task is returned at once.
            return TaskUtility.Completed;
        }
    }
}
