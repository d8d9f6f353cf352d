/*
 * Exports a module that adds only a display name to the default ModuleBase behavior and does no
 * initialization of its own.
 */
using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Services;

namespace CYVIVEX.SmartStudio.Modules.OleDBModelImport
{
    [Export(typeof(IModule))]
    public class OleDBModelImport : ModuleBase
    {
        public string Name
        {
            get { return "Excel Meta Model Import"; }
        }
    }
}
