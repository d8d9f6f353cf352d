/*
 * A Gemini tool contract holding a settable selected instance view model.
 */
namespace CYVIVEX.SmartModelling.UI.Interfaces
{
    using CYVIVEX.SmartModelling.Common.Models;
    using CYVIVEX.SmartModelling.UI.ViewModel;
    using CYVIVEX.WPF.Gemini.Framework;

    public interface IInstanceEditorModule : ITool
    {
        IInstanceViewModel SelectedObject { get; set; }
    }
}
