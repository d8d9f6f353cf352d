/*
 * Registers a MEF-exported module whose post-initialization step resolves the proxy picker view
 * model from the IoC container and shows it as a tool.
 */
using System.ComponentModel.Composition;

using CYVIVEX.WPF.Gemini.Framework;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Modules.ProxyPicker.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.ProxyPicker
{
    [Export(typeof(IModule))]
    public class Module : ModuleBase
    {
        public override void PostInitialize()
        {
            Shell.ShowTool(IoC.Get<ProxyPickerViewModel>());
        }
    }
}
