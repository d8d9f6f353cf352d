namespace CYVIVEX.SmartModelling.UI.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.8.0.0")]
    internal sealed partial class BehaviorBrowser : global::System.Configuration.ApplicationSettingsBase {
        
        private static BehaviorBrowser defaultInstance = ((BehaviorBrowser)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new BehaviorBrowser())));
        
        public static BehaviorBrowser Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseRoslyn {
            get {
                return ((bool)(this["UseRoslyn"]));
            }
            set {
                this["UseRoslyn"] = value;
            }
        }
    }
}
