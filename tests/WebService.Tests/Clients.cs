/*
 * Declares client-side WCF contracts whose SOAP actions match the service operations. It also
 * provides a fixture that opens the service hosting once on a free loopback port for a whole test
 * class. Tests reach the hosting through typed SOAP channels, plain REST GETs, or a hand-built
 * SOAP 1.1 request sent from a chosen local address. That last route controls the client address
 * the service sees.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V244;
using CYVIVEX.Service.Host;
using AuthenticationResult = CYVIVEX.Service.DTO.V223.AuthenticationResult;

namespace CYVIVEX.Tests.WebService
{
    // The clients' view of the services (SOAP actions as the proxies in 010 call them).
    [ServiceContract(Namespace = "http://tempuri.org/", Name = "IUBIKContent")]
    public interface IContentClient
    {
        /// <summary>
        /// ReplyAction "*" accepts a reply with any action, so these clients do not depend on the
        /// reply action the service writes.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/IUBIKContent/GetVersion", ReplyAction = "*")]
        int GetVersion();

        [OperationContract(Action = "http://tempuri.org/IUBIKContent_V212/GetMetaDefinitionsV212", ReplyAction = "*")]
        BCMetaDefinitions GetMetaDefinitionsV212(string appName, string contextName, string authentication, string version);

        [OperationContract(Action = "http://tempuri.org/IUBIKContent_V244/GetLiveValues", ReplyAction = "*")]
        BCLiveValues GetLiveValues(string appName, string contextName, PropertyKey[] args, string authentication, string version);
    }

    [ServiceContract(Namespace = "http://tempuri.org/", Name = "IUSAM")]
    public interface IUsamClient
    {
        /// <summary>
        /// The version operation sits under the V223 contract here, unlike the content client's
        /// unversioned one.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/IUSAM_V223/GetVersion", ReplyAction = "*")]
        int GetVersion();

        [OperationContract(Action = "http://tempuri.org/IUSAM_V223/Authenticate_V223", ReplyAction = "*")]
        AuthenticationResult Authenticate_V223();
    }

    [ServiceContract(Namespace = "http://tempuri.org/", Name = "IUBIKPush")]
    public interface IPushClient
    {
        [OperationContract(Action = "http://tempuri.org/IUBIKPush_V230/DebugInfo", ReplyAction = "*")]
        string DebugInfo(string token);
    }

    [ServiceContract(Namespace = "http://tempuri.org/", Name = "IUBIKPreset")]
    public interface IPresetClient
    {
        [OperationContract(Action = "http://tempuri.org/IUBIKPreset_V250/GetVersion", ReplyAction = "*")]
        int GetVersion();
    }

    /// <summary>
    /// The start's hosting on a free port of 127.0.0.1, shared by the tests, with clients for its endpoints.
    /// </summary>
    public class Hosting : IDisposable
    {
        public ServiceHosting Services { get; }

        public Hosting()
        {
            // Port 0 yields a free port, which is released again before the hosting binds it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Services = new ServiceHosting(new Uri("http://127.0.0.1:" + port + "/"));
            Services.Open();
        }

        /// <summary>
        /// The base address ends in a slash, so the service name is resolved as a relative path
        /// beneath it.
        /// </summary>
        public string Address(string service) => new Uri(Services.BaseAddress, service).ToString();

        public T Soap<T>(string service, string binding)
        {
            // "SOAP11" selects a basic SOAP 1.1 binding, and any other name gets a WS binding
            // without security. The binding name is also the last segment of the endpoint address.
            Binding wire = binding == "SOAP11"
                ? new BasicHttpBinding()
                : new WSHttpBinding(SecurityMode.None);
            return new ChannelFactory<T>(wire, Address(service) + "/" + binding).CreateChannel();
        }

        /// <summary>GET on a REST route of a service; the JSON answer.</summary>
        public string Rest(string service, string route)
        {
            // GetResponse throws a WebException on an error status, so a failing route raises
            // instead of returning an error body.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Address(service) + "/" + route);
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// A SOAP 1.1 call of an operation without parameters from the given address of this machine, with the given HTTP
        /// headers ("name: value"); the answer's body.
        /// </summary>
        public string Soap11From(IPAddress client, string service, string action, params string[] headers)
        {
            // The body element is the action's last segment: an action ending in
            // /IUSAM_V223/Authenticate_V223 gives Authenticate_V223.
            string operation = action.Substring(action.LastIndexOf('/') + 1);
            byte[] body = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><" + operation
                + " xmlns=\"http://tempuri.org/\"/></s:Body></s:Envelope>");
            // Content-Length is the UTF-8 byte count of the body. Connection: close makes the
            // server end the stream after its answer, which is what ReadToEnd waits for. Each
            // extra header gets its own CRLF, and an empty line ends the head.
            string head = "POST " + new Uri(Address(service) + "/SOAP11").AbsolutePath + " HTTP/1.1\r\nHost: " + Services.BaseAddress.Authority
                + "\r\nContent-Type: text/xml; charset=utf-8\r\nSOAPAction: \"" + action + "\"\r\nContent-Length: " + body.Length
                + "\r\nConnection: close\r\n" + string.Concat(Array.ConvertAll(headers, h => h + "\r\n")) + "\r\n";
            // Binding the local end to the given address on an ephemeral port makes the service
            // see that address as the caller.
            using (TcpClient tcp = new TcpClient(new IPEndPoint(client, 0)))
            {
                tcp.Connect(IPAddress.Loopback, Services.BaseAddress.Port);
                NetworkStream stream = tcp.GetStream();
                byte[] request = Encoding.ASCII.GetBytes(head);
                stream.Write(request, 0, request.Length);
                stream.Write(body, 0, body.Length);
                string answer = new StreamReader(stream).ReadToEnd();
                // The body starts after the first blank line, which ends the response headers.
                return answer.Substring(answer.IndexOf("\r\n\r\n") + 4);
            }
        }

        public void Dispose() => Services.Dispose();
    }
}
