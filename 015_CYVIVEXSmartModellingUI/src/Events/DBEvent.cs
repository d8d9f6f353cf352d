/*
 * Immutable message saying whether a database connection was made or dropped. The action is fixed
 * in the constructor and exposed read-only.
 */
namespace CYVIVEX.SmartModelling.UI.Events
{
    public class DBEvent
    {
        private DBActions _action;

        public DBEvent(DBActions action)
        {
            _action = action;
        }

        public DBActions Action
        {
            get
            {
                return _action;
            }
        }

        public enum DBActions
        {
            Connect,
            Disconnect
        }
    }
}
