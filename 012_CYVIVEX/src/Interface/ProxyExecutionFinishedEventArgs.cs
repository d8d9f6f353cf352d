using System;

namespace CYVIVEX.Interface
{
    /// <summary>
    /// The event args for after an interface executs to update a <see cref="Proxy"/>.
    /// </summary>
    public class ProxyExecutionFinishedEventArgs : EventArgs
    {
        /// <summary>
        /// Left null unless the raiser sets Result; only internal code can assign it.
        /// </summary>
        private ProxyUpdateInformationBase m_result;

        /// <summary>
        /// The interface instances update results.
        /// </summary>
        public ProxyUpdateInformationBase Result
        {
            // Subscribers read the single proxy result here; the error subclass adds no members.
            get { return m_result; }
            internal set { m_result = value; }
        }
    }

    /// <summary>
    /// The event args for an error after an interface executs to update a <see cref="Proxy"/>.
    /// </summary>
    public class ProxyExecutionErrorEventArgs : ProxyExecutionFinishedEventArgs
    {

    }
}
