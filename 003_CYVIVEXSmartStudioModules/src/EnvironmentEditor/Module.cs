/*
 * When MEF loads this module, it adds two property inspector builders to the shared inspector
 * conventions, one for lists of injection metadata and one for dictionaries of system settings,
 * and then runs the base initialization.
 */
using System.ComponentModel.Composition;

using CYVIVEX.WPF.Gemini.Framework;

using CYVIVEX.Kernel;
using static CYVIVEX.Kernel.CYVIVEXEnvironment;

using CYVIVEX.SmartStudio.Modules.EnvironmentView.Inspectors;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentEditor
{
    [Export(typeof(IModule))]
	public class Module : ModuleBase
    {
		public override void PostInitialize()
        {
        }
        /// <summary>
        /// Both builders are appended to a static list before base.Initialize runs, and
        /// PostInitialize adds nothing.
        /// </summary>
        public override void Initialize()
        {
            SmartModelling.UI.Common.Modules.Inspector.Conventions.DefaultPropertyInspectors.InspectorBuilders.Add(new InjectionMetaDataPropertyEditorBuilder<System.Collections.Generic.List<CYVIVEX.Injection.ICyvivexInjectionMetaData>, InjectionMetaDataEditorViewModel>());
            SmartModelling.UI.Common.Modules.Inspector.Conventions.DefaultPropertyInspectors.InspectorBuilders.Add(new InjectionMetaDataPropertyEditorBuilder<System.Collections.Generic.Dictionary<SystemSettings, SystemSetting>, SystemSettingsEditorViewModel>());
            base.Initialize();
        }
    }
}
