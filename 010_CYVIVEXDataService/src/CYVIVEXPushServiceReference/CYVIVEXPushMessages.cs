namespace CYVIVEX.DataService.CYVIVEXPushServiceReference {
    // Message contracts of the CYVIVEXPush operations (wrapper names as the service publishes them). Those the sync handlers call carry the
    // service's parameters in its order; the others are the bare wrappers the generated client names.
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetPushData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetPushDataRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string token;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string knownPushStatus;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public CYVIVEX.Service.DTO.V223.PushDataArguments arguments;
        
        public GetPushDataRequest() {
        }
        
        public GetPushDataRequest(string token, string knownPushStatus, CYVIVEX.Service.DTO.V223.PushDataArguments arguments) {
            this.token = token;
            this.knownPushStatus = knownPushStatus;
            this.arguments = arguments;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetPushDataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetPushDataResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public CYVIVEX.Service.DTO.V223.PushEnvelope GetPushDataResult;
        
        public GetPushDataResponse() {
        }
        
        public GetPushDataResponse(CYVIVEX.Service.DTO.V223.PushEnvelope GetPushDataResult) {
            this.GetPushDataResult = GetPushDataResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetActivatedPushParameters", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetActivatedPushParametersRequest {
        
        public GetActivatedPushParametersRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetActivatedPushParametersResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetActivatedPushParametersResponse {
        
        public GetActivatedPushParametersResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddPushData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class AddPushDataRequest {
        
        public AddPushDataRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddPushDataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class AddPushDataResponse {
        
        public AddPushDataResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Reset", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class ResetRequest {
        
        public ResetRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ResetResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class ResetResponse {
        
        public ResetResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DebugInfo", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class DebugInfoRequest {
        
        public DebugInfoRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DebugInfoResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class DebugInfoResponse {
        
        public DebugInfoResponse() {
        }
    }
}
