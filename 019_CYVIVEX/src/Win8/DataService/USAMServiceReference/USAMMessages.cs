namespace CYVIVEX.Win8.DataService.USAMServiceReference {
    // Message contracts of the USAM operations (wrapper names as the service publishes them), besides those in Reference.cs and
    // Reference.RegisterSessionV250.cs: the bare wrappers the generated client names.
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Restart", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class RestartRequest {
        
        public RestartRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RestartResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class RestartResponse {
        
        public RestartResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SessionInformation", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SessionInformationRequest {
        
        public SessionInformationRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SessionInformationResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SessionInformationResponse {
        
        public SessionInformationResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Authenticate", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class AuthenticateRequest {
        
        public AuthenticateRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AuthenticateResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class AuthenticateResponse {
        
        public AuthenticateResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="InternalAuthenticate", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class InternalAuthenticateRequest {
        
        public InternalAuthenticateRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="InternalAuthenticateResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class InternalAuthenticateResponse {
        
        public InternalAuthenticateResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DeRegisterSession", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class DeRegisterSessionRequest {
        
        public DeRegisterSessionRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DeRegisterSessionResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class DeRegisterSessionResponse {
        
        public DeRegisterSessionResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="TokenValidity", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class TokenValidityRequest {
        
        public TokenValidityRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="TerminateSessionResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class TerminateSessionResponse {
        
        public TerminateSessionResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="TerminateAllSession", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class TerminateAllSessionRequest {
        
        public TerminateAllSessionRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="TerminateAllSessionResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class TerminateAllSessionResponse {
        
        public TerminateAllSessionResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetVersion", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetVersionRequest {
        
        public GetVersionRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetVersionResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetVersionResponse {
        
        public GetVersionResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Authenticate_V223", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class Authenticate_V223Request {
        
        public Authenticate_V223Request() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="InternalAuthenticate_V223", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class InternalAuthenticate_V223Request {
        
        public InternalAuthenticate_V223Request() {
        }
    }
}
