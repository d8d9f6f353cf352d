/*
 * Registers a module whose PostInitialize step shows the unit item picker tool pane, so that pane
 * is open after startup.
 */
using System.ComponentModel.Composition;

using Caliburn.Micro;

using CYVIVEX.SmartModelling.UI.Modules.UnitItemPicker.ViewModels;
using CYVIVEX.WPF.Gemini.Framework;

namespace CYVIVEX.SmartModelling.UI.Modules.UnitItemPicker
{
    [Export(typeof(IModule))]
    public class Module : ModuleBase
    {
        public override void PostInitialize()
        {
            Shell.ShowTool(IoC.Get<UnitItemPickerViewModel>());
        }
    }
}
