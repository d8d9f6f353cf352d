/*
 * Inspector editor for properties holding an output connector. It exposes the attached element and
 * can request navigation to it through a posted NavigationEvent.
 */
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;
using CYVIVEX.SmartModelling.UI.Events;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.Inspectors
{
    public class OutputConnectorEditorViewModel : EditorBase<OutputConnectorViewModel>, ILabelledInspector
    {
        public OutputConnectorEditorViewModel()
        {
        }

        /// <summary>
        /// Gets the smart model connected to the <see cref="ConnectorViewModel"/>.
        /// </summary>
        public ViewModelBase ConnectedElement => ((OutputConnectorViewModel)BoundPropertyDescriptor.Value)?.Element;

        /// <summary>
        /// Posts a select-and-focus NavigationEvent for the connected smart model's UBIKID. A null
        /// sender does nothing, and connected elements that are not SmartModelViewModel instances
        /// are skipped by the pattern match.
        /// </summary>
        public void RequestNavigate(OutputConnectorEditorViewModel sender)
        {
            if (sender != null)
            {
                var connected = sender.Value.Element;
                if (connected is SmartModelViewModel smartModel)
                    SmartModelerUIService.PostEventMessage(new NavigationEvent(smartModel.SmartModel.UBIKID, NavigationEvent.NavigationActions.SelectAndFocus));
            }
        }
    }
}
