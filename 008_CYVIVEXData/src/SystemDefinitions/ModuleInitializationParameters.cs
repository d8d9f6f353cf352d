/*
 * Carries the inputs for module initialization: definition provider, module info, target
 * definitions and an AdaptDB flag.
 */
using CYVIVEX.UI.VersionUpgrade;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ModuleInitializationParameters
    {
        public ISystemDefinitionProvider SystemDefinitionsProvider { get; set; }
        public ModuleInfo ModuleInfo { get; set; }
        public ISystemDefinitions TargetDefinitions { get; set; }
        public bool AdaptDB { get; set; }
    }
}
