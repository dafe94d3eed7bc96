namespace TorveLia
{
    public partial class wfCodeReference
    {
        protected global::System.Web.UI.WebControls.LinkButton lnkReturn;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.LinkButton lnkAdd;
        protected global::System.Web.UI.WebControls.Panel pnlPaging;
        protected global::System.Web.UI.WebControls.LinkButton lnkPrevious;
        protected global::System.Web.UI.WebControls.DropDownList ddlPage;
        protected global::System.Web.UI.WebControls.Label lblPages;
        protected global::System.Web.UI.WebControls.LinkButton lnkNext;
        protected global::System.Web.UI.WebControls.DropDownList ddlPageSize;
    }
}
