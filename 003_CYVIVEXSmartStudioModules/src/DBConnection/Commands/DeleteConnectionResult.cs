using Caliburn.Micro;
using System;
using System.Windows;

namespace CYVIVEX.SmartStudio.Modules.DBConnection.Commands
{
    /// <summary>
    /// Coroutine step that confirms removing a connection from the start page. Any answer but Yes
    /// cancels.
    /// </summary>
    public class DeleteConnectionResult : IResult
    {
        public event EventHandler<ResultCompletionEventArgs> Completed;

        private IDBConnection _connection;

        public DeleteConnectionResult(IDBConnection connection)
        {
            _connection = connection;
        }

        public void Execute(CoroutineExecutionContext context)
        {
            MessageBoxResult result = MessageBox.Show(string.Format("Are you sure you want to remove the connection {0}?", _connection.Name), "Confirm", MessageBoxButton.YesNo, MessageBoxImage.Warning);
            Completed(this, new ResultCompletionEventArgs() { WasCancelled = !(result == MessageBoxResult.Yes) });
        }
    }
}
