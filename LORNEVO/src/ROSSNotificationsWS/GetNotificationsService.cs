// SOAP proxy of the ROSS notifications service, limited to the GetNotifications operation.
namespace LORNEVO.ROSSNotificationsWS {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="GetNotificationsBinding", Namespace="http://nwcg.gov/services/ross/resource_order_notification/wsdl/1.1")]
    public class GetNotificationsService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public GetNotificationsService() {
            this.Url = global::LORNEVO.Properties.Settings.Default.LORNEVO_ROSSNotificationsWS_GetNotificationsService;
        }
        
        public SecurityType Security { get; set; }
        
        public MessageContextType MessageContext { get; set; }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:GetNotifications", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetNotificationsResp", Namespace=RossXmlNs.Service)]
        public GetNotificationsResp GetNotifications([System.Xml.Serialization.XmlElementAttribute(Namespace=RossXmlNs.Service)] GetNotificationsReq GetNotificationsReq) {
            object[] results = this.Invoke("GetNotifications", new object[] {
                        GetNotificationsReq});
            return ((GetNotificationsResp)(results[0]));
        }
    }
}
