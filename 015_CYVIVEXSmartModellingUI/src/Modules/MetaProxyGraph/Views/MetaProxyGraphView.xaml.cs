/*
 * Handles input for the meta proxy graph view and turns mouse, keyboard and drag-and-drop events
 * on GraphControl into calls on the MetaProxyGraphViewModel held in DataContext. Panning and
 * zooming go through ZoomAndPanControl. Right-button down stores an anchor point and captures the
 * mouse, mouse move shifts the content offsets while the capture lasts, and right-button up
 * releases it. Connection drags are passed on as start, dragging and completed calls, each with
 * the pointer position in GraphControl coordinates. Drag enter prepares either an import file name
 * or an IDragable instance, and drop sends toolbox, picker or file data to the view model.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph.ViewModels;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini.Modules.Toolbox.Models;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.SmartModelling.Common;

namespace CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph.Views
{
    /// <summary>
    /// Interaction logic for MetaProxyGraphView.xaml
    /// </summary>
    public partial class MetaProxyGraphView
    {
        #region Fields

        /// <summary>
        /// Anchor point in GraphControl coordinates, set on right-button down and read by the pan
        /// logic in OnGraphControlMouseMove.
        /// </summary>
        Point _originalContentMouseDownPoint;

        #endregion // Fields

        #region Properties

        /// <summary>
        /// Returns view model from data context.
        /// </summary>
        MetaProxyGraphViewModel ViewModel
        {
            // A DataContext of another type makes this cast throw. A null DataContext yields null,
            // so any handler that then calls the view model throws.
            get { return (MetaProxyGraphViewModel)DataContext; }
        }

        #endregion // Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaProxyGraphView" /> class.
        /// </summary>
        public MetaProxyGraphView()
        {
            InitializeComponent();
        }
        #endregion
        #region Explicit Implementation

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            // Focus is taken on every press, before base handling, so that later key presses such
            // as Delete come to this view's OnKeyDown.
            Focus();
            base.OnPreviewMouseDown(e);
        }

        #endregion
        #region Explicit Implementation

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Shift+Delete calls the Delete methods and plain Delete calls the Remove methods. In
            // both cases elements are handled before connections. The event is not marked handled,
            // so the base handler still runs.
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

        #endregion
        #region Event Handling Methods

        void OnGraphControlRightMouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            _originalContentMouseDownPoint =
                e.GetPosition(GraphControl);

            // The capture keeps mouse-move events coming even when the pointer leaves
            // GraphControl. The pan branch in OnGraphControlMouseMove depends on it.
            GraphControl.CaptureMouse();
            // The override cursor applies to the whole application until the right-button up
            // handler resets it to null.
            Mouse.OverrideCursor = Cursors.ScrollAll;
        }

        void OnGraphControlRightMouseButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = null;
            GraphControl.ReleaseMouseCapture();
        }

        void OnGraphControlMouseMove(object sender, MouseEventArgs e)
        {
            if (e.RightButton == MouseButtonState.Pressed &&
                GraphControl.IsMouseCaptured)
            {
                Point position =
                    e.GetPosition(GraphControl);

                // For example, with an anchor of (100,100) and the pointer at (110,95), delta is
                // (10,-5). ContentOffsetX then drops by 10 and ContentOffsetY rises by 5.
                Vector delta = position - _originalContentMouseDownPoint;
                ZoomAndPanControl.ContentOffsetX -= delta.X;
                ZoomAndPanControl.ContentOffsetY -= delta.Y;

                e.Handled = true;
            }

            // While the left button is held, every mouse move calls ResizeCanvas with null.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                ViewModel.ResizeCanvas(null);
            }
        }

        void OnGraphControlMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Ctrl+wheel zooms about the pointer, changing the scale by Delta/1000. One standard
            // notch of 120 takes 1.0 to 1.12, and a negative delta zooms out. Shift+wheel scrolls
            // horizontally by Delta, and the plain wheel scrolls vertically.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                ZoomAndPanControl.ZoomAboutPoint(
                    ZoomAndPanControl.ContentScale + e.Delta / 1000f,
                    e.GetPosition(GraphControl));
            }
            else if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                ZoomAndPanControl.ContentOffsetX -= e.Delta;
            }
            else
            {
                ZoomAndPanControl.ContentOffsetY -= e.Delta;
            }

            // The event is marked handled in all three branches, so the wheel does not also scroll
            // an enclosing control.
            e.Handled = true;
        }

        private void OnGraphControlSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Only the first added item is passed on. If AddedItems is not an object[], or is
            // empty, the view model receives null.
            if ((e.AddedItems is object[]) && ((object[])e.AddedItems).Length > 0)
            {
                ViewModel.OnSelectionChanged(((object[])e.AddedItems)[0]);
            }
            else
            {
                ViewModel.OnSelectionChanged(null);
            }
        }

        private void OnGraphControlConnectionDragStarted(object sender, CYVIVEX.SmartModelling.UI.Common.Modules.GraphEditor.Controls.ConnectionDragStartedEventArgs e)
        {
            // The source connector's DataContext must be a ConnectorViewModel, or the cast throws.
            // The connection the view model returns goes back into e.Connection, and the later
            // dragging and completed events carry it to the view model.
            CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels.ConnectorViewModel sourceConnectorViewModel = (CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels.ConnectorViewModel)e.SourceConnector.DataContext;
            Point inputPosition = Mouse.GetPosition(GraphControl);
            var connectionViewModel = ViewModel.OnConnectionDragStarted(sourceConnectorViewModel, inputPosition);
            e.Connection = connectionViewModel;
        }

        private void OnGraphControlConnectionDragging(object sender, CYVIVEX.SmartModelling.UI.Common.Modules.GraphEditor.Controls.ConnectionDraggingEventArgs e)
        {
            // The position comes from Mouse.GetPosition relative to GraphControl, not from the
            // event arguments.
            Point inputPosition = Mouse.GetPosition(GraphControl);
            var connectionViewModel = (CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels.ConnectionViewModel)e.Connection;
            ViewModel.OnConnectionDragging(inputPosition, connectionViewModel);
        }

        private void OnGraphControlConnectionDragCompleted(object sender, CYVIVEX.SmartModelling.UI.Common.Modules.GraphEditor.Controls.ConnectionDragCompletedEventArgs e)
        {
                Point inputPosition = Mouse.GetPosition(GraphControl);
                CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels.ConnectorViewModel sourceConnectorViewModel = (CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels.ConnectorViewModel)e.SourceConnector.DataContext;
                var connectionViewModel = (CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels.ConnectionViewModel)e.Connection;
                ViewModel.OnConnectionDragCompleted(inputPosition, connectionViewModel, sourceConnectorViewModel);
        }

        private void OnGraphControlDragEnter(object sender, System.Windows.DragEventArgs e)
        {
            // Starting a drag over the graph makes this view model the active document in the
            // shell.
            IoC.Get<IShell>().ActiveLayoutItem = this.ViewModel;

            //Toolbox Item
            if (e.Data.GetDataPresent("FileDrop") == true)
            {
                string[] filenames = (string[])e.Data.GetData("FileDrop");
                // Only a single file that the view model accepts is stored as ImportFileName.
                // Several files or a rejected file clear it.
                if (filenames.Length == 1 && ViewModel.ImportFileIsValid(filenames[0]))
                    ViewModel.ImportFileName = filenames[0];
                else ViewModel.ImportFileName = null;
            }
            else if (e.Data.GetDataPresent("GeminiToolboxItem") == false)
            {
                // Data that carries neither a file drop nor a toolbox item is refused with
                // DragDropEffects.None.
                e.Effects = DragDropEffects.None;
            }
            else
            {
                ViewModel.ImportFileName = null;

                ToolboxItem item = (ToolboxItem)e.Data.GetData("GeminiToolboxItem");

                // A fresh instance of the toolbox item type is placed on the data object under
                // typeof(IDragable). MetaProxyPropertyViewModel types are built with no arguments,
                // and other types with (Source.UNKNOWN, view model, 0, 0). A type without a
                // matching constructor makes Activator throw.
                if (typeof(IDragable).IsAssignableFrom(item.ItemType))
                {
                    if (typeof(MetaProxyPropertyViewModel).IsAssignableFrom(item.ItemType))
                        e.Data.SetData(typeof(IDragable), Activator.CreateInstance(item.ItemType, new object[0]));
                    else
                        e.Data.SetData(typeof(IDragable), Activator.CreateInstance(item.ItemType, new object[] { Source.UNKNOWN, ViewModel, 0, 0 }));
                }
            }
        }

        private void OnGraphControlDragLeave(object sender, System.Windows.DragEventArgs e)
        {
            // Leaving the graph clears any pending import file name.
            ViewModel.ImportFileName = null;
        }

        private void OnGraphControlDrop(object sender, System.Windows.DragEventArgs e)
        {
            // The three format checks are independent, not else-if, so a data object that carries
            // several formats triggers each matching action. Toolbox and picker drops pass -1 and
            // the drop coordinates.
            Point inputPosition = e.GetPosition(GraphControl);

            //Toolbox
            if (e.Data.GetDataPresent("GeminiToolboxItem"))
            {
                ViewModel.Drop(this, (ToolboxItem)e.Data.GetData("GeminiToolboxItem"), -1, inputPosition.X, inputPosition.Y);
            }

            //Picker Item
            if (e.Data.GetDataPresent(typeof(PickerItemViewModel)))
            {
                ViewModel.Drop(this, (PickerItemViewModel)e.Data.GetData(typeof(PickerItemViewModel)), -1, inputPosition.X, inputPosition.Y);
            }

            //Folder
            if (e.Data.GetDataPresent("FileDrop") == true)
            {
                // No file name is passed here. The name validated in OnGraphControlDragEnter is
                // the one held in ImportFileName.
                ViewModel.ImportSituation();
            }

            ((MetaProxyGraphView)this.ViewModel.GetView()).Focus();
        }

        #endregion // Event Handling Methods

        private void OnGraphControlMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A left-button press records this view model as the selected document in
            // SmartModelerUIService.
            SmartModelerUIService.SelectedDocument = this.ViewModel;
        }

    }
}
