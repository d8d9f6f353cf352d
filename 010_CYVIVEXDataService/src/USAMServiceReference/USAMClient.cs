namespace CYVIVEX.DataService.USAMServiceReference {
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class USAMClient : System.ServiceModel.ClientBase<IUSAM>, IUSAM {
        private System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate onBeginRestartDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate onEndRestartDelegate;

        private System.Threading.SendOrPostCallback onRestartCompletedDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate onBeginSessionInformationDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate onEndSessionInformationDelegate;

        private System.Threading.SendOrPostCallback onSessionInformationCompletedDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate onBeginAuthenticateDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate onEndAuthenticateDelegate;

        private System.Threading.SendOrPostCallback onAuthenticateCompletedDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate onBeginInternalAuthenticateDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate onEndInternalAuthenticateDelegate;

        private System.Threading.SendOrPostCallback onInternalAuthenticateCompletedDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate onBeginRegisterSessionDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate onEndRegisterSessionDelegate;

        private System.Threading.SendOrPostCallback onRegisterSessionCompletedDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate onBeginDeRegisterSessionDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate onEndDeRegisterSessionDelegate;

        private System.Threading.SendOrPostCallback onDeRegisterSessionCompletedDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate onBeginTokenValidityDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate onEndTokenValidityDelegate;

        private System.Threading.SendOrPostCallback onTokenValidityCompletedDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate onBeginTerminateSessionDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate onEndTerminateSessionDelegate;

        private System.Threading.SendOrPostCallback onTerminateSessionCompletedDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate onBeginTerminateAllSessionDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate onEndTerminateAllSessionDelegate;

        private System.Threading.SendOrPostCallback onTerminateAllSessionCompletedDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate onBeginGetVersionDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate onEndGetVersionDelegate;

        private System.Threading.SendOrPostCallback onGetVersionCompletedDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate onBeginAuthenticate_V223Delegate;

        private System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate onEndAuthenticate_V223Delegate;

        private System.Threading.SendOrPostCallback onAuthenticate_V223CompletedDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate onBeginInternalAuthenticate_V223Delegate;

        private System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate onEndInternalAuthenticate_V223Delegate;

        private System.Threading.SendOrPostCallback onInternalAuthenticate_V223CompletedDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate onBeginRegisterSessionV250Delegate;

        private System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate onEndRegisterSessionV250Delegate;

        private System.Threading.SendOrPostCallback onRegisterSessionV250CompletedDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate onBeginOpenDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate onEndOpenDelegate;

        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate onBeginCloseDelegate;

        private System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate onEndCloseDelegate;

        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;

        /// <remarks/>
        public event System.EventHandler<RestartCompletedEventArgs> RestartCompleted;
        
        /// <remarks/>
        public event System.EventHandler<SessionInformationCompletedEventArgs> SessionInformationCompleted;
        
        /// <remarks/>
        public event System.EventHandler<AuthenticateCompletedEventArgs> AuthenticateCompleted;
        
        /// <remarks/>
        public event System.EventHandler<InternalAuthenticateCompletedEventArgs> InternalAuthenticateCompleted;
        
        /// <remarks/>
        public event System.EventHandler<RegisterSessionCompletedEventArgs> RegisterSessionCompleted;
        
        /// <remarks/>
        public event System.EventHandler<DeRegisterSessionCompletedEventArgs> DeRegisterSessionCompleted;
        
        /// <remarks/>
        public event System.EventHandler<TokenValidityCompletedEventArgs> TokenValidityCompleted;
        
        /// <remarks/>
        public event System.EventHandler<TerminateSessionCompletedEventArgs> TerminateSessionCompleted;
        
        /// <remarks/>
        public event System.EventHandler<TerminateAllSessionCompletedEventArgs> TerminateAllSessionCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetVersionCompletedEventArgs> GetVersionCompleted;
        
        /// <remarks/>
        public event System.EventHandler<Authenticate_V223CompletedEventArgs> Authenticate_V223Completed;
        
        /// <remarks/>
        public event System.EventHandler<InternalAuthenticate_V223CompletedEventArgs> InternalAuthenticate_V223Completed;
        
        /// <remarks/>
        public event System.EventHandler<RegisterSessionV250CompletedEventArgs> RegisterSessionV250Completed;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;

        /// <remarks/>
        public USAMClient(USAMClient.EndpointConfiguration endpointConfiguration) : 
                base(USAMClient.GetBindingForEndpoint(endpointConfiguration), USAMClient.GetEndpointAddress(endpointConfiguration)) {
        }
        
        /// <remarks/>
        public USAMClient(USAMClient.EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(USAMClient.GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
        }
        
        /// <remarks/>
        public USAMClient(USAMClient.EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(USAMClient.GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
        }
        
        /// <remarks/>
        public USAMClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <remarks/>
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
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains a" +
                            "n HttpCookieContainerBindingElement.");
                }
            }
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUSAM.BeginRestart(RestartRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRestart(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RestartResponse IUSAM.EndRestart(System.IAsyncResult result) {
            return base.Channel.EndRestart(result);
        }
        
        private System.IAsyncResult OnBeginRestart(object[] inValues, System.AsyncCallback callback, object asyncState) {
            RestartRequest request = ((RestartRequest)(inValues[0]));
            return ((IUSAM)(this)).BeginRestart(request, callback, asyncState);
        }
        
        private object[] OnEndRestart(System.IAsyncResult result) {
            RestartResponse retVal = ((IUSAM)(this)).EndRestart(result);
            return new object[] {
                    retVal};
        }
        
        private void OnRestartCompleted(object state) {
            if ((this.RestartCompleted != null)) {
                System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs)(state));
                this.RestartCompleted(this, new RestartCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void RestartAsync(RestartRequest request) {
            this.RestartAsync(request, null);
        }
        
        /// <remarks/>
        public void RestartAsync(RestartRequest request, object userState) {
            if ((this.onBeginRestartDelegate == null)) {
                this.onBeginRestartDelegate = new System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate(this.OnBeginRestart);
            }
            if ((this.onEndRestartDelegate == null)) {
                this.onEndRestartDelegate = new System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate(this.OnEndRestart);
            }
            if ((this.onRestartCompletedDelegate == null)) {
                this.onRestartCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRestartCompleted);
            }
            base.InvokeAsync(this.onBeginRestartDelegate, new object[] {
                        request}, this.onEndRestartDelegate, this.onRestartCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUSAM.BeginSessionInformation(SessionInformationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSessionInformation(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SessionInformationResponse IUSAM.EndSessionInformation(System.IAsyncResult result) {
            return base.Channel.EndSessionInformation(result);
        }
        
        private System.IAsyncResult OnBeginSessionInformation(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SessionInformationRequest request = ((SessionInformationRequest)(inValues[0]));
            return ((IUSAM)(this)).BeginSessionInformation(request, callback, asyncState);
        }
        
        private object[] OnEndSessionInformation(System.IAsyncResult result) {
            SessionInformationResponse retVal = ((IUSAM)(this)).EndSessionInformation(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSessionInformationCompleted(object state) {
            if ((this.SessionInformationCompleted != null)) {
                System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs)(state));
                this.SessionInformationCompleted(this, new SessionInformationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SessionInformationAsync(SessionInformationRequest request) {
            this.SessionInformationAsync(request, null);
        }
        
        /// <remarks/>
        public void SessionInformationAsync(SessionInformationRequest request, object userState) {
            if ((this.onBeginSessionInformationDelegate == null)) {
                this.onBeginSessionInformationDelegate = new System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate(this.OnBeginSessionInformation);
            }
            if ((this.onEndSessionInformationDelegate == null)) {
                this.onEndSessionInformationDelegate = new System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate(this.OnEndSessionInformation);
            }
            if ((this.onSessionInformationCompletedDelegate == null)) {
                this.onSessionInformationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSessionInformationCompleted);
            }
            base.InvokeAsync(this.onBeginSessionInformationDelegate, new object[] {
                        request}, this.onEndSessionInformationDelegate, this.onSessionInformationCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUSAM.BeginAuthenticate(AuthenticateRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAuthenticate(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AuthenticateResponse IUSAM.EndAuthenticate(System.IAsyncResult result) {
            return base.Channel.EndAuthenticate(result);
        }
        
        private System.IAsyncResult OnBeginAuthenticate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            AuthenticateRequest request = ((AuthenticateRequest)(inValues[0]));
            return ((IUSAM)(this)).BeginAuthenticate(request, callback, asyncState);
        }
        
        private object[] OnEndAuthenticate(System.IAsyncResult result) {
            AuthenticateResponse retVal = ((IUSAM)(this)).EndAuthenticate(result);
            return new object[] {
                    retVal};
        }
        
        private void OnAuthenticateCompleted(object state) {
            if ((this.AuthenticateCompleted != null)) {
                System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs)(state));
                this.AuthenticateCompleted(this, new AuthenticateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void AuthenticateAsync(AuthenticateRequest request) {
            this.AuthenticateAsync(request, null);
        }
        
        /// <remarks/>
        public void AuthenticateAsync(AuthenticateRequest request, object userState) {
            if ((this.onBeginAuthenticateDelegate == null)) {
                this.onBeginAuthenticateDelegate = new System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate(this.OnBeginAuthenticate);
            }
            if ((this.onEndAuthenticateDelegate == null)) {
                this.onEndAuthenticateDelegate = new System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate(this.OnEndAuthenticate);
            }
            if ((this.onAuthenticateCompletedDelegate == null)) {
                this.onAuthenticateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAuthenticateCompleted);
            }
            base.InvokeAsync(this.onBeginAuthenticateDelegate, new object[] {
                        request}, this.onEndAuthenticateDelegate, this.onAuthenticateCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUSAM.BeginInternalAuthenticate(InternalAuthenticateRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginInternalAuthenticate(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        InternalAuthenticateResponse IUSAM.EndInternalAuthenticate(System.IAsyncResult result) {
            return base.Channel.EndInternalAuthenticate(result);
        }
        
        private System.IAsyncResult OnBeginInternalAuthenticate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            InternalAuthenticateRequest request = ((InternalAuthenticateRequest)(inValues[0]));
            return ((IUSAM)(this)).BeginInternalAuthenticate(request, callback, asyncState);
        }
        
        private object[] OnEndInternalAuthenticate(System.IAsyncResult result) {
            InternalAuthenticateResponse retVal = ((IUSAM)(this)).EndInternalAuthenticate(result);
            return new object[] {
                    retVal};
        }
        
        private void OnInternalAuthenticateCompleted(object state) {
            if ((this.InternalAuthenticateCompleted != null)) {
                System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs)(state));
                this.InternalAuthenticateCompleted(this, new InternalAuthenticateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void InternalAuthenticateAsync(InternalAuthenticateRequest request) {
            this.InternalAuthenticateAsync(request, null);
        }
        
        /// <remarks/>
        public void InternalAuthenticateAsync(InternalAuthenticateRequest request, object userState) {
            if ((this.onBeginInternalAuthenticateDelegate == null)) {
                this.onBeginInternalAuthenticateDelegate = new System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate(this.OnBeginInternalAuthenticate);
            }
            if ((this.onEndInternalAuthenticateDelegate == null)) {
                this.onEndInternalAuthenticateDelegate = new System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate(this.OnEndInternalAuthenticate);
            }
            if ((this.onInternalAuthenticateCompletedDelegate == null)) {
                this.onInternalAuthenticateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInternalAuthenticateCompleted);
            }
            base.InvokeAsync(this.onBeginInternalAuthenticateDelegate, new object[] {
                        request}, this.onEndInternalAuthenticateDelegate, this.onInternalAuthenticateCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUSAM.BeginRegisterSession(RegisterSessionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRegisterSession(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RegisterSessionResponse IUSAM.EndRegisterSession(System.IAsyncResult result) {
            return base.Channel.EndRegisterSession(result);
        }
        
        private System.IAsyncResult OnBeginRegisterSession(object[] inValues, System.AsyncCallback callback, object asyncState) {
            RegisterSessionRequest request = ((RegisterSessionRequest)(inValues[0]));
            return ((IUSAM)(this)).BeginRegisterSession(request, callback, asyncState);
        }
        
        private object[] OnEndRegisterSession(System.IAsyncResult result) {
            RegisterSessionResponse retVal = ((IUSAM)(this)).EndRegisterSession(result);
            return new object[] {
                    retVal};
        }
        
        private void OnRegisterSessionCompleted(object state) {
            if ((this.RegisterSessionCompleted != null)) {
                System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs)(state));
                this.RegisterSessionCompleted(this, new RegisterSessionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void RegisterSessionAsync(RegisterSessionRequest request) {
            this.RegisterSessionAsync(request, null);
        }
        
        /// <remarks/>
        public void RegisterSessionAsync(RegisterSessionRequest request, object userState) {
            if ((this.onBeginRegisterSessionDelegate == null)) {
                this.onBeginRegisterSessionDelegate = new System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate(this.OnBeginRegisterSession);
            }
            if ((this.onEndRegisterSessionDelegate == null)) {
                this.onEndRegisterSessionDelegate = new System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate(this.OnEndRegisterSession);
            }
            if ((this.onRegisterSessionCompletedDelegate == null)) {
                this.onRegisterSessionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRegisterSessionCompleted);
            }
            base.InvokeAsync(this.onBeginRegisterSessionDelegate, new object[] {
                        request}, this.onEndRegisterSessionDelegate, this.onRegisterSessionCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUSAM.BeginDeRegisterSession(DeRegisterSessionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeRegisterSession(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeRegisterSessionResponse IUSAM.EndDeRegisterSession(System.IAsyncResult result) {
            return base.Channel.EndDeRegisterSession(result);
        }
        
        private System.IAsyncResult OnBeginDeRegisterSession(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DeRegisterSessionRequest request = ((DeRegisterSessionRequest)(inValues[0]));
            return ((IUSAM)(this)).BeginDeRegisterSession(request, callback, asyncState);
        }
        
        private object[] OnEndDeRegisterSession(System.IAsyncResult result) {
            DeRegisterSessionResponse retVal = ((IUSAM)(this)).EndDeRegisterSession(result);
            return new object[] {
                    retVal};
        }
        
        private void OnDeRegisterSessionCompleted(object state) {
            if ((this.DeRegisterSessionCompleted != null)) {
                System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs)(state));
                this.DeRegisterSessionCompleted(this, new DeRegisterSessionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void DeRegisterSessionAsync(DeRegisterSessionRequest request) {
            this.DeRegisterSessionAsync(request, null);
        }
        
        /// <remarks/>
        public void DeRegisterSessionAsync(DeRegisterSessionRequest request, object userState) {
            if ((this.onBeginDeRegisterSessionDelegate == null)) {
                this.onBeginDeRegisterSessionDelegate = new System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate(this.OnBeginDeRegisterSession);
            }
            if ((this.onEndDeRegisterSessionDelegate == null)) {
                this.onEndDeRegisterSessionDelegate = new System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate(this.OnEndDeRegisterSession);
            }
            if ((this.onDeRegisterSessionCompletedDelegate == null)) {
                this.onDeRegisterSessionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeRegisterSessionCompleted);
            }
            base.InvokeAsync(this.onBeginDeRegisterSessionDelegate, new object[] {
                        request}, this.onEndDeRegisterSessionDelegate, this.onDeRegisterSessionCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUSAM.BeginTokenValidity(TokenValidityRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginTokenValidity(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TokenValidityResponse IUSAM.EndTokenValidity(System.IAsyncResult result) {
            return base.Channel.EndTokenValidity(result);
        }
        
        private System.IAsyncResult OnBeginTokenValidity(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TokenValidityRequest request = ((TokenValidityRequest)(inValues[0]));
            return ((IUSAM)(this)).BeginTokenValidity(request, callback, asyncState);
        }
        
        private object[] OnEndTokenValidity(System.IAsyncResult result) {
            TokenValidityResponse retVal = ((IUSAM)(this)).EndTokenValidity(result);
            return new object[] {
                    retVal};
        }
        
        private void OnTokenValidityCompleted(object state) {
            if ((this.TokenValidityCompleted != null)) {
                System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs)(state));
                this.TokenValidityCompleted(this, new TokenValidityCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void TokenValidityAsync(TokenValidityRequest request) {
            this.TokenValidityAsync(request, null);
        }
        
        /// <remarks/>
        public void TokenValidityAsync(TokenValidityRequest request, object userState) {
            if ((this.onBeginTokenValidityDelegate == null)) {
                this.onBeginTokenValidityDelegate = new System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate(this.OnBeginTokenValidity);
            }
            if ((this.onEndTokenValidityDelegate == null)) {
                this.onEndTokenValidityDelegate = new System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate(this.OnEndTokenValidity);
            }
            if ((this.onTokenValidityCompletedDelegate == null)) {
                this.onTokenValidityCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnTokenValidityCompleted);
            }
            base.InvokeAsync(this.onBeginTokenValidityDelegate, new object[] {
                        request}, this.onEndTokenValidityDelegate, this.onTokenValidityCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUSAM.BeginTerminateSession(TerminateSessionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginTerminateSession(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TerminateSessionResponse IUSAM.EndTerminateSession(System.IAsyncResult result) {
            return base.Channel.EndTerminateSession(result);
        }
        
        private System.IAsyncResult OnBeginTerminateSession(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TerminateSessionRequest request = ((TerminateSessionRequest)(inValues[0]));
            return ((IUSAM)(this)).BeginTerminateSession(request, callback, asyncState);
        }
        
        private object[] OnEndTerminateSession(System.IAsyncResult result) {
            TerminateSessionResponse retVal = ((IUSAM)(this)).EndTerminateSession(result);
            return new object[] {
                    retVal};
        }
        
        private void OnTerminateSessionCompleted(object state) {
            if ((this.TerminateSessionCompleted != null)) {
                System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs)(state));
                this.TerminateSessionCompleted(this, new TerminateSessionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void TerminateSessionAsync(TerminateSessionRequest request) {
            this.TerminateSessionAsync(request, null);
        }
        
        /// <remarks/>
        public void TerminateSessionAsync(TerminateSessionRequest request, object userState) {
            if ((this.onBeginTerminateSessionDelegate == null)) {
                this.onBeginTerminateSessionDelegate = new System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate(this.OnBeginTerminateSession);
            }
            if ((this.onEndTerminateSessionDelegate == null)) {
                this.onEndTerminateSessionDelegate = new System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate(this.OnEndTerminateSession);
            }
            if ((this.onTerminateSessionCompletedDelegate == null)) {
                this.onTerminateSessionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnTerminateSessionCompleted);
            }
            base.InvokeAsync(this.onBeginTerminateSessionDelegate, new object[] {
                        request}, this.onEndTerminateSessionDelegate, this.onTerminateSessionCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUSAM.BeginTerminateAllSession(TerminateAllSessionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginTerminateAllSession(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TerminateAllSessionResponse IUSAM.EndTerminateAllSession(System.IAsyncResult result) {
            return base.Channel.EndTerminateAllSession(result);
        }
        
        private System.IAsyncResult OnBeginTerminateAllSession(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TerminateAllSessionRequest request = ((TerminateAllSessionRequest)(inValues[0]));
            return ((IUSAM)(this)).BeginTerminateAllSession(request, callback, asyncState);
        }
        
        private object[] OnEndTerminateAllSession(System.IAsyncResult result) {
            TerminateAllSessionResponse retVal = ((IUSAM)(this)).EndTerminateAllSession(result);
            return new object[] {
                    retVal};
        }
        
        private void OnTerminateAllSessionCompleted(object state) {
            if ((this.TerminateAllSessionCompleted != null)) {
                System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs)(state));
                this.TerminateAllSessionCompleted(this, new TerminateAllSessionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void TerminateAllSessionAsync(TerminateAllSessionRequest request) {
            this.TerminateAllSessionAsync(request, null);
        }
        
        /// <remarks/>
        public void TerminateAllSessionAsync(TerminateAllSessionRequest request, object userState) {
            if ((this.onBeginTerminateAllSessionDelegate == null)) {
                this.onBeginTerminateAllSessionDelegate = new System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate(this.OnBeginTerminateAllSession);
            }
            if ((this.onEndTerminateAllSessionDelegate == null)) {
                this.onEndTerminateAllSessionDelegate = new System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate(this.OnEndTerminateAllSession);
            }
            if ((this.onTerminateAllSessionCompletedDelegate == null)) {
                this.onTerminateAllSessionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnTerminateAllSessionCompleted);
            }
            base.InvokeAsync(this.onBeginTerminateAllSessionDelegate, new object[] {
                        request}, this.onEndTerminateAllSessionDelegate, this.onTerminateAllSessionCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUSAM.BeginGetVersion(GetVersionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVersion(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetVersionResponse IUSAM.EndGetVersion(System.IAsyncResult result) {
            return base.Channel.EndGetVersion(result);
        }
        
        private System.IAsyncResult OnBeginGetVersion(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetVersionRequest request = ((GetVersionRequest)(inValues[0]));
            return ((IUSAM)(this)).BeginGetVersion(request, callback, asyncState);
        }
        
        private object[] OnEndGetVersion(System.IAsyncResult result) {
            GetVersionResponse retVal = ((IUSAM)(this)).EndGetVersion(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetVersionCompleted(object state) {
            if ((this.GetVersionCompleted != null)) {
                System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs)(state));
                this.GetVersionCompleted(this, new GetVersionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetVersionAsync(GetVersionRequest request) {
            this.GetVersionAsync(request, null);
        }
        
        /// <remarks/>
        public void GetVersionAsync(GetVersionRequest request, object userState) {
            if ((this.onBeginGetVersionDelegate == null)) {
                this.onBeginGetVersionDelegate = new System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate(this.OnBeginGetVersion);
            }
            if ((this.onEndGetVersionDelegate == null)) {
                this.onEndGetVersionDelegate = new System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate(this.OnEndGetVersion);
            }
            if ((this.onGetVersionCompletedDelegate == null)) {
                this.onGetVersionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVersionCompleted);
            }
            base.InvokeAsync(this.onBeginGetVersionDelegate, new object[] {
                        request}, this.onEndGetVersionDelegate, this.onGetVersionCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUSAM.BeginAuthenticate_V223(Authenticate_V223Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAuthenticate_V223(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Authenticate_V223Response IUSAM.EndAuthenticate_V223(System.IAsyncResult result) {
            return base.Channel.EndAuthenticate_V223(result);
        }
        
        private System.IAsyncResult OnBeginAuthenticate_V223(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Authenticate_V223Request request = ((Authenticate_V223Request)(inValues[0]));
            return ((IUSAM)(this)).BeginAuthenticate_V223(request, callback, asyncState);
        }
        
        private object[] OnEndAuthenticate_V223(System.IAsyncResult result) {
            Authenticate_V223Response retVal = ((IUSAM)(this)).EndAuthenticate_V223(result);
            return new object[] {
                    retVal};
        }
        
        private void OnAuthenticate_V223Completed(object state) {
            if ((this.Authenticate_V223Completed != null)) {
                System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs)(state));
                this.Authenticate_V223Completed(this, new Authenticate_V223CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void Authenticate_V223Async(Authenticate_V223Request request) {
            this.Authenticate_V223Async(request, null);
        }
        
        /// <remarks/>
        public void Authenticate_V223Async(Authenticate_V223Request request, object userState) {
            if ((this.onBeginAuthenticate_V223Delegate == null)) {
                this.onBeginAuthenticate_V223Delegate = new System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate(this.OnBeginAuthenticate_V223);
            }
            if ((this.onEndAuthenticate_V223Delegate == null)) {
                this.onEndAuthenticate_V223Delegate = new System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate(this.OnEndAuthenticate_V223);
            }
            if ((this.onAuthenticate_V223CompletedDelegate == null)) {
                this.onAuthenticate_V223CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAuthenticate_V223Completed);
            }
            base.InvokeAsync(this.onBeginAuthenticate_V223Delegate, new object[] {
                        request}, this.onEndAuthenticate_V223Delegate, this.onAuthenticate_V223CompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUSAM.BeginInternalAuthenticate_V223(InternalAuthenticate_V223Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginInternalAuthenticate_V223(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        InternalAuthenticate_V223Response IUSAM.EndInternalAuthenticate_V223(System.IAsyncResult result) {
            return base.Channel.EndInternalAuthenticate_V223(result);
        }
        
        private System.IAsyncResult OnBeginInternalAuthenticate_V223(object[] inValues, System.AsyncCallback callback, object asyncState) {
            InternalAuthenticate_V223Request request = ((InternalAuthenticate_V223Request)(inValues[0]));
            return ((IUSAM)(this)).BeginInternalAuthenticate_V223(request, callback, asyncState);
        }
        
        private object[] OnEndInternalAuthenticate_V223(System.IAsyncResult result) {
            InternalAuthenticate_V223Response retVal = ((IUSAM)(this)).EndInternalAuthenticate_V223(result);
            return new object[] {
                    retVal};
        }
        
        private void OnInternalAuthenticate_V223Completed(object state) {
            if ((this.InternalAuthenticate_V223Completed != null)) {
                System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs)(state));
                this.InternalAuthenticate_V223Completed(this, new InternalAuthenticate_V223CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void InternalAuthenticate_V223Async(InternalAuthenticate_V223Request request) {
            this.InternalAuthenticate_V223Async(request, null);
        }
        
        /// <remarks/>
        public void InternalAuthenticate_V223Async(InternalAuthenticate_V223Request request, object userState) {
            if ((this.onBeginInternalAuthenticate_V223Delegate == null)) {
                this.onBeginInternalAuthenticate_V223Delegate = new System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate(this.OnBeginInternalAuthenticate_V223);
            }
            if ((this.onEndInternalAuthenticate_V223Delegate == null)) {
                this.onEndInternalAuthenticate_V223Delegate = new System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate(this.OnEndInternalAuthenticate_V223);
            }
            if ((this.onInternalAuthenticate_V223CompletedDelegate == null)) {
                this.onInternalAuthenticate_V223CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInternalAuthenticate_V223Completed);
            }
            base.InvokeAsync(this.onBeginInternalAuthenticate_V223Delegate, new object[] {
                        request}, this.onEndInternalAuthenticate_V223Delegate, this.onInternalAuthenticate_V223CompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUSAM.BeginRegisterSessionV250(RegisterSessionV250Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRegisterSessionV250(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RegisterSessionV250Response IUSAM.EndRegisterSessionV250(System.IAsyncResult result) {
            return base.Channel.EndRegisterSessionV250(result);
        }
        
        private System.IAsyncResult OnBeginRegisterSessionV250(object[] inValues, System.AsyncCallback callback, object asyncState) {
            RegisterSessionV250Request request = ((RegisterSessionV250Request)(inValues[0]));
            return ((IUSAM)(this)).BeginRegisterSessionV250(request, callback, asyncState);
        }
        
        private object[] OnEndRegisterSessionV250(System.IAsyncResult result) {
            RegisterSessionV250Response retVal = ((IUSAM)(this)).EndRegisterSessionV250(result);
            return new object[] {
                    retVal};
        }
        
        private void OnRegisterSessionV250Completed(object state) {
            if ((this.RegisterSessionV250Completed != null)) {
                System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs)(state));
                this.RegisterSessionV250Completed(this, new RegisterSessionV250CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void RegisterSessionV250Async(RegisterSessionV250Request request) {
            this.RegisterSessionV250Async(request, null);
        }
        
        /// <remarks/>
        public void RegisterSessionV250Async(RegisterSessionV250Request request, object userState) {
            if ((this.onBeginRegisterSessionV250Delegate == null)) {
                this.onBeginRegisterSessionV250Delegate = new System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate(this.OnBeginRegisterSessionV250);
            }
            if ((this.onEndRegisterSessionV250Delegate == null)) {
                this.onEndRegisterSessionV250Delegate = new System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate(this.OnEndRegisterSessionV250);
            }
            if ((this.onRegisterSessionV250CompletedDelegate == null)) {
                this.onRegisterSessionV250CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRegisterSessionV250Completed);
            }
            base.InvokeAsync(this.onBeginRegisterSessionV250Delegate, new object[] {
                        request}, this.onEndRegisterSessionV250Delegate, this.onRegisterSessionV250CompletedDelegate, userState);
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
                System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        /// <remarks/>
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate(this.OnEndOpen);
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
                System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUSAM>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        /// <remarks/>
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<IUSAM>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<IUSAM>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override IUSAM CreateChannel() {
            return new USAMClientChannel(this);
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.WSHttpBinding_IUSAM)) {
                System.ServiceModel.Channels.CustomBinding result = new System.ServiceModel.Channels.CustomBinding();
                System.ServiceModel.Channels.TextMessageEncodingBindingElement textBindingElement = new System.ServiceModel.Channels.TextMessageEncodingBindingElement();
                result.Elements.Add(textBindingElement);
                System.ServiceModel.Channels.HttpsTransportBindingElement httpsBindingElement = new System.ServiceModel.Channels.HttpsTransportBindingElement();
                httpsBindingElement.MaxBufferSize = int.MaxValue;
                httpsBindingElement.MaxReceivedMessageSize = int.MaxValue;
                result.Elements.Add(httpsBindingElement);
                return result;
            }
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IUSAM)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.MaxReceivedMessageSize = int.MaxValue;
                result.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.Transport;
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.WSHttpBinding_IUSAM)) {
                return new System.ServiceModel.EndpointAddress("https://203.0.113.10/Service/USAM.svc/SOAP");
            }
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IUSAM)) {
                return new System.ServiceModel.EndpointAddress("https://203.0.113.10/Service/USAM.svc/SOAP11");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private class USAMClientChannel : System.ServiceModel.ClientBase<IUSAM>.ChannelBase<IUSAM>, IUSAM {
            
            public USAMClientChannel(System.ServiceModel.ClientBase<IUSAM> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginRestart(RestartRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("Restart", _args, callback, asyncState);
                return _result;
            }
            
            public RestartResponse EndRestart(System.IAsyncResult result) {
                object[] _args = new object[0];
                RestartResponse _result = ((RestartResponse)(base.EndInvoke("Restart", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSessionInformation(SessionInformationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SessionInformation", _args, callback, asyncState);
                return _result;
            }
            
            public SessionInformationResponse EndSessionInformation(System.IAsyncResult result) {
                object[] _args = new object[0];
                SessionInformationResponse _result = ((SessionInformationResponse)(base.EndInvoke("SessionInformation", _args, result)));
                return _result;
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
            
            public System.IAsyncResult BeginInternalAuthenticate(InternalAuthenticateRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("InternalAuthenticate", _args, callback, asyncState);
                return _result;
            }
            
            public InternalAuthenticateResponse EndInternalAuthenticate(System.IAsyncResult result) {
                object[] _args = new object[0];
                InternalAuthenticateResponse _result = ((InternalAuthenticateResponse)(base.EndInvoke("InternalAuthenticate", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginRegisterSession(RegisterSessionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("RegisterSession", _args, callback, asyncState);
                return _result;
            }
            
            public RegisterSessionResponse EndRegisterSession(System.IAsyncResult result) {
                object[] _args = new object[0];
                RegisterSessionResponse _result = ((RegisterSessionResponse)(base.EndInvoke("RegisterSession", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginDeRegisterSession(DeRegisterSessionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DeRegisterSession", _args, callback, asyncState);
                return _result;
            }
            
            public DeRegisterSessionResponse EndDeRegisterSession(System.IAsyncResult result) {
                object[] _args = new object[0];
                DeRegisterSessionResponse _result = ((DeRegisterSessionResponse)(base.EndInvoke("DeRegisterSession", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginTokenValidity(TokenValidityRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("TokenValidity", _args, callback, asyncState);
                return _result;
            }
            
            public TokenValidityResponse EndTokenValidity(System.IAsyncResult result) {
                object[] _args = new object[0];
                TokenValidityResponse _result = ((TokenValidityResponse)(base.EndInvoke("TokenValidity", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginTerminateSession(TerminateSessionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("TerminateSession", _args, callback, asyncState);
                return _result;
            }
            
            public TerminateSessionResponse EndTerminateSession(System.IAsyncResult result) {
                object[] _args = new object[0];
                TerminateSessionResponse _result = ((TerminateSessionResponse)(base.EndInvoke("TerminateSession", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginTerminateAllSession(TerminateAllSessionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("TerminateAllSession", _args, callback, asyncState);
                return _result;
            }
            
            public TerminateAllSessionResponse EndTerminateAllSession(System.IAsyncResult result) {
                object[] _args = new object[0];
                TerminateAllSessionResponse _result = ((TerminateAllSessionResponse)(base.EndInvoke("TerminateAllSession", _args, result)));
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
            
            public System.IAsyncResult BeginAuthenticate_V223(Authenticate_V223Request request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("Authenticate_V223", _args, callback, asyncState);
                return _result;
            }
            
            public Authenticate_V223Response EndAuthenticate_V223(System.IAsyncResult result) {
                object[] _args = new object[0];
                Authenticate_V223Response _result = ((Authenticate_V223Response)(base.EndInvoke("Authenticate_V223", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginInternalAuthenticate_V223(InternalAuthenticate_V223Request request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("InternalAuthenticate_V223", _args, callback, asyncState);
                return _result;
            }
            
            public InternalAuthenticate_V223Response EndInternalAuthenticate_V223(System.IAsyncResult result) {
                object[] _args = new object[0];
                InternalAuthenticate_V223Response _result = ((InternalAuthenticate_V223Response)(base.EndInvoke("InternalAuthenticate_V223", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginRegisterSessionV250(RegisterSessionV250Request request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("RegisterSessionV250", _args, callback, asyncState);
                return _result;
            }
            
            public RegisterSessionV250Response EndRegisterSessionV250(System.IAsyncResult result) {
                object[] _args = new object[0];
                RegisterSessionV250Response _result = ((RegisterSessionV250Response)(base.EndInvoke("RegisterSessionV250", _args, result)));
                return _result;
            }
        }
        
        /// <remarks/>
        public enum EndpointConfiguration {
            
            /// <remarks/>
            WSHttpBinding_IUSAM,
            
            /// <remarks/>
            BasicHttpBinding_IUSAM,
            
            /// <remarks/>
            USAM_SOAP = WSHttpBinding_IUSAM,
            
            /// <remarks/>
            USAM_SOAP11 = BasicHttpBinding_IUSAM,
        }
    }
}
