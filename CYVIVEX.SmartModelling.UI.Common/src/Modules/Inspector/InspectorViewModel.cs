/*
 * The exported inspector tool. It holds the selected inspectable object and raises a change
 * notification on every assignment, so bindings to SelectedObject refresh.
 */
using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Services;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.Inspector
{
    /// <summary>
    /// The inspector panel, docked on the right.
    /// </summary>
    [Export(typeof(IInspectorTool))]
    public class InspectorViewModel : Tool, IInspectorTool
    {
        private IInspectableObject _selectedObject;

        public InspectorViewModel()
        {
            DisplayName = "Properties";
        }

        public override PaneLocation PreferredLocation
        {
            get { return PaneLocation.Right; }
        }

        public IInspectableObject SelectedObject
        {
            get { return _selectedObject; }
            set
            {
                // There is no equality check, so assigning the same object again still notifies.
                _selectedObject = value;
                NotifyOfPropertyChange(() => SelectedObject);
            }
        }
    }
}
