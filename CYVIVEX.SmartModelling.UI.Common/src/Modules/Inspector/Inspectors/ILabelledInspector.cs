namespace CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors
{
    /// <summary>
    /// Marks an inspector row shown with the property's name as its label.
    /// </summary>
    public interface ILabelledInspector
    {
    }
}
