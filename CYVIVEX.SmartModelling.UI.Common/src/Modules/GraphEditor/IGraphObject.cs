namespace CYVIVEX.SmartModelling.UI.Common.Modules.GraphEditor
{
    /// <summary>
    /// Marks the view models a graph editor shows: its elements and connections.
    /// </summary>
    public interface IGraphObject
    {
    }
}
