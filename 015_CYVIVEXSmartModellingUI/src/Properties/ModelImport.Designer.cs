namespace CYVIVEX.SmartModelling.UI.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.8.0.0")]
    internal sealed partial class ModelImport : global::System.Configuration.ApplicationSettingsBase {
        
        private static ModelImport defaultInstance = ((ModelImport)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ModelImport())));
        
        public static ModelImport Default {
            get {
                return defaultInstance;
            }
        }
    }
}
