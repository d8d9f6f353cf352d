/*
 * Registers a MEF-exported module whose post-initialization step resolves the class picker view
 * model from the IoC container and shows it as a tool.
 */
using CYVIVEX.WPF.Gemini.Framework;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Modules.ClassPicker.ViewModels;
using System.ComponentModel.Composition;

namespace CYVIVEX.SmartModelling.UI.Modules.ClassPicker
{
    [Export(typeof(IModule))]
    public class Module : ModuleBase
    {
        public override void PostInitialize()
        {
            Shell.ShowTool(IoC.Get<ClassPickerViewModel>());
        }
    }
}
