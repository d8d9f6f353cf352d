using CYVIVEX.WPF.Gemini.Framework;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.Inspector
{
    /// <summary>
    /// The inspector panel: shows the editors of the selected object.
    /// </summary>
    public interface IInspectorTool : ITool
    {
        IInspectableObject SelectedObject { get; set; }
    }
}
