using System.Threading;
using System.Web;

namespace CYVIVEX.WebClient.Host
{
    /// <summary>
    /// One per request: lets an async action's continuations (posted) and MVC's end of the action (sent) run with the
    /// request as HttpContext.Current, as under IIS. Mono's pipeline installs no such context, so after an await MVC
    /// found no views and Razor no request scope. Installed by Module at the start of each request.
    /// </summary>
    public class RequestSynchronizationContext : SynchronizationContext
    {
        private readonly HttpContext m_request;

        public RequestSynchronizationContext(HttpContext request)
        {
            m_request = request;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            ThreadPool.QueueUserWorkItem(_ => Send(d, state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            var previousContext = SynchronizationContext.Current;
            var previousRequest = HttpContext.Current;
            SetSynchronizationContext(this);
            HttpContext.Current = m_request;
            try
            {
                d(state);
            }
            finally
            {
                HttpContext.Current = previousRequest;
                SetSynchronizationContext(previousContext);
            }
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        public class Module : IHttpModule
        {
            public void Init(HttpApplication application)
            {
                application.BeginRequest += (sender, e) => SetSynchronizationContext(new RequestSynchronizationContext(HttpContext.Current));
            }

            public void Dispose()
            {
            }
        }
    }
}
