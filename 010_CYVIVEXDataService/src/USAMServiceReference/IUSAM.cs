namespace CYVIVEX.DataService.USAMServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="USAMServiceReference.IUSAM")]
    public interface IUSAM {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUSAM_V220/Restart", ReplyAction="http://tempuri.org/IUSAM_V220/RestartResponse")]
        System.IAsyncResult BeginRestart(RestartRequest request, System.AsyncCallback callback, object asyncState);
        
        RestartResponse EndRestart(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUSAM_V220/SessionInformation", ReplyAction="http://tempuri.org/IUSAM_V220/SessionInformationResponse")]
        System.IAsyncResult BeginSessionInformation(SessionInformationRequest request, System.AsyncCallback callback, object asyncState);
        
        SessionInformationResponse EndSessionInformation(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUSAM_V220/Authenticate", ReplyAction="http://tempuri.org/IUSAM_V220/AuthenticateResponse")]
        System.IAsyncResult BeginAuthenticate(AuthenticateRequest request, System.AsyncCallback callback, object asyncState);
        
        AuthenticateResponse EndAuthenticate(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUSAM_V220/InternalAuthenticate", ReplyAction="http://tempuri.org/IUSAM_V220/InternalAuthenticateResponse")]
        System.IAsyncResult BeginInternalAuthenticate(InternalAuthenticateRequest request, System.AsyncCallback callback, object asyncState);
        
        InternalAuthenticateResponse EndInternalAuthenticate(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUSAM_V220/RegisterSession", ReplyAction="http://tempuri.org/IUSAM_V220/RegisterSessionResponse")]
        System.IAsyncResult BeginRegisterSession(RegisterSessionRequest request, System.AsyncCallback callback, object asyncState);
        
        RegisterSessionResponse EndRegisterSession(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUSAM_V220/DeRegisterSession", ReplyAction="http://tempuri.org/IUSAM_V220/DeRegisterSessionResponse")]
        System.IAsyncResult BeginDeRegisterSession(DeRegisterSessionRequest request, System.AsyncCallback callback, object asyncState);
        
        DeRegisterSessionResponse EndDeRegisterSession(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUSAM_V220/TokenValidity", ReplyAction="http://tempuri.org/IUSAM_V220/TokenValidityResponse")]
        System.IAsyncResult BeginTokenValidity(TokenValidityRequest request, System.AsyncCallback callback, object asyncState);
        
        TokenValidityResponse EndTokenValidity(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUSAM_V220/TerminateSession", ReplyAction="http://tempuri.org/IUSAM_V220/TerminateSessionResponse")]
        System.IAsyncResult BeginTerminateSession(TerminateSessionRequest request, System.AsyncCallback callback, object asyncState);
        
        TerminateSessionResponse EndTerminateSession(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUSAM_V220/TerminateAllSession", ReplyAction="http://tempuri.org/IUSAM_V220/TerminateAllSessionResponse")]
        System.IAsyncResult BeginTerminateAllSession(TerminateAllSessionRequest request, System.AsyncCallback callback, object asyncState);
        
        TerminateAllSessionResponse EndTerminateAllSession(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUSAM_V223/GetVersion", ReplyAction="http://tempuri.org/IUSAM_V223/GetVersionResponse")]
        System.IAsyncResult BeginGetVersion(GetVersionRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVersionResponse EndGetVersion(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUSAM_V223/Authenticate_V223", ReplyAction="http://tempuri.org/IUSAM_V223/Authenticate_V223Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V220.RegisterSessionInformation))]
        System.IAsyncResult BeginAuthenticate_V223(Authenticate_V223Request request, System.AsyncCallback callback, object asyncState);
        
        Authenticate_V223Response EndAuthenticate_V223(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUSAM_V223/InternalAuthenticate_V223", ReplyAction="http://tempuri.org/IUSAM_V223/InternalAuthenticate_V223Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CYVIVEX.Service.DTO.V220.RegisterSessionInformation))]
        System.IAsyncResult BeginInternalAuthenticate_V223(InternalAuthenticate_V223Request request, System.AsyncCallback callback, object asyncState);
        
        InternalAuthenticate_V223Response EndInternalAuthenticate_V223(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IUSAM_V250/RegisterSessionV250", ReplyAction="http://tempuri.org/IUSAM_V250/RegisterSessionV250Response")]
        System.IAsyncResult BeginRegisterSessionV250(RegisterSessionV250Request request, System.AsyncCallback callback, object asyncState);
        
        RegisterSessionV250Response EndRegisterSessionV250(System.IAsyncResult result);
    }
}
