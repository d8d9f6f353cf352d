// Stand-in for Microsoft.Web.Administration (IIS management, not served by a registry): only the members the web
// service calls to recycle an application pool. No IIS runs here, so the server manager knows no application pools:
// a pool looked up by name is not found (null) and nothing is recycled.
using System;

namespace Microsoft.Web.Administration
{
    public enum ObjectState
    {
        Started = 1
    }

    public class ApplicationPool
    {
        private ApplicationPool()
        {
        }

        public ObjectState State { get; private set; }

        public ObjectState Recycle()
        {
            return State;
        }
    }

    public class ApplicationPoolCollection
    {
        /// <summary>
        /// The pool with the given name; null, since this machine has none.
        /// </summary>
        public ApplicationPool this[string name] => null;
    }

    /// <summary>
    /// The IIS configuration of this machine: no IIS is installed, so it holds no application pools.
    /// </summary>
    public class ServerManager : IDisposable
    {
        public ApplicationPoolCollection ApplicationPools { get; } = new ApplicationPoolCollection();

        public void Dispose()
        {
        }
    }
}
