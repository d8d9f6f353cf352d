/*
 * Exports, through MEF, a debuggable module named "Code Snippet Editor"; its only added behavior
 * is opening the toolbox in the PostInitialize step.
 */
using Caliburn.Micro;
using System.ComponentModel.Composition;
using CYVIVEX.SmartModelling.UI.Modules.Debugable;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Modules.Toolbox;

namespace CYVIVEX.SmartStudio.Modules.SnippetEditor
{
    [Export(typeof(IModule))]
    public class SnippetEditor : DebugableModule
    {
        public string Name
        {
            get { return "Code Snippet Editor"; }
        }

        public override void PostInitialize()
        {
            // This resolves the shell from the Caliburn.Micro container, so it relies on IoC being
            // set up before modules initialize.
            IoC.Get<IShell>().ShowTool<IToolbox>();
        }
    }
}
