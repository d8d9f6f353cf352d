namespace CYVIVEX.Win8.DataService.CYVIVEXContentServiceReference {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateSingleContent", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class CreateSingleContentRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string appName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string contextName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string ownerID;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string authentication;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public CYVIVEX.Service.CyvivexContent dataShipment;
        
        public CreateSingleContentRequest() {
        }
        
        public CreateSingleContentRequest(string appName, string contextName, string ownerID, string authentication, CYVIVEX.Service.CyvivexContent dataShipment) {
            this.appName = appName;
            this.contextName = contextName;
            this.ownerID = ownerID;
            this.authentication = authentication;
            this.dataShipment = dataShipment;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DownloadDocumentV212", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class DownloadDocumentV212Request {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string appName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string contextName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string documentId;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string authentication;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string version;
        
        public DownloadDocumentV212Request() {
        }
        
        public DownloadDocumentV212Request(string appName, string contextName, string documentId, string authentication, string version) {
            this.appName = appName;
            this.contextName = contextName;
            this.documentId = documentId;
            this.authentication = authentication;
            this.version = version;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMetaDefinitionsV212", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetMetaDefinitionsV212Request {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string appName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string contextName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string authentication;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string version;
        
        public GetMetaDefinitionsV212Request() {
        }
        
        public GetMetaDefinitionsV212Request(string appName, string contextName, string authentication, string version) {
            this.appName = appName;
            this.contextName = contextName;
            this.authentication = authentication;
            this.version = version;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetHierarchyDeltasV212", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetHierarchyDeltasV212Request {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string appName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string contextName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public CYVIVEX.Service.DTO.V211.HierarchyDeltaArguments args;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string authentication;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string version;
        
        public GetHierarchyDeltasV212Request() {
        }
        
        public GetHierarchyDeltasV212Request(string appName, string contextName, CYVIVEX.Service.DTO.V211.HierarchyDeltaArguments args, string authentication, string version) {
            this.appName = appName;
            this.contextName = contextName;
            this.args = args;
            this.authentication = authentication;
            this.version = version;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetHierarchyDeltasV212Response", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetHierarchyDeltasV212Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public CYVIVEX.Service.DTO.V211.BCHierarchyDeltaShipments GetHierarchyDeltasV212Result;
        
        public GetHierarchyDeltasV212Response() {
        }
        
        public GetHierarchyDeltasV212Response(CYVIVEX.Service.DTO.V211.BCHierarchyDeltaShipments GetHierarchyDeltasV212Result) {
            this.GetHierarchyDeltasV212Result = GetHierarchyDeltasV212Result;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateContentListV212", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class UpdateContentListV212Request {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string appName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string contextName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string authentication;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public System.Collections.ObjectModel.ObservableCollection<CYVIVEX.Service.CyvivexContent> dataShipments;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string version;
        
        public UpdateContentListV212Request() {
        }
        
        public UpdateContentListV212Request(string appName, string contextName, string authentication, System.Collections.ObjectModel.ObservableCollection<CYVIVEX.Service.CyvivexContent> dataShipments, string version) {
            this.appName = appName;
            this.contextName = contextName;
            this.authentication = authentication;
            this.dataShipments = dataShipments;
            this.version = version;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateSingleContentV212", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class UpdateSingleContentV212Request {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string appName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string contextName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string authentication;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public CYVIVEX.Service.CyvivexContent dataShipment;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string version;
        
        public UpdateSingleContentV212Request() {
        }
        
        public UpdateSingleContentV212Request(string appName, string contextName, string authentication, CYVIVEX.Service.CyvivexContent dataShipment, string version) {
            this.appName = appName;
            this.contextName = contextName;
            this.authentication = authentication;
            this.dataShipment = dataShipment;
            this.version = version;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateSingleContentV212", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class CreateSingleContentV212Request {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string appName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string contextName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string ownerID;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string authentication;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public CYVIVEX.Service.CyvivexContent dataShipment;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string version;
        
        public CreateSingleContentV212Request() {
        }
        
        public CreateSingleContentV212Request(string appName, string contextName, string ownerID, string authentication, CYVIVEX.Service.CyvivexContent dataShipment, string version) {
            this.appName = appName;
            this.contextName = contextName;
            this.ownerID = ownerID;
            this.authentication = authentication;
            this.dataShipment = dataShipment;
            this.version = version;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DownloadCustomImages", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class DownloadCustomImagesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string appName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string contextName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string authentication;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string deviceID;
        
        public DownloadCustomImagesRequest() {
        }
        
        public DownloadCustomImagesRequest(string appName, string contextName, string authentication, string deviceID) {
            this.appName = appName;
            this.contextName = contextName;
            this.authentication = authentication;
            this.deviceID = deviceID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetViewStateInformation", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetViewStateInformationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string appName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string contextName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string authentication;
        
        public GetViewStateInformationRequest() {
        }
        
        public GetViewStateInformationRequest(string appName, string contextName, string authentication) {
            this.appName = appName;
            this.contextName = contextName;
            this.authentication = authentication;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="TriggerViewStateRefresh", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class TriggerViewStateRefreshRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string appName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string contextName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string authentication;
        
        public TriggerViewStateRefreshRequest() {
        }
        
        public TriggerViewStateRefreshRequest(string appName, string contextName, string authentication) {
            this.appName = appName;
            this.contextName = contextName;
            this.authentication = authentication;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="TestViewState", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class TestViewStateRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string appName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string contextName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string ownerUID;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string authentication;
        
        public TestViewStateRequest() {
        }
        
        public TestViewStateRequest(string appName, string contextName, string ownerUID, string authentication) {
            this.appName = appName;
            this.contextName = contextName;
            this.ownerUID = ownerUID;
            this.authentication = authentication;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="TestViewStateResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class TestViewStateResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public CYVIVEX.Service.DTO.V211.BCHierarchyDeltaShipments TestViewStateResult;
        
        public TestViewStateResponse() {
        }
        
        public TestViewStateResponse(CYVIVEX.Service.DTO.V211.BCHierarchyDeltaShipments TestViewStateResult) {
            this.TestViewStateResult = TestViewStateResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SystemDiagnosis", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SystemDiagnosisRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string authentication;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string version;
        
        public SystemDiagnosisRequest() {
        }
        
        public SystemDiagnosisRequest(string authentication, string version) {
            this.authentication = authentication;
            this.version = version;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DownloadDocumentDiagnosis", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class DownloadDocumentDiagnosisRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string fileExtension;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string authentication;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string version;
        
        public DownloadDocumentDiagnosisRequest() {
        }
        
        public DownloadDocumentDiagnosisRequest(string fileExtension, string authentication, string version) {
            this.fileExtension = fileExtension;
            this.authentication = authentication;
            this.version = version;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ServiceURLDiagnosis", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class ServiceURLDiagnosisRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string authentication;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string version;
        
        public ServiceURLDiagnosisRequest() {
        }
        
        public ServiceURLDiagnosisRequest(string authentication, string version) {
            this.authentication = authentication;
            this.version = version;
        }
    }
}
