/*
 * Registers two property editor builders with the shared inspector builder list when the module
 * initializes. One pairs Situation with SituationEditorViewModel and one pairs SmartModelChangeLog
 * with ChangeLogEditorViewModel, so the inspector can build editors for those model types.
 */
using System.ComponentModel.Composition;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.SmartModels;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Conventions;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels.Inspectors;
using CYVIVEX.WPF.Gemini.Framework;

namespace CYVIVEX.SmartModelling.UI.Modules.Worksheet
{
    /// <summary>
    /// Exported as IModule so MEF composition discovers and loads this module.
    /// </summary>
    [Export(typeof (IModule))]
    public class Module : ModuleBase
    {
        public override void Initialize()
        {
            DefaultPropertyInspectors.InspectorBuilders.Add(new SituationPropertyEditorBuilder<Situation,SituationEditorViewModel>());
            DefaultPropertyInspectors.InspectorBuilders.Add(new ChangeLogPropertyEditorBuilder<SmartModelChangeLog,ChangeLogEditorViewModel>());
            // Base initialization runs only after both builders are in the list.
            base.Initialize();
        }
    }
}
