namespace CYVIVEX.Win8.DataService.CYVIVEXContentServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class CYVIVEXContentClient : System.ServiceModel.ClientBase<IUBIKContent>, IUBIKContent {
        
        private BeginOperationDelegate onBeginAuthenticateDelegate;
        
        private EndOperationDelegate onEndAuthenticateDelegate;
        
        private System.Threading.SendOrPostCallback onAuthenticateCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetMetaDefinitionsDelegate;
        
        private EndOperationDelegate onEndGetMetaDefinitionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetMetaDefinitionsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetContentDelegate;
        
        private EndOperationDelegate onEndGetContentDelegate;
        
        private System.Threading.SendOrPostCallback onGetContentCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetInfrastructureDelegate;
        
        private EndOperationDelegate onEndGetInfrastructureDelegate;
        
        private System.Threading.SendOrPostCallback onGetInfrastructureCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetRootObjectsDelegate;
        
        private EndOperationDelegate onEndGetRootObjectsDelegate;
        
        private System.Threading.SendOrPostCallback onGetRootObjectsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetNextContentLevelDefinitionsDelegate;
        
        private EndOperationDelegate onEndGetNextContentLevelDefinitionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetNextContentLevelDefinitionsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetNextContentLevelDelegate;
        
        private EndOperationDelegate onEndGetNextContentLevelDelegate;
        
        private System.Threading.SendOrPostCallback onGetNextContentLevelCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetPreviousContentLevelDelegate;
        
        private EndOperationDelegate onEndGetPreviousContentLevelDelegate;
        
        private System.Threading.SendOrPostCallback onGetPreviousContentLevelCompletedDelegate;
        
        private BeginOperationDelegate onBeginUpdateContentDelegate;
        
        private EndOperationDelegate onEndUpdateContentDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateContentCompletedDelegate;
        
        private BeginOperationDelegate onBeginUpdateContentsDelegate;
        
        private EndOperationDelegate onEndUpdateContentsDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateContentsCompletedDelegate;
        
        private BeginOperationDelegate onBeginCreateContentDelegate;
        
        private EndOperationDelegate onEndCreateContentDelegate;
        
        private System.Threading.SendOrPostCallback onCreateContentCompletedDelegate;
        
        private BeginOperationDelegate onBeginDownloadDocumentDelegate;
        
        private EndOperationDelegate onEndDownloadDocumentDelegate;
        
        private System.Threading.SendOrPostCallback onDownloadDocumentCompletedDelegate;
        
        private BeginOperationDelegate onBeginUploadDocumentDelegate;
        
        private EndOperationDelegate onEndUploadDocumentDelegate;
        
        private System.Threading.SendOrPostCallback onUploadDocumentCompletedDelegate;
        
        private BeginOperationDelegate onBeginDestroyAllDelegate;
        
        private EndOperationDelegate onEndDestroyAllDelegate;
        
        private System.Threading.SendOrPostCallback onDestroyAllCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetContentDeltasDelegate;
        
        private EndOperationDelegate onEndGetContentDeltasDelegate;
        
        private System.Threading.SendOrPostCallback onGetContentDeltasCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetRootContentDeltasDelegate;
        
        private EndOperationDelegate onEndGetRootContentDeltasDelegate;
        
        private System.Threading.SendOrPostCallback onGetRootContentDeltasCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetInfrastructureContentDeltasDelegate;
        
        private EndOperationDelegate onEndGetInfrastructureContentDeltasDelegate;
        
        private System.Threading.SendOrPostCallback onGetInfrastructureContentDeltasCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetHierarchyDeltasDelegate;
        
        private EndOperationDelegate onEndGetHierarchyDeltasDelegate;
        
        private System.Threading.SendOrPostCallback onGetHierarchyDeltasCompletedDelegate;
        
        private BeginOperationDelegate onBeginUploadFileDelegate;
        
        private EndOperationDelegate onEndUploadFileDelegate;
        
        private System.Threading.SendOrPostCallback onUploadFileCompletedDelegate;
        
        private BeginOperationDelegate onBeginUpdateContentListDelegate;
        
        private EndOperationDelegate onEndUpdateContentListDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateContentListCompletedDelegate;
        
        private BeginOperationDelegate onBeginUpdateSingleContentDelegate;
        
        private EndOperationDelegate onEndUpdateSingleContentDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateSingleContentCompletedDelegate;
        
        private BeginOperationDelegate onBeginCreateSingleContentDelegate;
        
        private EndOperationDelegate onEndCreateSingleContentDelegate;
        
        private System.Threading.SendOrPostCallback onCreateSingleContentCompletedDelegate;
        
        private BeginOperationDelegate onBeginDownloadDocumentV212Delegate;
        
        private EndOperationDelegate onEndDownloadDocumentV212Delegate;
        
        private System.Threading.SendOrPostCallback onDownloadDocumentV212CompletedDelegate;
        
        private BeginOperationDelegate onBeginGetMetaDefinitionsV212Delegate;
        
        private EndOperationDelegate onEndGetMetaDefinitionsV212Delegate;
        
        private System.Threading.SendOrPostCallback onGetMetaDefinitionsV212CompletedDelegate;
        
        private BeginOperationDelegate onBeginGetHierarchyDeltasV212Delegate;
        
        private EndOperationDelegate onEndGetHierarchyDeltasV212Delegate;
        
        private System.Threading.SendOrPostCallback onGetHierarchyDeltasV212CompletedDelegate;
        
        private BeginOperationDelegate onBeginUpdateContentListV212Delegate;
        
        private EndOperationDelegate onEndUpdateContentListV212Delegate;
        
        private System.Threading.SendOrPostCallback onUpdateContentListV212CompletedDelegate;
        
        private BeginOperationDelegate onBeginUpdateSingleContentV212Delegate;
        
        private EndOperationDelegate onEndUpdateSingleContentV212Delegate;
        
        private System.Threading.SendOrPostCallback onUpdateSingleContentV212CompletedDelegate;
        
        private BeginOperationDelegate onBeginCreateSingleContentV212Delegate;
        
        private EndOperationDelegate onEndCreateSingleContentV212Delegate;
        
        private System.Threading.SendOrPostCallback onCreateSingleContentV212CompletedDelegate;
        
        private BeginOperationDelegate onBeginDownloadCustomImagesDelegate;
        
        private EndOperationDelegate onEndDownloadCustomImagesDelegate;
        
        private System.Threading.SendOrPostCallback onDownloadCustomImagesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetViewStateInformationDelegate;
        
        private EndOperationDelegate onEndGetViewStateInformationDelegate;
        
        private System.Threading.SendOrPostCallback onGetViewStateInformationCompletedDelegate;
        
        private BeginOperationDelegate onBeginTriggerViewStateRefreshDelegate;
        
        private EndOperationDelegate onEndTriggerViewStateRefreshDelegate;
        
        private System.Threading.SendOrPostCallback onTriggerViewStateRefreshCompletedDelegate;
        
        private BeginOperationDelegate onBeginTestViewStateDelegate;
        
        private EndOperationDelegate onEndTestViewStateDelegate;
        
        private System.Threading.SendOrPostCallback onTestViewStateCompletedDelegate;
        
        private BeginOperationDelegate onBeginSystemDiagnosisDelegate;
        
        private EndOperationDelegate onEndSystemDiagnosisDelegate;
        
        private System.Threading.SendOrPostCallback onSystemDiagnosisCompletedDelegate;
        
        private BeginOperationDelegate onBeginUploadDocumentDiagnosisDelegate;
        
        private EndOperationDelegate onEndUploadDocumentDiagnosisDelegate;
        
        private System.Threading.SendOrPostCallback onUploadDocumentDiagnosisCompletedDelegate;
        
        private BeginOperationDelegate onBeginDownloadDocumentDiagnosisDelegate;
        
        private EndOperationDelegate onEndDownloadDocumentDiagnosisDelegate;
        
        private System.Threading.SendOrPostCallback onDownloadDocumentDiagnosisCompletedDelegate;
        
        private BeginOperationDelegate onBeginServiceURLDiagnosisDelegate;
        
        private EndOperationDelegate onEndServiceURLDiagnosisDelegate;
        
        private System.Threading.SendOrPostCallback onServiceURLDiagnosisCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetLiveValuesDelegate;
        
        private EndOperationDelegate onEndGetLiveValuesDelegate;
        
        private System.Threading.SendOrPostCallback onGetLiveValuesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetLiveValueServerStatusDelegate;
        
        private EndOperationDelegate onEndGetLiveValueServerStatusDelegate;
        
        private System.Threading.SendOrPostCallback onGetLiveValueServerStatusCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetVersionDelegate;
        
        private EndOperationDelegate onEndGetVersionDelegate;
        
        private System.Threading.SendOrPostCallback onGetVersionCompletedDelegate;
        
        private BeginOperationDelegate onBeginOpenDelegate;
        
        private EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private BeginOperationDelegate onBeginCloseDelegate;
        
        private EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        public CYVIVEXContentClient(EndpointConfiguration endpointConfiguration) : 
                base(CYVIVEXContentClient.GetBindingForEndpoint(endpointConfiguration), CYVIVEXContentClient.GetEndpointAddress(endpointConfiguration)) {
        }
        
        public CYVIVEXContentClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(CYVIVEXContentClient.GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
        }
        
        public CYVIVEXContentClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(CYVIVEXContentClient.GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
        }

