using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.GraphEditor.Controls
{
    /// <summary>
    /// A connector of a graph element (its data context is the connector's view model): pressing the left
    /// button on it starts dragging a connection, moving drags it, releasing completes it; each step is
    /// raised as a bubbling event the graph control handles.
    /// </summary>
    public class ConnectorItem : ContentControl
    {
        public static readonly RoutedEvent ConnectionDragStartedEvent = EventManager.RegisterRoutedEvent(
            "ConnectionDragStarted", RoutingStrategy.Bubble, typeof(ConnectionDragStartedEventHandler), typeof(ConnectorItem));

        public static readonly RoutedEvent ConnectionDraggingEvent = EventManager.RegisterRoutedEvent(
            "ConnectionDragging", RoutingStrategy.Bubble, typeof(ConnectionDraggingEventHandler), typeof(ConnectorItem));

        public static readonly RoutedEvent ConnectionDragCompletedEvent = EventManager.RegisterRoutedEvent(
            "ConnectionDragCompleted", RoutingStrategy.Bubble, typeof(ConnectionDragCompletedEventHandler), typeof(ConnectorItem));

        private object _draggedConnection;
        private bool _isDragging;

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            var args = new ConnectionDragStartedEventArgs(ConnectionDragStartedEvent, this, this);
            RaiseEvent(args);
            _draggedConnection = args.Connection;
            _isDragging = true;
            CaptureMouse();
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_isDragging)
            {
                RaiseEvent(new ConnectionDraggingEventArgs(ConnectionDraggingEvent, this, this, _draggedConnection));
                e.Handled = true;
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (_isDragging)
            {
                _isDragging = false;
                ReleaseMouseCapture();
                RaiseEvent(new ConnectionDragCompletedEventArgs(ConnectionDragCompletedEvent, this, this, _draggedConnection));
                _draggedConnection = null;
                e.Handled = true;
            }
        }
    }
}
