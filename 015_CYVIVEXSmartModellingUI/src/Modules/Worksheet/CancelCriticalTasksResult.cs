/*
 * Wraps a yes/no warning dialog as a Caliburn.Micro coroutine result. The dialog lists the
 * critical tasks about to be cancelled and reports the answer through Completed, where
 * WasCancelled is true for any answer but Yes.
 */
using System.Collections.Generic;
using System.Windows;

using Caliburn.Micro;

namespace CYVIVEX.SmartModelling.UI.Modules.Worksheet
{
    public class CancelCriticalTasksResult : IResult
    {
        List<string> _criticalTasks;
        public event System.EventHandler<ResultCompletionEventArgs> Completed;

        public CancelCriticalTasksResult(List<string> criticalTasks)
        {
            _criticalTasks = criticalTasks;
        }

        public void Execute(CoroutineExecutionContext context)
        {
            MessageBoxResult result = MessageBoxResult.Yes;

            string message = "You are about to cancel the following critical task(s):\n\n";
            foreach (string s in _criticalTasks)
            {
                // Each task gets its own bulleted, tab-indented line followed by a blank line, so
                // tasks Save and Export appear as two separated entries. An empty list shows only
                // the opening line and the question.
                message += " *\t" + s + "\n\n";
            }
            message += "Do you accept the consequences of the cancelation?\n";
            message += "(If the tasks are finished by the time this dialog closes, nothing happens)";
            result = MessageBox.Show(message, "Confirm", MessageBoxButton.YesNo, MessageBoxImage.Warning);
            Completed(this, new ResultCompletionEventArgs()
            {
                WasCancelled = !(result == MessageBoxResult.Yes),
            });
        }
    }
}
