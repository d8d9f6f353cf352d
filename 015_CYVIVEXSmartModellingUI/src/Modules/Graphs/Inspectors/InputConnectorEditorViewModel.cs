/*
 * Inspector editor for properties holding an input connector. It exposes the element the connector
 * is attached to and can ask the application to jump to that element.
 */
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;
using CYVIVEX.SmartModelling.UI.Events;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.Inspectors
{
    public class InputConnectorEditorViewModel : EditorBase<InputConnectorViewModel>, ILabelledInspector
    {
        public InputConnectorEditorViewModel()
        {
        }

        /// <summary>
        /// Gets the smart model connected to the <see cref="ConnectorViewModel"/>.
        /// </summary>
        public ViewModelBase ConnectedElement => ((InputConnectorViewModel)BoundPropertyDescriptor.Value)?.Element;

        /// <summary>
        /// Posts a select-and-focus NavigationEvent carrying the connected smart model's UBIKID.
        /// Nothing is posted when the sender or its value is null, or when the connected element is
        /// not a SmartModelViewModel.
        /// </summary>
        public void RequestNavigate(InputConnectorEditorViewModel sender)
        {
            if (sender != null)
            {
                var connected = sender.Value?.Element;
                if (connected != null && connected is SmartModelViewModel)
                    SmartModelerUIService.PostEventMessage(new NavigationEvent(((SmartModelViewModel)connected).SmartModel.UBIKID, NavigationEvent.NavigationActions.SelectAndFocus));
            }
        }
    }
}
