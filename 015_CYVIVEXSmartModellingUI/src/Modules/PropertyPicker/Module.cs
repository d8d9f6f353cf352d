/*
 * Registers a module through MEF that opens the Property picker tool from the IoC container once
 * the shell has initialized.
 */
using System.ComponentModel.Composition;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.SmartModelling.UI.Modules.PropertyPicker.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.PropertyPicker
{
    [Export(typeof(IModule))]
    public class Module : ModuleBase
    {
        public override void PostInitialize()
        {
            Shell.ShowTool(IoC.Get<PropertyPickerViewModel>());
        }
    }
}
