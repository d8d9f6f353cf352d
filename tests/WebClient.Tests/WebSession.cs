/*
 * Stands in for one browser session by building session state as the site's session start leaves
 * it. It hands out controllers wired to fake requests and responses of that session, and keeps the
 * latest response body for inspection. The session's data provider is looked up in the kernel by
 * the session id, so it exists only after a controller action has created it. Login does this by
 * loading the content root before connecting.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using CYVIVEX.WebClient.Config;
using CYVIVEX.WebClient.Controllers;
using CYVIVEX.WebClient.DataProvider;
using CYVIVEX.WebClient.Models;

namespace CYVIVEX.Tests.WebClient
{
    /// <summary>
    /// One browser session as the site joins it: session state as Session_Start leaves it, and controllers on requests
    /// of that session (form fields, a response to write to).
    /// </summary>
    sealed class WebSession : IDisposable
    {
        /// <summary>
        /// A fresh GUID per instance keeps each session's slot in the kernel apart from the others.
        /// </summary>
        public readonly string Id = Guid.NewGuid().ToString();
        readonly State state;

        public WebSession()
        {
            state = new State(Id);
            state["NavigationMemory"] = new NavigationMemory();
            state["TreeMemory"] = new NavigationMemory();
        }

        /// <summary>
        /// Looked up again on every access, and null until a page of this session has run.
        /// </summary>
        public WebClientDataProvider Provider => (WebClientDataProvider)Kernel.Kernel.GetDataProvider(Id);

        public MemoryStream LastResponse { get; private set; }

        /// <summary>
        /// Each call builds a new context on the same session state, so session items persist
        /// across controllers. LastResponse is replaced by the new response's body, and a missing
        /// form becomes an empty one.
        /// </summary>
        public T Controller<T>(NameValueCollection form = null) where T : Controller, new()
        {
            var controller = new T();
            var context = new Context(state, form ?? new NameValueCollection());
            LastResponse = context.Body;
            controller.ControllerContext = new ControllerContext(context, new RouteData(), controller);
            return controller;
        }

        /// <summary>
        /// The first page creates the session's data provider; then the web client's login (what DebugConnect does with
        /// debug:login) with the settings of the configuration. Waits for the root objects after a successful one.
        /// </summary>
        public async Task<bool> Login(string password)
        {
            await Controller<CYVIVEXContentListController>().Root();
            var ready = new TaskCompletionSource<bool>();
            // Subscribing before connecting means an event raised during the connect is not
            // missed. TrySetResult ignores any repeated events.
            Provider.InfrastructureAndRootObjectsAvailable += sender => ready.TrySetResult(true);
            var result = await Provider.ConnectAwaitable("anna", password, WebConfigHelper.GetDataProviderSettings());
            // A failed connect returns false at once. A successful one that sees no root objects
            // within 20 seconds throws instead.
            if (result && await Task.WhenAny(ready.Task, Task.Delay(20000)) != ready.Task)
                throw new TimeoutException();
            return result;
        }

        public void Dispose()
        {
            // The null check covers a session whose provider was never created.
            Provider?.Disconnect();
        }

        class State : HttpSessionStateBase
        {
            readonly Dictionary<string, object> items = new Dictionary<string, object>();
            readonly string id;

            public State(string id) { this.id = id; }

            public override string SessionID => id;

            public override object this[string name]
            {
                // The lock serialises access from concurrent tasks, and a missing key yields null
                // rather than throwing.
                get { lock (items) return items.TryGetValue(name, out var value) ? value : null; }
                set { lock (items) items[name] = value; }
            }
        }

        class Request : HttpRequestBase
        {
            readonly NameValueCollection form;

            public Request(NameValueCollection form) { this.form = form; }

            public override NameValueCollection Form => form;
        }

        class Response : HttpResponseBase
        {
            public readonly MemoryStream Body = new MemoryStream();
            public readonly NameValueCollection AppendedHeaders = new NameValueCollection();

            public override bool BufferOutput { get; set; }
            public override string ContentType { get; set; }
            public override void AppendHeader(string name, string value) => AppendedHeaders.Add(name, value);
            /// <summary>
            /// Written bytes accumulate in Body, which the session exposes as LastResponse.
            /// </summary>
            public override void BinaryWrite(byte[] buffer) => Body.Write(buffer, 0, buffer.Length);
            /// <summary>
            /// End does nothing, so a controller that ends the response still returns normally to
            /// the test.
            /// </summary>
            public override void End() { }
        }

        class Context : HttpContextBase
        {
            readonly State state;
            readonly Request request;
            readonly Response response = new Response();

            public Context(State state, NameValueCollection form)
            {
                this.state = state;
                request = new Request(form);
            }

            public MemoryStream Body => response.Body;
            public override HttpSessionStateBase Session => state;
            public override HttpRequestBase Request => request;
            public override HttpResponseBase Response => response;
        }
    }
}
