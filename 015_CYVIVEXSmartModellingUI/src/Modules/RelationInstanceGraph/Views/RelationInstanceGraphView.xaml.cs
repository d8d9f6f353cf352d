/*
 * Code-behind for the relation instance graph. It forwards the graph control's selection and
 * connection-drag events to the view model and passes mouse positions relative to GraphControl.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CYVIVEX.SmartModelling.UI.Common.Modules.GraphEditor.Controls;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph.Views
{
    /// <summary>
    /// The relation instance graph: its instances, and the relation instances the user draws between
    /// their connectors.
    /// </summary>
    public partial class RelationInstanceGraphView : UserControl
    {
        /// <summary>
        /// Every handler relies on the DataContext being a RelationInstanceGraphViewModel.
        /// </summary>
        private RelationInstanceGraphViewModel ViewModel { get { return (RelationInstanceGraphViewModel)DataContext; } }

        public RelationInstanceGraphView()
        {
            InitializeComponent();
        }

        private void OnGraphControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first newly selected item is passed on; null when nothing was added.
            ViewModel.OnSelectionChanged(e.AddedItems.Count > 0 ? e.AddedItems[0] : null);
        }

        private void OnGraphControlConnectionDragStarted(object sender, ConnectionDragStartedEventArgs e)
        {
            var sourceConnector = (ConnectorViewModel)e.SourceConnector.DataContext;
            // The connection the view model returns is stored in the event args, and the later
            // dragging and completed events carry it back.
            e.Connection = ViewModel.OnConnectionDragStarted(sourceConnector, Mouse.GetPosition(GraphControl));
        }

        private void OnGraphControlConnectionDragging(object sender, ConnectionDraggingEventArgs e)
        {
            // A null connection means the view model declined to start one, so nothing is
            // forwarded.
            if (e.Connection != null)
                ViewModel.OnConnectionDragging(Mouse.GetPosition(GraphControl), (ConnectionViewModel)e.Connection);
        }

        private void OnGraphControlConnectionDragCompleted(object sender, ConnectionDragCompletedEventArgs e)
        {
            if (e.Connection == null)
                return;
            // The source connector is passed again so the view model can tell which end the drag
            // began at.
            var sourceConnector = (ConnectorViewModel)e.SourceConnector.DataContext;
            ViewModel.OnConnectionDragCompleted(Mouse.GetPosition(GraphControl), (ConnectionViewModel)e.Connection, sourceConnector);
        }
    }
}
