namespace CYVIVEX.Win8.DataService.USAMServiceReference {
    
    
    /// <summary>
    /// The USAM client over HTTPS: the generated client's default binding (text encoding over HTTPS).
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class USAMClient_Secure : USAMClient {
        
        public USAMClient_Secure() : 
                base() {
        }
    }
    
    /// <summary>
    /// The USAM client over plain http, picked by the authentication handler for the http protocol or an http:// URL:
    /// the same text encoding without transport security.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class USAMClient_NonSecure : USAMClient {
        
        public USAMClient_NonSecure() : 
                base(USAMClient_NonSecure.GetDefaultBinding(), new System.ServiceModel.EndpointAddress("http://203.0.113.50/Service/USAM.svc/SOAP")) {
        }
        
        private static System.ServiceModel.Channels.Binding GetDefaultBinding() {
            System.ServiceModel.Channels.CustomBinding binding = new System.ServiceModel.Channels.CustomBinding();
            System.ServiceModel.Channels.TextMessageEncodingBindingElement encodingElement = new System.ServiceModel.Channels.TextMessageEncodingBindingElement();
            binding.Elements.Add(encodingElement);
            System.ServiceModel.Channels.HttpTransportBindingElement transportElement = new System.ServiceModel.Channels.HttpTransportBindingElement();
            transportElement.MaxBufferSize = int.MaxValue;
            transportElement.MaxReceivedMessageSize = int.MaxValue;
            binding.Elements.Add(transportElement);
            return binding;
        }
    }
}
