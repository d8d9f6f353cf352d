using System.Windows;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.GraphEditor.Controls
{
    /// <summary>
    /// A connection being dragged out of a connector: the connector it starts at and the connection the
    /// graph made for it (the handler of the start event sets it; the later events carry it on).
    /// </summary>
    public abstract class ConnectionDragEventArgs : RoutedEventArgs
    {
        protected ConnectionDragEventArgs(RoutedEvent routedEvent, object source, ConnectorItem sourceConnector, object connection)
            : base(routedEvent, source)
        {
            SourceConnector = sourceConnector;
            Connection = connection;
        }

        public ConnectorItem SourceConnector { get; private set; }

        public object Connection { get; set; }
    }

    public class ConnectionDragStartedEventArgs : ConnectionDragEventArgs
    {
        public ConnectionDragStartedEventArgs(RoutedEvent routedEvent, object source, ConnectorItem sourceConnector)
            : base(routedEvent, source, sourceConnector, null)
        {
        }
    }

    public class ConnectionDraggingEventArgs : ConnectionDragEventArgs
    {
        public ConnectionDraggingEventArgs(RoutedEvent routedEvent, object source, ConnectorItem sourceConnector, object connection)
            : base(routedEvent, source, sourceConnector, connection)
        {
        }
    }

    public class ConnectionDragCompletedEventArgs : ConnectionDragEventArgs
    {
        public ConnectionDragCompletedEventArgs(RoutedEvent routedEvent, object source, ConnectorItem sourceConnector, object connection)
            : base(routedEvent, source, sourceConnector, connection)
        {
        }
    }

    public delegate void ConnectionDragStartedEventHandler(object sender, ConnectionDragStartedEventArgs e);

    public delegate void ConnectionDraggingEventHandler(object sender, ConnectionDraggingEventArgs e);

    public delegate void ConnectionDragCompletedEventHandler(object sender, ConnectionDragCompletedEventArgs e);
}
