using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

// The graph control's default look is in Themes/Generic.xaml of this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace CYVIVEX.SmartModelling.UI.Common.Modules.GraphEditor.Controls
{
    /// <summary>
    /// The graph canvas: a selector over the graph's elements (several can be selected), through which the
    /// connection drag events of its connectors pass. Its look (Themes/Generic.xaml) places the elements on
    /// a canvas at their X and Y and draws the connections (ConnectionsSource) beneath them, each a line
    /// from its FromPosition to its ToPosition, the positions its connectors report. An element dragged
    /// with the left button (not at a connector) moves with the mouse.
    /// </summary>
    public class GraphControl : ListBox
    {
        public static readonly DependencyProperty ConnectionsSourceProperty = DependencyProperty.Register(
            "ConnectionsSource", typeof(IEnumerable), typeof(GraphControl));

        static GraphControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GraphControl), new FrameworkPropertyMetadata(typeof(GraphControl)));
        }

        public GraphControl()
        {
            SelectionMode = SelectionMode.Extended;
        }

        private ListBoxItem _movedItem;
        private Point _movePoint;

        public IEnumerable ConnectionsSource
        {
            get { return (IEnumerable)GetValue(ConnectionsSourceProperty); }
            set { SetValue(ConnectionsSourceProperty, value); }
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            var source = e.OriginalSource as DependencyObject;
            for (var parent = source; parent != null && parent != this; parent = VisualTreeHelper.GetParent(parent))
            {
                if (parent is ConnectorItem)
                    return;
            }
            _movedItem = source != null ? ContainerFromElement(this, source) as ListBoxItem : null;
            _movePoint = e.GetPosition(this);
        }

        /// <summary>
        /// Moves the pressed element by the mouse's move; its position is bound to the element's X and Y,
        /// which take the new values.
        /// </summary>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            if (_movedItem == null || e.LeftButton != MouseButtonState.Pressed)
            {
                _movedItem = null;
                return;
            }
            Point point = e.GetPosition(this);
            _movedItem.SetCurrentValue(Canvas.LeftProperty, Canvas.GetLeft(_movedItem) + point.X - _movePoint.X);
            _movedItem.SetCurrentValue(Canvas.TopProperty, Canvas.GetTop(_movedItem) + point.Y - _movePoint.Y);
            _movePoint = point;
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            _movedItem = null;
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
