using System.Collections;
using System.Windows;
using System.Windows.Controls;

// The graph control's default look is in Themes/Generic.xaml of this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace CYVIVEX.SmartModelling.UI.Common.Modules.GraphEditor.Controls
{
    /// <summary>
    /// The graph canvas: a selector over the graph's elements (several can be selected), through which the
    /// connection drag events of its connectors pass. Its look (Themes/Generic.xaml) places the elements on
    /// a canvas at their X and Y and draws the connections (ConnectionsSource) beneath them, each a line
    /// from its FromPosition to its ToPosition, the positions its connectors report.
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

        public IEnumerable ConnectionsSource
        {
            get { return (IEnumerable)GetValue(ConnectionsSourceProperty); }
            set { SetValue(ConnectionsSourceProperty, value); }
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
