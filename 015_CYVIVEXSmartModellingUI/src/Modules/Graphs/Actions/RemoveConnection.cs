using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.WPF.Gemini.Modules.UndoRedo;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.Actions
{
    /// <summary>
    /// Takes the connection off the graph; Undo connects it again between the connectors it had.
    /// </summary>
    public class RemoveConnection : IUndoableAction
    {
        private readonly GraphViewModel _graph;
        private readonly ConnectionViewModel _connection;
        private OutputConnectorViewModel _from;
        private InputConnectorViewModel _to;

        public RemoveConnection(GraphViewModel graph, ConnectionViewModel connection)
        {
            _graph = graph;
            _connection = connection;
        }

        public string Name
        {
            get { return string.Format("Remove connection {0}", _connection); }
        }

        public void Execute()
        {
            // The ends are cleared by the removal, so they are kept for Undo first.
            _from = _connection.From;
            _to = _connection.To;
            _graph.RemoveConnection(_connection);
        }

        public void Undo()
        {
            _graph.AddConnection(_connection, _from, _to);
        }
    }
}
