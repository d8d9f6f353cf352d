namespace CYVIVEX.Win8.DataService.USAMServiceReference {
    using System.Xml.Serialization;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Diagnostics;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RegisterSession", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class RegisterSessionRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string satellite;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string login;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
                public CYVIVEX.Service.DTO.V220.ClientInformation clientInfo;
    
        public RegisterSessionRequest() {
        }
        public RegisterSessionRequest(string satellite, string login, CYVIVEX.Service.DTO.V220.ClientInformation clientInfo) {
            this.satellite = satellite;
            this.login = login;
            this.clientInfo = clientInfo;
        }

    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RegisterSessionResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class RegisterSessionResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public CYVIVEX.Service.DTO.V220.RegisterSessionInformation RegisterSessionResult;
        
        public RegisterSessionResponse() {
        }
        
        public RegisterSessionResponse(CYVIVEX.Service.DTO.V220.RegisterSessionInformation RegisterSessionResult) {
            this.RegisterSessionResult = RegisterSessionResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="TokenValidityResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class TokenValidityResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public CYVIVEX.Service.DTO.V220.SessionInformation TokenValidityResult;
        
        public TokenValidityResponse() {
        }
        
        public TokenValidityResponse(CYVIVEX.Service.DTO.V220.SessionInformation TokenValidityResult) {
            this.TokenValidityResult = TokenValidityResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="TerminateSession", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class TerminateSessionRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string sessionToken;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string authentication;
        
        public TerminateSessionRequest() {
        }
        
        public TerminateSessionRequest(string sessionToken, string authentication) {
            this.sessionToken = sessionToken;
            this.authentication = authentication;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Authenticate_V223Response", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class Authenticate_V223Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public CYVIVEX.Service.DTO.V223.AuthenticationResult Authenticate_V223Result;
        
        public Authenticate_V223Response() {
        }
        
        public Authenticate_V223Response(CYVIVEX.Service.DTO.V223.AuthenticationResult Authenticate_V223Result) {
            this.Authenticate_V223Result = Authenticate_V223Result;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="InternalAuthenticate_V223Response", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class InternalAuthenticate_V223Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public CYVIVEX.Service.DTO.V223.AuthenticationResult InternalAuthenticate_V223Result;
        
        public InternalAuthenticate_V223Response() {
        }
        
        public InternalAuthenticate_V223Response(CYVIVEX.Service.DTO.V223.AuthenticationResult InternalAuthenticate_V223Result) {
            this.InternalAuthenticate_V223Result = InternalAuthenticate_V223Result;
        }
    }
}
