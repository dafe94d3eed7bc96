// SOAP proxy of the ROSS resource clearinghouse service, limited to the RegisterPersonResource operation.
namespace LORNEVO.ROSSResourceClearinghouseWS {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ResourceClearinghouseBinding", Namespace="http://nwcg.gov/services/ross/resource_clearinghouse/wsdl/1.1")]
    public class ClearinghouseServiceWM : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public ClearinghouseServiceWM() {
            this.Url = global::LORNEVO.Properties.Settings.Default.LORNEVO_ROSSResourceClearinghouseWS_ClearinghouseService;
        }
        
        public SecurityType Security { get; set; }
        
        public MessageContextType MessageContext { get; set; }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("MessageContext")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:RegisterPersonResource", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("MessageAcknowledgement", Namespace=RossXmlNs.Common)]
        public MessageAcknowledgement RegisterPersonResource([System.Xml.Serialization.XmlElementAttribute(Namespace=RossXmlNs.Service)] RegisterPersonResourceReq RegisterPersonResourceReq) {
            object[] results = this.Invoke("RegisterPersonResource", new object[] {
                        RegisterPersonResourceReq});
            return ((MessageAcknowledgement)(results[0]));
        }
    }
}
