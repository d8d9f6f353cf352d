namespace CYVIVEX.DataService.CYVIVEXContentServiceReference {
    
    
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
}
