namespace TorveLia
{
    public partial class wfInstructors
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.TextBox txtSearch;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.ObjectDataSource srcAgencies;
        protected global::System.Web.UI.WebControls.LinkButton lnkAdd;
        protected global::System.Web.UI.WebControls.Image imgNew;
        protected global::System.Web.UI.WebControls.Panel pnlPaging;
        protected global::System.Web.UI.WebControls.LinkButton lnkPrevious;
        protected global::System.Web.UI.WebControls.DropDownList ddlPage;
        protected global::System.Web.UI.WebControls.Label lblPages;
        protected global::System.Web.UI.WebControls.LinkButton lnkNext;
        protected global::System.Web.UI.WebControls.Panel pnlPageSize;
        protected global::System.Web.UI.WebControls.Label lblPageSize;
        protected global::System.Web.UI.WebControls.DropDownList ddlPageSize;
        protected global::System.Web.UI.WebControls.Button btnAddFromIqs;
        protected global::System.Web.UI.WebControls.Panel pnlSelect;
        protected global::System.Web.UI.WebControls.DropDownList ddlIqsPerson;
        protected global::AjaxControlToolkit.ListSearchExtender lseIqsPerson;
        protected global::System.Web.UI.WebControls.Button btnOK;
        protected global::System.Web.UI.WebControls.Button btnCancel;
        protected global::System.Web.UI.WebControls.ValidationSummary vs1;
    }
}
