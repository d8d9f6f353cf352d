/*
 * Defines the "File.OpenBrowser" command and its handler, both found through the composition
 * attributes. Running the command resolves a browser view model from the IoC container and opens
 * it as a document in the injected shell.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;

using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Threading;
using CYVIVEX.WPF.Gemini.Framework.Services;

using Caliburn.Micro;

using CYVIVEX.SmartStudio.Modules.Browser.ViewModels;

namespace CYVIVEX.SmartStudio.Modules.Browser.Commands
{
    [CommandDefinition]
    public class OpenBrowserCommandDefinition : CommandDefinition
    {
        public const string CommandName = "File.OpenBrowser";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Browser"; }
        }

        public override string ToolTip
        {
            get { return "A web browser"; }
        }
    }

    [CommandHandler]
    public class OpenBrowserCommandHandler : CommandHandlerBase<OpenBrowserCommandDefinition>
    {
        private readonly IShell _shell;

        [ImportingConstructor]
        public OpenBrowserCommandHandler(IShell shell)
        {
            _shell = shell;
        }

        public override Task Run(Command command)
        {
            // BrowserViewModel is exported with a NonShared creation policy, so the container
            // builds a new instance for each request. Each run therefore opens a separate browser
            // document.
            var browserViewModel = IoC.Get<BrowserViewModel>();
            _shell.OpenDocument(browserViewModel);

            // The work above is synchronous, so an already-completed task is returned.
            return TaskUtility.Completed;
        }
    }
}
