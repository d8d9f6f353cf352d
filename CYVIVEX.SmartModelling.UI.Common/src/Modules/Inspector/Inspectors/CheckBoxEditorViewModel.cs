namespace CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors
{
    /// <summary>
    /// Edits a boolean.
    /// </summary>
    public class CheckBoxEditorViewModel : EditorBase<bool>, ILabelledInspector
    {
    }
}
