using System.ComponentModel.Composition;
using System.Threading.Tasks;

using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;

namespace CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph.Commands
{
    /// <summary>
    /// Opens an empty relation instance graph; instances are dragged onto it from the instance picker.
    /// It is enabled only while a project is open.
    /// </summary>
    [CommandHandler]
    public class OpenRelationInstanceGraphCommandHandler : CommandHandlerBase<OpenRelationInstanceGraphCommandDefinition>
    {
        private readonly IShell _shell;

        [ImportingConstructor]
        public OpenRelationInstanceGraphCommandHandler(IShell shell)
        {
            _shell = shell;
        }

        public override void Update(Command command)
        {
            command.Enabled = SmartModelerObjectService.CurrentProject != null;
        }

        public override Task Run(Command command)
        {
            _shell.OpenDocument(IoC.Get<RelationInstanceGraphViewModel>());
            return TaskUtility.Completed;
        }
    }
}
