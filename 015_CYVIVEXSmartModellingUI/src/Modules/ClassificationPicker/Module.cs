/*
 * Registers a module through MEF that opens the Classification picker tool after initialization,
 * resolving its view model from the IoC container.
 */
using System.ComponentModel.Composition;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.SmartModelling.UI.Modules.ClassificationPicker.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.ClassificationPicker
{
    [Export(typeof(IModule))]
    public class Module : ModuleBase
    {
        public override void PostInitialize()
        {
            Shell.ShowTool(IoC.Get<ClassificationPickerViewModel>());
        }
    }
}
