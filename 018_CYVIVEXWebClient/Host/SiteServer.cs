/*
 * Hosts ASP.NET behind an HttpListener inside the site's app domain. Start registers the file
 * provider and the request module, opens the listener on the prefix, then loops, accepting
 * contexts and handing each to HttpRuntime on its own task, so a slow request does not delay the
 * next accept.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Web;
using System.Web.Hosting;

namespace CYVIVEX.WebClient.Host
{
    /// <summary>
    /// Lives in the site's app domain: takes the requests from an HttpListener and hands each to ASP.NET.
    /// </summary>
    public class SiteServer : MarshalByRefObject
    {
        private HttpListener m_listener;

        public override object InitializeLifetimeService()
        {
            // A null lease never expires, so the proxy held in the other app domain stays usable
            // for the server's lifetime.
            return null;
        }

        public void Start(string prefix)
        {
            HostingEnvironment.RegisterVirtualPathProvider(new SiteFiles());
            HttpApplication.RegisterModule(typeof(RequestSynchronizationContext.Module));
            m_listener = new HttpListener();
            m_listener.Prefixes.Add(prefix);
            m_listener.Start();
            Task.Run(async () =>
            {
                while (m_listener.IsListening)
                {
                    var context = await m_listener.GetContextAsync();
                    Task.Run(() => HttpRuntime.ProcessRequest(new ListenerWorkerRequest(context)));
                }
            });
        }
    }
}
