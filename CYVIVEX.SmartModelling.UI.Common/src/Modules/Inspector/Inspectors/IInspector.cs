namespace CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors
{
    /// <summary>
    /// A row of the inspector.
    /// </summary>
    public interface IInspector
    {
        string Name { get; }

        bool IsReadOnly { get; }
    }
}
