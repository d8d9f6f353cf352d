#pragma warning disable 1591

namespace CYVIVEX.DataService.CYVIVEXPushServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class CYVIVEXPushClient : System.ServiceModel.ClientBase<IUBIKPush>, IUBIKPush {
        
        private System.ServiceModel.ClientBase<IUBIKPush>.BeginOperationDelegate onBeginGetPushDataDelegate;
        
        private System.ServiceModel.ClientBase<IUBIKPush>.EndOperationDelegate onEndGetPushDataDelegate;

        private System.Threading.SendOrPostCallback onGetPushDataCompletedDelegate;

        private System.ServiceModel.ClientBase<IUBIKPush>.BeginOperationDelegate onBeginGetActivatedPushParametersDelegate;
        
        private System.ServiceModel.ClientBase<IUBIKPush>.EndOperationDelegate onEndGetActivatedPushParametersDelegate;

        private System.Threading.SendOrPostCallback onGetActivatedPushParametersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IUBIKPush>.BeginOperationDelegate onBeginAddPushDataDelegate;
        
        private System.ServiceModel.ClientBase<IUBIKPush>.EndOperationDelegate onEndAddPushDataDelegate;

        private System.Threading.SendOrPostCallback onAddPushDataCompletedDelegate;

        private System.ServiceModel.ClientBase<IUBIKPush>.BeginOperationDelegate onBeginResetDelegate;
        
        private System.ServiceModel.ClientBase<IUBIKPush>.EndOperationDelegate onEndResetDelegate;

        private System.Threading.SendOrPostCallback onResetCompletedDelegate;

        private System.ServiceModel.ClientBase<IUBIKPush>.BeginOperationDelegate onBeginDebugInfoDelegate;
        
        private System.ServiceModel.ClientBase<IUBIKPush>.EndOperationDelegate onEndDebugInfoDelegate;

        private System.Threading.SendOrPostCallback onDebugInfoCompletedDelegate;

        private System.ServiceModel.ClientBase<IUBIKPush>.BeginOperationDelegate onBeginOpenDelegate;

        private System.ServiceModel.ClientBase<IUBIKPush>.EndOperationDelegate onEndOpenDelegate;

        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;

        private System.ServiceModel.ClientBase<IUBIKPush>.BeginOperationDelegate onBeginCloseDelegate;

        private System.ServiceModel.ClientBase<IUBIKPush>.EndOperationDelegate onEndCloseDelegate;

        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        public CYVIVEXPushClient(EndpointConfiguration endpointConfiguration) : 
                base(CYVIVEXPushClient.GetBindingForEndpoint(endpointConfiguration), CYVIVEXPushClient.GetEndpointAddress(endpointConfiguration)) {
        }
        
        public CYVIVEXPushClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(CYVIVEXPushClient.GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
        }
        
        public CYVIVEXPushClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(CYVIVEXPushClient.GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
        }

