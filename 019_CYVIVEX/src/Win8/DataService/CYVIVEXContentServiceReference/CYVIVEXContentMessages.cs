namespace CYVIVEX.Win8.DataService.CYVIVEXContentServiceReference {
    // Message contracts of the CYVIVEXContent operations (wrapper names as the service publishes them), besides those in
    // CYVIVEX.Win8.DataService.CYVIVEXContentServiceReference.cs. Those the sync handlers call carry the service's parameters in its
    // order; the others are the bare wrappers the generated client names.
    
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
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMetaDefinitions", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetMetaDefinitionsRequest {
        
        public GetMetaDefinitionsRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMetaDefinitionsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetMetaDefinitionsResponse {
        
        public GetMetaDefinitionsResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetContent", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetContentRequest {
        
        public GetContentRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetContentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetContentResponse {
        
        public GetContentResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetInfrastructure", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetInfrastructureRequest {
        
        public GetInfrastructureRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetInfrastructureResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetInfrastructureResponse {
        
        public GetInfrastructureResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetRootObjects", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetRootObjectsRequest {
        
        public GetRootObjectsRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetRootObjectsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetRootObjectsResponse {
        
        public GetRootObjectsResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetNextContentLevelDefinitions", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetNextContentLevelDefinitionsRequest {
        
        public GetNextContentLevelDefinitionsRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetNextContentLevelDefinitionsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetNextContentLevelDefinitionsResponse {
        
        public GetNextContentLevelDefinitionsResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetNextContentLevel", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetNextContentLevelRequest {
        
        public GetNextContentLevelRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetNextContentLevelResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetNextContentLevelResponse {
        
        public GetNextContentLevelResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetPreviousContentLevel", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetPreviousContentLevelRequest {
        
        public GetPreviousContentLevelRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetPreviousContentLevelResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetPreviousContentLevelResponse {
        
        public GetPreviousContentLevelResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateContent", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UpdateContentRequest {
        
        public UpdateContentRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateContentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UpdateContentResponse {
        
        public UpdateContentResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateContents", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UpdateContentsRequest {
        
        public UpdateContentsRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateContentsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UpdateContentsResponse {
        
        public UpdateContentsResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateContent", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CreateContentRequest {
        
        public CreateContentRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateContentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CreateContentResponse {
        
        public CreateContentResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DownloadDocument", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class DownloadDocumentRequest {
        
        public DownloadDocumentRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DownloadDocumentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class DownloadDocumentResponse {
        
        public DownloadDocumentResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadDocument", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UploadDocumentRequest {
        
        public UploadDocumentRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadDocumentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UploadDocumentResponse {
        
        public UploadDocumentResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DestroyAll", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class DestroyAllRequest {
        
        public DestroyAllRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DestroyAllResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class DestroyAllResponse {
        
        public DestroyAllResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetContentDeltas", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetContentDeltasRequest {
        
        public GetContentDeltasRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetContentDeltasResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetContentDeltasResponse {
        
        public GetContentDeltasResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetRootContentDeltas", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetRootContentDeltasRequest {
        
        public GetRootContentDeltasRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetRootContentDeltasResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetRootContentDeltasResponse {
        
        public GetRootContentDeltasResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetInfrastructureContentDeltas", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetInfrastructureContentDeltasRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string appName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string contextName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public System.Collections.ObjectModel.ObservableCollection<CYVIVEX.Service.TreeItem<CYVIVEX.Service.CyvivexContent>> toCompare;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string depth;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string authentication;
        
        public GetInfrastructureContentDeltasRequest() {
        }
        
        public GetInfrastructureContentDeltasRequest(string appName, string contextName, System.Collections.ObjectModel.ObservableCollection<CYVIVEX.Service.TreeItem<CYVIVEX.Service.CyvivexContent>> toCompare, string depth, string authentication) {
            this.appName = appName;
            this.contextName = contextName;
            this.toCompare = toCompare;
            this.depth = depth;
            this.authentication = authentication;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetInfrastructureContentDeltasResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetInfrastructureContentDeltasResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public CYVIVEX.Service.BCContentDeltaShipments GetInfrastructureContentDeltasResult;
        
        public GetInfrastructureContentDeltasResponse() {
        }
        
        public GetInfrastructureContentDeltasResponse(CYVIVEX.Service.BCContentDeltaShipments GetInfrastructureContentDeltasResult) {
            this.GetInfrastructureContentDeltasResult = GetInfrastructureContentDeltasResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetHierarchyDeltas", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetHierarchyDeltasRequest {
        
        public GetHierarchyDeltasRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetHierarchyDeltasResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetHierarchyDeltasResponse {
        
        public GetHierarchyDeltasResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadFile", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UploadFileRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public byte[] stream;
        
        public UploadFileRequest() {
        }
        
        public UploadFileRequest(byte[] stream) {
            this.stream = stream;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadFileResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UploadFileResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public CYVIVEX.Service.BCDataShipment UploadFileResult;
        
        public UploadFileResponse() {
        }
        
        public UploadFileResponse(CYVIVEX.Service.BCDataShipment UploadFileResult) {
            this.UploadFileResult = UploadFileResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateContentList", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UpdateContentListRequest {
        
        public UpdateContentListRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateContentListResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UpdateContentListResponse {
        
        public UpdateContentListResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateSingleContent", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UpdateSingleContentRequest {
        
        public UpdateSingleContentRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateSingleContentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UpdateSingleContentResponse {
        
        public UpdateSingleContentResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateSingleContentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CreateSingleContentResponse {
        
        public CreateSingleContentResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DownloadDocumentV212Response", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class DownloadDocumentV212Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public byte[] DownloadDocumentV212Result;
        
        public DownloadDocumentV212Response() {
        }
        
        public DownloadDocumentV212Response(byte[] DownloadDocumentV212Result) {
            this.DownloadDocumentV212Result = DownloadDocumentV212Result;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMetaDefinitionsV212Response", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetMetaDefinitionsV212Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public CYVIVEX.Service.BCMetaDefinitions GetMetaDefinitionsV212Result;
        
        public GetMetaDefinitionsV212Response() {
        }
        
        public GetMetaDefinitionsV212Response(CYVIVEX.Service.BCMetaDefinitions GetMetaDefinitionsV212Result) {
            this.GetMetaDefinitionsV212Result = GetMetaDefinitionsV212Result;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateContentListV212Response", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UpdateContentListV212Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public CYVIVEX.Service.BCDataShipments UpdateContentListV212Result;
        
        public UpdateContentListV212Response() {
        }
        
        public UpdateContentListV212Response(CYVIVEX.Service.BCDataShipments UpdateContentListV212Result) {
            this.UpdateContentListV212Result = UpdateContentListV212Result;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateSingleContentV212Response", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UpdateSingleContentV212Response {
        
        public UpdateSingleContentV212Response() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateSingleContentV212Response", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CreateSingleContentV212Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public CYVIVEX.Service.BCDataShipment CreateSingleContentV212Result;
        
        public CreateSingleContentV212Response() {
        }
        
        public CreateSingleContentV212Response(CYVIVEX.Service.BCDataShipment CreateSingleContentV212Result) {
            this.CreateSingleContentV212Result = CreateSingleContentV212Result;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DownloadCustomImagesResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class DownloadCustomImagesResponse {
        
        public DownloadCustomImagesResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetViewStateInformationResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetViewStateInformationResponse {
        
        public GetViewStateInformationResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="TriggerViewStateRefreshResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class TriggerViewStateRefreshResponse {
        
        public TriggerViewStateRefreshResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SystemDiagnosisResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SystemDiagnosisResponse {
        
        public SystemDiagnosisResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadDocumentDiagnosis", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UploadDocumentDiagnosisRequest {
        
        public UploadDocumentDiagnosisRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadDocumentDiagnosisResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UploadDocumentDiagnosisResponse {
        
        public UploadDocumentDiagnosisResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DownloadDocumentDiagnosisResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class DownloadDocumentDiagnosisResponse {
        
        public DownloadDocumentDiagnosisResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ServiceURLDiagnosisResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class ServiceURLDiagnosisResponse {
        
        public ServiceURLDiagnosisResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetLiveValues", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetLiveValuesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string appName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string contextName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public System.Collections.ObjectModel.ObservableCollection<CYVIVEX.Service.DTO.V244.PropertyKey> args;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string authentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string version;
        
        public GetLiveValuesRequest() {
        }
        
        public GetLiveValuesRequest(string appName, string contextName, System.Collections.ObjectModel.ObservableCollection<CYVIVEX.Service.DTO.V244.PropertyKey> args, string authentication, string version) {
            this.appName = appName;
            this.contextName = contextName;
            this.args = args;
            this.authentication = authentication;
            this.version = version;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetLiveValuesResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetLiveValuesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public CYVIVEX.Service.DTO.V244.BCLiveValues GetLiveValuesResult;
        
        public GetLiveValuesResponse() {
        }
        
        public GetLiveValuesResponse(CYVIVEX.Service.DTO.V244.BCLiveValues GetLiveValuesResult) {
            this.GetLiveValuesResult = GetLiveValuesResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetLiveValueServerStatus", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetLiveValueServerStatusRequest {
        
        public GetLiveValueServerStatusRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetLiveValueServerStatusResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetLiveValueServerStatusResponse {
        
        public GetLiveValueServerStatusResponse() {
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
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int GetVersionResult;
        
        public GetVersionResponse() {
        }
        
        public GetVersionResponse(int GetVersionResult) {
            this.GetVersionResult = GetVersionResult;
        }
    }
}
