/*
 * Asks the user to confirm releasing the project's models, or merging and releasing them, in a
 * Yes/No box. The box names the model count and the target database of the environment view model
 * resolved through IoC. A Yes answer lets the coroutine continue, and No completes the step as
 * cancelled.
 */
using Caliburn.Micro;
using System;
using System.Windows;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartStudio.Modules.ProjectEditor.ViewModels;
namespace CYVIVEX.SmartStudio.Modules.ProjectEditor.Commands
{
    public class ReleaseResult : IResult
    {
        public event EventHandler<ResultCompletionEventArgs> Completed;

        private ProjectViewModel _project;

        private bool _merge = false;

        public ReleaseResult(ProjectViewModel project, bool merge)
        {

            _project = project;

            _merge = merge;
        }

        public void Execute(CoroutineExecutionContext context)
        {
            var env = IoC.Get<IEnvironmentViewModule>();

            string str;

            // The merge flag changes only the dialog caption; the question text is the same either
            // way.
            if (_merge)
                str = string.Format("Merge and Release {0}", _project.ProjectName);
            else
                str = string.Format("Release {0}", _project.ProjectName);

            MessageBoxResult result = MessageBoxResult.Yes;

            result = MessageBox.Show(string.Format("Are you sure you want to release {0} models to {1}? This action cannot be undone!", _project.Project.Situation.AllModels.Count, env.DatabaseName), str, MessageBoxButton.YesNo, MessageBoxImage.Question);

            Completed(this, new ResultCompletionEventArgs() { WasCancelled = !(result == MessageBoxResult.Yes) });
        }
    }
}
