namespace CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors
{
    /// <summary>
    /// Edits a boolean (or a boolean that may be unset).
    /// </summary>
    public class CheckBoxEditorViewModel : EditorBase<bool?>, ILabelledInspector
    {
    }
}
