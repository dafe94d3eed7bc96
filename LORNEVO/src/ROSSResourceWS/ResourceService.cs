namespace LORNEVO.ROSSResourceWS {
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="ResourceBinding", Namespace="http://nwcg.gov/services/ross/resource/wsdl/1.1")]
	public class ResourceService : System.Web.Services.Protocols.SoapHttpClientProtocol {
		private SecurityType securityField;
		
		private MessageContextType messageContextField;
		
		private System.Threading.SendOrPostCallback AddPersonResourceQualificationOperationCompleted;
		
		private System.Threading.SendOrPostCallback CreatePersonResourceOperationCompleted;
		
		private System.Threading.SendOrPostCallback DeleteDuplicatePersonResourceOperationCompleted;
		
		private System.Threading.SendOrPostCallback DeletePersonResourceOperationCompleted;
		
		private System.Threading.SendOrPostCallback DeletePersonResourceQualificationOperationCompleted;
		
		private System.Threading.SendOrPostCallback ReleaseResourceOperationCompleted;
		
		private System.Threading.SendOrPostCallback ReplaceMasterRosterOperationCompleted;
		
		private System.Threading.SendOrPostCallback ResourceExistsOperationCompleted;
		
		private System.Threading.SendOrPostCallback ServicePingOperationCompleted;
		
		private System.Threading.SendOrPostCallback UpdatePersonResourceQualificationOperationCompleted;
		
		private System.Threading.SendOrPostCallback UpdateResourceAvailabilityOperationCompleted;
		
		private System.Threading.SendOrPostCallback UpdatePersonResourceOperationCompleted;
		
		private System.Threading.SendOrPostCallback UpdateResourceTravelOperationCompleted;
		
		private System.Threading.SendOrPostCallback ReplacePersonResourceQualificationsOperationCompleted;
		
		private System.Threading.SendOrPostCallback RegisterSystemInstanceOperationCompleted;
		
		private System.Threading.SendOrPostCallback DeregisterSystemInstanceOperationCompleted;
		
		private bool useDefaultCredentialsSetExplicitly;
		
		public ResourceService() {
			this.Url = global::LORNEVO.Properties.Settings.Default.LORNEVO_ROSSResourceWS_ResourceService;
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
		
		public event AddPersonResourceQualificationCompletedEventHandler AddPersonResourceQualificationCompleted;
		
		public event CreatePersonResourceCompletedEventHandler CreatePersonResourceCompleted;
		
		public event DeleteDuplicatePersonResourceCompletedEventHandler DeleteDuplicatePersonResourceCompleted;
		
		public event DeletePersonResourceCompletedEventHandler DeletePersonResourceCompleted;
		
		public event DeletePersonResourceQualificationCompletedEventHandler DeletePersonResourceQualificationCompleted;
		
		public event ReleaseResourceCompletedEventHandler ReleaseResourceCompleted;
		
		public event ReplaceMasterRosterCompletedEventHandler ReplaceMasterRosterCompleted;
		
		public event ResourceExistsCompletedEventHandler ResourceExistsCompleted;
		
		public event ServicePingCompletedEventHandler ServicePingCompleted;
		
		public event UpdatePersonResourceQualificationCompletedEventHandler UpdatePersonResourceQualificationCompleted;
		
		public event UpdateResourceAvailabilityCompletedEventHandler UpdateResourceAvailabilityCompleted;
		
		public event UpdatePersonResourceCompletedEventHandler UpdatePersonResourceCompleted;
		
		public event UpdateResourceTravelCompletedEventHandler UpdateResourceTravelCompleted;
		
		public event ReplacePersonResourceQualificationsCompletedEventHandler ReplacePersonResourceQualificationsCompleted;
		
		public event RegisterSystemInstanceCompletedEventHandler RegisterSystemInstanceCompleted;
		
		public event DeregisterSystemInstanceCompletedEventHandler DeregisterSystemInstanceCompleted;
		
		[System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
		[System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#AddPersonResourceQualification", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
		public MessageAcknowledgement AddPersonResourceQualification([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource/1.1")] AddPersonResourceQualificationReq AddPersonResourceQualificationReq) {
			object[] results = this.Invoke("AddPersonResourceQualification", new object[] {
						AddPersonResourceQualificationReq});
			return ((MessageAcknowledgement)(results[0]));
		}
		
		public void AddPersonResourceQualificationAsync(AddPersonResourceQualificationReq AddPersonResourceQualificationReq) {
			this.AddPersonResourceQualificationAsync(AddPersonResourceQualificationReq, null);
		}
		
		public void AddPersonResourceQualificationAsync(AddPersonResourceQualificationReq AddPersonResourceQualificationReq, object userState) {
			if ((this.AddPersonResourceQualificationOperationCompleted == null)) {
				this.AddPersonResourceQualificationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddPersonResourceQualificationOperationCompleted);
			}
			this.InvokeAsync("AddPersonResourceQualification", new object[] {
						AddPersonResourceQualificationReq}, this.AddPersonResourceQualificationOperationCompleted, userState);
		}
		
		private void OnAddPersonResourceQualificationOperationCompleted(object arg) {
			if ((this.AddPersonResourceQualificationCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.AddPersonResourceQualificationCompleted(this, new AddPersonResourceQualificationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		[System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
		[System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#CreatePersonResource", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
		public MessageAcknowledgement CreatePersonResource([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource/1.1")] CreatePersonResourceReq CreatePersonResourceReq) {
			object[] results = this.Invoke("CreatePersonResource", new object[] {
						CreatePersonResourceReq});
			return ((MessageAcknowledgement)(results[0]));
		}
		
		public void CreatePersonResourceAsync(CreatePersonResourceReq CreatePersonResourceReq) {
			this.CreatePersonResourceAsync(CreatePersonResourceReq, null);
		}
		
		public void CreatePersonResourceAsync(CreatePersonResourceReq CreatePersonResourceReq, object userState) {
			if ((this.CreatePersonResourceOperationCompleted == null)) {
				this.CreatePersonResourceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreatePersonResourceOperationCompleted);
			}
			this.InvokeAsync("CreatePersonResource", new object[] {
						CreatePersonResourceReq}, this.CreatePersonResourceOperationCompleted, userState);
		}
		
		private void OnCreatePersonResourceOperationCompleted(object arg) {
			if ((this.CreatePersonResourceCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.CreatePersonResourceCompleted(this, new CreatePersonResourceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		[System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
		[System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#DeleteDuplicatePersonResource", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
		public MessageAcknowledgement DeleteDuplicatePersonResource([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource/1.1")] DeleteDuplicatePersonResourceReq DeleteDuplicatePersonResourceReq) {
			object[] results = this.Invoke("DeleteDuplicatePersonResource", new object[] {
						DeleteDuplicatePersonResourceReq});
			return ((MessageAcknowledgement)(results[0]));
		}
		
		public void DeleteDuplicatePersonResourceAsync(DeleteDuplicatePersonResourceReq DeleteDuplicatePersonResourceReq) {
			this.DeleteDuplicatePersonResourceAsync(DeleteDuplicatePersonResourceReq, null);
		}
		
		public void DeleteDuplicatePersonResourceAsync(DeleteDuplicatePersonResourceReq DeleteDuplicatePersonResourceReq, object userState) {
			if ((this.DeleteDuplicatePersonResourceOperationCompleted == null)) {
				this.DeleteDuplicatePersonResourceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteDuplicatePersonResourceOperationCompleted);
			}
			this.InvokeAsync("DeleteDuplicatePersonResource", new object[] {
						DeleteDuplicatePersonResourceReq}, this.DeleteDuplicatePersonResourceOperationCompleted, userState);
		}
		
		private void OnDeleteDuplicatePersonResourceOperationCompleted(object arg) {
			if ((this.DeleteDuplicatePersonResourceCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.DeleteDuplicatePersonResourceCompleted(this, new DeleteDuplicatePersonResourceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		[System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
		[System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#DeletePersonResource", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
		public MessageAcknowledgement DeletePersonResource([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource/1.1")] DeletePersonResourceReq DeletePersonResourceReq) {
			object[] results = this.Invoke("DeletePersonResource", new object[] {
						DeletePersonResourceReq});
			return ((MessageAcknowledgement)(results[0]));
		}
		
		public void DeletePersonResourceAsync(DeletePersonResourceReq DeletePersonResourceReq) {
			this.DeletePersonResourceAsync(DeletePersonResourceReq, null);
		}
		
		public void DeletePersonResourceAsync(DeletePersonResourceReq DeletePersonResourceReq, object userState) {
			if ((this.DeletePersonResourceOperationCompleted == null)) {
				this.DeletePersonResourceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeletePersonResourceOperationCompleted);
			}
			this.InvokeAsync("DeletePersonResource", new object[] {
						DeletePersonResourceReq}, this.DeletePersonResourceOperationCompleted, userState);
		}
		
		private void OnDeletePersonResourceOperationCompleted(object arg) {
			if ((this.DeletePersonResourceCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.DeletePersonResourceCompleted(this, new DeletePersonResourceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		[System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
		[System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#DeletePersonResourceQualification", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
		public MessageAcknowledgement DeletePersonResourceQualification([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource/1.1")] DeletePersonResourceQualificationReq DeletePersonResourceQualificationReq) {
			object[] results = this.Invoke("DeletePersonResourceQualification", new object[] {
						DeletePersonResourceQualificationReq});
			return ((MessageAcknowledgement)(results[0]));
		}
		
		public void DeletePersonResourceQualificationAsync(DeletePersonResourceQualificationReq DeletePersonResourceQualificationReq) {
			this.DeletePersonResourceQualificationAsync(DeletePersonResourceQualificationReq, null);
		}
		
		public void DeletePersonResourceQualificationAsync(DeletePersonResourceQualificationReq DeletePersonResourceQualificationReq, object userState) {
			if ((this.DeletePersonResourceQualificationOperationCompleted == null)) {
				this.DeletePersonResourceQualificationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeletePersonResourceQualificationOperationCompleted);
			}
			this.InvokeAsync("DeletePersonResourceQualification", new object[] {
						DeletePersonResourceQualificationReq}, this.DeletePersonResourceQualificationOperationCompleted, userState);
		}
		
		private void OnDeletePersonResourceQualificationOperationCompleted(object arg) {
			if ((this.DeletePersonResourceQualificationCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.DeletePersonResourceQualificationCompleted(this, new DeletePersonResourceQualificationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		[System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
		[System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:ReleaseResource", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
		public MessageAcknowledgement ReleaseResource([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource/1.1")] ReleaseResourceReq ReleaseResourceReq) {
			object[] results = this.Invoke("ReleaseResource", new object[] {
						ReleaseResourceReq});
			return ((MessageAcknowledgement)(results[0]));
		}
		
		public void ReleaseResourceAsync(ReleaseResourceReq ReleaseResourceReq) {
			this.ReleaseResourceAsync(ReleaseResourceReq, null);
		}
		
		public void ReleaseResourceAsync(ReleaseResourceReq ReleaseResourceReq, object userState) {
			if ((this.ReleaseResourceOperationCompleted == null)) {
				this.ReleaseResourceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReleaseResourceOperationCompleted);
			}
			this.InvokeAsync("ReleaseResource", new object[] {
						ReleaseResourceReq}, this.ReleaseResourceOperationCompleted, userState);
		}
		
		private void OnReleaseResourceOperationCompleted(object arg) {
			if ((this.ReleaseResourceCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.ReleaseResourceCompleted(this, new ReleaseResourceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
		[System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
		[System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:ReplaceMasterRoster", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
		public MessageAcknowledgement ReplaceMasterRoster([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource/1.1")] ReplaceMasterRosterReq ReplaceMasterRosterReq) {
			object[] results = this.Invoke("ReplaceMasterRoster", new object[] {
						ReplaceMasterRosterReq});
			return ((MessageAcknowledgement)(results[0]));
		}
		
		public void ReplaceMasterRosterAsync(ReplaceMasterRosterReq ReplaceMasterRosterReq) {
			this.ReplaceMasterRosterAsync(ReplaceMasterRosterReq, null);
		}
		
		public void ReplaceMasterRosterAsync(ReplaceMasterRosterReq ReplaceMasterRosterReq, object userState) {
			if ((this.ReplaceMasterRosterOperationCompleted == null)) {
				this.ReplaceMasterRosterOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReplaceMasterRosterOperationCompleted);
			}
			this.InvokeAsync("ReplaceMasterRoster", new object[] {
						ReplaceMasterRosterReq}, this.ReplaceMasterRosterOperationCompleted, userState);
		}
		
		private void OnReplaceMasterRosterOperationCompleted(object arg) {
			if ((this.ReplaceMasterRosterCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.ReplaceMasterRosterCompleted(this, new ReplaceMasterRosterCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
		[System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
		[System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:ResourceExists", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElementAttribute("ResourceExistsResp", Namespace="http://nwcg.gov/services/ross/resource/1.1")]
		public ResourceExistsResp ResourceExists([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource/1.1")] ResourceExistsReq ResourceExistsReq) {
			object[] results = this.Invoke("ResourceExists", new object[] {
						ResourceExistsReq});
			return ((ResourceExistsResp)(results[0]));
		}
		
		public void ResourceExistsAsync(ResourceExistsReq ResourceExistsReq) {
			this.ResourceExistsAsync(ResourceExistsReq, null);
		}
		
		public void ResourceExistsAsync(ResourceExistsReq ResourceExistsReq, object userState) {
			if ((this.ResourceExistsOperationCompleted == null)) {
				this.ResourceExistsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnResourceExistsOperationCompleted);
			}
			this.InvokeAsync("ResourceExists", new object[] {
						ResourceExistsReq}, this.ResourceExistsOperationCompleted, userState);
		}
		
		private void OnResourceExistsOperationCompleted(object arg) {
			if ((this.ResourceExistsCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.ResourceExistsCompleted(this, new ResourceExistsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#UpdatePersonResourceQualification", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
		public MessageAcknowledgement UpdatePersonResourceQualification([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource/1.1")] UpdatePersonResourceQualificationReq UpdatePersonResourceQualificationReq) {
			object[] results = this.Invoke("UpdatePersonResourceQualification", new object[] {
						UpdatePersonResourceQualificationReq});
			return ((MessageAcknowledgement)(results[0]));
		}
		
		public void UpdatePersonResourceQualificationAsync(UpdatePersonResourceQualificationReq UpdatePersonResourceQualificationReq) {
			this.UpdatePersonResourceQualificationAsync(UpdatePersonResourceQualificationReq, null);
		}
		
		public void UpdatePersonResourceQualificationAsync(UpdatePersonResourceQualificationReq UpdatePersonResourceQualificationReq, object userState) {
			if ((this.UpdatePersonResourceQualificationOperationCompleted == null)) {
				this.UpdatePersonResourceQualificationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdatePersonResourceQualificationOperationCompleted);
			}
			this.InvokeAsync("UpdatePersonResourceQualification", new object[] {
						UpdatePersonResourceQualificationReq}, this.UpdatePersonResourceQualificationOperationCompleted, userState);
		}
		
		private void OnUpdatePersonResourceQualificationOperationCompleted(object arg) {
			if ((this.UpdatePersonResourceQualificationCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.UpdatePersonResourceQualificationCompleted(this, new UpdatePersonResourceQualificationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
		[System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
		[System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:UpdateResourceAvailability", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
		public MessageAcknowledgement UpdateResourceAvailability([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource/1.1")] UpdateResourceAvailabilityReq UpdateResourceAvailabilityReq) {
			object[] results = this.Invoke("UpdateResourceAvailability", new object[] {
						UpdateResourceAvailabilityReq});
			return ((MessageAcknowledgement)(results[0]));
		}
		
		public void UpdateResourceAvailabilityAsync(UpdateResourceAvailabilityReq UpdateResourceAvailabilityReq) {
			this.UpdateResourceAvailabilityAsync(UpdateResourceAvailabilityReq, null);
		}
		
		public void UpdateResourceAvailabilityAsync(UpdateResourceAvailabilityReq UpdateResourceAvailabilityReq, object userState) {
			if ((this.UpdateResourceAvailabilityOperationCompleted == null)) {
				this.UpdateResourceAvailabilityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateResourceAvailabilityOperationCompleted);
			}
			this.InvokeAsync("UpdateResourceAvailability", new object[] {
						UpdateResourceAvailabilityReq}, this.UpdateResourceAvailabilityOperationCompleted, userState);
		}
		
		private void OnUpdateResourceAvailabilityOperationCompleted(object arg) {
			if ((this.UpdateResourceAvailabilityCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.UpdateResourceAvailabilityCompleted(this, new UpdateResourceAvailabilityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
		[System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
		[System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:UpdatePersonResourcel", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
		public MessageAcknowledgement UpdatePersonResource([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource/1.1")] UpdatePersonResourceReq UpdatePersonResourceReq) {
			object[] results = this.Invoke("UpdatePersonResource", new object[] {
						UpdatePersonResourceReq});
			return ((MessageAcknowledgement)(results[0]));
		}
		
		public void UpdatePersonResourceAsync(UpdatePersonResourceReq UpdatePersonResourceReq) {
			this.UpdatePersonResourceAsync(UpdatePersonResourceReq, null);
		}
		
		public void UpdatePersonResourceAsync(UpdatePersonResourceReq UpdatePersonResourceReq, object userState) {
			if ((this.UpdatePersonResourceOperationCompleted == null)) {
				this.UpdatePersonResourceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdatePersonResourceOperationCompleted);
			}
			this.InvokeAsync("UpdatePersonResource", new object[] {
						UpdatePersonResourceReq}, this.UpdatePersonResourceOperationCompleted, userState);
		}
		
		private void OnUpdatePersonResourceOperationCompleted(object arg) {
			if ((this.UpdatePersonResourceCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.UpdatePersonResourceCompleted(this, new UpdatePersonResourceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
		[System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
		[System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:UpdateResourceTravel", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
		public MessageAcknowledgement UpdateResourceTravel([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource/1.1")] UpdateResourceTravelReq UpdateResourceTravelReq) {
			object[] results = this.Invoke("UpdateResourceTravel", new object[] {
						UpdateResourceTravelReq});
			return ((MessageAcknowledgement)(results[0]));
		}
		
		public void UpdateResourceTravelAsync(UpdateResourceTravelReq UpdateResourceTravelReq) {
			this.UpdateResourceTravelAsync(UpdateResourceTravelReq, null);
		}
		
		public void UpdateResourceTravelAsync(UpdateResourceTravelReq UpdateResourceTravelReq, object userState) {
			if ((this.UpdateResourceTravelOperationCompleted == null)) {
				this.UpdateResourceTravelOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateResourceTravelOperationCompleted);
			}
			this.InvokeAsync("UpdateResourceTravel", new object[] {
						UpdateResourceTravelReq}, this.UpdateResourceTravelOperationCompleted, userState);
		}
		
		private void OnUpdateResourceTravelOperationCompleted(object arg) {
			if ((this.UpdateResourceTravelCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.UpdateResourceTravelCompleted(this, new UpdateResourceTravelCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		[System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
		[System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#ReplacePersonResourceQualifications", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
		public MessageAcknowledgement ReplacePersonResourceQualifications([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource/1.1")] ReplacePersonResourceQualificationsReq ReplacePersonResourceQualificationsReq) {
			object[] results = this.Invoke("ReplacePersonResourceQualifications", new object[] {
						ReplacePersonResourceQualificationsReq});
			return ((MessageAcknowledgement)(results[0]));
		}
		
		public void ReplacePersonResourceQualificationsAsync(ReplacePersonResourceQualificationsReq ReplacePersonResourceQualificationsReq) {
			this.ReplacePersonResourceQualificationsAsync(ReplacePersonResourceQualificationsReq, null);
		}
		
		public void ReplacePersonResourceQualificationsAsync(ReplacePersonResourceQualificationsReq ReplacePersonResourceQualificationsReq, object userState) {
			if ((this.ReplacePersonResourceQualificationsOperationCompleted == null)) {
				this.ReplacePersonResourceQualificationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReplacePersonResourceQualificationsOperationCompleted);
			}
			this.InvokeAsync("ReplacePersonResourceQualifications", new object[] {
						ReplacePersonResourceQualificationsReq}, this.ReplacePersonResourceQualificationsOperationCompleted, userState);
		}
		
		private void OnReplacePersonResourceQualificationsOperationCompleted(object arg) {
			if ((this.ReplacePersonResourceQualificationsCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.ReplacePersonResourceQualificationsCompleted(this, new ReplacePersonResourceQualificationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		[System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
		[System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#RegisterSystemInstance", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
		public MessageAcknowledgement RegisterSystemInstance([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource/1.1")] RegisterDeregisterSystemRequestType RegisterSystemInstanceReq) {
			object[] results = this.Invoke("RegisterSystemInstance", new object[] {
						RegisterSystemInstanceReq});
			return ((MessageAcknowledgement)(results[0]));
		}
		
		public void RegisterSystemInstanceAsync(RegisterDeregisterSystemRequestType RegisterSystemInstanceReq) {
			this.RegisterSystemInstanceAsync(RegisterSystemInstanceReq, null);
		}
		
		public void RegisterSystemInstanceAsync(RegisterDeregisterSystemRequestType RegisterSystemInstanceReq, object userState) {
			if ((this.RegisterSystemInstanceOperationCompleted == null)) {
				this.RegisterSystemInstanceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegisterSystemInstanceOperationCompleted);
			}
			this.InvokeAsync("RegisterSystemInstance", new object[] {
						RegisterSystemInstanceReq}, this.RegisterSystemInstanceOperationCompleted, userState);
		}
		
		private void OnRegisterSystemInstanceOperationCompleted(object arg) {
			if ((this.RegisterSystemInstanceCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.RegisterSystemInstanceCompleted(this, new RegisterSystemInstanceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		[System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
		[System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#DeregisterSystemInstance", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace="http://nwcg.gov/services/ross/common_types/1.1")]
		public MessageAcknowledgement DeregisterSystemInstance([System.Xml.Serialization.XmlElementAttribute(Namespace="http://nwcg.gov/services/ross/resource/1.1")] RegisterDeregisterSystemRequestType DeregisterSystemInstanceReq) {
			object[] results = this.Invoke("DeregisterSystemInstance", new object[] {
						DeregisterSystemInstanceReq});
			return ((MessageAcknowledgement)(results[0]));
		}
		
		public void DeregisterSystemInstanceAsync(RegisterDeregisterSystemRequestType DeregisterSystemInstanceReq) {
			this.DeregisterSystemInstanceAsync(DeregisterSystemInstanceReq, null);
		}
		
		public void DeregisterSystemInstanceAsync(RegisterDeregisterSystemRequestType DeregisterSystemInstanceReq, object userState) {
			if ((this.DeregisterSystemInstanceOperationCompleted == null)) {
				this.DeregisterSystemInstanceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeregisterSystemInstanceOperationCompleted);
			}
			this.InvokeAsync("DeregisterSystemInstance", new object[] {
						DeregisterSystemInstanceReq}, this.DeregisterSystemInstanceOperationCompleted, userState);
		}
		
		private void OnDeregisterSystemInstanceOperationCompleted(object arg) {
			if ((this.DeregisterSystemInstanceCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.DeregisterSystemInstanceCompleted(this, new DeregisterSystemInstanceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
