using System.Collections.Generic;

namespace CYVIVEX.Interface
{
    /// <summary>
    /// The event args for after an interface is executed and finished.
    /// </summary>
    public class InterfaceExecutionFinishedEventArgs : System.EventArgs
    {
        /// <summary>
        /// The interface instances update results.
        /// </summary>
        public IList<ProxyUpdateInformationBase> Results
        {
            // Defaults to an empty list, so subscribers get a non-null list unless a raiser
            // assigns null.
            get { return m_results; }
            internal set { m_results = value; }
        }
        /// <summary>
        /// Each args instance gets its own list, so adding to it does not affect other events.
        /// </summary>
        private IList<ProxyUpdateInformationBase> m_results = new List<ProxyUpdateInformationBase>();
    }

    /// <summary>
    /// The event args for an error after an interface is executed.
    /// </summary>
    public class InterfaceExecutionErrorEventArgs : InterfaceExecutionFinishedEventArgs
    {

    }
}
