namespace TorveLia
{
    public partial class EmailPopup
    {
        protected global::System.Web.UI.WebControls.Panel pnlEmails;
        protected global::System.Web.UI.WebControls.Panel pnlEmailTitlebar;
        protected global::TorveLia.CommonObj.PopupHeader mpeEmailHeader;
        protected global::System.Web.UI.WebControls.Panel pnlConfigured;
        protected global::System.Web.UI.WebControls.TextBox txtToAddress;
        protected global::System.Web.UI.WebControls.TextBox txtCcAddress;
        protected global::System.Web.UI.WebControls.TextBox txtBccAddress;
        protected global::System.Web.UI.WebControls.TextBox txtSubject;
        protected global::System.Web.UI.WebControls.TextBox txtBody;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hfEmailId;
        protected global::System.Web.UI.WebControls.Button btnSendEmail;
        protected global::System.Web.UI.WebControls.Panel pnlNotConfigured;
        protected global::System.Web.UI.WebControls.TextBox txtEmails;
        protected global::System.Web.UI.WebControls.Panel pnlNoEmails;
        protected global::System.Web.UI.WebControls.Label lblNoEmails;
        protected global::System.Web.UI.WebControls.Button btnShowEmailPopup;
        protected global::AjaxControlToolkit.ModalPopupExtender mpxEmail;
    }
}
