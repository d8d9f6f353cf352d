/*
 * A Caliburn.Micro coroutine step that confirms closing a document. Execute asks a Yes/No question
 * only when the document is dirty, then reports the answer through Completed.
 */
namespace CYVIVEX.SmartModelling.UI.Commands
{
    using Caliburn.Micro;
    using System.Windows;

    public class DocumentCloseResult : IResult
    {
        public event System.EventHandler<ResultCompletionEventArgs> Completed;

        private bool _dirty = false;
        private string _name;

        public DocumentCloseResult(bool dirty, string name)
        {
            _dirty = dirty;
            _name = name;
        }

        public void Execute(CoroutineExecutionContext context)
        {
            var result = MessageBoxResult.Yes;
            if (_dirty)
            {
                result = MessageBox.Show("Some changes weren't saved yet. Are you sure you want to exit?", $"Close {_name}", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
            }

            // A clean document keeps Yes and completes as not cancelled; any answer but Yes marks
            // the result cancelled.
            Completed.Invoke(this, new ResultCompletionEventArgs() { WasCancelled = (result != MessageBoxResult.Yes) });
        }
    }
}
