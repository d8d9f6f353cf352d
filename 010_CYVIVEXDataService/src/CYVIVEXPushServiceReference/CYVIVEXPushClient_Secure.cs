namespace CYVIVEX.DataService.CYVIVEXPushServiceReference {
    
    
    /// <summary>
    /// The push client over HTTPS: the generated client's own bindings (transport security).
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class CYVIVEXPushClient_Secure : CYVIVEXPushClient {
        
        public CYVIVEXPushClient_Secure(EndpointConfiguration endpointConfiguration) : 
                base(endpointConfiguration) {
        }
    }
    
    /// <summary>
    /// The push client over plain http, picked by PushWSClient for an http:// URL.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class CYVIVEXPushClient_NonSecure : CYVIVEXPushClient {
        
        public CYVIVEXPushClient_NonSecure(EndpointConfiguration endpointConfiguration) : 
                base(CYVIVEXPushClient_NonSecure.GetBindingForEndpoint(endpointConfiguration), CYVIVEXPushClient_NonSecure.GetEndpointAddress(endpointConfiguration)) {
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.WSHttpBinding_IUBIKPush)) {
                return new System.ServiceModel.EndpointAddress("http://push-server.example:777/CYVIVEX/DEMO.MASTER.250/PUSH/CYVIVEXPush.svc/SOAP");
            }
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IUBIKPush)) {
                return new System.ServiceModel.EndpointAddress("http://push-server.example:777/CYVIVEX/DEMO.MASTER.250/PUSH/CYVIVEXPush.svc/SOAP11");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.WSHttpBinding_IUBIKPush)) {
                System.ServiceModel.Channels.CustomBinding result = new System.ServiceModel.Channels.CustomBinding();
                System.ServiceModel.Channels.TextMessageEncodingBindingElement textBindingElement = new System.ServiceModel.Channels.TextMessageEncodingBindingElement();
                result.Elements.Add(textBindingElement);
                System.ServiceModel.Channels.HttpTransportBindingElement httpBindingElement = new System.ServiceModel.Channels.HttpTransportBindingElement();
                httpBindingElement.MaxBufferSize = int.MaxValue;
                httpBindingElement.MaxReceivedMessageSize = int.MaxValue;
                result.Elements.Add(httpBindingElement);
                return result;
            }
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IUBIKPush)) {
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
