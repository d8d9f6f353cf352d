/*
 * Code-behind for the application graph editor. It relays key, selection, connection-drag and
 * drag-and-drop events to the ApplicationGraphViewModel held in DataContext. It handles panning
 * and zooming on ZoomAndPanControl itself. Right-button panning is a sequence: the button-down
 * handler records a start point and captures the mouse, MouseMove pans only while that capture
 * holds, and button-up releases it. Drag-and-drop is also split: DragEnter records a candidate
 * import file or attaches a draggable instance to the drag data, and Drop hands the payload to the
 * view model.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using DragEventArgs = System.Windows.DragEventArgs;
using Mouse = System.Windows.Input.Mouse;
using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;
using CYVIVEX.SmartModelling.UI.Common.Modules.GraphEditor.Controls;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Modules.Toolbox.Models;
using ConnectionDragCompletedEventArgs = CYVIVEX.SmartModelling.UI.Common.Modules.GraphEditor.Controls.ConnectionDragCompletedEventArgs;
using ConnectionDragStartedEventArgs = CYVIVEX.SmartModelling.UI.Common.Modules.GraphEditor.Controls.ConnectionDragStartedEventArgs;
using ConnectionDraggingEventArgs = CYVIVEX.SmartModelling.UI.Common.Modules.GraphEditor.Controls.ConnectionDraggingEventArgs;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MouseButtonEventArgs = System.Windows.Input.MouseButtonEventArgs;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using MouseWheelEventArgs = System.Windows.Input.MouseWheelEventArgs;
using Point = System.Windows.Point;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Views
{
    /// <summary>
    /// Interaction logic for ApplicationGraphView.xaml
    /// </summary>
    public partial class ApplicationGraphView
    {
        /// <summary>
        /// Key under which toolbox items travel in drag data. DragEnter and Drop both test for it.
        /// </summary>
        private const string ToolboxItemDataFormat = "GeminiToolboxItem";

        /// <summary>
        /// Every handler goes through this cast, so a DataContext of another type throws
        /// InvalidCastException.
        /// </summary>
        private ApplicationGraphViewModel ViewModel => (ApplicationGraphViewModel)DataContext;
        public ApplicationGraphView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes keyboard focus on any mouse press so key presses such as Delete reach this view.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            Focus();
            base.OnPreviewMouseDown(e);
        }

        /// <summary>
        /// Shift+Delete calls the Delete methods and plain Delete calls the Remove methods.
        /// Elements are handled before connections in both cases. The event is not marked handled,
        /// so the base handler still runs.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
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
        #region Content mouse events

        /// <summary>
        /// The start point is in GraphControl coordinates. Capturing the mouse keeps move events
        /// coming when the pointer leaves the control.
        /// </summary>
        private void OnGraphControlRightMouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            _originalContentMouseDownPoint = e.GetPosition(GraphControl);
            GraphControl.CaptureMouse();
            Mouse.OverrideCursor = Cursors.ScrollAll;
        }

        /// <summary>
        /// Releasing capture ends panning, because MouseMove only pans while GraphControl holds
        /// capture.
        /// </summary>
        private void OnGraphControlRightMouseButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = null;
            GraphControl.ReleaseMouseCapture();
        }

        Point _originalContentMouseDownPoint;
        private void OnGraphControlMouseMove(object sender, MouseEventArgs e)
        {
            // Panning subtracts the pointer's offset from the recorded start point. For example, a
            // start of (100,100) and a pointer at (130,90) give a delta of (30,-10), so
            // ContentOffsetX drops by 30 and ContentOffsetY rises by 10.
            if (e.RightButton == MouseButtonState.Pressed && GraphControl.IsMouseCaptured)
            {
                var mousePos = e.GetPosition(GraphControl);
                var delta = mousePos - _originalContentMouseDownPoint;
                ZoomAndPanControl.ContentOffsetX -= delta.X;
                ZoomAndPanControl.ContentOffsetY -= delta.Y;
                e.Handled = true;
            }
            // This check is separate from the pan branch. Any move with the left button down asks
            // the view model to resize the canvas.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                ViewModel.ResizeCanvas();
            }
        }

        /// <summary>
        /// With Ctrl held, the scale changes by Delta/1000 around the pointer; one 120-step notch
        /// adds 0.12. With Shift held, the wheel scrolls horizontally by Delta, and otherwise
        /// vertically. The event is always marked handled, so no outer scroller also reacts.
        /// </summary>
        private void OnGraphControlMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                ZoomAndPanControl.ZoomAboutPoint(ZoomAndPanControl.ContentScale + e.Delta / 1000f, e.GetPosition(GraphControl));
            }
            else if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                ZoomAndPanControl.ContentOffsetX -= e.Delta;
            }
            else
            {
                ZoomAndPanControl.ContentOffsetY -= e.Delta;
            }
            e.Handled = true;
        }
        #endregion

        #region Element events

        /// <summary>
        /// Only the first added item is passed on. An empty list, or AddedItems that is not an
        /// object[] array, reports null.
        /// </summary>
        private void OnGraphControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var addedItems = e.AddedItems as object[];
            if ((addedItems != null) && (addedItems.Length > 0))
                ViewModel.OnSelectionChanged(addedItems[0]);
            else
                ViewModel.OnSelectionChanged(null);
        }

        #endregion
        #region Connection events

        /// <summary>
        /// The view model creates the connection. Handing it back through e.Connection lets the
        /// dragging and completed events carry it, where it is cast back to ConnectionViewModel.
        /// </summary>
        private void OnGraphControlConnectionDragStarted(object sender, ConnectionDragStartedEventArgs e)
        {
            var sourceConnector = (ConnectorViewModel)e.SourceConnector.DataContext;
            var mousePosition = Mouse.GetPosition(GraphControl);
            var connection = ViewModel.OnConnectionDragStarted(sourceConnector, mousePosition);
            e.Connection = connection;
        }

        private void OnGraphControlConnectionDragging(object sender, ConnectionDraggingEventArgs e)
        {
            var mousePosition = Mouse.GetPosition(GraphControl);
            var connection = (ConnectionViewModel)e.Connection;
            ViewModel.OnConnectionDragging(mousePosition, connection);
        }

        /// <summary>
        /// The source connector is passed again so the view model can finish the connection from
        /// the drop position.
        /// </summary>
        private void OnGraphControlConnectionDragCompleted(object sender, ConnectionDragCompletedEventArgs e)
        {
            var mousePosition = Mouse.GetPosition(GraphControl);
            var sourceConnector = (ConnectorViewModel)e.SourceConnector.DataContext;
            var connection = (ConnectionViewModel)e.Connection;
            ViewModel.OnConnectionDragCompleted(mousePosition, connection, sourceConnector);
        }

        #endregion

        /// <summary>
        /// Makes this document the shell's active item first. A file drop is accepted as an import
        /// only when exactly one valid file is dragged, and otherwise ImportFileName is cleared.
        /// Data that is neither a file nor a toolbox item is refused with DragDropEffects.None.
        /// </summary>
        private void OnGraphControlDragEnter(object sender, DragEventArgs e)
        {
            IoC.Get<IShell>().ActiveLayoutItem = ViewModel;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                var files = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (files.Length == 1 && ViewModel.ImportFileIsValid(files[0]))
                    ViewModel.ImportFileName = files[0];
                else 
                    ViewModel.ImportFileName = null;
            }
            else if (!e.Data.GetDataPresent(ToolboxItemDataFormat))
                e.Effects = DragDropEffects.None;
            else
            {
                ViewModel.ImportFileName = null;
                var toolboxItem = (ToolboxItem)e.Data.GetData(ToolboxItemDataFormat);
                // For draggable toolbox types, an instance is created now and stored under
                // typeof(IDragable). Scoped meta property and scoped query item types need a
                // parameterless constructor. Others need one taking (Source, view model, int,
                // int), or Activator throws.
                if (typeof(IDragable).IsAssignableFrom(toolboxItem.ItemType))
                {
                    if (typeof(ScopedMetaPropertyViewModel).IsAssignableFrom(toolboxItem.ItemType)
                        || typeof(ScopedQueryItemViewModel).IsAssignableFrom(toolboxItem.ItemType))
                    {
                        e.Data.SetData(typeof(IDragable), Activator.CreateInstance(toolboxItem.ItemType));
                    }
                    else
                    {
                        e.Data.SetData(typeof(IDragable), Activator.CreateInstance(toolboxItem.ItemType, Source.UNKNOWN, ViewModel, 0, 0));
                    }
                }
            }
        }

        /// <summary>
        /// Clears the file name recorded in DragEnter so a drag that leaves the graph leaves no
        /// import pending.
        /// </summary>
        private void OnGraphControlDragLeave(object sender, DragEventArgs e)
        {
            ViewModel.ImportFileName = null;
        }

        /// <summary>
        /// The three payload checks are independent, so each matching format is dispatched.
        /// Positions are in GraphControl coordinates. For files, the name was recorded in
        /// ViewModel.ImportFileName during DragEnter before ImportSituation runs. Focus is then
        /// given back to the view returned by the view model.
        /// </summary>
        private void OnGraphControlDrop(object sender, DragEventArgs e)
        {
            var mousePosition = e.GetPosition(GraphControl);
            if (e.Data.GetDataPresent(ToolboxItemDataFormat))
            {
                ViewModel.Drop(this, (ToolboxItem)e.Data.GetData(ToolboxItemDataFormat), -1, mousePosition.X, mousePosition.Y);
            }
            if (e.Data.GetDataPresent(typeof(PickerItemViewModel)))
            {
                ViewModel.Drop(this, (PickerItemViewModel)e.Data.GetData(typeof(PickerItemViewModel)), -1, mousePosition.X, mousePosition.Y);
            }
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                ViewModel.ImportSituation();
            }
            ((ApplicationGraphView)ViewModel.GetView()).Focus();
        }

        /// <summary>
        /// A left click marks this view model as the selected document in SmartModelerUIService.
        /// </summary>
        private void OnGraphControlMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SmartModelerUIService.SelectedDocument = ViewModel;
        }
    }
}
