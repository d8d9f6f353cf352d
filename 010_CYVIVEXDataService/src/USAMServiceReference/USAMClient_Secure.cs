namespace CYVIVEX.DataService.USAMServiceReference {
    
    
    /// <summary>
    /// The USAM client over HTTPS: the generated client's own bindings (transport security).
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class USAMClient_Secure : USAMClient {
        
        public USAMClient_Secure(EndpointConfiguration endpointConfiguration) : 
                base(endpointConfiguration) {
        }
    }
    
    /// <summary>
    /// The USAM client over plain http, picked by the authentication handler for the http protocol or an http:// URL.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class USAMClient_NonSecure : USAMClient {
        
        public USAMClient_NonSecure(EndpointConfiguration endpointConfiguration) : 
                base(USAMClient_NonSecure.GetBindingForEndpoint(endpointConfiguration), USAMClient_NonSecure.GetEndpointAddress(endpointConfiguration)) {
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.WSHttpBinding_IUSAM)) {
                return new System.ServiceModel.EndpointAddress("http://203.0.113.10/Service/USAM.svc/SOAP");
            }
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IUSAM)) {
                return new System.ServiceModel.EndpointAddress("http://203.0.113.10/Service/USAM.svc/SOAP11");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.WSHttpBinding_IUSAM)) {
                System.ServiceModel.Channels.CustomBinding result = new System.ServiceModel.Channels.CustomBinding();
                System.ServiceModel.Channels.TextMessageEncodingBindingElement textBindingElement = new System.ServiceModel.Channels.TextMessageEncodingBindingElement();
                result.Elements.Add(textBindingElement);
                System.ServiceModel.Channels.HttpTransportBindingElement httpBindingElement = new System.ServiceModel.Channels.HttpTransportBindingElement();
                httpBindingElement.MaxBufferSize = int.MaxValue;
                httpBindingElement.MaxReceivedMessageSize = int.MaxValue;
                result.Elements.Add(httpBindingElement);
                return result;
            }
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IUSAM)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.MaxReceivedMessageSize = int.MaxValue;
                result.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.None;
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
    }
}
