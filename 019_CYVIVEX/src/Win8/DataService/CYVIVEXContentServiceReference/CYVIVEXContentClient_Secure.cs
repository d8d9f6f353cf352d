namespace CYVIVEX.Win8.DataService.CYVIVEXContentServiceReference {
    
    
    /// <summary>
    /// The content client over HTTPS: the generated client's own bindings (transport security), picked by the
    /// sync handler for every URL that is not plain http.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class CYVIVEXContentClient_Secure : CYVIVEXContentClient {
        
        public CYVIVEXContentClient_Secure(EndpointConfiguration endpointConfiguration) : 
                base(endpointConfiguration) {
        }
    }
    
    /// <summary>
    /// The content client over plain http, picked by the sync handler for an http:// URL: the same two endpoints
    /// (SOAP: text encoding; SOAP11: basic HTTP) without transport security.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class CYVIVEXContentClient_NonSecure : CYVIVEXContentClient {
        
        public CYVIVEXContentClient_NonSecure(EndpointConfiguration endpointConfiguration) : 
                base(CYVIVEXContentClient_NonSecure.GetBindingForEndpoint(endpointConfiguration), CYVIVEXContentClient_NonSecure.GetEndpointAddress(endpointConfiguration)) {
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.WSHttpBinding_IUBIKContent)) {
                return new System.ServiceModel.EndpointAddress("http://content.example/CYVIVEX/CONTENT/CYVIVEXContent.svc/SOAP");
            }
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IUBIKContent)) {
                return new System.ServiceModel.EndpointAddress("http://content.example/CYVIVEX/CONTENT/CYVIVEXContent.svc/SOAP11");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.WSHttpBinding_IUBIKContent)) {
                System.ServiceModel.Channels.CustomBinding result = new System.ServiceModel.Channels.CustomBinding();
                System.ServiceModel.Channels.TextMessageEncodingBindingElement textBindingElement = new System.ServiceModel.Channels.TextMessageEncodingBindingElement();
                result.Elements.Add(textBindingElement);
                System.ServiceModel.Channels.HttpTransportBindingElement httpBindingElement = new System.ServiceModel.Channels.HttpTransportBindingElement();
                httpBindingElement.MaxBufferSize = int.MaxValue;
                httpBindingElement.MaxReceivedMessageSize = 2147483647;
                result.Elements.Add(httpBindingElement);
                return result;
            }
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IUBIKContent)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.MaxReceivedMessageSize = 2147483647;
                result.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.None;
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
    }
}
