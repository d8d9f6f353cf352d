namespace CYVIVEX.DataProvider
{
    using System.Reflection;
 
 
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CYVIVEX.DataProvider.Resources", typeof(Resources).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Database_Upgrade_Failed {
            get {
                return ResourceManager.GetString("Database_Upgrade_Failed", resourceCulture);
            }
        }
        
        internal static string Database_Upgrade_Started {
            get {
                return ResourceManager.GetString("Database_Upgrade_Started", resourceCulture);
            }
        }
        
        internal static string Database_Upgrade_Succeeded {
            get {
                return ResourceManager.GetString("Database_Upgrade_Succeeded", resourceCulture);
            }
        }
        
        internal static string Database_Upgrade_Title {
            get {
                return ResourceManager.GetString("Database_Upgrade_Title", resourceCulture);
            }
        }
    }
}
