/*
 * Turns a press, moves and a release on a connector into a started, dragging and completed event
 * that all carry one connection object. The started event goes out with no connection, and
 * whatever its handler puts in the args is kept in _draggedConnection, passed on in each later
 * event and cleared after completion. _isDragging limits the move and release handling to the time
 * between a press and its release. Separately, every layout pass recomputes Position.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.GraphEditor.Controls
{
    /// <summary>
    /// A connector of a graph element (its data context is the connector's view model): pressing the left
    /// button on it starts dragging a connection, moving drags it, releasing completes it; each step is
    /// raised as a bubbling event the graph control handles. After each layout it reports its centre in the
    /// graph control's coordinates as Position (bound to the connector's view model).
    /// </summary>
    public class ConnectorItem : ContentControl
    {
        /// <summary>
        /// Because it binds two-way by default, the centre written in OnLayoutUpdated flows back to
        /// the view model even when the binding names no mode.
        /// </summary>
        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(
            "Position", typeof(Point), typeof(ConnectorItem), new FrameworkPropertyMetadata(new Point(), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly RoutedEvent ConnectionDragStartedEvent = EventManager.RegisterRoutedEvent(
            "ConnectionDragStarted", RoutingStrategy.Bubble, typeof(ConnectionDragStartedEventHandler), typeof(ConnectorItem));

        public static readonly RoutedEvent ConnectionDraggingEvent = EventManager.RegisterRoutedEvent(
            "ConnectionDragging", RoutingStrategy.Bubble, typeof(ConnectionDraggingEventHandler), typeof(ConnectorItem));

        public static readonly RoutedEvent ConnectionDragCompletedEvent = EventManager.RegisterRoutedEvent(
            "ConnectionDragCompleted", RoutingStrategy.Bubble, typeof(ConnectionDragCompletedEventHandler), typeof(ConnectorItem));

        /// <summary>
        /// Null when no handler of the started event set a connection; later events then carry
        /// null.
        /// </summary>
        private object _draggedConnection;
        private bool _isDragging;

        public ConnectorItem()
        {
            LayoutUpdated += OnLayoutUpdated;
        }

        public Point Position
        {
            get { return (Point)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        private void OnLayoutUpdated(object sender, EventArgs e)
        {
            // Looks for the nearest GraphControl above the connector; when there is none, Position
            // keeps its last value.
            DependencyObject parent = VisualTreeHelper.GetParent(this);
            while (parent != null && !(parent is GraphControl))
                parent = VisualTreeHelper.GetParent(parent);
            // For example, a 10 by 10 connector whose top left corner sits at (100, 40) in the
            // graph gets Position (105, 45).
            if (parent != null)
                Position = TransformToAncestor((Visual)parent).Transform(new Point(ActualWidth / 2, ActualHeight / 2));
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            var args = new ConnectionDragStartedEventArgs(ConnectionDragStartedEvent, this, this);
            RaiseEvent(args);
            _draggedConnection = args.Connection;
            _isDragging = true;
            // With the mouse captured, moves and the release still reach this connector after the
            // pointer leaves it.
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
