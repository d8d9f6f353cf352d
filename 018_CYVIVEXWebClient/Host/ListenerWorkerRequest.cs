/*
 * Runs one HttpListener request through ASP.NET outside IIS by answering the runtime's
 * worker-request calls from the listener context. The verb, URL, headers, endpoints and body
 * stream are read directly from the request, and nothing is preloaded. Status and headers go onto
 * the listener response as soon as they are sent. Body bytes are only buffered in memory, and
 * EndOfRequest has to come last because it sets the length, copies the buffer out and closes the
 * response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Hosting;

namespace CYVIVEX.WebClient.Host
{
    /// <summary>
    /// One request of the HttpListener as ASP.NET reads it (path, query, headers, body) and its answer (status, headers,
    /// body) written back to the listener's response.
    /// </summary>
    public class ListenerWorkerRequest : SimpleWorkerRequest
    {
        private readonly HttpListenerContext m_context;
        /// <summary>
        /// Holds the whole response body until EndOfRequest, so its length is known before anything
        /// is written.
        /// </summary>
        private readonly MemoryStream m_body = new MemoryStream();

        /// <summary>
        /// The base gets the path without its leading slash and the query without its '?', e.g.
        /// "/app/page?x=1" gives "app/page" and "x=1".
        /// </summary>
        public ListenerWorkerRequest(HttpListenerContext context)
            : base(context.Request.Url.AbsolutePath.TrimStart('/'), context.Request.Url.Query.TrimStart('?'), TextWriter.Null)
        {
            m_context = context;
        }

        /// <summary>
        /// A path below the site (which is at "/") to its file in the site's folder.
        /// </summary>
        public override string MapPath(string virtualPath)
        {
            // Trimming the leading slash matters because Path.Combine drops the site folder when
            // the second part is rooted; "/css/a.css" maps to the site folder plus "css/a.css"
            // with the platform separator.
            return Path.Combine(HttpRuntime.AppDomainAppPath, virtualPath.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
        }

        public override string GetHttpVerbName() => m_context.Request.HttpMethod;

        public override string GetHttpVersion() => "HTTP/" + m_context.Request.ProtocolVersion;

        public override string GetRawUrl() => m_context.Request.RawUrl;

        public override string GetRemoteAddress() => m_context.Request.RemoteEndPoint.Address.ToString();

        public override int GetRemotePort() => m_context.Request.RemoteEndPoint.Port;

        public override string GetLocalAddress() => m_context.Request.LocalEndPoint.Address.ToString();

        public override int GetLocalPort() => m_context.Request.LocalEndPoint.Port;

        public override string GetKnownRequestHeader(int index) => m_context.Request.Headers[GetKnownRequestHeaderName(index)];

        public override string GetUnknownRequestHeader(string name) => m_context.Request.Headers[name];

        public override string[][] GetUnknownRequestHeaders()
        {
            // Leaves out headers with a known index, since the runtime asks for those through
            // GetKnownRequestHeader.
            return m_context.Request.Headers.AllKeys.Where(k => GetKnownRequestHeaderIndex(k) < 0)
                .Select(k => new[] { k, m_context.Request.Headers[k] }).ToArray();
        }

        /// <summary>
        /// With no preloaded body, the runtime reads the whole body through ReadEntityBody.
        /// </summary>
        public override byte[] GetPreloadedEntityBody() => null;

        public override bool IsEntireEntityBodyIsPreloaded() => false;

        public override int ReadEntityBody(byte[] buffer, int size) => m_context.Request.InputStream.Read(buffer, 0, size);

        public override void SendStatus(int statusCode, string statusDescription)
        {
            m_context.Response.StatusCode = statusCode;
            m_context.Response.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            // Known headers pass through the same filter as the others.
            SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            // The listener sets these itself from the body it sends.
            if (name == "Content-Length" || name == "Transfer-Encoding" || name == "Connection" || name == "Server" || name == "Date")
            {
                return;
            }

            m_context.Response.AppendHeader(name, value);
        }

        /// <summary>
        /// Only buffered; nothing reaches the client before EndOfRequest.
        /// </summary>
        public override void SendResponseFromMemory(byte[] data, int length) => m_body.Write(data, 0, length);

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var file = File.OpenRead(filename))
            {
                file.Seek(offset, SeekOrigin.Begin);
                var buffer = new byte[length];
                // Only the bytes actually read are copied.
                int read = file.Read(buffer, 0, buffer.Length);
                m_body.Write(buffer, 0, read);
            }
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            throw new NotSupportedException();
        }

        public override void FlushResponse(bool finalFlush)
        {
        }

        public override void EndOfRequest()
        {
            // The length is set before any output is written.
            m_context.Response.ContentLength64 = m_body.Length;
            // Earlier writes leave the position at the end, so without this reset CopyTo would
            // copy nothing.
            m_body.Position = 0;
            m_body.CopyTo(m_context.Response.OutputStream);
            m_context.Response.Close();
        }
    }
}
