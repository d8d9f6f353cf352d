namespace CYVIVEX.DataService.CYVIVEXPushServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="CYVIVEXPushServiceReference.IUBIKPush")]
    public interface IUBIKPush {

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKPush_V230/GetPushData", ReplyAction="http://tempuri.org/IUBIKPush_V230/GetPushDataResponse")]
        System.IAsyncResult BeginGetPushData(GetPushDataRequest request, System.AsyncCallback callback, object asyncState);

        GetPushDataResponse EndGetPushData(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKPush_V230/GetActivatedPushParameters", ReplyAction="http://tempuri.org/IUBIKPush_V230/GetActivatedPushParametersResponse")]
        System.IAsyncResult BeginGetActivatedPushParameters(GetActivatedPushParametersRequest request, System.AsyncCallback callback, object asyncState);

        GetActivatedPushParametersResponse EndGetActivatedPushParameters(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKPush_V230/AddPushData", ReplyAction="http://tempuri.org/IUBIKPush_V230/AddPushDataResponse")]
        System.IAsyncResult BeginAddPushData(AddPushDataRequest request, System.AsyncCallback callback, object asyncState);

        AddPushDataResponse EndAddPushData(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKPush_V230/Reset", ReplyAction="http://tempuri.org/IUBIKPush_V230/ResetResponse")]
        System.IAsyncResult BeginReset(ResetRequest request, System.AsyncCallback callback, object asyncState);

        ResetResponse EndReset(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUBIKPush_V230/DebugInfo", ReplyAction="http://tempuri.org/IUBIKPush_V230/DebugInfoResponse")]
        System.IAsyncResult BeginDebugInfo(DebugInfoRequest request, System.AsyncCallback callback, object asyncState);

        DebugInfoResponse EndDebugInfo(System.IAsyncResult result);
    }
}
