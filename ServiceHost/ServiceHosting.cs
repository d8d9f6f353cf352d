using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace CYVIVEX.Service.Host
{
    /// <summary>
    /// Hosts the content, USAM, push and preset services under a base address at the paths the clients call, and the content
    /// service's web contract (IUBIKWebContent_V264) beside them. Each service answers SOAP 1.2 (text, WS-Addressing) at
    /// ".../SOAP", SOAP 1.1 (basicHttp) at ".../SOAP11" and REST/JSON (the operations' URI templates) at the service's
    /// own address.
    /// </summary>
    public class ServiceHosting : IDisposable
    {
        public const string ContentService = "ContentService/CYVIVEXContent.svc";
        public const string UsamService = "Service/USAM.svc";
        public const string PushService = "PUSH/CYVIVEXPush.svc";
        public const string WebContentService = "ContentService/CYVIVEXWebContent.svc";
        public const string PresetService = "PRESET/CYVIVEXPreset.svc";

        private readonly List<ServiceHost> m_hosts = new List<ServiceHost>();

        public ServiceHosting(Uri baseAddress)
        {
            BaseAddress = baseAddress;
            m_hosts.Add(CreateHost(typeof(CYVIVEXContent_V480), typeof(IUBIKContent_V480), ContentService));
            m_hosts.Add(CreateHost(typeof(USAM), typeof(IUSAM_V480), UsamService));
            m_hosts.Add(CreateHost(typeof(CYVIVEXPush_V230), typeof(IUBIKPush_V230), PushService));
            m_hosts.Add(CreateHost(typeof(CYVIVEXContent_V480), typeof(IUBIKWebContent_V264), WebContentService));
            m_hosts.Add(CreateHost(typeof(CYVIVEXPreset_V250), typeof(IUBIKPreset_V250), PresetService));
        }

        public Uri BaseAddress { get; }

        private ServiceHost CreateHost(Type service, Type contract, string path)
        {
            ServiceHost host = new ContractServiceHost(service, contract, new Uri(BaseAddress, path + "/"));
            // Mono hands a request to the first endpoint whose address starts the request's address: the longer
            // addresses go first (SOAP11 before SOAP, both before the service's own address).
            host.AddServiceEndpoint(contract, new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, "SOAP11");
            host.AddServiceEndpoint(contract, new CustomBinding(new TextMessageEncodingBindingElement(), new HttpTransportBindingElement { MaxReceivedMessageSize = int.MaxValue }), "SOAP");
            host.AddServiceEndpoint(contract, new WebHttpBinding { MaxReceivedMessageSize = int.MaxValue }, "").Behaviors.Add(new WebHttpBehavior());
            return host;
        }

        /// <summary>
        /// A host that describes only the contract its endpoints serve. (Mono describes every contract the service
        /// class implements; for the content service's chain of contracts that takes close to a minute.)
        /// </summary>
        private class ContractServiceHost : ServiceHost
        {
            private readonly Type m_service;
            private readonly Type m_contract;

            public ContractServiceHost(Type service, Type contract, Uri address)
            {
                m_service = service;
                m_contract = contract;
                InitializeDescription(service, new UriSchemeKeyedCollection(address));
            }

            protected override ServiceDescription CreateDescription(out IDictionary<string, ContractDescription> implementedContracts)
            {
                ContractDescription description = ContractDescription.GetContract(m_contract);
                implementedContracts = new Dictionary<string, ContractDescription> { { description.ConfigurationName, description } };
                return ServiceDescription.GetService(m_service);
            }
        }

        public void Open()
        {
            foreach (ServiceHost host in m_hosts)
            {
                host.Open();
            }
        }

        public void Dispose()
        {
            foreach (ServiceHost host in m_hosts)
            {
                if (host.State == CommunicationState.Opened)
                {
                    host.Close();
                }
                else
                {
                    host.Abort();
                }
            }
        }
    }
}
