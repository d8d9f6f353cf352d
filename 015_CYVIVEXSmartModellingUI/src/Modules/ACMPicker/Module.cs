/*
 * Registers a module through MEF whose PostInitialize opens the ACM picker tool, resolving it from
 * the IoC container once the shell has initialized.
 */
using System.ComponentModel.Composition;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.SmartModelling.UI.Modules.ACMPicker.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.ACMPicker
{
    [Export(typeof(IModule))]
    public class Module : ModuleBase
    {
        public override void PostInitialize()
        {
            Shell.ShowTool(IoC.Get<ACMPickerViewModel>());
        }
    }
}
