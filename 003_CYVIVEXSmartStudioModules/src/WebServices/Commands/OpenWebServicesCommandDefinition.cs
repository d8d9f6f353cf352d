/*
 * Defines the "Web Services..." command and its handler. The handler receives the shell through
 * its importing constructor. When the command runs, it resolves a WebServicesViewModel from the
 * IoC container and opens it as a document in the shell.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;
using CYVIVEX.SmartStudio.Modules.WebServices.ViewModels;

namespace CYVIVEX.SmartStudio.Modules.WebServices.Commands
{
    [CommandDefinition]
    public class OpenWebServicesCommandDefinition : CommandDefinition
    {
        /// <summary>
        /// Name returns this constant, so other code can refer to the command by it without an
        /// instance.
        /// </summary>
        public const string CommandName = "File.OpenWebServices";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Web Services..."; }
        }

        public override string ToolTip
        {
            get { return "Manage Web Services for CYVIVEX"; }
        }

        public override Uri IconSource
        {
            // Pack URI that loads the icon from the CYVIVEX.SmartStudio assembly resources.
            get { return new Uri("pack://application:,,,/CYVIVEX.SmartStudio;component/Resources/Images/localservice.png"); }
        }
    }

    [CommandHandler]
    public class OpenWebServicesCommandHandler : CommandHandlerBase<OpenWebServicesCommandDefinition>
    {
        private readonly IShell _shell;

        /// <summary>
        /// MEF supplies the IShell when it creates the handler.
        /// </summary>
        [ImportingConstructor]
        public OpenWebServicesCommandHandler(IShell shell)
        {
            _shell = shell;            
        }

        public override Task Run(Command command)
        {
            var viewModel = IoC.Get<WebServicesViewModel>();
            _shell.OpenDocument(viewModel);

            // Opening the document is synchronous, so an already completed task is returned.
            return TaskUtility.Completed;
        }
    }
}
