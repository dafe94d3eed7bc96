namespace TorveLia
{
    public partial class wfSync
    {
        protected global::AjaxControlToolkit.TabContainer tc;

        protected global::AjaxControlToolkit.TabPanel tpA;

        protected global::System.Web.UI.UpdatePanel UpdatePanel1;

        protected global::System.Web.UI.WebControls.GridView GridView1;

        protected global::System.Web.UI.WebControls.Button btnUpdate;

        protected global::System.Web.UI.WebControls.Label lblUpdateMessage;

        protected global::AjaxControlToolkit.TabPanel tpR;

        protected global::System.Web.UI.UpdatePanel upRemove;

        protected global::System.Web.UI.WebControls.Panel pnlRemoveButtons;

        protected global::System.Web.UI.WebControls.DropDownList ddlAction;

        protected global::System.Web.UI.WebControls.Button btnSelectAll;

        protected global::System.Web.UI.WebControls.Button btnClearAll;

        protected global::System.Web.UI.WebControls.Button btnQueryRemove;

        protected global::System.Web.UI.WebControls.Button btnRemove;

        protected global::System.Web.UI.WebControls.GridView GridView2;

        protected global::System.Web.UI.WebControls.Label lblRemoveMessage;

        protected global::AjaxControlToolkit.TabPanel tpH;

        protected global::System.Web.UI.UpdatePanel UpHistory;

        protected global::System.Web.UI.WebControls.GridView GridView3;
    }
}