        public CYVIVEXPushClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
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
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an " +
                            "HttpCookieContainerBindingElement.");
                }
            }
        }

        public event System.EventHandler<GetPushDataCompletedEventArgs> GetPushDataCompleted;
        
        public event System.EventHandler<GetActivatedPushParametersCompletedEventArgs> GetActivatedPushParametersCompleted;
        
        public event System.EventHandler<AddPushDataCompletedEventArgs> AddPushDataCompleted;
        
        public event System.EventHandler<ResetCompletedEventArgs> ResetCompleted;
        
        public event System.EventHandler<DebugInfoCompletedEventArgs> DebugInfoCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKPush.BeginGetPushData(GetPushDataRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPushData(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetPushDataResponse IUBIKPush.EndGetPushData(System.IAsyncResult result) {
            return base.Channel.EndGetPushData(result);
        }
        
        private System.IAsyncResult OnBeginGetPushData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetPushDataRequest request = ((GetPushDataRequest)(inValues[0]));
            return ((IUBIKPush)(this)).BeginGetPushData(request, callback, asyncState);
        }
        
        private object[] OnEndGetPushData(System.IAsyncResult result) {
            GetPushDataResponse retVal = ((IUBIKPush)(this)).EndGetPushData(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetPushDataCompleted(object state) {
            if ((this.GetPushDataCompleted != null)) {
                System.ServiceModel.ClientBase<IUBIKPush>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUBIKPush>.InvokeAsyncCompletedEventArgs)(state));
                this.GetPushDataCompleted(this, new GetPushDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPushDataAsync(GetPushDataRequest request) {
            this.GetPushDataAsync(request, null);
        }
        
        public void GetPushDataAsync(GetPushDataRequest request, object userState) {
            if ((this.onBeginGetPushDataDelegate == null)) {
                this.onBeginGetPushDataDelegate = new System.ServiceModel.ClientBase<IUBIKPush>.BeginOperationDelegate(this.OnBeginGetPushData);
            }
            if ((this.onEndGetPushDataDelegate == null)) {
                this.onEndGetPushDataDelegate = new System.ServiceModel.ClientBase<IUBIKPush>.EndOperationDelegate(this.OnEndGetPushData);
            }
            if ((this.onGetPushDataCompletedDelegate == null)) {
                this.onGetPushDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPushDataCompleted);
            }
            base.InvokeAsync(this.onBeginGetPushDataDelegate, new object[] {
                        request}, this.onEndGetPushDataDelegate, this.onGetPushDataCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKPush.BeginGetActivatedPushParameters(GetActivatedPushParametersRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetActivatedPushParameters(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetActivatedPushParametersResponse IUBIKPush.EndGetActivatedPushParameters(System.IAsyncResult result) {
            return base.Channel.EndGetActivatedPushParameters(result);
        }
        
        private System.IAsyncResult OnBeginGetActivatedPushParameters(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetActivatedPushParametersRequest request = ((GetActivatedPushParametersRequest)(inValues[0]));
            return ((IUBIKPush)(this)).BeginGetActivatedPushParameters(request, callback, asyncState);
        }
        
        private object[] OnEndGetActivatedPushParameters(System.IAsyncResult result) {
            GetActivatedPushParametersResponse retVal = ((IUBIKPush)(this)).EndGetActivatedPushParameters(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetActivatedPushParametersCompleted(object state) {
            if ((this.GetActivatedPushParametersCompleted != null)) {
                System.ServiceModel.ClientBase<IUBIKPush>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUBIKPush>.InvokeAsyncCompletedEventArgs)(state));
                this.GetActivatedPushParametersCompleted(this, new GetActivatedPushParametersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetActivatedPushParametersAsync(GetActivatedPushParametersRequest request) {
            this.GetActivatedPushParametersAsync(request, null);
        }
        
        public void GetActivatedPushParametersAsync(GetActivatedPushParametersRequest request, object userState) {
            if ((this.onBeginGetActivatedPushParametersDelegate == null)) {
                this.onBeginGetActivatedPushParametersDelegate = new System.ServiceModel.ClientBase<IUBIKPush>.BeginOperationDelegate(this.OnBeginGetActivatedPushParameters);
            }
            if ((this.onEndGetActivatedPushParametersDelegate == null)) {
                this.onEndGetActivatedPushParametersDelegate = new System.ServiceModel.ClientBase<IUBIKPush>.EndOperationDelegate(this.OnEndGetActivatedPushParameters);
            }
            if ((this.onGetActivatedPushParametersCompletedDelegate == null)) {
                this.onGetActivatedPushParametersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetActivatedPushParametersCompleted);
            }
            base.InvokeAsync(this.onBeginGetActivatedPushParametersDelegate, new object[] {
                        request}, this.onEndGetActivatedPushParametersDelegate, this.onGetActivatedPushParametersCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKPush.BeginAddPushData(AddPushDataRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddPushData(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddPushDataResponse IUBIKPush.EndAddPushData(System.IAsyncResult result) {
            return base.Channel.EndAddPushData(result);
        }
        
        private System.IAsyncResult OnBeginAddPushData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            AddPushDataRequest request = ((AddPushDataRequest)(inValues[0]));
            return ((IUBIKPush)(this)).BeginAddPushData(request, callback, asyncState);
        }
        
        private object[] OnEndAddPushData(System.IAsyncResult result) {
            AddPushDataResponse retVal = ((IUBIKPush)(this)).EndAddPushData(result);
            return new object[] {
                    retVal};
        }
        
        private void OnAddPushDataCompleted(object state) {
            if ((this.AddPushDataCompleted != null)) {
                System.ServiceModel.ClientBase<IUBIKPush>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUBIKPush>.InvokeAsyncCompletedEventArgs)(state));
                this.AddPushDataCompleted(this, new AddPushDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void AddPushDataAsync(AddPushDataRequest request) {
            this.AddPushDataAsync(request, null);
        }
        
        public void AddPushDataAsync(AddPushDataRequest request, object userState) {
            if ((this.onBeginAddPushDataDelegate == null)) {
                this.onBeginAddPushDataDelegate = new System.ServiceModel.ClientBase<IUBIKPush>.BeginOperationDelegate(this.OnBeginAddPushData);
            }
            if ((this.onEndAddPushDataDelegate == null)) {
                this.onEndAddPushDataDelegate = new System.ServiceModel.ClientBase<IUBIKPush>.EndOperationDelegate(this.OnEndAddPushData);
            }
            if ((this.onAddPushDataCompletedDelegate == null)) {
                this.onAddPushDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddPushDataCompleted);
            }
            base.InvokeAsync(this.onBeginAddPushDataDelegate, new object[] {
                        request}, this.onEndAddPushDataDelegate, this.onAddPushDataCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKPush.BeginReset(ResetRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginReset(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ResetResponse IUBIKPush.EndReset(System.IAsyncResult result) {
            return base.Channel.EndReset(result);
        }
        
        private System.IAsyncResult OnBeginReset(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ResetRequest request = ((ResetRequest)(inValues[0]));
            return ((IUBIKPush)(this)).BeginReset(request, callback, asyncState);
        }
        
        private object[] OnEndReset(System.IAsyncResult result) {
            ResetResponse retVal = ((IUBIKPush)(this)).EndReset(result);
            return new object[] {
                    retVal};
        }
        
        private void OnResetCompleted(object state) {
            if ((this.ResetCompleted != null)) {
                System.ServiceModel.ClientBase<IUBIKPush>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUBIKPush>.InvokeAsyncCompletedEventArgs)(state));
                this.ResetCompleted(this, new ResetCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ResetAsync(ResetRequest request) {
            this.ResetAsync(request, null);
        }
        
        public void ResetAsync(ResetRequest request, object userState) {
            if ((this.onBeginResetDelegate == null)) {
                this.onBeginResetDelegate = new System.ServiceModel.ClientBase<IUBIKPush>.BeginOperationDelegate(this.OnBeginReset);
            }
            if ((this.onEndResetDelegate == null)) {
                this.onEndResetDelegate = new System.ServiceModel.ClientBase<IUBIKPush>.EndOperationDelegate(this.OnEndReset);
            }
            if ((this.onResetCompletedDelegate == null)) {
                this.onResetCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnResetCompleted);
            }
            base.InvokeAsync(this.onBeginResetDelegate, new object[] {
                        request}, this.onEndResetDelegate, this.onResetCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IUBIKPush.BeginDebugInfo(DebugInfoRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDebugInfo(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DebugInfoResponse IUBIKPush.EndDebugInfo(System.IAsyncResult result) {
            return base.Channel.EndDebugInfo(result);
        }
        
        private System.IAsyncResult OnBeginDebugInfo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DebugInfoRequest request = ((DebugInfoRequest)(inValues[0]));
            return ((IUBIKPush)(this)).BeginDebugInfo(request, callback, asyncState);
        }
        
        private object[] OnEndDebugInfo(System.IAsyncResult result) {
            DebugInfoResponse retVal = ((IUBIKPush)(this)).EndDebugInfo(result);
            return new object[] {
                    retVal};
        }
        
        private void OnDebugInfoCompleted(object state) {
            if ((this.DebugInfoCompleted != null)) {
                System.ServiceModel.ClientBase<IUBIKPush>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUBIKPush>.InvokeAsyncCompletedEventArgs)(state));
                this.DebugInfoCompleted(this, new DebugInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DebugInfoAsync(DebugInfoRequest request) {
            this.DebugInfoAsync(request, null);
        }
        
        public void DebugInfoAsync(DebugInfoRequest request, object userState) {
            if ((this.onBeginDebugInfoDelegate == null)) {
                this.onBeginDebugInfoDelegate = new System.ServiceModel.ClientBase<IUBIKPush>.BeginOperationDelegate(this.OnBeginDebugInfo);
            }
            if ((this.onEndDebugInfoDelegate == null)) {
                this.onEndDebugInfoDelegate = new System.ServiceModel.ClientBase<IUBIKPush>.EndOperationDelegate(this.OnEndDebugInfo);
            }
            if ((this.onDebugInfoCompletedDelegate == null)) {
                this.onDebugInfoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDebugInfoCompleted);
            }
            base.InvokeAsync(this.onBeginDebugInfoDelegate, new object[] {
                        request}, this.onEndDebugInfoDelegate, this.onDebugInfoCompletedDelegate, userState);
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
                System.ServiceModel.ClientBase<IUBIKPush>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUBIKPush>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<IUBIKPush>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<IUBIKPush>.EndOperationDelegate(this.OnEndOpen);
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
                System.ServiceModel.ClientBase<IUBIKPush>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IUBIKPush>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<IUBIKPush>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<IUBIKPush>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override IUBIKPush CreateChannel() {
            return new CYVIVEXPushClientChannel(this);
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.WSHttpBinding_IUBIKPush)) {
                System.ServiceModel.Channels.CustomBinding result = new System.ServiceModel.Channels.CustomBinding();
                System.ServiceModel.Channels.TextMessageEncodingBindingElement textBindingElement = new System.ServiceModel.Channels.TextMessageEncodingBindingElement();
                result.Elements.Add(textBindingElement);
                System.ServiceModel.Channels.HttpsTransportBindingElement httpsBindingElement = new System.ServiceModel.Channels.HttpsTransportBindingElement();
                httpsBindingElement.MaxBufferSize = 2147483647;
                httpsBindingElement.MaxReceivedMessageSize = 2147483647;
                result.Elements.Add(httpsBindingElement);
                return result;
            }
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IUBIKPush)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = 2147483647;
                result.MaxReceivedMessageSize = 2147483647;
                result.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.Transport;
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.WSHttpBinding_IUBIKPush)) {
                return new System.ServiceModel.EndpointAddress("https://push-server.example:777/CYVIVEX/DEMO.MASTER.250/PUSH/CYVIVEXPush.svc/SOAP");
            }
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IUBIKPush)) {
                return new System.ServiceModel.EndpointAddress("https://push-server.example:777/CYVIVEX/DEMO.MASTER.250/PUSH/CYVIVEXPush.svc/SOAP11");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private class CYVIVEXPushClientChannel : ChannelBase<IUBIKPush>, IUBIKPush {
            
            public CYVIVEXPushClientChannel(System.ServiceModel.ClientBase<IUBIKPush> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginGetPushData(GetPushDataRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetPushData", _args, callback, asyncState);
                return _result;
            }
            
            public GetPushDataResponse EndGetPushData(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetPushDataResponse _result = ((GetPushDataResponse)(base.EndInvoke("GetPushData", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetActivatedPushParameters(GetActivatedPushParametersRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetActivatedPushParameters", _args, callback, asyncState);
                return _result;
            }
            
            public GetActivatedPushParametersResponse EndGetActivatedPushParameters(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetActivatedPushParametersResponse _result = ((GetActivatedPushParametersResponse)(base.EndInvoke("GetActivatedPushParameters", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginAddPushData(AddPushDataRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("AddPushData", _args, callback, asyncState);
                return _result;
            }
            
            public AddPushDataResponse EndAddPushData(System.IAsyncResult result) {
                object[] _args = new object[0];
                AddPushDataResponse _result = ((AddPushDataResponse)(base.EndInvoke("AddPushData", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginReset(ResetRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("Reset", _args, callback, asyncState);
                return _result;
            }
            
            public ResetResponse EndReset(System.IAsyncResult result) {
                object[] _args = new object[0];
                ResetResponse _result = ((ResetResponse)(base.EndInvoke("Reset", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginDebugInfo(DebugInfoRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DebugInfo", _args, callback, asyncState);
                return _result;
            }
            
            public DebugInfoResponse EndDebugInfo(System.IAsyncResult result) {
                object[] _args = new object[0];
                DebugInfoResponse _result = ((DebugInfoResponse)(base.EndInvoke("DebugInfo", _args, result)));
                return _result;
            }
        }
        
        public enum EndpointConfiguration {
            
            WSHttpBinding_IUBIKPush,
            
            BasicHttpBinding_IUBIKPush,
        }
    }
}
#pragma warning restore 1591
namespace CYVIVEX.DataService.CYVIVEXContentServiceReference {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class CYVIVEXContentClient_NonSecure : CYVIVEXContentClient {

        public CYVIVEXContentClient_NonSecure(EndpointConfiguration endpointConfiguration) : 
                base(CYVIVEXContentClient_NonSecure.GetBindingForEndpoint(endpointConfiguration), CYVIVEXContentClient_NonSecure.GetEndpointAddress(endpointConfiguration)) {
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.WSHttpBinding_IUBIKContent)) {
                return new System.ServiceModel.EndpointAddress("http://203.0.113.10/CYVIVEX/CYVIVEX.DEMO.240.HTTP/CONTENT/CYVIVEXContent.svc/SOAP");
            }
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IUBIKContent)) {
                return new System.ServiceModel.EndpointAddress("http://203.0.113.10/CYVIVEX/CYVIVEX.DEMO.240.HTTP/CONTENT/CYVIVEXContent.svc/SOAP11");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }

        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.WSHttpBinding_IUBIKContent)) {
                System.ServiceModel.Channels.CustomBinding result = new System.ServiceModel.Channels.CustomBinding();
                System.ServiceModel.Channels.TextMessageEncodingBindingElement textBindingElement = new System.ServiceModel.Channels.TextMessageEncodingBindingElement();
                result.Elements.Add(textBindingElement);
                System.ServiceModel.Channels.HttpTransportBindingElement httpBindingElement = new System.ServiceModel.Channels.HttpTransportBindingElement();
                httpBindingElement.MaxBufferSize = 2147483647;
                httpBindingElement.MaxReceivedMessageSize = 2147483647;
                result.Elements.Add(httpBindingElement);
                return result;
            }
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IUBIKContent)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = 2147483647;
                result.MaxReceivedMessageSize = 9223372036854775807;
                result.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.None;
                result.ReaderQuotas.MaxArrayLength = 2147483647;
                result.TransferMode = System.ServiceModel.TransferMode.Streamed;
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
    }
}