        public CYVIVEXContentClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Net.CookieContainer CookieContainer {
            get {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    return httpCookieContainerManager.CookieContainer;
                }
                else {
                    return null;
                }
            }
            set {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    httpCookieContainerManager.CookieContainer = value;
                }
                else {
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an HttpC" +
                            "ookieContainerBindingElement.");
                }
            }
        }
        
        public event System.EventHandler<AuthenticateCompletedEventArgs> AuthenticateCompleted;

        public event System.EventHandler<GetMetaDefinitionsCompletedEventArgs> GetMetaDefinitionsCompleted;

        public event System.EventHandler<GetContentCompletedEventArgs> GetContentCompleted;

        public event System.EventHandler<GetInfrastructureCompletedEventArgs> GetInfrastructureCompleted;

        public event System.EventHandler<GetRootObjectsCompletedEventArgs> GetRootObjectsCompleted;

        public event System.EventHandler<GetNextContentLevelDefinitionsCompletedEventArgs> GetNextContentLevelDefinitionsCompleted;

        public event System.EventHandler<GetNextContentLevelCompletedEventArgs> GetNextContentLevelCompleted;

        public event System.EventHandler<GetPreviousContentLevelCompletedEventArgs> GetPreviousContentLevelCompleted;

        public event System.EventHandler<UpdateContentCompletedEventArgs> UpdateContentCompleted;

        public event System.EventHandler<UpdateContentsCompletedEventArgs> UpdateContentsCompleted;

        public event System.EventHandler<CreateContentCompletedEventArgs> CreateContentCompleted;

        public event System.EventHandler<DownloadDocumentCompletedEventArgs> DownloadDocumentCompleted;

        public event System.EventHandler<UploadDocumentCompletedEventArgs> UploadDocumentCompleted;

        public event System.EventHandler<DestroyAllCompletedEventArgs> DestroyAllCompleted;

        public event System.EventHandler<GetContentDeltasCompletedEventArgs> GetContentDeltasCompleted;

        public event System.EventHandler<GetRootContentDeltasCompletedEventArgs> GetRootContentDeltasCompleted;

        public event System.EventHandler<GetInfrastructureContentDeltasCompletedEventArgs> GetInfrastructureContentDeltasCompleted;

        public event System.EventHandler<GetHierarchyDeltasCompletedEventArgs> GetHierarchyDeltasCompleted;

        public event System.EventHandler<UploadFileCompletedEventArgs> UploadFileCompleted;

        public event System.EventHandler<UpdateContentListCompletedEventArgs> UpdateContentListCompleted;

        public event System.EventHandler<UpdateSingleContentCompletedEventArgs> UpdateSingleContentCompleted;

        public event System.EventHandler<CreateSingleContentCompletedEventArgs> CreateSingleContentCompleted;

        public event System.EventHandler<DownloadDocumentV212CompletedEventArgs> DownloadDocumentV212Completed;

        public event System.EventHandler<GetMetaDefinitionsV212CompletedEventArgs> GetMetaDefinitionsV212Completed;

        public event System.EventHandler<GetHierarchyDeltasV212CompletedEventArgs> GetHierarchyDeltasV212Completed;

        public event System.EventHandler<UpdateContentListV212CompletedEventArgs> UpdateContentListV212Completed;

        public event System.EventHandler<UpdateSingleContentV212CompletedEventArgs> UpdateSingleContentV212Completed;

        public event System.EventHandler<CreateSingleContentV212CompletedEventArgs> CreateSingleContentV212Completed;

        public event System.EventHandler<DownloadCustomImagesCompletedEventArgs> DownloadCustomImagesCompleted;

        public event System.EventHandler<GetViewStateInformationCompletedEventArgs> GetViewStateInformationCompleted;

        public event System.EventHandler<TriggerViewStateRefreshCompletedEventArgs> TriggerViewStateRefreshCompleted;

        public event System.EventHandler<TestViewStateCompletedEventArgs> TestViewStateCompleted;

        public event System.EventHandler<SystemDiagnosisCompletedEventArgs> SystemDiagnosisCompleted;

        public event System.EventHandler<UploadDocumentDiagnosisCompletedEventArgs> UploadDocumentDiagnosisCompleted;

        public event System.EventHandler<DownloadDocumentDiagnosisCompletedEventArgs> DownloadDocumentDiagnosisCompleted;

        public event System.EventHandler<ServiceURLDiagnosisCompletedEventArgs> ServiceURLDiagnosisCompleted;

        public event System.EventHandler<GetLiveValuesCompletedEventArgs> GetLiveValuesCompleted;

        public event System.EventHandler<GetLiveValueServerStatusCompletedEventArgs> GetLiveValueServerStatusCompleted;

        public event System.EventHandler<GetVersionCompletedEventArgs> GetVersionCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginAuthenticate(AuthenticateRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAuthenticate(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AuthenticateResponse IUBIKContent.EndAuthenticate(System.IAsyncResult result) {
            return base.Channel.EndAuthenticate(result);
        }
        
        private System.IAsyncResult OnBeginAuthenticate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            AuthenticateRequest request = ((AuthenticateRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginAuthenticate(request, callback, asyncState);
        }
        
        private object[] OnEndAuthenticate(System.IAsyncResult result) {
            AuthenticateResponse retVal = ((IUBIKContent)(this)).EndAuthenticate(result);
            return new object[] {
                    retVal};
        }
        
        private void OnAuthenticateCompleted(object state) {
            if ((this.AuthenticateCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.AuthenticateCompleted(this, new AuthenticateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void AuthenticateAsync(AuthenticateRequest request) {
            this.AuthenticateAsync(request, null);
        }
        
        public void AuthenticateAsync(AuthenticateRequest request, object userState) {
            if ((this.onBeginAuthenticateDelegate == null)) {
                this.onBeginAuthenticateDelegate = new BeginOperationDelegate(this.OnBeginAuthenticate);
            }
            if ((this.onEndAuthenticateDelegate == null)) {
                this.onEndAuthenticateDelegate = new EndOperationDelegate(this.OnEndAuthenticate);
            }
            if ((this.onAuthenticateCompletedDelegate == null)) {
                this.onAuthenticateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAuthenticateCompleted);
            }
            base.InvokeAsync(this.onBeginAuthenticateDelegate, new object[] {
                        request}, this.onEndAuthenticateDelegate, this.onAuthenticateCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginGetMetaDefinitions(GetMetaDefinitionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMetaDefinitions(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMetaDefinitionsResponse IUBIKContent.EndGetMetaDefinitions(System.IAsyncResult result) {
            return base.Channel.EndGetMetaDefinitions(result);
        }
        
        private System.IAsyncResult OnBeginGetMetaDefinitions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetMetaDefinitionsRequest request = ((GetMetaDefinitionsRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginGetMetaDefinitions(request, callback, asyncState);
        }
        
        private object[] OnEndGetMetaDefinitions(System.IAsyncResult result) {
            GetMetaDefinitionsResponse retVal = ((IUBIKContent)(this)).EndGetMetaDefinitions(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetMetaDefinitionsCompleted(object state) {
            if ((this.GetMetaDefinitionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetMetaDefinitionsCompleted(this, new GetMetaDefinitionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetMetaDefinitionsAsync(GetMetaDefinitionsRequest request) {
            this.GetMetaDefinitionsAsync(request, null);
        }
        
        public void GetMetaDefinitionsAsync(GetMetaDefinitionsRequest request, object userState) {
            if ((this.onBeginGetMetaDefinitionsDelegate == null)) {
                this.onBeginGetMetaDefinitionsDelegate = new BeginOperationDelegate(this.OnBeginGetMetaDefinitions);
            }
            if ((this.onEndGetMetaDefinitionsDelegate == null)) {
                this.onEndGetMetaDefinitionsDelegate = new EndOperationDelegate(this.OnEndGetMetaDefinitions);
            }
            if ((this.onGetMetaDefinitionsCompletedDelegate == null)) {
                this.onGetMetaDefinitionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMetaDefinitionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetMetaDefinitionsDelegate, new object[] {
                        request}, this.onEndGetMetaDefinitionsDelegate, this.onGetMetaDefinitionsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginGetContent(GetContentRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetContent(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetContentResponse IUBIKContent.EndGetContent(System.IAsyncResult result) {
            return base.Channel.EndGetContent(result);
        }
        
        private System.IAsyncResult OnBeginGetContent(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetContentRequest request = ((GetContentRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginGetContent(request, callback, asyncState);
        }
        
        private object[] OnEndGetContent(System.IAsyncResult result) {
            GetContentResponse retVal = ((IUBIKContent)(this)).EndGetContent(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetContentCompleted(object state) {
            if ((this.GetContentCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetContentCompleted(this, new GetContentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetContentAsync(GetContentRequest request) {
            this.GetContentAsync(request, null);
        }
        
        public void GetContentAsync(GetContentRequest request, object userState) {
            if ((this.onBeginGetContentDelegate == null)) {
                this.onBeginGetContentDelegate = new BeginOperationDelegate(this.OnBeginGetContent);
            }
            if ((this.onEndGetContentDelegate == null)) {
                this.onEndGetContentDelegate = new EndOperationDelegate(this.OnEndGetContent);
            }
            if ((this.onGetContentCompletedDelegate == null)) {
                this.onGetContentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetContentCompleted);
            }
            base.InvokeAsync(this.onBeginGetContentDelegate, new object[] {
                        request}, this.onEndGetContentDelegate, this.onGetContentCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginGetInfrastructure(GetInfrastructureRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetInfrastructure(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetInfrastructureResponse IUBIKContent.EndGetInfrastructure(System.IAsyncResult result) {
            return base.Channel.EndGetInfrastructure(result);
        }
        
        private System.IAsyncResult OnBeginGetInfrastructure(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetInfrastructureRequest request = ((GetInfrastructureRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginGetInfrastructure(request, callback, asyncState);
        }
        
        private object[] OnEndGetInfrastructure(System.IAsyncResult result) {
            GetInfrastructureResponse retVal = ((IUBIKContent)(this)).EndGetInfrastructure(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetInfrastructureCompleted(object state) {
            if ((this.GetInfrastructureCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetInfrastructureCompleted(this, new GetInfrastructureCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetInfrastructureAsync(GetInfrastructureRequest request) {
            this.GetInfrastructureAsync(request, null);
        }
        
        public void GetInfrastructureAsync(GetInfrastructureRequest request, object userState) {
            if ((this.onBeginGetInfrastructureDelegate == null)) {
                this.onBeginGetInfrastructureDelegate = new BeginOperationDelegate(this.OnBeginGetInfrastructure);
            }
            if ((this.onEndGetInfrastructureDelegate == null)) {
                this.onEndGetInfrastructureDelegate = new EndOperationDelegate(this.OnEndGetInfrastructure);
            }
            if ((this.onGetInfrastructureCompletedDelegate == null)) {
                this.onGetInfrastructureCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetInfrastructureCompleted);
            }
            base.InvokeAsync(this.onBeginGetInfrastructureDelegate, new object[] {
                        request}, this.onEndGetInfrastructureDelegate, this.onGetInfrastructureCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginGetRootObjects(GetRootObjectsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRootObjects(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRootObjectsResponse IUBIKContent.EndGetRootObjects(System.IAsyncResult result) {
            return base.Channel.EndGetRootObjects(result);
        }
        
        private System.IAsyncResult OnBeginGetRootObjects(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetRootObjectsRequest request = ((GetRootObjectsRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginGetRootObjects(request, callback, asyncState);
        }
        
        private object[] OnEndGetRootObjects(System.IAsyncResult result) {
            GetRootObjectsResponse retVal = ((IUBIKContent)(this)).EndGetRootObjects(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetRootObjectsCompleted(object state) {
            if ((this.GetRootObjectsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetRootObjectsCompleted(this, new GetRootObjectsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetRootObjectsAsync(GetRootObjectsRequest request) {
            this.GetRootObjectsAsync(request, null);
        }
        
        public void GetRootObjectsAsync(GetRootObjectsRequest request, object userState) {
            if ((this.onBeginGetRootObjectsDelegate == null)) {
                this.onBeginGetRootObjectsDelegate = new BeginOperationDelegate(this.OnBeginGetRootObjects);
            }
            if ((this.onEndGetRootObjectsDelegate == null)) {
                this.onEndGetRootObjectsDelegate = new EndOperationDelegate(this.OnEndGetRootObjects);
            }
            if ((this.onGetRootObjectsCompletedDelegate == null)) {
                this.onGetRootObjectsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRootObjectsCompleted);
            }
            base.InvokeAsync(this.onBeginGetRootObjectsDelegate, new object[] {
                        request}, this.onEndGetRootObjectsDelegate, this.onGetRootObjectsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginGetNextContentLevelDefinitions(GetNextContentLevelDefinitionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetNextContentLevelDefinitions(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetNextContentLevelDefinitionsResponse IUBIKContent.EndGetNextContentLevelDefinitions(System.IAsyncResult result) {
            return base.Channel.EndGetNextContentLevelDefinitions(result);
        }
        
        private System.IAsyncResult OnBeginGetNextContentLevelDefinitions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetNextContentLevelDefinitionsRequest request = ((GetNextContentLevelDefinitionsRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginGetNextContentLevelDefinitions(request, callback, asyncState);
        }
        
        private object[] OnEndGetNextContentLevelDefinitions(System.IAsyncResult result) {
            GetNextContentLevelDefinitionsResponse retVal = ((IUBIKContent)(this)).EndGetNextContentLevelDefinitions(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetNextContentLevelDefinitionsCompleted(object state) {
            if ((this.GetNextContentLevelDefinitionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetNextContentLevelDefinitionsCompleted(this, new GetNextContentLevelDefinitionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetNextContentLevelDefinitionsAsync(GetNextContentLevelDefinitionsRequest request) {
            this.GetNextContentLevelDefinitionsAsync(request, null);
        }
        
        public void GetNextContentLevelDefinitionsAsync(GetNextContentLevelDefinitionsRequest request, object userState) {
            if ((this.onBeginGetNextContentLevelDefinitionsDelegate == null)) {
                this.onBeginGetNextContentLevelDefinitionsDelegate = new BeginOperationDelegate(this.OnBeginGetNextContentLevelDefinitions);
            }
            if ((this.onEndGetNextContentLevelDefinitionsDelegate == null)) {
                this.onEndGetNextContentLevelDefinitionsDelegate = new EndOperationDelegate(this.OnEndGetNextContentLevelDefinitions);
            }
            if ((this.onGetNextContentLevelDefinitionsCompletedDelegate == null)) {
                this.onGetNextContentLevelDefinitionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetNextContentLevelDefinitionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetNextContentLevelDefinitionsDelegate, new object[] {
                        request}, this.onEndGetNextContentLevelDefinitionsDelegate, this.onGetNextContentLevelDefinitionsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginGetNextContentLevel(GetNextContentLevelRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetNextContentLevel(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetNextContentLevelResponse IUBIKContent.EndGetNextContentLevel(System.IAsyncResult result) {
            return base.Channel.EndGetNextContentLevel(result);
        }
        
        private System.IAsyncResult OnBeginGetNextContentLevel(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetNextContentLevelRequest request = ((GetNextContentLevelRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginGetNextContentLevel(request, callback, asyncState);
        }
        
        private object[] OnEndGetNextContentLevel(System.IAsyncResult result) {
            GetNextContentLevelResponse retVal = ((IUBIKContent)(this)).EndGetNextContentLevel(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetNextContentLevelCompleted(object state) {
            if ((this.GetNextContentLevelCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetNextContentLevelCompleted(this, new GetNextContentLevelCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetNextContentLevelAsync(GetNextContentLevelRequest request) {
            this.GetNextContentLevelAsync(request, null);
        }
        
        public void GetNextContentLevelAsync(GetNextContentLevelRequest request, object userState) {
            if ((this.onBeginGetNextContentLevelDelegate == null)) {
                this.onBeginGetNextContentLevelDelegate = new BeginOperationDelegate(this.OnBeginGetNextContentLevel);
            }
            if ((this.onEndGetNextContentLevelDelegate == null)) {
                this.onEndGetNextContentLevelDelegate = new EndOperationDelegate(this.OnEndGetNextContentLevel);
            }
            if ((this.onGetNextContentLevelCompletedDelegate == null)) {
                this.onGetNextContentLevelCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetNextContentLevelCompleted);
            }
            base.InvokeAsync(this.onBeginGetNextContentLevelDelegate, new object[] {
                        request}, this.onEndGetNextContentLevelDelegate, this.onGetNextContentLevelCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginGetPreviousContentLevel(GetPreviousContentLevelRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPreviousContentLevel(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetPreviousContentLevelResponse IUBIKContent.EndGetPreviousContentLevel(System.IAsyncResult result) {
            return base.Channel.EndGetPreviousContentLevel(result);
        }
        
        private System.IAsyncResult OnBeginGetPreviousContentLevel(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetPreviousContentLevelRequest request = ((GetPreviousContentLevelRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginGetPreviousContentLevel(request, callback, asyncState);
        }
        
        private object[] OnEndGetPreviousContentLevel(System.IAsyncResult result) {
            GetPreviousContentLevelResponse retVal = ((IUBIKContent)(this)).EndGetPreviousContentLevel(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetPreviousContentLevelCompleted(object state) {
            if ((this.GetPreviousContentLevelCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetPreviousContentLevelCompleted(this, new GetPreviousContentLevelCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPreviousContentLevelAsync(GetPreviousContentLevelRequest request) {
            this.GetPreviousContentLevelAsync(request, null);
        }
        
        public void GetPreviousContentLevelAsync(GetPreviousContentLevelRequest request, object userState) {
            if ((this.onBeginGetPreviousContentLevelDelegate == null)) {
                this.onBeginGetPreviousContentLevelDelegate = new BeginOperationDelegate(this.OnBeginGetPreviousContentLevel);
            }
            if ((this.onEndGetPreviousContentLevelDelegate == null)) {
                this.onEndGetPreviousContentLevelDelegate = new EndOperationDelegate(this.OnEndGetPreviousContentLevel);
            }
            if ((this.onGetPreviousContentLevelCompletedDelegate == null)) {
                this.onGetPreviousContentLevelCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPreviousContentLevelCompleted);
            }
            base.InvokeAsync(this.onBeginGetPreviousContentLevelDelegate, new object[] {
                        request}, this.onEndGetPreviousContentLevelDelegate, this.onGetPreviousContentLevelCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginUpdateContent(UpdateContentRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateContent(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateContentResponse IUBIKContent.EndUpdateContent(System.IAsyncResult result) {
            return base.Channel.EndUpdateContent(result);
        }
        
        private System.IAsyncResult OnBeginUpdateContent(object[] inValues, System.AsyncCallback callback, object asyncState) {
            UpdateContentRequest request = ((UpdateContentRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginUpdateContent(request, callback, asyncState);
        }
        
        private object[] OnEndUpdateContent(System.IAsyncResult result) {
            UpdateContentResponse retVal = ((IUBIKContent)(this)).EndUpdateContent(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUpdateContentCompleted(object state) {
            if ((this.UpdateContentCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.UpdateContentCompleted(this, new UpdateContentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UpdateContentAsync(UpdateContentRequest request) {
            this.UpdateContentAsync(request, null);
        }
        
        public void UpdateContentAsync(UpdateContentRequest request, object userState) {
            if ((this.onBeginUpdateContentDelegate == null)) {
                this.onBeginUpdateContentDelegate = new BeginOperationDelegate(this.OnBeginUpdateContent);
            }
            if ((this.onEndUpdateContentDelegate == null)) {
                this.onEndUpdateContentDelegate = new EndOperationDelegate(this.OnEndUpdateContent);
            }
            if ((this.onUpdateContentCompletedDelegate == null)) {
                this.onUpdateContentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateContentCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateContentDelegate, new object[] {
                        request}, this.onEndUpdateContentDelegate, this.onUpdateContentCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginUpdateContents(UpdateContentsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateContents(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateContentsResponse IUBIKContent.EndUpdateContents(System.IAsyncResult result) {
            return base.Channel.EndUpdateContents(result);
        }
        
        private System.IAsyncResult OnBeginUpdateContents(object[] inValues, System.AsyncCallback callback, object asyncState) {
            UpdateContentsRequest request = ((UpdateContentsRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginUpdateContents(request, callback, asyncState);
        }
        
        private object[] OnEndUpdateContents(System.IAsyncResult result) {
            UpdateContentsResponse retVal = ((IUBIKContent)(this)).EndUpdateContents(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUpdateContentsCompleted(object state) {
            if ((this.UpdateContentsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.UpdateContentsCompleted(this, new UpdateContentsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UpdateContentsAsync(UpdateContentsRequest request) {
            this.UpdateContentsAsync(request, null);
        }
        
        public void UpdateContentsAsync(UpdateContentsRequest request, object userState) {
            if ((this.onBeginUpdateContentsDelegate == null)) {
                this.onBeginUpdateContentsDelegate = new BeginOperationDelegate(this.OnBeginUpdateContents);
            }
            if ((this.onEndUpdateContentsDelegate == null)) {
                this.onEndUpdateContentsDelegate = new EndOperationDelegate(this.OnEndUpdateContents);
            }
            if ((this.onUpdateContentsCompletedDelegate == null)) {
                this.onUpdateContentsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateContentsCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateContentsDelegate, new object[] {
                        request}, this.onEndUpdateContentsDelegate, this.onUpdateContentsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginCreateContent(CreateContentRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateContent(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateContentResponse IUBIKContent.EndCreateContent(System.IAsyncResult result) {
            return base.Channel.EndCreateContent(result);
        }
        
        private System.IAsyncResult OnBeginCreateContent(object[] inValues, System.AsyncCallback callback, object asyncState) {
            CreateContentRequest request = ((CreateContentRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginCreateContent(request, callback, asyncState);
        }
        
        private object[] OnEndCreateContent(System.IAsyncResult result) {
            CreateContentResponse retVal = ((IUBIKContent)(this)).EndCreateContent(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateContentCompleted(object state) {
            if ((this.CreateContentCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CreateContentCompleted(this, new CreateContentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateContentAsync(CreateContentRequest request) {
            this.CreateContentAsync(request, null);
        }
        
        public void CreateContentAsync(CreateContentRequest request, object userState) {
            if ((this.onBeginCreateContentDelegate == null)) {
                this.onBeginCreateContentDelegate = new BeginOperationDelegate(this.OnBeginCreateContent);
            }
            if ((this.onEndCreateContentDelegate == null)) {
                this.onEndCreateContentDelegate = new EndOperationDelegate(this.OnEndCreateContent);
            }
            if ((this.onCreateContentCompletedDelegate == null)) {
                this.onCreateContentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateContentCompleted);
            }
            base.InvokeAsync(this.onBeginCreateContentDelegate, new object[] {
                        request}, this.onEndCreateContentDelegate, this.onCreateContentCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginDownloadDocument(DownloadDocumentRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDownloadDocument(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DownloadDocumentResponse IUBIKContent.EndDownloadDocument(System.IAsyncResult result) {
            return base.Channel.EndDownloadDocument(result);
        }
        
        private System.IAsyncResult OnBeginDownloadDocument(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DownloadDocumentRequest request = ((DownloadDocumentRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginDownloadDocument(request, callback, asyncState);
        }
        
        private object[] OnEndDownloadDocument(System.IAsyncResult result) {
            DownloadDocumentResponse retVal = ((IUBIKContent)(this)).EndDownloadDocument(result);
            return new object[] {
                    retVal};
        }
        
        private void OnDownloadDocumentCompleted(object state) {
            if ((this.DownloadDocumentCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DownloadDocumentCompleted(this, new DownloadDocumentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DownloadDocumentAsync(DownloadDocumentRequest request) {
            this.DownloadDocumentAsync(request, null);
        }
        
        public void DownloadDocumentAsync(DownloadDocumentRequest request, object userState) {
            if ((this.onBeginDownloadDocumentDelegate == null)) {
                this.onBeginDownloadDocumentDelegate = new BeginOperationDelegate(this.OnBeginDownloadDocument);
            }
            if ((this.onEndDownloadDocumentDelegate == null)) {
                this.onEndDownloadDocumentDelegate = new EndOperationDelegate(this.OnEndDownloadDocument);
            }
            if ((this.onDownloadDocumentCompletedDelegate == null)) {
                this.onDownloadDocumentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDownloadDocumentCompleted);
            }
            base.InvokeAsync(this.onBeginDownloadDocumentDelegate, new object[] {
                        request}, this.onEndDownloadDocumentDelegate, this.onDownloadDocumentCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginUploadDocument(UploadDocumentRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUploadDocument(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UploadDocumentResponse IUBIKContent.EndUploadDocument(System.IAsyncResult result) {
            return base.Channel.EndUploadDocument(result);
        }
        
        private System.IAsyncResult OnBeginUploadDocument(object[] inValues, System.AsyncCallback callback, object asyncState) {
            UploadDocumentRequest request = ((UploadDocumentRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginUploadDocument(request, callback, asyncState);
        }
        
        private object[] OnEndUploadDocument(System.IAsyncResult result) {
            UploadDocumentResponse retVal = ((IUBIKContent)(this)).EndUploadDocument(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUploadDocumentCompleted(object state) {
            if ((this.UploadDocumentCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.UploadDocumentCompleted(this, new UploadDocumentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UploadDocumentAsync(UploadDocumentRequest request) {
            this.UploadDocumentAsync(request, null);
        }
        
        public void UploadDocumentAsync(UploadDocumentRequest request, object userState) {
            if ((this.onBeginUploadDocumentDelegate == null)) {
                this.onBeginUploadDocumentDelegate = new BeginOperationDelegate(this.OnBeginUploadDocument);
            }
            if ((this.onEndUploadDocumentDelegate == null)) {
                this.onEndUploadDocumentDelegate = new EndOperationDelegate(this.OnEndUploadDocument);
            }
            if ((this.onUploadDocumentCompletedDelegate == null)) {
                this.onUploadDocumentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUploadDocumentCompleted);
            }
            base.InvokeAsync(this.onBeginUploadDocumentDelegate, new object[] {
                        request}, this.onEndUploadDocumentDelegate, this.onUploadDocumentCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginDestroyAll(DestroyAllRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDestroyAll(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DestroyAllResponse IUBIKContent.EndDestroyAll(System.IAsyncResult result) {
            return base.Channel.EndDestroyAll(result);
        }
        
        private System.IAsyncResult OnBeginDestroyAll(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DestroyAllRequest request = ((DestroyAllRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginDestroyAll(request, callback, asyncState);
        }
        
        private object[] OnEndDestroyAll(System.IAsyncResult result) {
            DestroyAllResponse retVal = ((IUBIKContent)(this)).EndDestroyAll(result);
            return new object[] {
                    retVal};
        }
        
        private void OnDestroyAllCompleted(object state) {
            if ((this.DestroyAllCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DestroyAllCompleted(this, new DestroyAllCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DestroyAllAsync(DestroyAllRequest request) {
            this.DestroyAllAsync(request, null);
        }
        
        public void DestroyAllAsync(DestroyAllRequest request, object userState) {
            if ((this.onBeginDestroyAllDelegate == null)) {
                this.onBeginDestroyAllDelegate = new BeginOperationDelegate(this.OnBeginDestroyAll);
            }
            if ((this.onEndDestroyAllDelegate == null)) {
                this.onEndDestroyAllDelegate = new EndOperationDelegate(this.OnEndDestroyAll);
            }
            if ((this.onDestroyAllCompletedDelegate == null)) {
                this.onDestroyAllCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDestroyAllCompleted);
            }
            base.InvokeAsync(this.onBeginDestroyAllDelegate, new object[] {
                        request}, this.onEndDestroyAllDelegate, this.onDestroyAllCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginGetContentDeltas(GetContentDeltasRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetContentDeltas(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetContentDeltasResponse IUBIKContent.EndGetContentDeltas(System.IAsyncResult result) {
            return base.Channel.EndGetContentDeltas(result);
        }
        
        private System.IAsyncResult OnBeginGetContentDeltas(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetContentDeltasRequest request = ((GetContentDeltasRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginGetContentDeltas(request, callback, asyncState);
        }
        
        private object[] OnEndGetContentDeltas(System.IAsyncResult result) {
            GetContentDeltasResponse retVal = ((IUBIKContent)(this)).EndGetContentDeltas(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetContentDeltasCompleted(object state) {
            if ((this.GetContentDeltasCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetContentDeltasCompleted(this, new GetContentDeltasCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetContentDeltasAsync(GetContentDeltasRequest request) {
            this.GetContentDeltasAsync(request, null);
        }
        
        public void GetContentDeltasAsync(GetContentDeltasRequest request, object userState) {
            if ((this.onBeginGetContentDeltasDelegate == null)) {
                this.onBeginGetContentDeltasDelegate = new BeginOperationDelegate(this.OnBeginGetContentDeltas);
            }
            if ((this.onEndGetContentDeltasDelegate == null)) {
                this.onEndGetContentDeltasDelegate = new EndOperationDelegate(this.OnEndGetContentDeltas);
            }
            if ((this.onGetContentDeltasCompletedDelegate == null)) {
                this.onGetContentDeltasCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetContentDeltasCompleted);
            }
            base.InvokeAsync(this.onBeginGetContentDeltasDelegate, new object[] {
                        request}, this.onEndGetContentDeltasDelegate, this.onGetContentDeltasCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginGetRootContentDeltas(GetRootContentDeltasRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRootContentDeltas(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRootContentDeltasResponse IUBIKContent.EndGetRootContentDeltas(System.IAsyncResult result) {
            return base.Channel.EndGetRootContentDeltas(result);
        }
        
        private System.IAsyncResult OnBeginGetRootContentDeltas(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetRootContentDeltasRequest request = ((GetRootContentDeltasRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginGetRootContentDeltas(request, callback, asyncState);
        }
        
        private object[] OnEndGetRootContentDeltas(System.IAsyncResult result) {
            GetRootContentDeltasResponse retVal = ((IUBIKContent)(this)).EndGetRootContentDeltas(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetRootContentDeltasCompleted(object state) {
            if ((this.GetRootContentDeltasCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetRootContentDeltasCompleted(this, new GetRootContentDeltasCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetRootContentDeltasAsync(GetRootContentDeltasRequest request) {
            this.GetRootContentDeltasAsync(request, null);
        }
        
        public void GetRootContentDeltasAsync(GetRootContentDeltasRequest request, object userState) {
            if ((this.onBeginGetRootContentDeltasDelegate == null)) {
                this.onBeginGetRootContentDeltasDelegate = new BeginOperationDelegate(this.OnBeginGetRootContentDeltas);
            }
            if ((this.onEndGetRootContentDeltasDelegate == null)) {
                this.onEndGetRootContentDeltasDelegate = new EndOperationDelegate(this.OnEndGetRootContentDeltas);
            }
            if ((this.onGetRootContentDeltasCompletedDelegate == null)) {
                this.onGetRootContentDeltasCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRootContentDeltasCompleted);
            }
            base.InvokeAsync(this.onBeginGetRootContentDeltasDelegate, new object[] {
                        request}, this.onEndGetRootContentDeltasDelegate, this.onGetRootContentDeltasCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginGetInfrastructureContentDeltas(GetInfrastructureContentDeltasRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetInfrastructureContentDeltas(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetInfrastructureContentDeltasResponse IUBIKContent.EndGetInfrastructureContentDeltas(System.IAsyncResult result) {
            return base.Channel.EndGetInfrastructureContentDeltas(result);
        }
        
        private System.IAsyncResult OnBeginGetInfrastructureContentDeltas(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetInfrastructureContentDeltasRequest request = ((GetInfrastructureContentDeltasRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginGetInfrastructureContentDeltas(request, callback, asyncState);
        }
        
        private object[] OnEndGetInfrastructureContentDeltas(System.IAsyncResult result) {
            GetInfrastructureContentDeltasResponse retVal = ((IUBIKContent)(this)).EndGetInfrastructureContentDeltas(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetInfrastructureContentDeltasCompleted(object state) {
            if ((this.GetInfrastructureContentDeltasCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetInfrastructureContentDeltasCompleted(this, new GetInfrastructureContentDeltasCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetInfrastructureContentDeltasAsync(GetInfrastructureContentDeltasRequest request) {
            this.GetInfrastructureContentDeltasAsync(request, null);
        }
        
        public void GetInfrastructureContentDeltasAsync(GetInfrastructureContentDeltasRequest request, object userState) {
            if ((this.onBeginGetInfrastructureContentDeltasDelegate == null)) {
                this.onBeginGetInfrastructureContentDeltasDelegate = new BeginOperationDelegate(this.OnBeginGetInfrastructureContentDeltas);
            }
            if ((this.onEndGetInfrastructureContentDeltasDelegate == null)) {
                this.onEndGetInfrastructureContentDeltasDelegate = new EndOperationDelegate(this.OnEndGetInfrastructureContentDeltas);
            }
            if ((this.onGetInfrastructureContentDeltasCompletedDelegate == null)) {
                this.onGetInfrastructureContentDeltasCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetInfrastructureContentDeltasCompleted);
            }
            base.InvokeAsync(this.onBeginGetInfrastructureContentDeltasDelegate, new object[] {
                        request}, this.onEndGetInfrastructureContentDeltasDelegate, this.onGetInfrastructureContentDeltasCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginGetHierarchyDeltas(GetHierarchyDeltasRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetHierarchyDeltas(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetHierarchyDeltasResponse IUBIKContent.EndGetHierarchyDeltas(System.IAsyncResult result) {
            return base.Channel.EndGetHierarchyDeltas(result);
        }
        
        private System.IAsyncResult OnBeginGetHierarchyDeltas(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetHierarchyDeltasRequest request = ((GetHierarchyDeltasRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginGetHierarchyDeltas(request, callback, asyncState);
        }
        
        private object[] OnEndGetHierarchyDeltas(System.IAsyncResult result) {
            GetHierarchyDeltasResponse retVal = ((IUBIKContent)(this)).EndGetHierarchyDeltas(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetHierarchyDeltasCompleted(object state) {
            if ((this.GetHierarchyDeltasCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetHierarchyDeltasCompleted(this, new GetHierarchyDeltasCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetHierarchyDeltasAsync(GetHierarchyDeltasRequest request) {
            this.GetHierarchyDeltasAsync(request, null);
        }
        
        public void GetHierarchyDeltasAsync(GetHierarchyDeltasRequest request, object userState) {
            if ((this.onBeginGetHierarchyDeltasDelegate == null)) {
                this.onBeginGetHierarchyDeltasDelegate = new BeginOperationDelegate(this.OnBeginGetHierarchyDeltas);
            }
            if ((this.onEndGetHierarchyDeltasDelegate == null)) {
                this.onEndGetHierarchyDeltasDelegate = new EndOperationDelegate(this.OnEndGetHierarchyDeltas);
            }
            if ((this.onGetHierarchyDeltasCompletedDelegate == null)) {
                this.onGetHierarchyDeltasCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetHierarchyDeltasCompleted);
            }
            base.InvokeAsync(this.onBeginGetHierarchyDeltasDelegate, new object[] {
                        request}, this.onEndGetHierarchyDeltasDelegate, this.onGetHierarchyDeltasCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginUploadFile(UploadFileRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUploadFile(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UploadFileResponse IUBIKContent.EndUploadFile(System.IAsyncResult result) {
            return base.Channel.EndUploadFile(result);
        }
        
        private System.IAsyncResult OnBeginUploadFile(object[] inValues, System.AsyncCallback callback, object asyncState) {
            UploadFileRequest request = ((UploadFileRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginUploadFile(request, callback, asyncState);
        }
        
        private object[] OnEndUploadFile(System.IAsyncResult result) {
            UploadFileResponse retVal = ((IUBIKContent)(this)).EndUploadFile(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUploadFileCompleted(object state) {
            if ((this.UploadFileCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.UploadFileCompleted(this, new UploadFileCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UploadFileAsync(UploadFileRequest request) {
            this.UploadFileAsync(request, null);
        }
        
        public void UploadFileAsync(UploadFileRequest request, object userState) {
            if ((this.onBeginUploadFileDelegate == null)) {
                this.onBeginUploadFileDelegate = new BeginOperationDelegate(this.OnBeginUploadFile);
            }
            if ((this.onEndUploadFileDelegate == null)) {
                this.onEndUploadFileDelegate = new EndOperationDelegate(this.OnEndUploadFile);
            }
            if ((this.onUploadFileCompletedDelegate == null)) {
                this.onUploadFileCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUploadFileCompleted);
            }
            base.InvokeAsync(this.onBeginUploadFileDelegate, new object[] {
                        request}, this.onEndUploadFileDelegate, this.onUploadFileCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginUpdateContentList(UpdateContentListRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateContentList(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateContentListResponse IUBIKContent.EndUpdateContentList(System.IAsyncResult result) {
            return base.Channel.EndUpdateContentList(result);
        }
        
        private System.IAsyncResult OnBeginUpdateContentList(object[] inValues, System.AsyncCallback callback, object asyncState) {
            UpdateContentListRequest request = ((UpdateContentListRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginUpdateContentList(request, callback, asyncState);
        }
        
        private object[] OnEndUpdateContentList(System.IAsyncResult result) {
            UpdateContentListResponse retVal = ((IUBIKContent)(this)).EndUpdateContentList(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUpdateContentListCompleted(object state) {
            if ((this.UpdateContentListCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.UpdateContentListCompleted(this, new UpdateContentListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UpdateContentListAsync(UpdateContentListRequest request) {
            this.UpdateContentListAsync(request, null);
        }
        
        public void UpdateContentListAsync(UpdateContentListRequest request, object userState) {
            if ((this.onBeginUpdateContentListDelegate == null)) {
                this.onBeginUpdateContentListDelegate = new BeginOperationDelegate(this.OnBeginUpdateContentList);
            }
            if ((this.onEndUpdateContentListDelegate == null)) {
                this.onEndUpdateContentListDelegate = new EndOperationDelegate(this.OnEndUpdateContentList);
            }
            if ((this.onUpdateContentListCompletedDelegate == null)) {
                this.onUpdateContentListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateContentListCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateContentListDelegate, new object[] {
                        request}, this.onEndUpdateContentListDelegate, this.onUpdateContentListCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginUpdateSingleContent(UpdateSingleContentRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateSingleContent(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateSingleContentResponse IUBIKContent.EndUpdateSingleContent(System.IAsyncResult result) {
            return base.Channel.EndUpdateSingleContent(result);
        }
        
        private System.IAsyncResult OnBeginUpdateSingleContent(object[] inValues, System.AsyncCallback callback, object asyncState) {
            UpdateSingleContentRequest request = ((UpdateSingleContentRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginUpdateSingleContent(request, callback, asyncState);
        }
        
        private object[] OnEndUpdateSingleContent(System.IAsyncResult result) {
            UpdateSingleContentResponse retVal = ((IUBIKContent)(this)).EndUpdateSingleContent(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUpdateSingleContentCompleted(object state) {
            if ((this.UpdateSingleContentCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.UpdateSingleContentCompleted(this, new UpdateSingleContentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UpdateSingleContentAsync(UpdateSingleContentRequest request) {
            this.UpdateSingleContentAsync(request, null);
        }
        
        public void UpdateSingleContentAsync(UpdateSingleContentRequest request, object userState) {
            if ((this.onBeginUpdateSingleContentDelegate == null)) {
                this.onBeginUpdateSingleContentDelegate = new BeginOperationDelegate(this.OnBeginUpdateSingleContent);
            }
            if ((this.onEndUpdateSingleContentDelegate == null)) {
                this.onEndUpdateSingleContentDelegate = new EndOperationDelegate(this.OnEndUpdateSingleContent);
            }
            if ((this.onUpdateSingleContentCompletedDelegate == null)) {
                this.onUpdateSingleContentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateSingleContentCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateSingleContentDelegate, new object[] {
                        request}, this.onEndUpdateSingleContentDelegate, this.onUpdateSingleContentCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginCreateSingleContent(CreateSingleContentRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateSingleContent(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateSingleContentResponse IUBIKContent.EndCreateSingleContent(System.IAsyncResult result) {
            return base.Channel.EndCreateSingleContent(result);
        }
        
        private System.IAsyncResult OnBeginCreateSingleContent(object[] inValues, System.AsyncCallback callback, object asyncState) {
            CreateSingleContentRequest request = ((CreateSingleContentRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginCreateSingleContent(request, callback, asyncState);
        }
        
        private object[] OnEndCreateSingleContent(System.IAsyncResult result) {
            CreateSingleContentResponse retVal = ((IUBIKContent)(this)).EndCreateSingleContent(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateSingleContentCompleted(object state) {
            if ((this.CreateSingleContentCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CreateSingleContentCompleted(this, new CreateSingleContentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateSingleContentAsync(CreateSingleContentRequest request) {
            this.CreateSingleContentAsync(request, null);
        }
        
        public void CreateSingleContentAsync(CreateSingleContentRequest request, object userState) {
            if ((this.onBeginCreateSingleContentDelegate == null)) {
                this.onBeginCreateSingleContentDelegate = new BeginOperationDelegate(this.OnBeginCreateSingleContent);
            }
            if ((this.onEndCreateSingleContentDelegate == null)) {
                this.onEndCreateSingleContentDelegate = new EndOperationDelegate(this.OnEndCreateSingleContent);
            }
            if ((this.onCreateSingleContentCompletedDelegate == null)) {
                this.onCreateSingleContentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateSingleContentCompleted);
            }
            base.InvokeAsync(this.onBeginCreateSingleContentDelegate, new object[] {
                        request}, this.onEndCreateSingleContentDelegate, this.onCreateSingleContentCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginDownloadDocumentV212(DownloadDocumentV212Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDownloadDocumentV212(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DownloadDocumentV212Response IUBIKContent.EndDownloadDocumentV212(System.IAsyncResult result) {
            return base.Channel.EndDownloadDocumentV212(result);
        }
        
        private System.IAsyncResult OnBeginDownloadDocumentV212(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DownloadDocumentV212Request request = ((DownloadDocumentV212Request)(inValues[0]));
            return ((IUBIKContent)(this)).BeginDownloadDocumentV212(request, callback, asyncState);
        }
        
        private object[] OnEndDownloadDocumentV212(System.IAsyncResult result) {
            DownloadDocumentV212Response retVal = ((IUBIKContent)(this)).EndDownloadDocumentV212(result);
            return new object[] {
                    retVal};
        }
        
        private void OnDownloadDocumentV212Completed(object state) {
            if ((this.DownloadDocumentV212Completed != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DownloadDocumentV212Completed(this, new DownloadDocumentV212CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DownloadDocumentV212Async(DownloadDocumentV212Request request) {
            this.DownloadDocumentV212Async(request, null);
        }
        
        public void DownloadDocumentV212Async(DownloadDocumentV212Request request, object userState) {
            if ((this.onBeginDownloadDocumentV212Delegate == null)) {
                this.onBeginDownloadDocumentV212Delegate = new BeginOperationDelegate(this.OnBeginDownloadDocumentV212);
            }
            if ((this.onEndDownloadDocumentV212Delegate == null)) {
                this.onEndDownloadDocumentV212Delegate = new EndOperationDelegate(this.OnEndDownloadDocumentV212);
            }
            if ((this.onDownloadDocumentV212CompletedDelegate == null)) {
                this.onDownloadDocumentV212CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDownloadDocumentV212Completed);
            }
            base.InvokeAsync(this.onBeginDownloadDocumentV212Delegate, new object[] {
                        request}, this.onEndDownloadDocumentV212Delegate, this.onDownloadDocumentV212CompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginGetMetaDefinitionsV212(GetMetaDefinitionsV212Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMetaDefinitionsV212(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMetaDefinitionsV212Response IUBIKContent.EndGetMetaDefinitionsV212(System.IAsyncResult result) {
            return base.Channel.EndGetMetaDefinitionsV212(result);
        }
        
        private System.IAsyncResult OnBeginGetMetaDefinitionsV212(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetMetaDefinitionsV212Request request = ((GetMetaDefinitionsV212Request)(inValues[0]));
            return ((IUBIKContent)(this)).BeginGetMetaDefinitionsV212(request, callback, asyncState);
        }
        
        private object[] OnEndGetMetaDefinitionsV212(System.IAsyncResult result) {
            GetMetaDefinitionsV212Response retVal = ((IUBIKContent)(this)).EndGetMetaDefinitionsV212(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetMetaDefinitionsV212Completed(object state) {
            if ((this.GetMetaDefinitionsV212Completed != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetMetaDefinitionsV212Completed(this, new GetMetaDefinitionsV212CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetMetaDefinitionsV212Async(GetMetaDefinitionsV212Request request) {
            this.GetMetaDefinitionsV212Async(request, null);
        }
        
        public void GetMetaDefinitionsV212Async(GetMetaDefinitionsV212Request request, object userState) {
            if ((this.onBeginGetMetaDefinitionsV212Delegate == null)) {
                this.onBeginGetMetaDefinitionsV212Delegate = new BeginOperationDelegate(this.OnBeginGetMetaDefinitionsV212);
            }
            if ((this.onEndGetMetaDefinitionsV212Delegate == null)) {
                this.onEndGetMetaDefinitionsV212Delegate = new EndOperationDelegate(this.OnEndGetMetaDefinitionsV212);
            }
            if ((this.onGetMetaDefinitionsV212CompletedDelegate == null)) {
                this.onGetMetaDefinitionsV212CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMetaDefinitionsV212Completed);
            }
            base.InvokeAsync(this.onBeginGetMetaDefinitionsV212Delegate, new object[] {
                        request}, this.onEndGetMetaDefinitionsV212Delegate, this.onGetMetaDefinitionsV212CompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginGetHierarchyDeltasV212(GetHierarchyDeltasV212Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetHierarchyDeltasV212(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetHierarchyDeltasV212Response IUBIKContent.EndGetHierarchyDeltasV212(System.IAsyncResult result) {
            return base.Channel.EndGetHierarchyDeltasV212(result);
        }
        
        private System.IAsyncResult OnBeginGetHierarchyDeltasV212(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetHierarchyDeltasV212Request request = ((GetHierarchyDeltasV212Request)(inValues[0]));
            return ((IUBIKContent)(this)).BeginGetHierarchyDeltasV212(request, callback, asyncState);
        }
        
        private object[] OnEndGetHierarchyDeltasV212(System.IAsyncResult result) {
            GetHierarchyDeltasV212Response retVal = ((IUBIKContent)(this)).EndGetHierarchyDeltasV212(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetHierarchyDeltasV212Completed(object state) {
            if ((this.GetHierarchyDeltasV212Completed != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetHierarchyDeltasV212Completed(this, new GetHierarchyDeltasV212CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetHierarchyDeltasV212Async(GetHierarchyDeltasV212Request request) {
            this.GetHierarchyDeltasV212Async(request, null);
        }
        
        public void GetHierarchyDeltasV212Async(GetHierarchyDeltasV212Request request, object userState) {
            if ((this.onBeginGetHierarchyDeltasV212Delegate == null)) {
                this.onBeginGetHierarchyDeltasV212Delegate = new BeginOperationDelegate(this.OnBeginGetHierarchyDeltasV212);
            }
            if ((this.onEndGetHierarchyDeltasV212Delegate == null)) {
                this.onEndGetHierarchyDeltasV212Delegate = new EndOperationDelegate(this.OnEndGetHierarchyDeltasV212);
            }
            if ((this.onGetHierarchyDeltasV212CompletedDelegate == null)) {
                this.onGetHierarchyDeltasV212CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetHierarchyDeltasV212Completed);
            }
            base.InvokeAsync(this.onBeginGetHierarchyDeltasV212Delegate, new object[] {
                        request}, this.onEndGetHierarchyDeltasV212Delegate, this.onGetHierarchyDeltasV212CompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginUpdateContentListV212(UpdateContentListV212Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateContentListV212(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateContentListV212Response IUBIKContent.EndUpdateContentListV212(System.IAsyncResult result) {
            return base.Channel.EndUpdateContentListV212(result);
        }
        
        private System.IAsyncResult OnBeginUpdateContentListV212(object[] inValues, System.AsyncCallback callback, object asyncState) {
            UpdateContentListV212Request request = ((UpdateContentListV212Request)(inValues[0]));
            return ((IUBIKContent)(this)).BeginUpdateContentListV212(request, callback, asyncState);
        }
        
        private object[] OnEndUpdateContentListV212(System.IAsyncResult result) {
            UpdateContentListV212Response retVal = ((IUBIKContent)(this)).EndUpdateContentListV212(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUpdateContentListV212Completed(object state) {
            if ((this.UpdateContentListV212Completed != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.UpdateContentListV212Completed(this, new UpdateContentListV212CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UpdateContentListV212Async(UpdateContentListV212Request request) {
            this.UpdateContentListV212Async(request, null);
        }
        
        public void UpdateContentListV212Async(UpdateContentListV212Request request, object userState) {
            if ((this.onBeginUpdateContentListV212Delegate == null)) {
                this.onBeginUpdateContentListV212Delegate = new BeginOperationDelegate(this.OnBeginUpdateContentListV212);
            }
            if ((this.onEndUpdateContentListV212Delegate == null)) {
                this.onEndUpdateContentListV212Delegate = new EndOperationDelegate(this.OnEndUpdateContentListV212);
            }
            if ((this.onUpdateContentListV212CompletedDelegate == null)) {
                this.onUpdateContentListV212CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateContentListV212Completed);
            }
            base.InvokeAsync(this.onBeginUpdateContentListV212Delegate, new object[] {
                        request}, this.onEndUpdateContentListV212Delegate, this.onUpdateContentListV212CompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginUpdateSingleContentV212(UpdateSingleContentV212Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateSingleContentV212(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateSingleContentV212Response IUBIKContent.EndUpdateSingleContentV212(System.IAsyncResult result) {
            return base.Channel.EndUpdateSingleContentV212(result);
        }
        
        private System.IAsyncResult OnBeginUpdateSingleContentV212(object[] inValues, System.AsyncCallback callback, object asyncState) {
            UpdateSingleContentV212Request request = ((UpdateSingleContentV212Request)(inValues[0]));
            return ((IUBIKContent)(this)).BeginUpdateSingleContentV212(request, callback, asyncState);
        }
        
        private object[] OnEndUpdateSingleContentV212(System.IAsyncResult result) {
            UpdateSingleContentV212Response retVal = ((IUBIKContent)(this)).EndUpdateSingleContentV212(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUpdateSingleContentV212Completed(object state) {
            if ((this.UpdateSingleContentV212Completed != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.UpdateSingleContentV212Completed(this, new UpdateSingleContentV212CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UpdateSingleContentV212Async(UpdateSingleContentV212Request request) {
            this.UpdateSingleContentV212Async(request, null);
        }
        
        public void UpdateSingleContentV212Async(UpdateSingleContentV212Request request, object userState) {
            if ((this.onBeginUpdateSingleContentV212Delegate == null)) {
                this.onBeginUpdateSingleContentV212Delegate = new BeginOperationDelegate(this.OnBeginUpdateSingleContentV212);
            }
            if ((this.onEndUpdateSingleContentV212Delegate == null)) {
                this.onEndUpdateSingleContentV212Delegate = new EndOperationDelegate(this.OnEndUpdateSingleContentV212);
            }
            if ((this.onUpdateSingleContentV212CompletedDelegate == null)) {
                this.onUpdateSingleContentV212CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateSingleContentV212Completed);
            }
            base.InvokeAsync(this.onBeginUpdateSingleContentV212Delegate, new object[] {
                        request}, this.onEndUpdateSingleContentV212Delegate, this.onUpdateSingleContentV212CompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginCreateSingleContentV212(CreateSingleContentV212Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateSingleContentV212(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateSingleContentV212Response IUBIKContent.EndCreateSingleContentV212(System.IAsyncResult result) {
            return base.Channel.EndCreateSingleContentV212(result);
        }
        
        private System.IAsyncResult OnBeginCreateSingleContentV212(object[] inValues, System.AsyncCallback callback, object asyncState) {
            CreateSingleContentV212Request request = ((CreateSingleContentV212Request)(inValues[0]));
            return ((IUBIKContent)(this)).BeginCreateSingleContentV212(request, callback, asyncState);
        }
        
        private object[] OnEndCreateSingleContentV212(System.IAsyncResult result) {
            CreateSingleContentV212Response retVal = ((IUBIKContent)(this)).EndCreateSingleContentV212(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateSingleContentV212Completed(object state) {
            if ((this.CreateSingleContentV212Completed != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CreateSingleContentV212Completed(this, new CreateSingleContentV212CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateSingleContentV212Async(CreateSingleContentV212Request request) {
            this.CreateSingleContentV212Async(request, null);
        }
        
        public void CreateSingleContentV212Async(CreateSingleContentV212Request request, object userState) {
            if ((this.onBeginCreateSingleContentV212Delegate == null)) {
                this.onBeginCreateSingleContentV212Delegate = new BeginOperationDelegate(this.OnBeginCreateSingleContentV212);
            }
            if ((this.onEndCreateSingleContentV212Delegate == null)) {
                this.onEndCreateSingleContentV212Delegate = new EndOperationDelegate(this.OnEndCreateSingleContentV212);
            }
            if ((this.onCreateSingleContentV212CompletedDelegate == null)) {
                this.onCreateSingleContentV212CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateSingleContentV212Completed);
            }
            base.InvokeAsync(this.onBeginCreateSingleContentV212Delegate, new object[] {
                        request}, this.onEndCreateSingleContentV212Delegate, this.onCreateSingleContentV212CompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginDownloadCustomImages(DownloadCustomImagesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDownloadCustomImages(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DownloadCustomImagesResponse IUBIKContent.EndDownloadCustomImages(System.IAsyncResult result) {
            return base.Channel.EndDownloadCustomImages(result);
        }
        
        private System.IAsyncResult OnBeginDownloadCustomImages(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DownloadCustomImagesRequest request = ((DownloadCustomImagesRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginDownloadCustomImages(request, callback, asyncState);
        }
        
        private object[] OnEndDownloadCustomImages(System.IAsyncResult result) {
            DownloadCustomImagesResponse retVal = ((IUBIKContent)(this)).EndDownloadCustomImages(result);
            return new object[] {
                    retVal};
        }
        
        private void OnDownloadCustomImagesCompleted(object state) {
            if ((this.DownloadCustomImagesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DownloadCustomImagesCompleted(this, new DownloadCustomImagesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DownloadCustomImagesAsync(DownloadCustomImagesRequest request) {
            this.DownloadCustomImagesAsync(request, null);
        }
        
        public void DownloadCustomImagesAsync(DownloadCustomImagesRequest request, object userState) {
            if ((this.onBeginDownloadCustomImagesDelegate == null)) {
                this.onBeginDownloadCustomImagesDelegate = new BeginOperationDelegate(this.OnBeginDownloadCustomImages);
            }
            if ((this.onEndDownloadCustomImagesDelegate == null)) {
                this.onEndDownloadCustomImagesDelegate = new EndOperationDelegate(this.OnEndDownloadCustomImages);
            }
            if ((this.onDownloadCustomImagesCompletedDelegate == null)) {
                this.onDownloadCustomImagesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDownloadCustomImagesCompleted);
            }
            base.InvokeAsync(this.onBeginDownloadCustomImagesDelegate, new object[] {
                        request}, this.onEndDownloadCustomImagesDelegate, this.onDownloadCustomImagesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginGetViewStateInformation(GetViewStateInformationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetViewStateInformation(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetViewStateInformationResponse IUBIKContent.EndGetViewStateInformation(System.IAsyncResult result) {
            return base.Channel.EndGetViewStateInformation(result);
        }
        
        private System.IAsyncResult OnBeginGetViewStateInformation(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetViewStateInformationRequest request = ((GetViewStateInformationRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginGetViewStateInformation(request, callback, asyncState);
        }
        
        private object[] OnEndGetViewStateInformation(System.IAsyncResult result) {
            GetViewStateInformationResponse retVal = ((IUBIKContent)(this)).EndGetViewStateInformation(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetViewStateInformationCompleted(object state) {
            if ((this.GetViewStateInformationCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetViewStateInformationCompleted(this, new GetViewStateInformationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetViewStateInformationAsync(GetViewStateInformationRequest request) {
            this.GetViewStateInformationAsync(request, null);
        }
        
        public void GetViewStateInformationAsync(GetViewStateInformationRequest request, object userState) {
            if ((this.onBeginGetViewStateInformationDelegate == null)) {
                this.onBeginGetViewStateInformationDelegate = new BeginOperationDelegate(this.OnBeginGetViewStateInformation);
            }
            if ((this.onEndGetViewStateInformationDelegate == null)) {
                this.onEndGetViewStateInformationDelegate = new EndOperationDelegate(this.OnEndGetViewStateInformation);
            }
            if ((this.onGetViewStateInformationCompletedDelegate == null)) {
                this.onGetViewStateInformationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetViewStateInformationCompleted);
            }
            base.InvokeAsync(this.onBeginGetViewStateInformationDelegate, new object[] {
                        request}, this.onEndGetViewStateInformationDelegate, this.onGetViewStateInformationCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginTriggerViewStateRefresh(TriggerViewStateRefreshRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginTriggerViewStateRefresh(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TriggerViewStateRefreshResponse IUBIKContent.EndTriggerViewStateRefresh(System.IAsyncResult result) {
            return base.Channel.EndTriggerViewStateRefresh(result);
        }
        
        private System.IAsyncResult OnBeginTriggerViewStateRefresh(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TriggerViewStateRefreshRequest request = ((TriggerViewStateRefreshRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginTriggerViewStateRefresh(request, callback, asyncState);
        }
        
        private object[] OnEndTriggerViewStateRefresh(System.IAsyncResult result) {
            TriggerViewStateRefreshResponse retVal = ((IUBIKContent)(this)).EndTriggerViewStateRefresh(result);
            return new object[] {
                    retVal};
        }
        
        private void OnTriggerViewStateRefreshCompleted(object state) {
            if ((this.TriggerViewStateRefreshCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.TriggerViewStateRefreshCompleted(this, new TriggerViewStateRefreshCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void TriggerViewStateRefreshAsync(TriggerViewStateRefreshRequest request) {
            this.TriggerViewStateRefreshAsync(request, null);
        }
        
        public void TriggerViewStateRefreshAsync(TriggerViewStateRefreshRequest request, object userState) {
            if ((this.onBeginTriggerViewStateRefreshDelegate == null)) {
                this.onBeginTriggerViewStateRefreshDelegate = new BeginOperationDelegate(this.OnBeginTriggerViewStateRefresh);
            }
            if ((this.onEndTriggerViewStateRefreshDelegate == null)) {
                this.onEndTriggerViewStateRefreshDelegate = new EndOperationDelegate(this.OnEndTriggerViewStateRefresh);
            }
            if ((this.onTriggerViewStateRefreshCompletedDelegate == null)) {
                this.onTriggerViewStateRefreshCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnTriggerViewStateRefreshCompleted);
            }
            base.InvokeAsync(this.onBeginTriggerViewStateRefreshDelegate, new object[] {
                        request}, this.onEndTriggerViewStateRefreshDelegate, this.onTriggerViewStateRefreshCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginTestViewState(TestViewStateRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginTestViewState(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TestViewStateResponse IUBIKContent.EndTestViewState(System.IAsyncResult result) {
            return base.Channel.EndTestViewState(result);
        }
        
        private System.IAsyncResult OnBeginTestViewState(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TestViewStateRequest request = ((TestViewStateRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginTestViewState(request, callback, asyncState);
        }
        
        private object[] OnEndTestViewState(System.IAsyncResult result) {
            TestViewStateResponse retVal = ((IUBIKContent)(this)).EndTestViewState(result);
            return new object[] {
                    retVal};
        }
        
        private void OnTestViewStateCompleted(object state) {
            if ((this.TestViewStateCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.TestViewStateCompleted(this, new TestViewStateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void TestViewStateAsync(TestViewStateRequest request) {
            this.TestViewStateAsync(request, null);
        }
        
        public void TestViewStateAsync(TestViewStateRequest request, object userState) {
            if ((this.onBeginTestViewStateDelegate == null)) {
                this.onBeginTestViewStateDelegate = new BeginOperationDelegate(this.OnBeginTestViewState);
            }
            if ((this.onEndTestViewStateDelegate == null)) {
                this.onEndTestViewStateDelegate = new EndOperationDelegate(this.OnEndTestViewState);
            }
            if ((this.onTestViewStateCompletedDelegate == null)) {
                this.onTestViewStateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnTestViewStateCompleted);
            }
            base.InvokeAsync(this.onBeginTestViewStateDelegate, new object[] {
                        request}, this.onEndTestViewStateDelegate, this.onTestViewStateCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginSystemDiagnosis(SystemDiagnosisRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSystemDiagnosis(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SystemDiagnosisResponse IUBIKContent.EndSystemDiagnosis(System.IAsyncResult result) {
            return base.Channel.EndSystemDiagnosis(result);
        }
        
        private System.IAsyncResult OnBeginSystemDiagnosis(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SystemDiagnosisRequest request = ((SystemDiagnosisRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginSystemDiagnosis(request, callback, asyncState);
        }
        
        private object[] OnEndSystemDiagnosis(System.IAsyncResult result) {
            SystemDiagnosisResponse retVal = ((IUBIKContent)(this)).EndSystemDiagnosis(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSystemDiagnosisCompleted(object state) {
            if ((this.SystemDiagnosisCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SystemDiagnosisCompleted(this, new SystemDiagnosisCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SystemDiagnosisAsync(SystemDiagnosisRequest request) {
            this.SystemDiagnosisAsync(request, null);
        }
        
        public void SystemDiagnosisAsync(SystemDiagnosisRequest request, object userState) {
            if ((this.onBeginSystemDiagnosisDelegate == null)) {
                this.onBeginSystemDiagnosisDelegate = new BeginOperationDelegate(this.OnBeginSystemDiagnosis);
            }
            if ((this.onEndSystemDiagnosisDelegate == null)) {
                this.onEndSystemDiagnosisDelegate = new EndOperationDelegate(this.OnEndSystemDiagnosis);
            }
            if ((this.onSystemDiagnosisCompletedDelegate == null)) {
                this.onSystemDiagnosisCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSystemDiagnosisCompleted);
            }
            base.InvokeAsync(this.onBeginSystemDiagnosisDelegate, new object[] {
                        request}, this.onEndSystemDiagnosisDelegate, this.onSystemDiagnosisCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginUploadDocumentDiagnosis(UploadDocumentDiagnosisRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUploadDocumentDiagnosis(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UploadDocumentDiagnosisResponse IUBIKContent.EndUploadDocumentDiagnosis(System.IAsyncResult result) {
            return base.Channel.EndUploadDocumentDiagnosis(result);
        }
        
        private System.IAsyncResult OnBeginUploadDocumentDiagnosis(object[] inValues, System.AsyncCallback callback, object asyncState) {
            UploadDocumentDiagnosisRequest request = ((UploadDocumentDiagnosisRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginUploadDocumentDiagnosis(request, callback, asyncState);
        }
        
        private object[] OnEndUploadDocumentDiagnosis(System.IAsyncResult result) {
            UploadDocumentDiagnosisResponse retVal = ((IUBIKContent)(this)).EndUploadDocumentDiagnosis(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUploadDocumentDiagnosisCompleted(object state) {
            if ((this.UploadDocumentDiagnosisCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.UploadDocumentDiagnosisCompleted(this, new UploadDocumentDiagnosisCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UploadDocumentDiagnosisAsync(UploadDocumentDiagnosisRequest request) {
            this.UploadDocumentDiagnosisAsync(request, null);
        }
        
        public void UploadDocumentDiagnosisAsync(UploadDocumentDiagnosisRequest request, object userState) {
            if ((this.onBeginUploadDocumentDiagnosisDelegate == null)) {
                this.onBeginUploadDocumentDiagnosisDelegate = new BeginOperationDelegate(this.OnBeginUploadDocumentDiagnosis);
            }
            if ((this.onEndUploadDocumentDiagnosisDelegate == null)) {
                this.onEndUploadDocumentDiagnosisDelegate = new EndOperationDelegate(this.OnEndUploadDocumentDiagnosis);
            }
            if ((this.onUploadDocumentDiagnosisCompletedDelegate == null)) {
                this.onUploadDocumentDiagnosisCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUploadDocumentDiagnosisCompleted);
            }
            base.InvokeAsync(this.onBeginUploadDocumentDiagnosisDelegate, new object[] {
                        request}, this.onEndUploadDocumentDiagnosisDelegate, this.onUploadDocumentDiagnosisCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginDownloadDocumentDiagnosis(DownloadDocumentDiagnosisRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDownloadDocumentDiagnosis(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DownloadDocumentDiagnosisResponse IUBIKContent.EndDownloadDocumentDiagnosis(System.IAsyncResult result) {
            return base.Channel.EndDownloadDocumentDiagnosis(result);
        }
        
        private System.IAsyncResult OnBeginDownloadDocumentDiagnosis(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DownloadDocumentDiagnosisRequest request = ((DownloadDocumentDiagnosisRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginDownloadDocumentDiagnosis(request, callback, asyncState);
        }
        
        private object[] OnEndDownloadDocumentDiagnosis(System.IAsyncResult result) {
            DownloadDocumentDiagnosisResponse retVal = ((IUBIKContent)(this)).EndDownloadDocumentDiagnosis(result);
            return new object[] {
                    retVal};
        }
        
        private void OnDownloadDocumentDiagnosisCompleted(object state) {
            if ((this.DownloadDocumentDiagnosisCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DownloadDocumentDiagnosisCompleted(this, new DownloadDocumentDiagnosisCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DownloadDocumentDiagnosisAsync(DownloadDocumentDiagnosisRequest request) {
            this.DownloadDocumentDiagnosisAsync(request, null);
        }
        
        public void DownloadDocumentDiagnosisAsync(DownloadDocumentDiagnosisRequest request, object userState) {
            if ((this.onBeginDownloadDocumentDiagnosisDelegate == null)) {
                this.onBeginDownloadDocumentDiagnosisDelegate = new BeginOperationDelegate(this.OnBeginDownloadDocumentDiagnosis);
            }
            if ((this.onEndDownloadDocumentDiagnosisDelegate == null)) {
                this.onEndDownloadDocumentDiagnosisDelegate = new EndOperationDelegate(this.OnEndDownloadDocumentDiagnosis);
            }
            if ((this.onDownloadDocumentDiagnosisCompletedDelegate == null)) {
                this.onDownloadDocumentDiagnosisCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDownloadDocumentDiagnosisCompleted);
            }
            base.InvokeAsync(this.onBeginDownloadDocumentDiagnosisDelegate, new object[] {
                        request}, this.onEndDownloadDocumentDiagnosisDelegate, this.onDownloadDocumentDiagnosisCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginServiceURLDiagnosis(ServiceURLDiagnosisRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginServiceURLDiagnosis(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ServiceURLDiagnosisResponse IUBIKContent.EndServiceURLDiagnosis(System.IAsyncResult result) {
            return base.Channel.EndServiceURLDiagnosis(result);
        }
        
        private System.IAsyncResult OnBeginServiceURLDiagnosis(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ServiceURLDiagnosisRequest request = ((ServiceURLDiagnosisRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginServiceURLDiagnosis(request, callback, asyncState);
        }
        
        private object[] OnEndServiceURLDiagnosis(System.IAsyncResult result) {
            ServiceURLDiagnosisResponse retVal = ((IUBIKContent)(this)).EndServiceURLDiagnosis(result);
            return new object[] {
                    retVal};
        }
        
        private void OnServiceURLDiagnosisCompleted(object state) {
            if ((this.ServiceURLDiagnosisCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ServiceURLDiagnosisCompleted(this, new ServiceURLDiagnosisCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ServiceURLDiagnosisAsync(ServiceURLDiagnosisRequest request) {
            this.ServiceURLDiagnosisAsync(request, null);
        }
        
        public void ServiceURLDiagnosisAsync(ServiceURLDiagnosisRequest request, object userState) {
            if ((this.onBeginServiceURLDiagnosisDelegate == null)) {
                this.onBeginServiceURLDiagnosisDelegate = new BeginOperationDelegate(this.OnBeginServiceURLDiagnosis);
            }
            if ((this.onEndServiceURLDiagnosisDelegate == null)) {
                this.onEndServiceURLDiagnosisDelegate = new EndOperationDelegate(this.OnEndServiceURLDiagnosis);
            }
            if ((this.onServiceURLDiagnosisCompletedDelegate == null)) {
                this.onServiceURLDiagnosisCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnServiceURLDiagnosisCompleted);
            }
            base.InvokeAsync(this.onBeginServiceURLDiagnosisDelegate, new object[] {
                        request}, this.onEndServiceURLDiagnosisDelegate, this.onServiceURLDiagnosisCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginGetLiveValues(GetLiveValuesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLiveValues(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetLiveValuesResponse IUBIKContent.EndGetLiveValues(System.IAsyncResult result) {
            return base.Channel.EndGetLiveValues(result);
        }
        
        private System.IAsyncResult OnBeginGetLiveValues(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetLiveValuesRequest request = ((GetLiveValuesRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginGetLiveValues(request, callback, asyncState);
        }
        
        private object[] OnEndGetLiveValues(System.IAsyncResult result) {
            GetLiveValuesResponse retVal = ((IUBIKContent)(this)).EndGetLiveValues(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetLiveValuesCompleted(object state) {
            if ((this.GetLiveValuesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetLiveValuesCompleted(this, new GetLiveValuesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetLiveValuesAsync(GetLiveValuesRequest request) {
            this.GetLiveValuesAsync(request, null);
        }
        
        public void GetLiveValuesAsync(GetLiveValuesRequest request, object userState) {
            if ((this.onBeginGetLiveValuesDelegate == null)) {
                this.onBeginGetLiveValuesDelegate = new BeginOperationDelegate(this.OnBeginGetLiveValues);
            }
            if ((this.onEndGetLiveValuesDelegate == null)) {
                this.onEndGetLiveValuesDelegate = new EndOperationDelegate(this.OnEndGetLiveValues);
            }
            if ((this.onGetLiveValuesCompletedDelegate == null)) {
                this.onGetLiveValuesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLiveValuesCompleted);
            }
            base.InvokeAsync(this.onBeginGetLiveValuesDelegate, new object[] {
                        request}, this.onEndGetLiveValuesDelegate, this.onGetLiveValuesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginGetLiveValueServerStatus(GetLiveValueServerStatusRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLiveValueServerStatus(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetLiveValueServerStatusResponse IUBIKContent.EndGetLiveValueServerStatus(System.IAsyncResult result) {
            return base.Channel.EndGetLiveValueServerStatus(result);
        }
        
        private System.IAsyncResult OnBeginGetLiveValueServerStatus(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetLiveValueServerStatusRequest request = ((GetLiveValueServerStatusRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginGetLiveValueServerStatus(request, callback, asyncState);
        }
        
        private object[] OnEndGetLiveValueServerStatus(System.IAsyncResult result) {
            GetLiveValueServerStatusResponse retVal = ((IUBIKContent)(this)).EndGetLiveValueServerStatus(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetLiveValueServerStatusCompleted(object state) {
            if ((this.GetLiveValueServerStatusCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetLiveValueServerStatusCompleted(this, new GetLiveValueServerStatusCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetLiveValueServerStatusAsync(GetLiveValueServerStatusRequest request) {
            this.GetLiveValueServerStatusAsync(request, null);
        }
        
        public void GetLiveValueServerStatusAsync(GetLiveValueServerStatusRequest request, object userState) {
            if ((this.onBeginGetLiveValueServerStatusDelegate == null)) {
                this.onBeginGetLiveValueServerStatusDelegate = new BeginOperationDelegate(this.OnBeginGetLiveValueServerStatus);
            }
            if ((this.onEndGetLiveValueServerStatusDelegate == null)) {
                this.onEndGetLiveValueServerStatusDelegate = new EndOperationDelegate(this.OnEndGetLiveValueServerStatus);
            }
            if ((this.onGetLiveValueServerStatusCompletedDelegate == null)) {
                this.onGetLiveValueServerStatusCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLiveValueServerStatusCompleted);
            }
            base.InvokeAsync(this.onBeginGetLiveValueServerStatusDelegate, new object[] {
                        request}, this.onEndGetLiveValueServerStatusDelegate, this.onGetLiveValueServerStatusCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKContent.BeginGetVersion(GetVersionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVersion(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetVersionResponse IUBIKContent.EndGetVersion(System.IAsyncResult result) {
            return base.Channel.EndGetVersion(result);
        }
        
        private System.IAsyncResult OnBeginGetVersion(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetVersionRequest request = ((GetVersionRequest)(inValues[0]));
            return ((IUBIKContent)(this)).BeginGetVersion(request, callback, asyncState);
        }
        
        private object[] OnEndGetVersion(System.IAsyncResult result) {
            GetVersionResponse retVal = ((IUBIKContent)(this)).EndGetVersion(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetVersionCompleted(object state) {
            if ((this.GetVersionCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetVersionCompleted(this, new GetVersionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVersionAsync(GetVersionRequest request) {
            this.GetVersionAsync(request, null);
        }
        
        public void GetVersionAsync(GetVersionRequest request, object userState) {
            if ((this.onBeginGetVersionDelegate == null)) {
                this.onBeginGetVersionDelegate = new BeginOperationDelegate(this.OnBeginGetVersion);
            }
            if ((this.onEndGetVersionDelegate == null)) {
                this.onEndGetVersionDelegate = new EndOperationDelegate(this.OnEndGetVersion);
            }
            if ((this.onGetVersionCompletedDelegate == null)) {
                this.onGetVersionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVersionCompleted);
            }
            base.InvokeAsync(this.onBeginGetVersionDelegate, new object[] {
                        request}, this.onEndGetVersionDelegate, this.onGetVersionCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        private void OnOpenCompleted(object state) {
            if ((this.OpenCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        private void OnCloseCompleted(object state) {
            if ((this.CloseCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override IUBIKContent CreateChannel() {
            return new CYVIVEXContentClientChannel(this);
        }
        
        private class CYVIVEXContentClientChannel : ChannelBase<IUBIKContent>, IUBIKContent {
            
            public CYVIVEXContentClientChannel(System.ServiceModel.ClientBase<IUBIKContent> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginAuthenticate(AuthenticateRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("Authenticate", _args, callback, asyncState);
                return _result;
            }
            
            public AuthenticateResponse EndAuthenticate(System.IAsyncResult result) {
                object[] _args = new object[0];
                AuthenticateResponse _result = ((AuthenticateResponse)(base.EndInvoke("Authenticate", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetMetaDefinitions(GetMetaDefinitionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetMetaDefinitions", _args, callback, asyncState);
                return _result;
            }
            
            public GetMetaDefinitionsResponse EndGetMetaDefinitions(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetMetaDefinitionsResponse _result = ((GetMetaDefinitionsResponse)(base.EndInvoke("GetMetaDefinitions", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetContent(GetContentRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetContent", _args, callback, asyncState);
                return _result;
            }
            
            public GetContentResponse EndGetContent(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetContentResponse _result = ((GetContentResponse)(base.EndInvoke("GetContent", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetInfrastructure(GetInfrastructureRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetInfrastructure", _args, callback, asyncState);
                return _result;
            }
            
            public GetInfrastructureResponse EndGetInfrastructure(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetInfrastructureResponse _result = ((GetInfrastructureResponse)(base.EndInvoke("GetInfrastructure", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetRootObjects(GetRootObjectsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetRootObjects", _args, callback, asyncState);
                return _result;
            }
            
            public GetRootObjectsResponse EndGetRootObjects(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetRootObjectsResponse _result = ((GetRootObjectsResponse)(base.EndInvoke("GetRootObjects", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetNextContentLevelDefinitions(GetNextContentLevelDefinitionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetNextContentLevelDefinitions", _args, callback, asyncState);
                return _result;
            }
            
            public GetNextContentLevelDefinitionsResponse EndGetNextContentLevelDefinitions(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetNextContentLevelDefinitionsResponse _result = ((GetNextContentLevelDefinitionsResponse)(base.EndInvoke("GetNextContentLevelDefinitions", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetNextContentLevel(GetNextContentLevelRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetNextContentLevel", _args, callback, asyncState);
                return _result;
            }
            
            public GetNextContentLevelResponse EndGetNextContentLevel(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetNextContentLevelResponse _result = ((GetNextContentLevelResponse)(base.EndInvoke("GetNextContentLevel", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetPreviousContentLevel(GetPreviousContentLevelRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetPreviousContentLevel", _args, callback, asyncState);
                return _result;
            }
            
            public GetPreviousContentLevelResponse EndGetPreviousContentLevel(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetPreviousContentLevelResponse _result = ((GetPreviousContentLevelResponse)(base.EndInvoke("GetPreviousContentLevel", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginUpdateContent(UpdateContentRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("UpdateContent", _args, callback, asyncState);
                return _result;
            }
            
            public UpdateContentResponse EndUpdateContent(System.IAsyncResult result) {
                object[] _args = new object[0];
                UpdateContentResponse _result = ((UpdateContentResponse)(base.EndInvoke("UpdateContent", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginUpdateContents(UpdateContentsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("UpdateContents", _args, callback, asyncState);
                return _result;
            }
            
            public UpdateContentsResponse EndUpdateContents(System.IAsyncResult result) {
                object[] _args = new object[0];
                UpdateContentsResponse _result = ((UpdateContentsResponse)(base.EndInvoke("UpdateContents", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginCreateContent(CreateContentRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateContent", _args, callback, asyncState);
                return _result;
            }
            
            public CreateContentResponse EndCreateContent(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateContentResponse _result = ((CreateContentResponse)(base.EndInvoke("CreateContent", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginDownloadDocument(DownloadDocumentRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DownloadDocument", _args, callback, asyncState);
                return _result;
            }
            
            public DownloadDocumentResponse EndDownloadDocument(System.IAsyncResult result) {
                object[] _args = new object[0];
                DownloadDocumentResponse _result = ((DownloadDocumentResponse)(base.EndInvoke("DownloadDocument", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginUploadDocument(UploadDocumentRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("UploadDocument", _args, callback, asyncState);
                return _result;
            }
            
            public UploadDocumentResponse EndUploadDocument(System.IAsyncResult result) {
                object[] _args = new object[0];
                UploadDocumentResponse _result = ((UploadDocumentResponse)(base.EndInvoke("UploadDocument", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginDestroyAll(DestroyAllRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DestroyAll", _args, callback, asyncState);
                return _result;
            }
            
            public DestroyAllResponse EndDestroyAll(System.IAsyncResult result) {
                object[] _args = new object[0];
                DestroyAllResponse _result = ((DestroyAllResponse)(base.EndInvoke("DestroyAll", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetContentDeltas(GetContentDeltasRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetContentDeltas", _args, callback, asyncState);
                return _result;
            }
            
            public GetContentDeltasResponse EndGetContentDeltas(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetContentDeltasResponse _result = ((GetContentDeltasResponse)(base.EndInvoke("GetContentDeltas", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetRootContentDeltas(GetRootContentDeltasRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetRootContentDeltas", _args, callback, asyncState);
                return _result;
            }
            
            public GetRootContentDeltasResponse EndGetRootContentDeltas(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetRootContentDeltasResponse _result = ((GetRootContentDeltasResponse)(base.EndInvoke("GetRootContentDeltas", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetInfrastructureContentDeltas(GetInfrastructureContentDeltasRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetInfrastructureContentDeltas", _args, callback, asyncState);
                return _result;
            }
            
            public GetInfrastructureContentDeltasResponse EndGetInfrastructureContentDeltas(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetInfrastructureContentDeltasResponse _result = ((GetInfrastructureContentDeltasResponse)(base.EndInvoke("GetInfrastructureContentDeltas", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetHierarchyDeltas(GetHierarchyDeltasRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetHierarchyDeltas", _args, callback, asyncState);
                return _result;
            }
            
            public GetHierarchyDeltasResponse EndGetHierarchyDeltas(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetHierarchyDeltasResponse _result = ((GetHierarchyDeltasResponse)(base.EndInvoke("GetHierarchyDeltas", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginUploadFile(UploadFileRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("UploadFile", _args, callback, asyncState);
                return _result;
            }
            
            public UploadFileResponse EndUploadFile(System.IAsyncResult result) {
                object[] _args = new object[0];
                UploadFileResponse _result = ((UploadFileResponse)(base.EndInvoke("UploadFile", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginUpdateContentList(UpdateContentListRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("UpdateContentList", _args, callback, asyncState);
                return _result;
            }
            
            public UpdateContentListResponse EndUpdateContentList(System.IAsyncResult result) {
                object[] _args = new object[0];
                UpdateContentListResponse _result = ((UpdateContentListResponse)(base.EndInvoke("UpdateContentList", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginUpdateSingleContent(UpdateSingleContentRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("UpdateSingleContent", _args, callback, asyncState);
                return _result;
            }
            
            public UpdateSingleContentResponse EndUpdateSingleContent(System.IAsyncResult result) {
                object[] _args = new object[0];
                UpdateSingleContentResponse _result = ((UpdateSingleContentResponse)(base.EndInvoke("UpdateSingleContent", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginCreateSingleContent(CreateSingleContentRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateSingleContent", _args, callback, asyncState);
                return _result;
            }
            
            public CreateSingleContentResponse EndCreateSingleContent(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateSingleContentResponse _result = ((CreateSingleContentResponse)(base.EndInvoke("CreateSingleContent", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginDownloadDocumentV212(DownloadDocumentV212Request request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DownloadDocumentV212", _args, callback, asyncState);
                return _result;
            }
            
            public DownloadDocumentV212Response EndDownloadDocumentV212(System.IAsyncResult result) {
                object[] _args = new object[0];
                DownloadDocumentV212Response _result = ((DownloadDocumentV212Response)(base.EndInvoke("DownloadDocumentV212", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetMetaDefinitionsV212(GetMetaDefinitionsV212Request request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetMetaDefinitionsV212", _args, callback, asyncState);
                return _result;
            }
            
            public GetMetaDefinitionsV212Response EndGetMetaDefinitionsV212(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetMetaDefinitionsV212Response _result = ((GetMetaDefinitionsV212Response)(base.EndInvoke("GetMetaDefinitionsV212", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetHierarchyDeltasV212(GetHierarchyDeltasV212Request request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetHierarchyDeltasV212", _args, callback, asyncState);
                return _result;
            }
            
            public GetHierarchyDeltasV212Response EndGetHierarchyDeltasV212(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetHierarchyDeltasV212Response _result = ((GetHierarchyDeltasV212Response)(base.EndInvoke("GetHierarchyDeltasV212", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginUpdateContentListV212(UpdateContentListV212Request request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("UpdateContentListV212", _args, callback, asyncState);
                return _result;
            }
            
            public UpdateContentListV212Response EndUpdateContentListV212(System.IAsyncResult result) {
                object[] _args = new object[0];
                UpdateContentListV212Response _result = ((UpdateContentListV212Response)(base.EndInvoke("UpdateContentListV212", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginUpdateSingleContentV212(UpdateSingleContentV212Request request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("UpdateSingleContentV212", _args, callback, asyncState);
                return _result;
            }
            
            public UpdateSingleContentV212Response EndUpdateSingleContentV212(System.IAsyncResult result) {
                object[] _args = new object[0];
                UpdateSingleContentV212Response _result = ((UpdateSingleContentV212Response)(base.EndInvoke("UpdateSingleContentV212", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginCreateSingleContentV212(CreateSingleContentV212Request request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateSingleContentV212", _args, callback, asyncState);
                return _result;
            }
            
            public CreateSingleContentV212Response EndCreateSingleContentV212(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateSingleContentV212Response _result = ((CreateSingleContentV212Response)(base.EndInvoke("CreateSingleContentV212", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginDownloadCustomImages(DownloadCustomImagesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DownloadCustomImages", _args, callback, asyncState);
                return _result;
            }
            
            public DownloadCustomImagesResponse EndDownloadCustomImages(System.IAsyncResult result) {
                object[] _args = new object[0];
                DownloadCustomImagesResponse _result = ((DownloadCustomImagesResponse)(base.EndInvoke("DownloadCustomImages", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetViewStateInformation(GetViewStateInformationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetViewStateInformation", _args, callback, asyncState);
                return _result;
            }
            
            public GetViewStateInformationResponse EndGetViewStateInformation(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetViewStateInformationResponse _result = ((GetViewStateInformationResponse)(base.EndInvoke("GetViewStateInformation", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginTriggerViewStateRefresh(TriggerViewStateRefreshRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("TriggerViewStateRefresh", _args, callback, asyncState);
                return _result;
            }
            
            public TriggerViewStateRefreshResponse EndTriggerViewStateRefresh(System.IAsyncResult result) {
                object[] _args = new object[0];
                TriggerViewStateRefreshResponse _result = ((TriggerViewStateRefreshResponse)(base.EndInvoke("TriggerViewStateRefresh", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginTestViewState(TestViewStateRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("TestViewState", _args, callback, asyncState);
                return _result;
            }
            
            public TestViewStateResponse EndTestViewState(System.IAsyncResult result) {
                object[] _args = new object[0];
                TestViewStateResponse _result = ((TestViewStateResponse)(base.EndInvoke("TestViewState", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSystemDiagnosis(SystemDiagnosisRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SystemDiagnosis", _args, callback, asyncState);
                return _result;
            }
            
            public SystemDiagnosisResponse EndSystemDiagnosis(System.IAsyncResult result) {
                object[] _args = new object[0];
                SystemDiagnosisResponse _result = ((SystemDiagnosisResponse)(base.EndInvoke("SystemDiagnosis", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginUploadDocumentDiagnosis(UploadDocumentDiagnosisRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("UploadDocumentDiagnosis", _args, callback, asyncState);
                return _result;
            }
            
            public UploadDocumentDiagnosisResponse EndUploadDocumentDiagnosis(System.IAsyncResult result) {
                object[] _args = new object[0];
                UploadDocumentDiagnosisResponse _result = ((UploadDocumentDiagnosisResponse)(base.EndInvoke("UploadDocumentDiagnosis", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginDownloadDocumentDiagnosis(DownloadDocumentDiagnosisRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DownloadDocumentDiagnosis", _args, callback, asyncState);
                return _result;
            }
            
            public DownloadDocumentDiagnosisResponse EndDownloadDocumentDiagnosis(System.IAsyncResult result) {
                object[] _args = new object[0];
                DownloadDocumentDiagnosisResponse _result = ((DownloadDocumentDiagnosisResponse)(base.EndInvoke("DownloadDocumentDiagnosis", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginServiceURLDiagnosis(ServiceURLDiagnosisRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("ServiceURLDiagnosis", _args, callback, asyncState);
                return _result;
            }
            
            public ServiceURLDiagnosisResponse EndServiceURLDiagnosis(System.IAsyncResult result) {
                object[] _args = new object[0];
                ServiceURLDiagnosisResponse _result = ((ServiceURLDiagnosisResponse)(base.EndInvoke("ServiceURLDiagnosis", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetLiveValues(GetLiveValuesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetLiveValues", _args, callback, asyncState);
                return _result;
            }
            
            public GetLiveValuesResponse EndGetLiveValues(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetLiveValuesResponse _result = ((GetLiveValuesResponse)(base.EndInvoke("GetLiveValues", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetLiveValueServerStatus(GetLiveValueServerStatusRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetLiveValueServerStatus", _args, callback, asyncState);
                return _result;
            }
            
            public GetLiveValueServerStatusResponse EndGetLiveValueServerStatus(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetLiveValueServerStatusResponse _result = ((GetLiveValueServerStatusResponse)(base.EndInvoke("GetLiveValueServerStatus", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetVersion(GetVersionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetVersion", _args, callback, asyncState);
                return _result;
            }
            
            public GetVersionResponse EndGetVersion(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetVersionResponse _result = ((GetVersionResponse)(base.EndInvoke("GetVersion", _args, result)));
                return _result;
            }
        }
        
        /// <summary>
        /// Enum listing the endpoint configurations
        /// </summary>
        public enum EndpointConfiguration {
            WSHttpBinding_IUBIKContent,
            BasicHttpBinding_IUBIKContent,
            // The names the WinX sync handler uses: the SOAP endpoint, and the SOAP11 one.
            BasicHttpBinding_CYVIVEXContent = WSHttpBinding_IUBIKContent,
            BasicHttpBinding_CYVIVEXContent1 = BasicHttpBinding_IUBIKContent,
        }
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.WSHttpBinding_IUBIKContent)) {
                System.ServiceModel.Channels.CustomBinding result = new System.ServiceModel.Channels.CustomBinding();
                System.ServiceModel.Channels.TextMessageEncodingBindingElement textBindingElement = new System.ServiceModel.Channels.TextMessageEncodingBindingElement();
                result.Elements.Add(textBindingElement);
                System.ServiceModel.Channels.HttpsTransportBindingElement httpsBindingElement = new System.ServiceModel.Channels.HttpsTransportBindingElement();
                httpsBindingElement.MaxBufferSize = int.MaxValue;
                httpsBindingElement.MaxReceivedMessageSize = 2147483647;
                result.Elements.Add(httpsBindingElement);
                return result;
            }
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IUBIKContent)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.MaxReceivedMessageSize = 2147483647;
                result.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.Transport;
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.WSHttpBinding_IUBIKContent)) {
                return new System.ServiceModel.EndpointAddress("https://content.example/CYVIVEX/CONTENT/CYVIVEXContent.svc/SOAP");
            }
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IUBIKContent)) {
                return new System.ServiceModel.EndpointAddress("https://content.example/CYVIVEX/CONTENT/CYVIVEXContent.svc/SOAP" +
                        "11");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
    }
}
