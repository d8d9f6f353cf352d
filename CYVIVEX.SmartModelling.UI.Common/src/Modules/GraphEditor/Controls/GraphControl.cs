using System.Windows;
using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.GraphEditor.Controls
{
    /// <summary>
    /// The graph canvas: a selector over the graph's elements (several can be selected), through which the
    /// connection drag events of its connectors pass.
    /// </summary>
    public class GraphControl : ListBox
    {
        public GraphControl()
        {
            SelectionMode = SelectionMode.Extended;
        }

        public event ConnectionDragStartedEventHandler ConnectionDragStarted
        {
            add { AddHandler(ConnectorItem.ConnectionDragStartedEvent, value); }
            remove { RemoveHandler(ConnectorItem.ConnectionDragStartedEvent, value); }
        }

        public event ConnectionDraggingEventHandler ConnectionDragging
        {
            add { AddHandler(ConnectorItem.ConnectionDraggingEvent, value); }
            remove { RemoveHandler(ConnectorItem.ConnectionDraggingEvent, value); }
        }

        public event ConnectionDragCompletedEventHandler ConnectionDragCompleted
        {
            add { AddHandler(ConnectorItem.ConnectionDragCompletedEvent, value); }
            remove { RemoveHandler(ConnectorItem.ConnectionDragCompletedEvent, value); }
        }
    }
}
