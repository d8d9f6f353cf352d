using System.ComponentModel.Composition;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Common.Modules.Output;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini.Framework;

namespace CYVIVEX.SmartModelling.UI.Modules.Output
{
    /// <summary>
    /// Writes the studio's output messages (SmartModelerUIService.PostOutputMessage, the smart messages'
    /// echo, the snippet editor's run and compiler output) to the output panel, and shows the panel once
    /// the shell is up.
    /// </summary>
    [Export(typeof(IModule))]
    public class Module : ModuleBase
    {
        public override void Initialize()
        {
            SmartModelerUIService.OutputMessageReceived += (sender, message) => IoC.Get<IOutput>().AppendLine(message);
        }

        public override void PostInitialize()
        {
            Shell.ShowTool((ITool)IoC.Get<IOutput>());
        }
    }
}
