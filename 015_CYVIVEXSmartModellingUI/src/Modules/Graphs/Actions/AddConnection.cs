/*
 * Undoable action that connects one connection between an output and an input connector through
 * the graph. Execute and Undo always hand the graph the same stored instance, so a redo reconnects
 * that connection rather than a new one.
 */
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.WPF.Gemini.Modules.UndoRedo;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.Actions
{
    /// <summary>
    /// Connects the two connectors with the connection; Undo takes the connection off the graph.
    /// </summary>
    public class AddConnection : IUndoableAction
    {
        /// <summary>
        /// The ends are fixed at construction, so every Execute, redo included, connects the same
        /// two connectors.
        /// </summary>
        private readonly GraphViewModel _graph;
        private readonly ConnectionViewModel _connection;
        private readonly OutputConnectorViewModel _from;
        private readonly InputConnectorViewModel _to;

        public AddConnection(GraphViewModel graph, ConnectionViewModel connection, OutputConnectorViewModel from, InputConnectorViewModel to)
        {
            _graph = graph;
            _connection = connection;
            _from = from;
            _to = to;
        }

        public string Name
        {
            // The null-conditional chain keeps the label buildable when a connector or its element
            // is missing; that part prints empty, e.g. "Connect A to ".
            get { return string.Format("Connect {0} to {1}", _from?.Element?.Name, _to?.Element?.Name); }
        }

        public void Execute()
        {
            _graph.AddConnection(_connection, _from, _to);
        }

        public void Undo()
        {
            _graph.RemoveConnection(_connection);
        }
    }
}
