/*
 * Stands in for an HTTP server. The constructor picks a free loopback port, starts an HttpListener
 * on it and runs a background loop. The loop records each request into public fields and replies
 * with Status and Reply. The fields hold only the latest request and are written from the
 * background task.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace CYVIVEX.Tests.ServerContracts
{
    /// <summary>
    /// An HTTP listener on 127.0.0.1 that answers every request with a fixed status and body and
    /// keeps what it received (method, path and query, content type, body). Url is its "api" base.
    /// </summary>
    sealed class LocalListener : IDisposable
    {
        readonly HttpListener m_listener = new HttpListener();
        public string Url { get; }
        public HttpStatusCode Status = HttpStatusCode.OK;
        public string Reply = "";
        public string Method, PathAndQuery, ContentType, Body;

        public LocalListener()
        {
            // Binding to port 0 lets the OS choose a free port; the port is read and released so
            // HttpListener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            Url = "http://127.0.0.1:" + port + "/api";
            m_listener.Start();
            Task.Run(Serve);
        }

        async Task Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext ctx;
                // Dispose closes the listener, which makes the pending GetContextAsync throw; the
                // catch ends the loop quietly instead of faulting the task.
                try { ctx = await m_listener.GetContextAsync(); } catch (Exception) { return; }
                Method = ctx.Request.HttpMethod;
                PathAndQuery = ctx.Request.Url.PathAndQuery;
                ContentType = ctx.Request.ContentType;
                // The body is read in full before replying, so Body holds the whole request
                // payload decoded as UTF-8.
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) Body = reader.ReadToEnd();
                var bytes = Encoding.UTF8.GetBytes(Reply);
                ctx.Response.StatusCode = (int)Status;
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose() => m_listener.Close();
    }
}
