/*
 * Handles the open-instance-picker command by asking the shell to show the instance picker tool
 * window. The shell arrives through MEF's importing constructor and is kept for every run. Run
 * resolves the picker view model from the IoC container and then shows the tool through the shell.
 */
using CYVIVEX.WPF.Gemini.Framework.Commands;
using System.Threading.Tasks;
using CYVIVEX.WPF.Gemini.Framework.Threading;
using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.SmartModelling.UI.Modules.InstancePicker.ViewModels;
using Caliburn.Micro;

namespace CYVIVEX.SmartModelling.UI.Modules.InstancePicker.Commands
{
    [CommandHandler]
    public class OpenInstancePickerCommandHandler : CommandHandlerBase<OpenInstancePickerCommandDefinition>
    {
        private readonly IShell _shell;

        #region Constructor
        [ImportingConstructor]
        public OpenInstancePickerCommandHandler(IShell shell)
        {
            _shell = shell;
        }
        #endregion

        public override Task Run(Command command)
        {
            InstancePickerViewModel _viewer = IoC.Get<InstancePickerViewModel>(null);
            _shell.ShowTool<InstancePickerViewModel>();

            // Nothing runs asynchronously here, so an already completed task is returned at once.
            return TaskUtility.Completed;
        }
    }
}
