/*
 * Immutable message asking listeners to focus an element, select it, or both. The element is
 * identified by a Guid, and both values are fixed at construction.
 */
using System;

namespace CYVIVEX.SmartModelling.UI.Events
{
    public class NavigationEvent
    {
        private NavigationActions _action;
        /// <summary>
        /// Only the element's id travels with the event, so each listener must resolve the element
        /// itself.
        /// </summary>
        private Guid _uid;

        public NavigationEvent(Guid uid, NavigationActions action)
        {
            _uid = uid;
            _action = action;
        }

        public NavigationActions Action
        {
            get
            {
                return _action;
            }
        }

        public Guid UID
        {
            get
            {
                return _uid;
            }
        }

        public enum NavigationActions
        {
            Focus,
            Select,
            SelectAndFocus

        }
    }
}
