namespace CYVIVEX.Win8.DataService.CYVIVEXContentServiceReference {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServiceURLType", Namespace="http://schemas.datacontract.org/2004/07/CYVIVEX.Service.DTO.V243")]
    public enum ServiceURLType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        unknonw = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Content = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        USAM = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PUSH = 3,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="CYVIVEXContentServiceReference.IUBIKContent")]
    public interface IUBIKContent {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V210/Authenticate", ReplyAction="http://tempuri.org/IUBIKContent_V210/AuthenticateResponse")]
        System.IAsyncResult BeginAuthenticate(AuthenticateRequest request, System.AsyncCallback callback, object asyncState);
        
        AuthenticateResponse EndAuthenticate(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V210/GetMetaDefinitions", ReplyAction="http://tempuri.org/IUBIKContent_V210/GetMetaDefinitionsResponse")]
        System.IAsyncResult BeginGetMetaDefinitions(GetMetaDefinitionsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetMetaDefinitionsResponse EndGetMetaDefinitions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V210/GetContent", ReplyAction="http://tempuri.org/IUBIKContent_V210/GetContentResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V240.CyvivexContent))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V260.CyvivexContent))]
        System.IAsyncResult BeginGetContent(GetContentRequest request, System.AsyncCallback callback, object asyncState);
        
        GetContentResponse EndGetContent(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V210/GetInfrastructure", ReplyAction="http://tempuri.org/IUBIKContent_V210/GetInfrastructureResponse")]
        System.IAsyncResult BeginGetInfrastructure(GetInfrastructureRequest request, System.AsyncCallback callback, object asyncState);
        
        GetInfrastructureResponse EndGetInfrastructure(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V210/GetRootObjects", ReplyAction="http://tempuri.org/IUBIKContent_V210/GetRootObjectsResponse")]
        System.IAsyncResult BeginGetRootObjects(GetRootObjectsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetRootObjectsResponse EndGetRootObjects(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V210/GetNextContentLevelDefinitions", ReplyAction="http://tempuri.org/IUBIKContent_V210/GetNextContentLevelDefinitionsResponse")]
        System.IAsyncResult BeginGetNextContentLevelDefinitions(GetNextContentLevelDefinitionsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetNextContentLevelDefinitionsResponse EndGetNextContentLevelDefinitions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V210/GetNextContentLevel", ReplyAction="http://tempuri.org/IUBIKContent_V210/GetNextContentLevelResponse")]
        System.IAsyncResult BeginGetNextContentLevel(GetNextContentLevelRequest request, System.AsyncCallback callback, object asyncState);
        
        GetNextContentLevelResponse EndGetNextContentLevel(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V210/GetPreviousContentLevel", ReplyAction="http://tempuri.org/IUBIKContent_V210/GetPreviousContentLevelResponse")]
        System.IAsyncResult BeginGetPreviousContentLevel(GetPreviousContentLevelRequest request, System.AsyncCallback callback, object asyncState);
        
        GetPreviousContentLevelResponse EndGetPreviousContentLevel(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V210/UpdateContent", ReplyAction="http://tempuri.org/IUBIKContent_V210/UpdateContentResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V240.CyvivexContent))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V260.CyvivexContent))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.CreateContentResult))]
        System.IAsyncResult BeginUpdateContent(UpdateContentRequest request, System.AsyncCallback callback, object asyncState);
        
        UpdateContentResponse EndUpdateContent(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V210/UpdateContents", ReplyAction="http://tempuri.org/IUBIKContent_V210/UpdateContentsResponse")]
        System.IAsyncResult BeginUpdateContents(UpdateContentsRequest request, System.AsyncCallback callback, object asyncState);
        
        UpdateContentsResponse EndUpdateContents(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V210/CreateContent", ReplyAction="http://tempuri.org/IUBIKContent_V210/CreateContentResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V240.CyvivexContent))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V260.CyvivexContent))]
        System.IAsyncResult BeginCreateContent(CreateContentRequest request, System.AsyncCallback callback, object asyncState);
        
        CreateContentResponse EndCreateContent(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V210/DownloadDocument", ReplyAction="http://tempuri.org/IUBIKContent_V210/DownloadDocumentResponse")]
        System.IAsyncResult BeginDownloadDocument(DownloadDocumentRequest request, System.AsyncCallback callback, object asyncState);
        
        DownloadDocumentResponse EndDownloadDocument(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V210/UploadDocument", ReplyAction="http://tempuri.org/IUBIKContent_V210/UploadDocumentResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V244.BCLiveValues))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.BCDataShipment))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.BCDataShipments))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BCContentDefinition))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.BCUpdateContentResult))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.BCUpdateContentsResult))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.BCCreateContentResult))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.BCContentDeltaShipments))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V211.BCHierarchyDeltaShipments))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.BCMetaDefinitions))]
        System.IAsyncResult BeginUploadDocument(UploadDocumentRequest request, System.AsyncCallback callback, object asyncState);
        
        UploadDocumentResponse EndUploadDocument(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V210/DestroyAll", ReplyAction="http://tempuri.org/IUBIKContent_V210/DestroyAllResponse")]
        System.IAsyncResult BeginDestroyAll(DestroyAllRequest request, System.AsyncCallback callback, object asyncState);
        
        DestroyAllResponse EndDestroyAll(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V210/GetContentDeltas", ReplyAction="http://tempuri.org/IUBIKContent_V210/GetContentDeltasResponse")]
        System.IAsyncResult BeginGetContentDeltas(GetContentDeltasRequest request, System.AsyncCallback callback, object asyncState);
        
        GetContentDeltasResponse EndGetContentDeltas(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V210/GetRootContentDeltas", ReplyAction="http://tempuri.org/IUBIKContent_V210/GetRootContentDeltasResponse")]
        System.IAsyncResult BeginGetRootContentDeltas(GetRootContentDeltasRequest request, System.AsyncCallback callback, object asyncState);
        
        GetRootContentDeltasResponse EndGetRootContentDeltas(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V210/GetInfrastructureContentDeltas", ReplyAction="http://tempuri.org/IUBIKContent_V210/GetInfrastructureContentDeltasResponse")]
        System.IAsyncResult BeginGetInfrastructureContentDeltas(GetInfrastructureContentDeltasRequest request, System.AsyncCallback callback, object asyncState);
        
        GetInfrastructureContentDeltasResponse EndGetInfrastructureContentDeltas(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V211/GetHierarchyDeltas", ReplyAction="http://tempuri.org/IUBIKContent_V211/GetHierarchyDeltasResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V211.HierarchyStartingPoint))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V211.HierarchyRoot))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V211.HierarchyInfrastructure))]
        System.IAsyncResult BeginGetHierarchyDeltas(GetHierarchyDeltasRequest request, System.AsyncCallback callback, object asyncState);
        
        GetHierarchyDeltasResponse EndGetHierarchyDeltas(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V211/UploadFile", ReplyAction="http://tempuri.org/IUBIKContent_V211/UploadFileResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V240.CyvivexContent))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V260.CyvivexContent))]
        System.IAsyncResult BeginUploadFile(UploadFileRequest request, System.AsyncCallback callback, object asyncState);
        
        UploadFileResponse EndUploadFile(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V211/UpdateContentList", ReplyAction="http://tempuri.org/IUBIKContent_V211/UpdateContentListResponse")]
        System.IAsyncResult BeginUpdateContentList(UpdateContentListRequest request, System.AsyncCallback callback, object asyncState);
        
        UpdateContentListResponse EndUpdateContentList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V211/UpdateSingleContent", ReplyAction="http://tempuri.org/IUBIKContent_V211/UpdateSingleContentResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V240.CyvivexContent))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V260.CyvivexContent))]
        System.IAsyncResult BeginUpdateSingleContent(UpdateSingleContentRequest request, System.AsyncCallback callback, object asyncState);
        
        UpdateSingleContentResponse EndUpdateSingleContent(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V211/CreateSingleContent", ReplyAction="http://tempuri.org/IUBIKContent_V211/CreateSingleContentResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V240.CyvivexContent))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V260.CyvivexContent))]
        System.IAsyncResult BeginCreateSingleContent(CreateSingleContentRequest request, System.AsyncCallback callback, object asyncState);
        
        CreateSingleContentResponse EndCreateSingleContent(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V212/DownloadDocumentV212", ReplyAction="http://tempuri.org/IUBIKContent_V212/DownloadDocumentV212Response")]
        System.IAsyncResult BeginDownloadDocumentV212(DownloadDocumentV212Request request, System.AsyncCallback callback, object asyncState);
        
        DownloadDocumentV212Response EndDownloadDocumentV212(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V212/GetMetaDefinitionsV212", ReplyAction="http://tempuri.org/IUBIKContent_V212/GetMetaDefinitionsV212Response")]
        System.IAsyncResult BeginGetMetaDefinitionsV212(GetMetaDefinitionsV212Request request, System.AsyncCallback callback, object asyncState);
        
        GetMetaDefinitionsV212Response EndGetMetaDefinitionsV212(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V212/GetHierarchyDeltasV212", ReplyAction="http://tempuri.org/IUBIKContent_V212/GetHierarchyDeltasV212Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V211.HierarchyStartingPoint))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V211.HierarchyRoot))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V211.HierarchyInfrastructure))]
        System.IAsyncResult BeginGetHierarchyDeltasV212(GetHierarchyDeltasV212Request request, System.AsyncCallback callback, object asyncState);
        
        GetHierarchyDeltasV212Response EndGetHierarchyDeltasV212(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V212/UpdateContentListV212", ReplyAction="http://tempuri.org/IUBIKContent_V212/UpdateContentListV212Response")]
        System.IAsyncResult BeginUpdateContentListV212(UpdateContentListV212Request request, System.AsyncCallback callback, object asyncState);
        
        UpdateContentListV212Response EndUpdateContentListV212(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V212/UpdateSingleContentV212", ReplyAction="http://tempuri.org/IUBIKContent_V212/UpdateSingleContentV212Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V240.CyvivexContent))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V260.CyvivexContent))]
        System.IAsyncResult BeginUpdateSingleContentV212(UpdateSingleContentV212Request request, System.AsyncCallback callback, object asyncState);
        
        UpdateSingleContentV212Response EndUpdateSingleContentV212(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V212/CreateSingleContentV212", ReplyAction="http://tempuri.org/IUBIKContent_V212/CreateSingleContentV212Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V240.CyvivexContent))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V260.CyvivexContent))]
        System.IAsyncResult BeginCreateSingleContentV212(CreateSingleContentV212Request request, System.AsyncCallback callback, object asyncState);
        
        CreateSingleContentV212Response EndCreateSingleContentV212(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V213/DownloadCustomImages", ReplyAction="http://tempuri.org/IUBIKContent_V213/DownloadCustomImagesResponse")]
        System.IAsyncResult BeginDownloadCustomImages(DownloadCustomImagesRequest request, System.AsyncCallback callback, object asyncState);
        
        DownloadCustomImagesResponse EndDownloadCustomImages(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V240/GetViewStateInformation", ReplyAction="http://tempuri.org/IUBIKContent_V240/GetViewStateInformationResponse")]
        System.IAsyncResult BeginGetViewStateInformation(GetViewStateInformationRequest request, System.AsyncCallback callback, object asyncState);
        
        GetViewStateInformationResponse EndGetViewStateInformation(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V240/TriggerViewStateRefresh", ReplyAction="http://tempuri.org/IUBIKContent_V240/TriggerViewStateRefreshResponse")]
        System.IAsyncResult BeginTriggerViewStateRefresh(TriggerViewStateRefreshRequest request, System.AsyncCallback callback, object asyncState);
        
        TriggerViewStateRefreshResponse EndTriggerViewStateRefresh(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V240/TestViewState", ReplyAction="http://tempuri.org/IUBIKContent_V240/TestViewStateResponse")]
        System.IAsyncResult BeginTestViewState(TestViewStateRequest request, System.AsyncCallback callback, object asyncState);
        
        TestViewStateResponse EndTestViewState(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V243/SystemDiagnosis", ReplyAction="http://tempuri.org/IUBIKContent_V243/SystemDiagnosisResponse")]
        System.IAsyncResult BeginSystemDiagnosis(SystemDiagnosisRequest request, System.AsyncCallback callback, object asyncState);
        
        SystemDiagnosisResponse EndSystemDiagnosis(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V243/UploadDocumentDiagnosis", ReplyAction="http://tempuri.org/IUBIKContent_V243/UploadDocumentDiagnosisResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V244.BCLiveValues))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.BCDataShipment))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.BCDataShipments))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BCContentDefinition))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.BCUpdateContentResult))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.BCUpdateContentsResult))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.BCCreateContentResult))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.BCContentDeltaShipments))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V211.BCHierarchyDeltaShipments))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.BCMetaDefinitions))]
        System.IAsyncResult BeginUploadDocumentDiagnosis(UploadDocumentDiagnosisRequest request, System.AsyncCallback callback, object asyncState);
        
        UploadDocumentDiagnosisResponse EndUploadDocumentDiagnosis(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V243/DownloadDocumentDiagnosis", ReplyAction="http://tempuri.org/IUBIKContent_V243/DownloadDocumentDiagnosisResponse")]
        System.IAsyncResult BeginDownloadDocumentDiagnosis(DownloadDocumentDiagnosisRequest request, System.AsyncCallback callback, object asyncState);
        
        DownloadDocumentDiagnosisResponse EndDownloadDocumentDiagnosis(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V243/ServiceURLDiagnosis", ReplyAction="http://tempuri.org/IUBIKContent_V243/ServiceURLDiagnosisResponse")]
        System.IAsyncResult BeginServiceURLDiagnosis(ServiceURLDiagnosisRequest request, System.AsyncCallback callback, object asyncState);
        
        ServiceURLDiagnosisResponse EndServiceURLDiagnosis(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V244/GetLiveValues", ReplyAction="http://tempuri.org/IUBIKContent_V244/GetLiveValuesResponse")]
        System.IAsyncResult BeginGetLiveValues(GetLiveValuesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetLiveValuesResponse EndGetLiveValues(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent_V244/GetLiveValueServerStatus", ReplyAction="http://tempuri.org/IUBIKContent_V244/GetLiveValueServerStatusResponse")]
        System.IAsyncResult BeginGetLiveValueServerStatus(GetLiveValueServerStatusRequest request, System.AsyncCallback callback, object asyncState);
        
        GetLiveValueServerStatusResponse EndGetLiveValueServerStatus(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKContent/GetVersion", ReplyAction="http://tempuri.org/IUBIKContent/GetVersionResponse")]
        System.IAsyncResult BeginGetVersion(GetVersionRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVersionResponse EndGetVersion(System.IAsyncResult result);
    }
}
