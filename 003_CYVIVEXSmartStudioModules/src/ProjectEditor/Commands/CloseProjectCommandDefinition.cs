/*
 * Provides a Close Project command whose handler is enabled while a current project exists and
 * calls TryClose on it. The file also defines three Caliburn.Micro coroutine steps. Two of them
 * ask a Yes/No question before a worksheet or model is removed. ProjectCloseResult gathers dirty
 * worksheets from the shell's open documents, lets the user save or discard them, asks about
 * unsaved project changes, and then closes through ProjectLifeCycleHandler. Each step reports back
 * by raising Completed and sets WasCancelled when the user backs out.
 */
namespace CYVIVEX.SmartStudio.Modules.ProjectEditor.Commands
{
    using Caliburn.Micro;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using CYVIVEX.SmartModelling.Common.Models;
    using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
    using CYVIVEX.SmartModelling.UI.Organization;
    using CYVIVEX.SmartModelling.UI.Services;
    using CYVIVEX.SmartStudio.Modules.ProjectEditor.ViewModels;
    using CYVIVEX.SmartStudio.Modules.ProjectView;
    using CYVIVEX.WPF.Gemini.Framework;
    using CYVIVEX.WPF.Gemini.Framework.Commands;
    using CYVIVEX.WPF.Gemini.Framework.Services;
    using CYVIVEX.WPF.Gemini.Framework.Threading;

    /// <summary>
    /// Closes the current project: its document settles unsaved worksheets and changes first
    /// (ProjectCloseResult).
    /// </summary>
    [CommandDefinition]
    public class CloseProjectCommandDefinition : CommandDefinition
    {
        public const string CommandName = "Project.CloseProject";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Close Project"; }
        }

