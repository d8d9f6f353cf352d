/*
 * Message reporting a selection change together with the selected view models.
 */
using System.Collections.Generic;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartModelling.UI.Events
{
    public class SelectionEvent
    {
        private SelectionActions _action;
        private List<ViewModelBase> _selection;

        public SelectionEvent(SelectionActions action, List<ViewModelBase> selection)
        {
            _action = action;
            // The caller's list is kept by reference rather than copied. Changes the sender later
            // makes to that list are therefore visible through Selection on every holder of the
            // event.
            _selection = selection;
        }

        public SelectionActions Action
        {
            get
            {
                return _action;
            }
        }

        public List<ViewModelBase> Selection
        {
            get
            {
                return _selection;
            }
        }

        public enum SelectionActions
        {
            SelectionChanged
        }
    }
}
