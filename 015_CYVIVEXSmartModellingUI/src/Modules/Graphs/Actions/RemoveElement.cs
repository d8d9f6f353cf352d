using System.Collections.Generic;
using System.Linq;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.WPF.Gemini.Modules.UndoRedo;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.Actions
{
    /// <summary>
    /// Takes the element and its connections off the graph; Undo puts the element back and
    /// connects its connections again.
    /// </summary>
    public class RemoveElement : IUndoableAction
    {
        private readonly GraphViewModel _graph;
        private readonly ElementViewModel _element;
        private List<(ConnectionViewModel connection, OutputConnectorViewModel from, InputConnectorViewModel to)> _connections;

        public RemoveElement(GraphViewModel graph, ElementViewModel element)
        {
            _graph = graph;
            _element = element;
        }

        public string Name
        {
            get { return string.Format("Remove {0}", _element.Name); }
        }

        public void Execute()
        {
            // A connection between two connectors of the element is listed twice; Distinct keeps it once.
            _connections = _element.AttachedConnections.Distinct().Select(c => (c, c.From, c.To)).ToList();
            _graph.RemoveElement(_element);
        }

        public void Undo()
        {
            _graph.AddElement(_element);
            foreach (var c in _connections)
                _graph.AddConnection(c.connection, c.from, c.to);
        }
    }
}
