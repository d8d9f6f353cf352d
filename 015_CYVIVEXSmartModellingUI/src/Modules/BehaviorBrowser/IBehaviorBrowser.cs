/*
 * A Gemini tool holding a settable selected SMMetaClass.
 */
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.WPF.Gemini.Framework;

namespace CYVIVEX.SmartModelling.UI.Modules.BehaviorBrowser
{
    public interface IBehaviorBrowser : ITool
    {
        SMMetaClass SelectedObject { get; set; }
    }
}
