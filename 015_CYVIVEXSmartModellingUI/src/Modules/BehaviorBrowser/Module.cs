using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.WPF.Gemini.Framework;

namespace CYVIVEX.SmartModelling.UI.Modules.BehaviorBrowser
{
    /// <summary>
    /// The behavior browser follows the studio's selection (the first selected object's meta class, nothing
    /// for anything else), and is shown once the shell is up.
    /// </summary>
    [Export(typeof(IModule))]
    public class Module : ModuleBase
    {
        public override void Initialize()
        {
            SmartModelerUIService.SelectionChanged += (sender, e) =>
                IoC.Get<IBehaviorBrowser>().SelectedObject = (e.CurrentSelection?.FirstOrDefault() as ISmartModelViewModel)?.SmartModel as SMMetaClass;
        }

        public override void PostInitialize()
        {
            Shell.ShowTool(IoC.Get<IBehaviorBrowser>());
        }
    }
}
