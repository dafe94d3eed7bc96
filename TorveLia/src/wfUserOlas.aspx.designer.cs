namespace TorveLia
{
    public partial class wfUserOlas
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.DropDownList ddlUser;
        protected global::AjaxControlToolkit.ListSearchExtender lseUser;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.ObjectDataSource srcNWCG;
        protected global::System.Web.UI.WebControls.ObjectDataSource srcLevel1;
        protected global::System.Web.UI.WebControls.ObjectDataSource srcLevel2;
        protected global::System.Web.UI.WebControls.ObjectDataSource srcLevel3;
        protected global::System.Web.UI.WebControls.ObjectDataSource srcLevel4;
        protected global::System.Web.UI.WebControls.ObjectDataSource srcLevel5;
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
        protected global::System.Web.UI.WebControls.ValidationSummary vs1;
    }
}
