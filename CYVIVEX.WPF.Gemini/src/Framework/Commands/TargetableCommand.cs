using System;
using System.Windows.Input;
using Caliburn.Micro;

namespace CYVIVEX.WPF.Gemini.Framework.Commands
{
    /// <summary>
    /// The WPF command of a command state: it can run while a handler exists (and leaves it enabled after
    /// its Update), and runs the handler the router finds at that moment.
    /// </summary>
    public class TargetableCommand : ICommand
    {
        private readonly Command _command;

        public TargetableCommand(Command command)
        {
            _command = command;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            CommandRouter router = IoC.Get<CommandRouter>();
            Type handlerInterface;
            object handler = router.GetCommandHandler(_command.CommandDefinition, out handlerInterface);
            if (handler == null)
                return false;
            router.Update(_command, handler, handlerInterface);
            return _command.Enabled;
        }

        public async void Execute(object parameter)
        {
            CommandRouter router = IoC.Get<CommandRouter>();
            Type handlerInterface;
            object handler = router.GetCommandHandler(_command.CommandDefinition, out handlerInterface);
            if (handler != null)
                await router.Run(_command, handler, handlerInterface);
        }
    }
}