        public override string ToolTip
        {
            get { return "Close the current project"; }
        }
    }

    [CommandHandler]
    public class CloseProjectCommandHandler : CommandHandlerBase<CloseProjectCommandDefinition>
    {
        /// <summary>
        /// The command is enabled exactly while CurrentProject is non-null.
        /// </summary>
        public override void Update(Command command)
        {
            command.Enabled = SmartModelerUIService.CurrentProject != null;
        }

        /// <summary>
        /// The direct cast throws if the current project is not a ProjectViewModel, and the
        /// returned task completes at once without waiting for TryClose's outcome.
        /// </summary>
        public override Task Run(Command command)
        {
            ((ProjectViewModel)SmartModelerUIService.CurrentProject).TryClose();
            return TaskUtility.Completed;
        }
    }

    public class RemoveWorksheetResult : IResult
    {
        public event EventHandler<ResultCompletionEventArgs> Completed;
        private IWorksheet _worksheet = null;

        public RemoveWorksheetResult(IWorksheet worksheet)
        {
            _worksheet = worksheet;
        }

        /// <summary>
        /// The question is shown modally. Yes reports WasCancelled as false and No reports it as
        /// true, and the removal itself is left to whatever runs this step.
        /// </summary>
        public void Execute(CoroutineExecutionContext context)
        {
            MessageBoxResult messageBoxResult = MessageBoxResult.Yes;
            messageBoxResult = MessageBox.Show(String.Format("Are you sure you want to remove {0} from the project?", _worksheet.Name), "Confirm", MessageBoxButton.YesNo, MessageBoxImage.Warning);
            Completed(this, new ResultCompletionEventArgs() { WasCancelled = !(messageBoxResult == MessageBoxResult.Yes) });
        }
    }

    /// <summary>
    /// Asks the same confirmation as RemoveWorksheetResult, but the message names the SMObject
    /// model.
    /// </summary>
    public class RemoveModelResult : IResult
    {
        public event EventHandler<ResultCompletionEventArgs> Completed;
        private SMObject _model = null;

        public RemoveModelResult(SMObject model)
        {
            _model = model;
        }

        public void Execute(CoroutineExecutionContext context)
        {
            MessageBoxResult messageBoxResult = MessageBoxResult.Yes;
            messageBoxResult = MessageBox.Show(String.Format("Are you sure you want to remove {0} from the project?", _model.Name), "Confirm", MessageBoxButton.YesNo, MessageBoxImage.Warning);
            Completed(this, new ResultCompletionEventArgs() { WasCancelled = !(messageBoxResult == MessageBoxResult.Yes) });
        }
    }

    public class ProjectCloseResult : IResult
    {
        public event EventHandler<ResultCompletionEventArgs> Completed;
        private ProjectViewModel _project = null;

        public ProjectCloseResult(ProjectViewModel project)
        {
            _project = project;
        }

        /// <summary>
        /// Because Execute is async void, it returns to the caller at the first await, and callers
        /// learn the outcome only through Completed, which is raised after any saves finish.
        /// </summary>
        public async void Execute(CoroutineExecutionContext context)
        {
            MessageBoxResult projectResult = MessageBoxResult.Cancel;
            // GetDirtyWorksheets is lazy, so Count, AddRange and the save loop each run it again
            // and see the dirty set as it stands at that moment.
            IEnumerable<WorksheetViewModel> dirtyWorksheets = GetDirtyWorksheets();
            if (dirtyWorksheets.Count() > 0)
            {
                WorksheetSaveDialogViewModel dialog = IoC.Get<WorksheetSaveDialogViewModel>();
                dialog.Worksheets.AddRange(dirtyWorksheets);
                IoC.Get<IWindowManager>().ShowDialog(dialog);
                // Any dialog result outside these three cases leaves projectResult at Cancel, so
                // the project stays open.
                switch (dialog.Result)
                {
                    case WorksheetSaveDialogViewModel.DialogResult.SaveAll:
                        // Worksheets are saved one at a time, and each save is awaited before the
                        // next worksheet is checked.
                        foreach (WorksheetViewModel dirtyWorksheet in dirtyWorksheets)
                            await dirtyWorksheet.Save();
                        projectResult = MessageBoxResult.Yes;
                        break;

                    case WorksheetSaveDialogViewModel.DialogResult.DiscardAll:
                        projectResult = MessageBoxResult.Yes;
                        break;

                    case WorksheetSaveDialogViewModel.DialogResult.Cancel:
                        projectResult = MessageBoxResult.Cancel;
                        break;
                }
            }
            else
                projectResult = MessageBoxResult.Yes;

            // This is reached with Yes when there were no dirty worksheets or when the dialog
            // chose save all or discard all.
            if (projectResult != MessageBoxResult.Cancel)
            {
                if (_project.IsDirty)
                {
                    // For example, if the worksheets were discarded, the project is dirty and the
                    // user answers No, nothing is saved, the project still closes and WasCancelled
                    // is false.
                    projectResult = MessageBox.Show("Some changes weren't saved yet. Do you want to save them before you close the project?", String.Format("Close {0}", _project.DisplayName), MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation);
                    if (projectResult != MessageBoxResult.Cancel)
                    {
                        if (projectResult == MessageBoxResult.Yes)
                            await _project.Save(_project.FilePath);
                    }
                }
                // The result is checked again because the project prompt may have turned it into
                // Cancel.
                if(projectResult != MessageBoxResult.Cancel)
                    ProjectLifeCycleHandler.CloseProject();
            }
            Completed(this, new ResultCompletionEventArgs() { WasCancelled = projectResult == MessageBoxResult.Cancel });
        }

        protected IEnumerable<WorksheetViewModel> GetDirtyWorksheets()
        {
            IShell shell = IoC.Get<IShell>();
            // Copying the documents lets the loop walk a snapshot, so documents opened or closed
            // while the iterator is paused do not disturb it.
            List<IDocument> docs = new List<IDocument>(shell.Documents);
            foreach (WorksheetViewModel doc in docs.OfType<WorksheetViewModel>())
            {
                if (doc.IsDirty) yield return doc;
            }
        }
    }
}
