/*
 * Defines the Tools.OpenProxyPicker command, with its label, tooltip and proxy icon, and the
 * handler that runs it. The handler gets the shell by injection. It resolves the
 * ProxyPickerViewModel, shows it as a tool, and completes synchronously.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;
using CYVIVEX.SmartModelling.UI.Modules.ProxyPicker.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.ProxyPicker.Commands
{
    [CommandDefinition]
    public class OpenProxyPickerCommandDefinition : CommandDefinition
    {
        public const string CommandName = "Tools.OpenProxyPicker";

        public override string Name => CommandName;
        public override string Text => "Proxy Picker";
        public override string ToolTip => "Proxy Picker";
        /// <summary>
        /// Pack URI to an image resource inside the CYVIVEX.SmartModelling.UI assembly.
        /// </summary>
        public override Uri IconSource => new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/Proxy.png");
    }

    [CommandHandler]
    public class OpenProxyPickerCommandHandler : CommandHandlerBase<OpenProxyPickerCommandDefinition>
    {
        private readonly IShell _shell;

        [ImportingConstructor]
        public OpenProxyPickerCommandHandler(IShell shell)
        {
            _shell = shell;
        }
        public override Task Run(Command command)
        {
            var vm = IoC.Get<ProxyPickerViewModel>();
            _shell.ShowTool<ProxyPickerViewModel>();
            return TaskUtility.Completed;
        }
    }
}
