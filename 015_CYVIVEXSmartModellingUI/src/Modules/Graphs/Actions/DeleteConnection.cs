/*
 * Undoable action that pairs the graph's DeleteConnection with UnDeleteConnection for one
 * connection. Unlike RemoveConnection, it saves no connector ends before Execute, so Undo passes
 * only the connection.
 */
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.WPF.Gemini.Modules.UndoRedo;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.Actions
{
    /// <summary>
    /// Marks the connection deleted (it stays on the canvas); Undo clears the mark.
    /// </summary>
    public class DeleteConnection : IUndoableAction
    {
        private readonly GraphViewModel _graph;
        private readonly ConnectionViewModel _connection;

        public DeleteConnection(GraphViewModel graph, ConnectionViewModel connection)
        {
            _graph = graph;
            _connection = connection;
        }

        public string Name
        {
            // string.Format prints the connection through its ToString, and prints empty text when
            // it is null.
            get { return string.Format("Delete connection {0}", _connection); }
        }

        public void Execute()
        {
            _graph.DeleteConnection(_connection);
        }

        public void Undo()
        {
            _graph.UnDeleteConnection(_connection);
        }
    }
}
