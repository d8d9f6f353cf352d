namespace CYVIVEX.SmartModelling.UI.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.8.0.0")]
    internal sealed partial class Graphs : global::System.Configuration.ApplicationSettingsBase {
        
        private static Graphs defaultInstance = ((Graphs)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Graphs())));
        
        public static Graphs Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("#FF000000")]
        public global::System.Windows.Media.Color InheritanceColor {
            get {
                return ((global::System.Windows.Media.Color)(this["InheritanceColor"]));
            }
            set {
                this["InheritanceColor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("#FFFF8C00")]
        public global::System.Windows.Media.Color InfrastructureColor {
            get {
                return ((global::System.Windows.Media.Color)(this["InfrastructureColor"]));
            }
            set {
                this["InfrastructureColor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("#FF4682B4")]
        public global::System.Windows.Media.Color RootObjectsColor {
            get {
                return ((global::System.Windows.Media.Color)(this["RootObjectsColor"]));
            }
            set {
                this["RootObjectsColor"] = value;
            }
        }
    }
}
