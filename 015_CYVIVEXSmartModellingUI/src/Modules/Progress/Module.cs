using System.ComponentModel.Composition;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework;

namespace CYVIVEX.SmartModelling.UI.Modules.Progress
{
    /// <summary>
    /// Shows the progress panel once the shell is up.
    /// </summary>
    [Export(typeof(IModule))]
    public class Module : ModuleBase
    {
        public override void PostInitialize()
        {
            Shell.ShowTool((ITool)IoC.Get<IProgress>());
        }
    }
}
