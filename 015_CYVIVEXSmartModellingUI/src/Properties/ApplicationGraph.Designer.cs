namespace CYVIVEX.SmartModelling.UI.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.8.0.0")]
    internal sealed partial class ApplicationGraph : global::System.Configuration.ApplicationSettingsBase {
        
        private static ApplicationGraph defaultInstance = ((ApplicationGraph)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ApplicationGraph())));
        
        public static ApplicationGraph Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public int ScopeOffset {
            get {
                return ((int)(this["ScopeOffset"]));
            }
            set {
                this["ScopeOffset"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double ClassificationOffset {
            get {
                return ((double)(this["ClassificationOffset"]));
            }
            set {
                this["ClassificationOffset"] = value;
            }
        }
    }
}
