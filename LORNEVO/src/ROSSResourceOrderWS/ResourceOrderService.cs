namespace LORNEVO.ROSSResourceOrderWS {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ResourceOrderBinding", Namespace="http://nwcg.gov/services/ross/resource_order/wsdl/1.1")]
    public class ResourceOrderService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private SecurityType securityField;
        
        private MessageContextType messageContextField;
        
        private System.Threading.SendOrPostCallback AddIncidentDocumentationOperationCompleted;
        
        private System.Threading.SendOrPostCallback AuthenticateUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback CancelResourceRequestOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateIncidentOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateIncidentAndRequestOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateIncidentRequestAndFillOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateIncidentRequestAndPlaceOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateRequestAndFillOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateRequestAndPlaceOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateResourceRequestOperationCompleted;
        
        private System.Threading.SendOrPostCallback FillResourceRequestOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetIncidentOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetIncidentAndRequestsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetIncidentAviationHazardsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetIncidentDocumentationOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetIncidentRadioFrequenciesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetIncidentsRequestsByStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetOperationResultsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetResourceRequestOperationCompleted;
        
        private System.Threading.SendOrPostCallback NotifyResourceRequestOperationCompleted;
        
        private System.Threading.SendOrPostCallback PlaceResourceRequestOperationCompleted;
        
        private System.Threading.SendOrPostCallback RegisterIncidentInterestOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateIncidentStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReplaceIncidentAviationHazardsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReplaceIncidentRadioFrequenciesOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetIncidentActivationOperationCompleted;
        
        private System.Threading.SendOrPostCallback ServicePingOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateIncidentDetailsOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateIncidentNumberOperationCompleted;
        
        private System.Threading.SendOrPostCallback UtfResourceRequestOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public ResourceOrderService() {
            this.Url = global::LORNEVO.Properties.Settings.Default.LORNEVO_ROSSResourceOrderWS_ResourceOrderService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public SecurityType Security {
            get {
                return this.securityField;
            }
            set {
                this.securityField = value;
            }
        }
        
        public MessageContextType MessageContext {
            get {
                return this.messageContextField;
            }
            set {
                this.messageContextField = value;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event AddIncidentDocumentationCompletedEventHandler AddIncidentDocumentationCompleted;
        
        public event AuthenticateUserCompletedEventHandler AuthenticateUserCompleted;
        
        public event CancelResourceRequestCompletedEventHandler CancelResourceRequestCompleted;
        
        public event CreateIncidentCompletedEventHandler CreateIncidentCompleted;
        
        public event CreateIncidentAndRequestCompletedEventHandler CreateIncidentAndRequestCompleted;
        
        public event CreateIncidentRequestAndFillCompletedEventHandler CreateIncidentRequestAndFillCompleted;
        
        public event CreateIncidentRequestAndPlaceCompletedEventHandler CreateIncidentRequestAndPlaceCompleted;
        
        public event CreateRequestAndFillCompletedEventHandler CreateRequestAndFillCompleted;
        
        public event CreateRequestAndPlaceCompletedEventHandler CreateRequestAndPlaceCompleted;
        
        public event CreateResourceRequestCompletedEventHandler CreateResourceRequestCompleted;
        
        public event FillResourceRequestCompletedEventHandler FillResourceRequestCompleted;
        
        public event GetIncidentCompletedEventHandler GetIncidentCompleted;
        
        public event GetIncidentAndRequestsCompletedEventHandler GetIncidentAndRequestsCompleted;
        
        public event GetIncidentAviationHazardsCompletedEventHandler GetIncidentAviationHazardsCompleted;
        
        public event GetIncidentDocumentationCompletedEventHandler GetIncidentDocumentationCompleted;
        
        public event GetIncidentRadioFrequenciesCompletedEventHandler GetIncidentRadioFrequenciesCompleted;
        
        public event GetIncidentsRequestsByStatusCompletedEventHandler GetIncidentsRequestsByStatusCompleted;
        
        public event GetOperationResultsCompletedEventHandler GetOperationResultsCompleted;
        
        public event GetResourceRequestCompletedEventHandler GetResourceRequestCompleted;
        
        public event NotifyResourceRequestCompletedEventHandler NotifyResourceRequestCompleted;
        
        public event PlaceResourceRequestCompletedEventHandler PlaceResourceRequestCompleted;
        
        public event RegisterIncidentInterestCompletedEventHandler RegisterIncidentInterestCompleted;
        
        public event UpdateIncidentStatusCompletedEventHandler UpdateIncidentStatusCompleted;
        
        public event ReplaceIncidentAviationHazardsCompletedEventHandler ReplaceIncidentAviationHazardsCompleted;
        
        public event ReplaceIncidentRadioFrequenciesCompletedEventHandler ReplaceIncidentRadioFrequenciesCompleted;
        
        public event SetIncidentActivationCompletedEventHandler SetIncidentActivationCompleted;
        
        public event ServicePingCompletedEventHandler ServicePingCompleted;
        
        public event UpdateIncidentDetailsCompletedEventHandler UpdateIncidentDetailsCompleted;
        
        public event UpdateIncidentNumberCompletedEventHandler UpdateIncidentNumberCompleted;
        
        public event UtfResourceRequestCompletedEventHandler UtfResourceRequestCompleted;
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:AddIncidentDocumentation", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement AddIncidentDocumentation([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] AddIncidentDocumentationReq AddIncidentDocumentationReq) {
            object[] results = this.Invoke("AddIncidentDocumentation", new object[] {
                        AddIncidentDocumentationReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void AddIncidentDocumentationAsync(AddIncidentDocumentationReq AddIncidentDocumentationReq) {
            this.AddIncidentDocumentationAsync(AddIncidentDocumentationReq, null);
        }
        
        public void AddIncidentDocumentationAsync(AddIncidentDocumentationReq AddIncidentDocumentationReq, object userState) {
            if ((this.AddIncidentDocumentationOperationCompleted == null)) {
                this.AddIncidentDocumentationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddIncidentDocumentationOperationCompleted);
            }
            this.InvokeAsync("AddIncidentDocumentation", new object[] {
                        AddIncidentDocumentationReq}, this.AddIncidentDocumentationOperationCompleted, userState);
        }
        
        private void OnAddIncidentDocumentationOperationCompleted(object arg) {
            if ((this.AddIncidentDocumentationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddIncidentDocumentationCompleted(this, new AddIncidentDocumentationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:AuthenticateUser", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("AuthenticateUserResp", Namespace="http://nwcg.gov/services/ross/resource_order/1.1")]
        public AuthenticateUserResp AuthenticateUser([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] AuthenticateUserReq AuthenticateUserReq) {
            object[] results = this.Invoke("AuthenticateUser", new object[] {
                        AuthenticateUserReq});
            return ((AuthenticateUserResp)(results[0]));
        }
        
        public void AuthenticateUserAsync(AuthenticateUserReq AuthenticateUserReq) {
            this.AuthenticateUserAsync(AuthenticateUserReq, null);
        }
        
        public void AuthenticateUserAsync(AuthenticateUserReq AuthenticateUserReq, object userState) {
            if ((this.AuthenticateUserOperationCompleted == null)) {
                this.AuthenticateUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAuthenticateUserOperationCompleted);
            }
            this.InvokeAsync("AuthenticateUser", new object[] {
                        AuthenticateUserReq}, this.AuthenticateUserOperationCompleted, userState);
        }
        
        private void OnAuthenticateUserOperationCompleted(object arg) {
            if ((this.AuthenticateUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AuthenticateUserCompleted(this, new AuthenticateUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:CancelResourceRequest", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement CancelResourceRequest([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] CancelResourceRequestReq CancelResourceRequestReq) {
            object[] results = this.Invoke("CancelResourceRequest", new object[] {
                        CancelResourceRequestReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void CancelResourceRequestAsync(CancelResourceRequestReq CancelResourceRequestReq) {
            this.CancelResourceRequestAsync(CancelResourceRequestReq, null);
        }
        
        public void CancelResourceRequestAsync(CancelResourceRequestReq CancelResourceRequestReq, object userState) {
            if ((this.CancelResourceRequestOperationCompleted == null)) {
                this.CancelResourceRequestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCancelResourceRequestOperationCompleted);
            }
            this.InvokeAsync("CancelResourceRequest", new object[] {
                        CancelResourceRequestReq}, this.CancelResourceRequestOperationCompleted, userState);
        }
        
        private void OnCancelResourceRequestOperationCompleted(object arg) {
            if ((this.CancelResourceRequestCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CancelResourceRequestCompleted(this, new CancelResourceRequestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:CreateIncident", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement CreateIncident([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] CreateIncidentReq CreateIncidentReq) {
            object[] results = this.Invoke("CreateIncident", new object[] {
                        CreateIncidentReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void CreateIncidentAsync(CreateIncidentReq CreateIncidentReq) {
            this.CreateIncidentAsync(CreateIncidentReq, null);
        }
        
        public void CreateIncidentAsync(CreateIncidentReq CreateIncidentReq, object userState) {
            if ((this.CreateIncidentOperationCompleted == null)) {
                this.CreateIncidentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateIncidentOperationCompleted);
            }
            this.InvokeAsync("CreateIncident", new object[] {
                        CreateIncidentReq}, this.CreateIncidentOperationCompleted, userState);
        }
        
        private void OnCreateIncidentOperationCompleted(object arg) {
            if ((this.CreateIncidentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateIncidentCompleted(this, new CreateIncidentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:CreateIncidentAndRequest", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement CreateIncidentAndRequest([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] CreateIncidentAndRequestReq CreateIncidentAndRequestReq) {
            object[] results = this.Invoke("CreateIncidentAndRequest", new object[] {
                        CreateIncidentAndRequestReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void CreateIncidentAndRequestAsync(CreateIncidentAndRequestReq CreateIncidentAndRequestReq) {
            this.CreateIncidentAndRequestAsync(CreateIncidentAndRequestReq, null);
        }
        
        public void CreateIncidentAndRequestAsync(CreateIncidentAndRequestReq CreateIncidentAndRequestReq, object userState) {
            if ((this.CreateIncidentAndRequestOperationCompleted == null)) {
                this.CreateIncidentAndRequestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateIncidentAndRequestOperationCompleted);
            }
            this.InvokeAsync("CreateIncidentAndRequest", new object[] {
                        CreateIncidentAndRequestReq}, this.CreateIncidentAndRequestOperationCompleted, userState);
        }
        
        private void OnCreateIncidentAndRequestOperationCompleted(object arg) {
            if ((this.CreateIncidentAndRequestCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateIncidentAndRequestCompleted(this, new CreateIncidentAndRequestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:CreateIncidentRequestAndFill", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement CreateIncidentRequestAndFill([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] CreateIncidentRequestAndFillReq CreateIncidentRequestAndFillReq) {
            object[] results = this.Invoke("CreateIncidentRequestAndFill", new object[] {
                        CreateIncidentRequestAndFillReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void CreateIncidentRequestAndFillAsync(CreateIncidentRequestAndFillReq CreateIncidentRequestAndFillReq) {
            this.CreateIncidentRequestAndFillAsync(CreateIncidentRequestAndFillReq, null);
        }
        
        public void CreateIncidentRequestAndFillAsync(CreateIncidentRequestAndFillReq CreateIncidentRequestAndFillReq, object userState) {
            if ((this.CreateIncidentRequestAndFillOperationCompleted == null)) {
                this.CreateIncidentRequestAndFillOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateIncidentRequestAndFillOperationCompleted);
            }
            this.InvokeAsync("CreateIncidentRequestAndFill", new object[] {
                        CreateIncidentRequestAndFillReq}, this.CreateIncidentRequestAndFillOperationCompleted, userState);
        }
        
        private void OnCreateIncidentRequestAndFillOperationCompleted(object arg) {
            if ((this.CreateIncidentRequestAndFillCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateIncidentRequestAndFillCompleted(this, new CreateIncidentRequestAndFillCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:CreateIncidentRequestAndPlace", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement CreateIncidentRequestAndPlace([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] CreateIncidentRequestAndPlaceReq CreateIncidentRequestAndPlaceReq) {
            object[] results = this.Invoke("CreateIncidentRequestAndPlace", new object[] {
                        CreateIncidentRequestAndPlaceReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void CreateIncidentRequestAndPlaceAsync(CreateIncidentRequestAndPlaceReq CreateIncidentRequestAndPlaceReq) {
            this.CreateIncidentRequestAndPlaceAsync(CreateIncidentRequestAndPlaceReq, null);
        }
        
        public void CreateIncidentRequestAndPlaceAsync(CreateIncidentRequestAndPlaceReq CreateIncidentRequestAndPlaceReq, object userState) {
            if ((this.CreateIncidentRequestAndPlaceOperationCompleted == null)) {
                this.CreateIncidentRequestAndPlaceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateIncidentRequestAndPlaceOperationCompleted);
            }
            this.InvokeAsync("CreateIncidentRequestAndPlace", new object[] {
                        CreateIncidentRequestAndPlaceReq}, this.CreateIncidentRequestAndPlaceOperationCompleted, userState);
        }
        
        private void OnCreateIncidentRequestAndPlaceOperationCompleted(object arg) {
            if ((this.CreateIncidentRequestAndPlaceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateIncidentRequestAndPlaceCompleted(this, new CreateIncidentRequestAndPlaceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:CreateRequestAndFill", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement CreateRequestAndFill([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] CreateRequestAndFillReq CreateRequestAndFillReq) {
            object[] results = this.Invoke("CreateRequestAndFill", new object[] {
                        CreateRequestAndFillReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void CreateRequestAndFillAsync(CreateRequestAndFillReq CreateRequestAndFillReq) {
            this.CreateRequestAndFillAsync(CreateRequestAndFillReq, null);
        }
        
        public void CreateRequestAndFillAsync(CreateRequestAndFillReq CreateRequestAndFillReq, object userState) {
            if ((this.CreateRequestAndFillOperationCompleted == null)) {
                this.CreateRequestAndFillOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateRequestAndFillOperationCompleted);
            }
            this.InvokeAsync("CreateRequestAndFill", new object[] {
                        CreateRequestAndFillReq}, this.CreateRequestAndFillOperationCompleted, userState);
        }
        
        private void OnCreateRequestAndFillOperationCompleted(object arg) {
            if ((this.CreateRequestAndFillCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateRequestAndFillCompleted(this, new CreateRequestAndFillCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:CreateRequestAndPlace", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement CreateRequestAndPlace([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] CreateRequestAndPlaceReq CreateRequestAndPlaceReq) {
            object[] results = this.Invoke("CreateRequestAndPlace", new object[] {
                        CreateRequestAndPlaceReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void CreateRequestAndPlaceAsync(CreateRequestAndPlaceReq CreateRequestAndPlaceReq) {
            this.CreateRequestAndPlaceAsync(CreateRequestAndPlaceReq, null);
        }
        
        public void CreateRequestAndPlaceAsync(CreateRequestAndPlaceReq CreateRequestAndPlaceReq, object userState) {
            if ((this.CreateRequestAndPlaceOperationCompleted == null)) {
                this.CreateRequestAndPlaceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateRequestAndPlaceOperationCompleted);
            }
            this.InvokeAsync("CreateRequestAndPlace", new object[] {
                        CreateRequestAndPlaceReq}, this.CreateRequestAndPlaceOperationCompleted, userState);
        }
        
        private void OnCreateRequestAndPlaceOperationCompleted(object arg) {
            if ((this.CreateRequestAndPlaceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateRequestAndPlaceCompleted(this, new CreateRequestAndPlaceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:CreateResourceRequest", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement CreateResourceRequest([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] CreateResourceRequestReq CreateResourceRequestReq) {
            object[] results = this.Invoke("CreateResourceRequest", new object[] {
                        CreateResourceRequestReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void CreateResourceRequestAsync(CreateResourceRequestReq CreateResourceRequestReq) {
            this.CreateResourceRequestAsync(CreateResourceRequestReq, null);
        }
        
        public void CreateResourceRequestAsync(CreateResourceRequestReq CreateResourceRequestReq, object userState) {
            if ((this.CreateResourceRequestOperationCompleted == null)) {
                this.CreateResourceRequestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateResourceRequestOperationCompleted);
            }
            this.InvokeAsync("CreateResourceRequest", new object[] {
                        CreateResourceRequestReq}, this.CreateResourceRequestOperationCompleted, userState);
        }
        
        private void OnCreateResourceRequestOperationCompleted(object arg) {
            if ((this.CreateResourceRequestCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateResourceRequestCompleted(this, new CreateResourceRequestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:FillResourceRequest", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement FillResourceRequest([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] FillResourceRequestReq FillResourceRequestReq) {
            object[] results = this.Invoke("FillResourceRequest", new object[] {
                        FillResourceRequestReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void FillResourceRequestAsync(FillResourceRequestReq FillResourceRequestReq) {
            this.FillResourceRequestAsync(FillResourceRequestReq, null);
        }
        
        public void FillResourceRequestAsync(FillResourceRequestReq FillResourceRequestReq, object userState) {
            if ((this.FillResourceRequestOperationCompleted == null)) {
                this.FillResourceRequestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFillResourceRequestOperationCompleted);
            }
            this.InvokeAsync("FillResourceRequest", new object[] {
                        FillResourceRequestReq}, this.FillResourceRequestOperationCompleted, userState);
        }
        
        private void OnFillResourceRequestOperationCompleted(object arg) {
            if ((this.FillResourceRequestCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FillResourceRequestCompleted(this, new FillResourceRequestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:GetIncident", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement GetIncident([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] GetIncidentReq GetIncidentReq) {
            object[] results = this.Invoke("GetIncident", new object[] {
                        GetIncidentReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void GetIncidentAsync(GetIncidentReq GetIncidentReq) {
            this.GetIncidentAsync(GetIncidentReq, null);
        }
        
        public void GetIncidentAsync(GetIncidentReq GetIncidentReq, object userState) {
            if ((this.GetIncidentOperationCompleted == null)) {
                this.GetIncidentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetIncidentOperationCompleted);
            }
            this.InvokeAsync("GetIncident", new object[] {
                        GetIncidentReq}, this.GetIncidentOperationCompleted, userState);
        }
        
        private void OnGetIncidentOperationCompleted(object arg) {
            if ((this.GetIncidentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetIncidentCompleted(this, new GetIncidentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:GetIncidentAndRequests", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement GetIncidentAndRequests([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] GetIncidentAndRequestsReq GetIncidentAndRequestsReq) {
            object[] results = this.Invoke("GetIncidentAndRequests", new object[] {
                        GetIncidentAndRequestsReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void GetIncidentAndRequestsAsync(GetIncidentAndRequestsReq GetIncidentAndRequestsReq) {
            this.GetIncidentAndRequestsAsync(GetIncidentAndRequestsReq, null);
        }
        
        public void GetIncidentAndRequestsAsync(GetIncidentAndRequestsReq GetIncidentAndRequestsReq, object userState) {
            if ((this.GetIncidentAndRequestsOperationCompleted == null)) {
                this.GetIncidentAndRequestsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetIncidentAndRequestsOperationCompleted);
            }
            this.InvokeAsync("GetIncidentAndRequests", new object[] {
                        GetIncidentAndRequestsReq}, this.GetIncidentAndRequestsOperationCompleted, userState);
        }
        
        private void OnGetIncidentAndRequestsOperationCompleted(object arg) {
            if ((this.GetIncidentAndRequestsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetIncidentAndRequestsCompleted(this, new GetIncidentAndRequestsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:GetIncidentAviationHazards", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement GetIncidentAviationHazards([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] GetIncidentAviationHazardsReq GetIncidentAviationHazardsReq) {
            object[] results = this.Invoke("GetIncidentAviationHazards", new object[] {
                        GetIncidentAviationHazardsReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void GetIncidentAviationHazardsAsync(GetIncidentAviationHazardsReq GetIncidentAviationHazardsReq) {
            this.GetIncidentAviationHazardsAsync(GetIncidentAviationHazardsReq, null);
        }
        
        public void GetIncidentAviationHazardsAsync(GetIncidentAviationHazardsReq GetIncidentAviationHazardsReq, object userState) {
            if ((this.GetIncidentAviationHazardsOperationCompleted == null)) {
                this.GetIncidentAviationHazardsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetIncidentAviationHazardsOperationCompleted);
            }
            this.InvokeAsync("GetIncidentAviationHazards", new object[] {
                        GetIncidentAviationHazardsReq}, this.GetIncidentAviationHazardsOperationCompleted, userState);
        }
        
        private void OnGetIncidentAviationHazardsOperationCompleted(object arg) {
            if ((this.GetIncidentAviationHazardsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetIncidentAviationHazardsCompleted(this, new GetIncidentAviationHazardsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:GetIncidentDocumentation", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement GetIncidentDocumentation([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] GetIncidentDocumentationReq GetIncidentDocumentationReq) {
            object[] results = this.Invoke("GetIncidentDocumentation", new object[] {
                        GetIncidentDocumentationReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void GetIncidentDocumentationAsync(GetIncidentDocumentationReq GetIncidentDocumentationReq) {
            this.GetIncidentDocumentationAsync(GetIncidentDocumentationReq, null);
        }
        
        public void GetIncidentDocumentationAsync(GetIncidentDocumentationReq GetIncidentDocumentationReq, object userState) {
            if ((this.GetIncidentDocumentationOperationCompleted == null)) {
                this.GetIncidentDocumentationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetIncidentDocumentationOperationCompleted);
            }
            this.InvokeAsync("GetIncidentDocumentation", new object[] {
                        GetIncidentDocumentationReq}, this.GetIncidentDocumentationOperationCompleted, userState);
        }
        
        private void OnGetIncidentDocumentationOperationCompleted(object arg) {
            if ((this.GetIncidentDocumentationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetIncidentDocumentationCompleted(this, new GetIncidentDocumentationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:GetIncidentRadioFrequencies", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement GetIncidentRadioFrequencies([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] GetIncidentRadioFrequenciesReq GetIncidentRadioFrequenciesReq) {
            object[] results = this.Invoke("GetIncidentRadioFrequencies", new object[] {
                        GetIncidentRadioFrequenciesReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void GetIncidentRadioFrequenciesAsync(GetIncidentRadioFrequenciesReq GetIncidentRadioFrequenciesReq) {
            this.GetIncidentRadioFrequenciesAsync(GetIncidentRadioFrequenciesReq, null);
        }
        
        public void GetIncidentRadioFrequenciesAsync(GetIncidentRadioFrequenciesReq GetIncidentRadioFrequenciesReq, object userState) {
            if ((this.GetIncidentRadioFrequenciesOperationCompleted == null)) {
                this.GetIncidentRadioFrequenciesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetIncidentRadioFrequenciesOperationCompleted);
            }
            this.InvokeAsync("GetIncidentRadioFrequencies", new object[] {
                        GetIncidentRadioFrequenciesReq}, this.GetIncidentRadioFrequenciesOperationCompleted, userState);
        }
        
        private void OnGetIncidentRadioFrequenciesOperationCompleted(object arg) {
            if ((this.GetIncidentRadioFrequenciesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetIncidentRadioFrequenciesCompleted(this, new GetIncidentRadioFrequenciesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:GetIncidentsRequestsByStatus", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement GetIncidentsRequestsByStatus([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] GetIncidentsRequestsByStatusReq GetIncidentsRequestsByStatusReq) {
            object[] results = this.Invoke("GetIncidentsRequestsByStatus", new object[] {
                        GetIncidentsRequestsByStatusReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void GetIncidentsRequestsByStatusAsync(GetIncidentsRequestsByStatusReq GetIncidentsRequestsByStatusReq) {
            this.GetIncidentsRequestsByStatusAsync(GetIncidentsRequestsByStatusReq, null);
        }
        
        public void GetIncidentsRequestsByStatusAsync(GetIncidentsRequestsByStatusReq GetIncidentsRequestsByStatusReq, object userState) {
            if ((this.GetIncidentsRequestsByStatusOperationCompleted == null)) {
                this.GetIncidentsRequestsByStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetIncidentsRequestsByStatusOperationCompleted);
            }
            this.InvokeAsync("GetIncidentsRequestsByStatus", new object[] {
                        GetIncidentsRequestsByStatusReq}, this.GetIncidentsRequestsByStatusOperationCompleted, userState);
        }
        
        private void OnGetIncidentsRequestsByStatusOperationCompleted(object arg) {
            if ((this.GetIncidentsRequestsByStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetIncidentsRequestsByStatusCompleted(this, new GetIncidentsRequestsByStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:GetOperationResults", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetOperationResultsResp", Namespace="http://nwcg.gov/services/ross/resource_order/1.1")]
        public GetOperationResultsResp GetOperationResults([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] GetOperationResultsReq GetOperationResultsReq) {
            object[] results = this.Invoke("GetOperationResults", new object[] {
                        GetOperationResultsReq});
            return ((GetOperationResultsResp)(results[0]));
        }
        
        public void GetOperationResultsAsync(GetOperationResultsReq GetOperationResultsReq) {
            this.GetOperationResultsAsync(GetOperationResultsReq, null);
        }
        
        public void GetOperationResultsAsync(GetOperationResultsReq GetOperationResultsReq, object userState) {
            if ((this.GetOperationResultsOperationCompleted == null)) {
                this.GetOperationResultsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetOperationResultsOperationCompleted);
            }
            this.InvokeAsync("GetOperationResults", new object[] {
                        GetOperationResultsReq}, this.GetOperationResultsOperationCompleted, userState);
        }
        
        private void OnGetOperationResultsOperationCompleted(object arg) {
            if ((this.GetOperationResultsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetOperationResultsCompleted(this, new GetOperationResultsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:GetResourceRequest", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement GetResourceRequest([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] GetResourceRequestReq GetResourceRequestReq) {
            object[] results = this.Invoke("GetResourceRequest", new object[] {
                        GetResourceRequestReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void GetResourceRequestAsync(GetResourceRequestReq GetResourceRequestReq) {
            this.GetResourceRequestAsync(GetResourceRequestReq, null);
        }
        
        public void GetResourceRequestAsync(GetResourceRequestReq GetResourceRequestReq, object userState) {
            if ((this.GetResourceRequestOperationCompleted == null)) {
                this.GetResourceRequestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetResourceRequestOperationCompleted);
            }
            this.InvokeAsync("GetResourceRequest", new object[] {
                        GetResourceRequestReq}, this.GetResourceRequestOperationCompleted, userState);
        }
        
        private void OnGetResourceRequestOperationCompleted(object arg) {
            if ((this.GetResourceRequestCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetResourceRequestCompleted(this, new GetResourceRequestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:NotifyResourceRequest", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement NotifyResourceRequest([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] NotifyResourceRequestReq NotifyResourceRequestReq) {
            object[] results = this.Invoke("NotifyResourceRequest", new object[] {
                        NotifyResourceRequestReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void NotifyResourceRequestAsync(NotifyResourceRequestReq NotifyResourceRequestReq) {
            this.NotifyResourceRequestAsync(NotifyResourceRequestReq, null);
        }
        
        public void NotifyResourceRequestAsync(NotifyResourceRequestReq NotifyResourceRequestReq, object userState) {
            if ((this.NotifyResourceRequestOperationCompleted == null)) {
                this.NotifyResourceRequestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNotifyResourceRequestOperationCompleted);
            }
            this.InvokeAsync("NotifyResourceRequest", new object[] {
                        NotifyResourceRequestReq}, this.NotifyResourceRequestOperationCompleted, userState);
        }
        
        private void OnNotifyResourceRequestOperationCompleted(object arg) {
            if ((this.NotifyResourceRequestCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.NotifyResourceRequestCompleted(this, new NotifyResourceRequestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:PlaceResourceRequest", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement PlaceResourceRequest([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] PlaceResourceRequestReq PlaceResourceRequestReq) {
            object[] results = this.Invoke("PlaceResourceRequest", new object[] {
                        PlaceResourceRequestReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void PlaceResourceRequestAsync(PlaceResourceRequestReq PlaceResourceRequestReq) {
            this.PlaceResourceRequestAsync(PlaceResourceRequestReq, null);
        }
        
        public void PlaceResourceRequestAsync(PlaceResourceRequestReq PlaceResourceRequestReq, object userState) {
            if ((this.PlaceResourceRequestOperationCompleted == null)) {
                this.PlaceResourceRequestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPlaceResourceRequestOperationCompleted);
            }
            this.InvokeAsync("PlaceResourceRequest", new object[] {
                        PlaceResourceRequestReq}, this.PlaceResourceRequestOperationCompleted, userState);
        }
        
        private void OnPlaceResourceRequestOperationCompleted(object arg) {
            if ((this.PlaceResourceRequestCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PlaceResourceRequestCompleted(this, new PlaceResourceRequestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:RegisterIncidentInterest", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement RegisterIncidentInterest([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] RegisterIncidentInterestReq RegisterIncidentInterestReq) {
            object[] results = this.Invoke("RegisterIncidentInterest", new object[] {
                        RegisterIncidentInterestReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void RegisterIncidentInterestAsync(RegisterIncidentInterestReq RegisterIncidentInterestReq) {
            this.RegisterIncidentInterestAsync(RegisterIncidentInterestReq, null);
        }
        
        public void RegisterIncidentInterestAsync(RegisterIncidentInterestReq RegisterIncidentInterestReq, object userState) {
            if ((this.RegisterIncidentInterestOperationCompleted == null)) {
                this.RegisterIncidentInterestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegisterIncidentInterestOperationCompleted);
            }
            this.InvokeAsync("RegisterIncidentInterest", new object[] {
                        RegisterIncidentInterestReq}, this.RegisterIncidentInterestOperationCompleted, userState);
        }
        
        private void OnRegisterIncidentInterestOperationCompleted(object arg) {
            if ((this.RegisterIncidentInterestCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegisterIncidentInterestCompleted(this, new RegisterIncidentInterestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:UpdateIncidentStatus", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement UpdateIncidentStatus([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] UpdateIncidentStatusReq UpdateIncidentStatusReq) {
            object[] results = this.Invoke("UpdateIncidentStatus", new object[] {
                        UpdateIncidentStatusReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void UpdateIncidentStatusAsync(UpdateIncidentStatusReq UpdateIncidentStatusReq) {
            this.UpdateIncidentStatusAsync(UpdateIncidentStatusReq, null);
        }
        
        public void UpdateIncidentStatusAsync(UpdateIncidentStatusReq UpdateIncidentStatusReq, object userState) {
            if ((this.UpdateIncidentStatusOperationCompleted == null)) {
                this.UpdateIncidentStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateIncidentStatusOperationCompleted);
            }
            this.InvokeAsync("UpdateIncidentStatus", new object[] {
                        UpdateIncidentStatusReq}, this.UpdateIncidentStatusOperationCompleted, userState);
        }
        
        private void OnUpdateIncidentStatusOperationCompleted(object arg) {
            if ((this.UpdateIncidentStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateIncidentStatusCompleted(this, new UpdateIncidentStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:ReplaceIncidentAviationHazards", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement ReplaceIncidentAviationHazards([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] ReplaceIncidentAviationHazardsReq ReplaceIncidentAviationHazardsReq) {
            object[] results = this.Invoke("ReplaceIncidentAviationHazards", new object[] {
                        ReplaceIncidentAviationHazardsReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void ReplaceIncidentAviationHazardsAsync(ReplaceIncidentAviationHazardsReq ReplaceIncidentAviationHazardsReq) {
            this.ReplaceIncidentAviationHazardsAsync(ReplaceIncidentAviationHazardsReq, null);
        }
        
        public void ReplaceIncidentAviationHazardsAsync(ReplaceIncidentAviationHazardsReq ReplaceIncidentAviationHazardsReq, object userState) {
            if ((this.ReplaceIncidentAviationHazardsOperationCompleted == null)) {
                this.ReplaceIncidentAviationHazardsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReplaceIncidentAviationHazardsOperationCompleted);
            }
            this.InvokeAsync("ReplaceIncidentAviationHazards", new object[] {
                        ReplaceIncidentAviationHazardsReq}, this.ReplaceIncidentAviationHazardsOperationCompleted, userState);
        }
        
        private void OnReplaceIncidentAviationHazardsOperationCompleted(object arg) {
            if ((this.ReplaceIncidentAviationHazardsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReplaceIncidentAviationHazardsCompleted(this, new ReplaceIncidentAviationHazardsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:ReplaceIncidentRadioFrequencies", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement ReplaceIncidentRadioFrequencies([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] ReplaceIncidentRadioFrequenciesReq ReplaceIncidentRadioFrequenciesReq) {
            object[] results = this.Invoke("ReplaceIncidentRadioFrequencies", new object[] {
                        ReplaceIncidentRadioFrequenciesReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void ReplaceIncidentRadioFrequenciesAsync(ReplaceIncidentRadioFrequenciesReq ReplaceIncidentRadioFrequenciesReq) {
            this.ReplaceIncidentRadioFrequenciesAsync(ReplaceIncidentRadioFrequenciesReq, null);
        }
        
        public void ReplaceIncidentRadioFrequenciesAsync(ReplaceIncidentRadioFrequenciesReq ReplaceIncidentRadioFrequenciesReq, object userState) {
            if ((this.ReplaceIncidentRadioFrequenciesOperationCompleted == null)) {
                this.ReplaceIncidentRadioFrequenciesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReplaceIncidentRadioFrequenciesOperationCompleted);
            }
            this.InvokeAsync("ReplaceIncidentRadioFrequencies", new object[] {
                        ReplaceIncidentRadioFrequenciesReq}, this.ReplaceIncidentRadioFrequenciesOperationCompleted, userState);
        }
        
        private void OnReplaceIncidentRadioFrequenciesOperationCompleted(object arg) {
            if ((this.ReplaceIncidentRadioFrequenciesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReplaceIncidentRadioFrequenciesCompleted(this, new ReplaceIncidentRadioFrequenciesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:SetIncidentActivation", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement SetIncidentActivation([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] SetIncidentActivationReq SetIncidentActivationReq) {
            object[] results = this.Invoke("SetIncidentActivation", new object[] {
                        SetIncidentActivationReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void SetIncidentActivationAsync(SetIncidentActivationReq SetIncidentActivationReq) {
            this.SetIncidentActivationAsync(SetIncidentActivationReq, null);
        }
        
        public void SetIncidentActivationAsync(SetIncidentActivationReq SetIncidentActivationReq, object userState) {
            if ((this.SetIncidentActivationOperationCompleted == null)) {
                this.SetIncidentActivationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetIncidentActivationOperationCompleted);
            }
            this.InvokeAsync("SetIncidentActivation", new object[] {
                        SetIncidentActivationReq}, this.SetIncidentActivationOperationCompleted, userState);
        }
        
        private void OnSetIncidentActivationOperationCompleted(object arg) {
            if ((this.SetIncidentActivationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetIncidentActivationCompleted(this, new SetIncidentActivationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn#ServicePing", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("ServicePingResp", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public ServicePingResp ServicePing([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/common_types/1.1")] ServicePingReq ServicePingReq) {
            object[] results = this.Invoke("ServicePing", new object[] {
                        ServicePingReq});
            return ((ServicePingResp)(results[0]));
        }
        
        public void ServicePingAsync(ServicePingReq ServicePingReq) {
            this.ServicePingAsync(ServicePingReq, null);
        }
        
        public void ServicePingAsync(ServicePingReq ServicePingReq, object userState) {
            if ((this.ServicePingOperationCompleted == null)) {
                this.ServicePingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnServicePingOperationCompleted);
            }
            this.InvokeAsync("ServicePing", new object[] {
                        ServicePingReq}, this.ServicePingOperationCompleted, userState);
        }
        
        private void OnServicePingOperationCompleted(object arg) {
            if ((this.ServicePingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ServicePingCompleted(this, new ServicePingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:UpdateIncidentDetails", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement UpdateIncidentDetails([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] UpdateIncidentDetailsReq UpdateIncidentDetailsReq) {
            object[] results = this.Invoke("UpdateIncidentDetails", new object[] {
                        UpdateIncidentDetailsReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void UpdateIncidentDetailsAsync(UpdateIncidentDetailsReq UpdateIncidentDetailsReq) {
            this.UpdateIncidentDetailsAsync(UpdateIncidentDetailsReq, null);
        }
        
        public void UpdateIncidentDetailsAsync(UpdateIncidentDetailsReq UpdateIncidentDetailsReq, object userState) {
            if ((this.UpdateIncidentDetailsOperationCompleted == null)) {
                this.UpdateIncidentDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateIncidentDetailsOperationCompleted);
            }
            this.InvokeAsync("UpdateIncidentDetails", new object[] {
                        UpdateIncidentDetailsReq}, this.UpdateIncidentDetailsOperationCompleted, userState);
        }
        
        private void OnUpdateIncidentDetailsOperationCompleted(object arg) {
            if ((this.UpdateIncidentDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateIncidentDetailsCompleted(this, new UpdateIncidentDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:UpdateIncidentNumber", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement UpdateIncidentNumber([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] UpdateIncidentNumberReq UpdateIncidentNumberReq) {
            object[] results = this.Invoke("UpdateIncidentNumber", new object[] {
                        UpdateIncidentNumberReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void UpdateIncidentNumberAsync(UpdateIncidentNumberReq UpdateIncidentNumberReq) {
            this.UpdateIncidentNumberAsync(UpdateIncidentNumberReq, null);
        }
        
        public void UpdateIncidentNumberAsync(UpdateIncidentNumberReq UpdateIncidentNumberReq, object userState) {
            if ((this.UpdateIncidentNumberOperationCompleted == null)) {
                this.UpdateIncidentNumberOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateIncidentNumberOperationCompleted);
            }
            this.InvokeAsync("UpdateIncidentNumber", new object[] {
                        UpdateIncidentNumberReq}, this.UpdateIncidentNumberOperationCompleted, userState);
        }
        
        private void OnUpdateIncidentNumberOperationCompleted(object arg) {
            if ((this.UpdateIncidentNumberCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateIncidentNumberCompleted(this, new UpdateIncidentNumberCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:UtfResourceRequest", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
        public MessageAcknowledgement UtfResourceRequest([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource_order/1.1")] UtfResourceRequestReq UtfResourceRequestReq) {
            object[] results = this.Invoke("UtfResourceRequest", new object[] {
                        UtfResourceRequestReq});
            return ((MessageAcknowledgement)(results[0]));
        }
        
        public void UtfResourceRequestAsync(UtfResourceRequestReq UtfResourceRequestReq) {
            this.UtfResourceRequestAsync(UtfResourceRequestReq, null);
        }
        
        public void UtfResourceRequestAsync(UtfResourceRequestReq UtfResourceRequestReq, object userState) {
            if ((this.UtfResourceRequestOperationCompleted == null)) {
                this.UtfResourceRequestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUtfResourceRequestOperationCompleted);
            }
            this.InvokeAsync("UtfResourceRequest", new object[] {
                        UtfResourceRequestReq}, this.UtfResourceRequestOperationCompleted, userState);
        }
        
        private void OnUtfResourceRequestOperationCompleted(object arg) {
            if ((this.UtfResourceRequestCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UtfResourceRequestCompleted(this, new UtfResourceRequestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
