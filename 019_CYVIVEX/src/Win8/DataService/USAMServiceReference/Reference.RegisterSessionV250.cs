namespace CYVIVEX.Win8.DataService.USAMServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RegisterSessionV250", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class RegisterSessionV250Request {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string satellite;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string login;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string domain;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string tenantUID;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public CYVIVEX.Service.DTO.V220.ClientInformation clientInfo;
        
        public RegisterSessionV250Request() {
        }
        
        public RegisterSessionV250Request(string satellite, string login, string domain, string tenantUID, CYVIVEX.Service.DTO.V220.ClientInformation clientInfo) {
            this.satellite = satellite;
            this.login = login;
            this.domain = domain;
            this.tenantUID = tenantUID;
            this.clientInfo = clientInfo;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RegisterSessionV250Response", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class RegisterSessionV250Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public CYVIVEX.Service.DTO.V220.RegisterSessionInformation RegisterSessionV250Result;
        
        public RegisterSessionV250Response() {
        }
        
        public RegisterSessionV250Response(CYVIVEX.Service.DTO.V220.RegisterSessionInformation RegisterSessionV250Result) {
            this.RegisterSessionV250Result = RegisterSessionV250Result;
        }
    }
}
