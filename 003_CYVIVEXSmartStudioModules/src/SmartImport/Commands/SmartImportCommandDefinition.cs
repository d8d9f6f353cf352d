/*
 * Defines the "Import.SmartImport" command and its handler. The handler enables the command only
 * while the object service has a current project. When run, it resolves the import view model from
 * the container and opens it in the shell as a document.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;

using CYVIVEX.SmartModelling.UI.Services;

using CYVIVEX.SmartStudio.Modules.SmartImport.ViewModels;
using Caliburn.Micro;

namespace CYVIVEX.SmartStudio.Modules.SmartImport.Commands
{
    [CommandDefinition]
    public class SmartImportCommandDefinition : CommandDefinition
    {
        public const string CommandName = "Import.SmartImport";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Import into graph"; }
        }

        public override string ToolTip
        {
            get { return "Import Meta Data and content from flat structure"; }
        }

        public override Uri IconSource
        {
            // The pack URI points to an image resource in the CYVIVEX.SmartStudio assembly; a new
            // Uri is built on each read.
            get { return new Uri("pack://application:,,,/CYVIVEX.SmartStudio;component/Resources/Images/Import.png"); }
        }
    }

    [CommandHandler]
    public class SmartImportCommandHandler : CommandHandlerBase<SmartImportCommandDefinition>
    {
        private readonly IShell _shell;

        [ImportingConstructor]
        public SmartImportCommandHandler(IShell shell)
        {
            _shell = shell;
        }

        public override void Update(Command command)
        {
            // Recomputed from the current project on every Update call, so the command is disabled
            // whenever no project is loaded.
            command.Enabled = (SmartModelerObjectService.CurrentProject != null);
        }

        public override Task Run(Command command)
        {
            var fileSetVM = IoC.Get<SmartImportViewModel>();
            _shell.OpenDocument(fileSetVM);

            // Opening the document is synchronous, so an already-completed task is returned.
            return TaskUtility.Completed;
        }
    }
}
