namespace TorveLia
{
    public partial class wfChangePswd
    {
        protected global::System.Web.UI.WebControls.TextBox txtOldPassword;
        protected global::System.Web.UI.WebControls.TextBox txtNewPassword;
        protected global::System.Web.UI.WebControls.TextBox txtConfirmPassword;
        protected global::System.Web.UI.WebControls.Label lblUpdatePasswordHelp;
        protected global::System.Web.UI.WebControls.Label lblMessage;
    }
}
