/*
 * Code-behind that turns mouse, keyboard and drag-and-drop events on the graph into calls on the
 * InheritanceGraphViewModel held in DataContext. Right-button press, move and release form a pan
 * gesture that shares one anchor point. The wheel zooms or scrolls. The connection drag events
 * pass one connection object from start to completion. Drag enter prepares state that drag leave
 * clears and drop consumes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels;
using CYVIVEX.WPF.Gemini.Modules.Toolbox.Models;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.Common.Modules.GraphEditor.Controls;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.Views
{
    /// <summary>
    /// Interaction logic for InheritanceGraphView.xaml
    /// </summary>
    public partial class InheritanceGraphView : UserControl
    {
        /// <summary>
        /// Right-button press point in GraphControl coordinates, used as the pan anchor by the
        /// mouse move handler.
        /// </summary>
        Point _originalContentMouseDownPoint;

        /// <summary>
        /// The hard cast throws if DataContext holds another type.
        /// </summary>
        private InheritanceGraphViewModel ViewModel { get { return (InheritanceGraphViewModel)DataContext; } }

        public InheritanceGraphView()
        {
            InitializeComponent();
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            // Taking focus on any mouse press lets the Delete handling in OnKeyDown receive key
            // events.
            this.Focus();

            base.OnPreviewMouseDown(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                // With either Shift key held, Delete calls the Delete methods; otherwise it calls
                // the Remove methods. In both cases elements are handled before connections. The
                // event is not marked handled.
                if (e.KeyboardDevice.IsKeyDown(Key.LeftShift) || e.KeyboardDevice.IsKeyDown(Key.RightShift))
                {
                    ViewModel.DeleteSelectedElements();
                    ViewModel.DeleteSelectedConnections();
                }
                else
                {
                    ViewModel.RemoveSelectedElements();
                    ViewModel.RemoveSelectedConnections();
                }
            }

            base.OnKeyDown(e);
        }

        private void OnGraphControlRightMouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            _originalContentMouseDownPoint = e.GetPosition(GraphControl);
            // Capture keeps move and release events arriving even when the pointer leaves the
            // control. The cursor override is application-wide until the release handler clears
            // it.
            GraphControl.CaptureMouse();
            Mouse.OverrideCursor = Cursors.ScrollAll;
        }

        private void OnGraphControlRightMouseButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = null;
            GraphControl.ReleaseMouseCapture();
        }

        private void OnGraphControlMouseMove(object sender, MouseEventArgs e)
        {
            if (e.RightButton == MouseButtonState.Pressed &&
                GraphControl.IsMouseCaptured)
            {
                Point mousePosition = e.GetPosition(GraphControl);
                // The offset is measured against the fixed anchor. For example, anchor (100,100)
                // and pointer (110,105) give (10,5), which lowers ContentOffsetX by 10 and
                // ContentOffsetY by 5.
                Vector offset = mousePosition - _originalContentMouseDownPoint;
                ZoomAndPanControl.ContentOffsetX -= offset.X;
                ZoomAndPanControl.ContentOffsetY -= offset.Y;

                e.Handled = true;
            }

            // Runs on every move while the left button is held, whether or not panning also
            // happened.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                ViewModel.ResizeCanvas(null);
            }
        }

        private void OnGraphControlMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                // With Ctrl, each wheel unit changes the scale by 0.001 around the pointer. One
                // standard notch of 120 adds 0.12, or subtracts it when scrolling down.
                ZoomAndPanControl.ZoomAboutPoint(ZoomAndPanControl.ContentScale + (e.Delta / 1000f), e.GetPosition(GraphControl));
            }
            else if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                // With Shift, the wheel scrolls horizontally by the raw delta, 120 content units
                // per standard notch.
                ZoomAndPanControl.ContentOffsetX -= e.Delta;
            }
            else
            {
                ZoomAndPanControl.ContentOffsetY -= e.Delta;
            }

            // Always marked handled, so ancestors do not also act on the wheel.
            e.Handled = true;
        }

        private void OnGraphControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only when AddedItems is an object array with at least one entry is its first entry
            // passed. Removal-only changes and any other list type pass null.
            if (!(e.AddedItems is object[]) ||  (e.AddedItems as object[]).Length == 0)
                ViewModel.OnSelectionChanged(null);
            else ViewModel.OnSelectionChanged((e.AddedItems as object[])[0]);
        }

        private void OnGraphControlConnectionDragStarted(object sender, ConnectionDragStartedEventArgs e)
        {
            var sourceConnector = (ConnectorViewModel)e.SourceConnector.DataContext;
            var mousePosition = Mouse.GetPosition(GraphControl);

            // The view model creates the connection. Storing it in the event args lets the control
            // hand the same object to the dragging and completed handlers.
            ConnectionViewModel connection = ViewModel.OnConnectionDragStarted(sourceConnector, mousePosition);

            e.Connection = connection;
        }

        private void OnGraphControlConnectionDragging(object sender, ConnectionDraggingEventArgs e)
        {
            // Uses the live mouse position relative to GraphControl, matching the other connection
            // handlers.
            var mousePosition = Mouse.GetPosition(GraphControl);
            var connection = (ConnectionViewModel)e.Connection;

            ViewModel.OnConnectionDragging(mousePosition, connection);
        }

        private void OnGraphControlConnectionDragCompleted(object sender, ConnectionDragCompletedEventArgs e)
        {
            var mousePosition = Mouse.GetPosition(GraphControl);
            var sourceConnector = (ConnectorViewModel)e.SourceConnector.DataContext;
            var connection = (ConnectionViewModel)e.Connection;

            // The source connector is passed again, so the view model can tell which end the drag
            // started from.
            ViewModel.OnConnectionDragCompleted(mousePosition, connection, sourceConnector);
        }

        private void OnGraphControlDragEnter(object sender, DragEventArgs e)
        {
            // Activate graph
            IoC.Get<IShell>().ActiveLayoutItem = ViewModel;

            // Keeps a file name only when exactly one path is dropped and the view model accepts
            // it. Several files or an invalid one set it to null.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                var paths = (e.Data.GetData(DataFormats.FileDrop) as string[]);
                if (paths.Length == 1 && ViewModel.ImportFileIsValid(paths[0]))
                    ViewModel.ImportFileName = paths[0];
                else ViewModel.ImportFileName = null;
            }
            else
            {
                if (!e.Data.GetDataPresent("GeminiToolboxItem"))
                {
                    // Data that is neither a file drop nor a toolbox item is refused.
                    e.Effects = DragDropEffects.None;
                }
                else
                {
                    ViewModel.ImportFileName = null;

                    var item = (ToolboxItem)e.Data.GetData("GeminiToolboxItem");

                    // For draggable toolbox types, an instance is created now and stored in the
                    // data object under the IDragable key. MetaPropertyViewModel types use their
                    // parameterless constructor. Others get the UNKNOWN source, this view model
                    // and two zeros.
                    if (typeof(IDragable).IsAssignableFrom(item.ItemType))
                    {
                        if (typeof(MetaPropertyViewModel).IsAssignableFrom(item.ItemType))
                            e.Data.SetData(typeof(IDragable), System.Activator.CreateInstance(item.ItemType));
                        else e.Data.SetData(typeof(IDragable), System.Activator.CreateInstance(item.ItemType, new object[] { CYVIVEX.SmartModelling.UI.Modules.Pickers.Source.UNKNOWN, ViewModel, 0, 0 }));
                    }
                }
            }
        }

        private void OnGraphControlDragLeave(object sender, DragEventArgs e)
        {
            // Clearing on leave means a later drop elsewhere does not reuse a file picked up here.
            ViewModel.ImportFileName = null;
        }

        private void OnGraphControlDrop(object sender, DragEventArgs e)
        {
            // The drop point is relative to GraphControl. The three format checks are independent,
            // so a data object carrying several formats triggers each matching branch.
            var dropLocation = e.GetPosition(GraphControl);

            if (e.Data.GetDataPresent("GeminiToolboxItem"))
            {
                ViewModel.Drop(this, (ToolboxItem)e.Data.GetData("GeminiToolboxItem"), -1, dropLocation.X, dropLocation.Y);
            }

            if (e.Data.GetDataPresent(typeof(CYVIVEX.SmartModelling.UI.Modules.Pickers.PickerItemViewModel)))
            {
                ViewModel.Drop(this, (CYVIVEX.SmartModelling.UI.Modules.Pickers.PickerItemViewModel)e.Data.GetData(typeof(CYVIVEX.SmartModelling.UI.Modules.Pickers.PickerItemViewModel)), -1, dropLocation.X, dropLocation.Y);
            }

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // DragEnter has already set ImportFileName to the single valid path or to null.
                ViewModel.ImportSituation();
            }

            ((InheritanceGraphView)ViewModel.GetView()).Focus();
        }

        private void OnGraphControlMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A left-button press makes this graph the service's selected document.
            SmartModelerUIService.SelectedDocument = ViewModel;
        }
    }
}
