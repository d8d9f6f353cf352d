/*
 * Exports, through MEF, a graph module for the shell to load, named "Inheritance Graph"; its only
 * added behavior is opening the toolbox in the PostInitialize step.
 */
using Caliburn.Micro;
using System.ComponentModel.Composition;
using CYVIVEX.SmartModelling.UI.Modules.Graphs;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Modules.Toolbox;

namespace CYVIVEX.SmartStudio.Modules.InheritanceGraph
{
    [Export(typeof(IModule))]
    public class InheritanceGraph : GraphModule
    {
        public string Name
        {
            get { return "Inheritance Graph"; }
        }

        public override void PostInitialize()
        {
            // This resolves the shell from the Caliburn.Micro container, so it relies on IoC being
            // set up before modules initialize.
            IoC.Get<IShell>().ShowTool<IToolbox>();
        }
    }
}
