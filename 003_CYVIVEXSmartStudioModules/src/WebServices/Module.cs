using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework;

namespace CYVIVEX.SmartStudio.Modules.WebServices
{
    /// <summary>
    /// Exported so MEF loads the web services module. No work is needed after the shell is created.
    /// </summary>
    [Export(typeof(IModule))]
    public class Module : ModuleBase
    {
        public override void PostInitialize()
        {
            // Code here will be called after the ShellView is has been created.
        }
    }
}
