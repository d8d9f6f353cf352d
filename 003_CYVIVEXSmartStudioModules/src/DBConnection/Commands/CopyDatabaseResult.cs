/*
 * Asks the user in a Yes/No warning box whether the database behind the given connection should
 * also be copied, and reports the answer to the running Caliburn.Micro coroutine through
 * Completed.
 */
using Caliburn.Micro;
using System;
using System.Windows;

namespace CYVIVEX.SmartStudio.Modules.DBConnection.Commands
{
    public class CopyDatabaseResult : IResult
    {
        public event EventHandler<ResultCompletionEventArgs> Completed;

        private IDBConnection _connection;

        public CopyDatabaseResult(IDBConnection connection)
        {
            _connection = connection;
        }

        public void Execute(CoroutineExecutionContext context)
        {
            MessageBoxResult result = MessageBoxResult.Yes;

            result = MessageBox.Show(string.Format("Do you also want to copy the database behind this connection {0}?", _connection.Name), "Copy data", MessageBoxButton.YesNo, MessageBoxImage.Warning);

            // Only Yes leaves WasCancelled false; No marks the step cancelled, which stops the
            // coroutine there.
            Completed(this, new ResultCompletionEventArgs() { WasCancelled = !(result == MessageBoxResult.Yes) });
        }
    }
}
