/*
 * Exports the browser module as an IModule and adds nothing to ModuleBase.
 */
using System.ComponentModel.Composition;

using CYVIVEX.WPF.Gemini.Framework;

namespace CYVIVEX.SmartStudio.Modules.Browser
{
    [Export(typeof(IModule))]
    public class Module : ModuleBase
    {
    }
}
