namespace TorveLia
{
    public partial class Default
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;

        protected global::System.Web.UI.WebControls.DropDownList ddlNWCGFilter;

        protected global::AjaxControlToolkit.ListSearchExtender lseFilter0;

        protected global::System.Web.UI.WebControls.DropDownList ddlOrgFilter1;

        protected global::AjaxControlToolkit.ListSearchExtender lseFilter1;

        protected global::System.Web.UI.WebControls.DropDownList ddlOrgFilter2;

        protected global::AjaxControlToolkit.ListSearchExtender lseFilter2;

        protected global::System.Web.UI.WebControls.DropDownList ddlOrgFilter3;

        protected global::AjaxControlToolkit.ListSearchExtender lseFilter3;

        protected global::System.Web.UI.WebControls.DropDownList ddlOrgFilter4;

        protected global::AjaxControlToolkit.ListSearchExtender lseFilter4;

        protected global::System.Web.UI.WebControls.DropDownList ddlOrgFilter5;

        protected global::AjaxControlToolkit.ListSearchExtender lseFilter5;

        protected global::System.Web.UI.WebControls.CheckBox chkRoss;

        protected global::System.Web.UI.WebControls.Panel pnlSearch;

        protected global::System.Web.UI.WebControls.DropDownList ddlSearchField;

        protected global::System.Web.UI.WebControls.TextBox txtSearch;

        protected global::System.Web.UI.WebControls.Button btnSearch;

        protected global::CustomControls.MultiHeaderGridView gvMyPersons;

        protected global::System.Web.UI.WebControls.Panel pnlPaging;

        protected global::System.Web.UI.WebControls.LinkButton lnkPrevious;

        protected global::System.Web.UI.WebControls.DropDownList ddlPage;

        protected global::System.Web.UI.WebControls.Label lblPages;

        protected global::System.Web.UI.WebControls.LinkButton lnkNext;

        protected global::System.Web.UI.WebControls.Panel pnlPageSize;

        protected global::System.Web.UI.WebControls.Label lblPageSize;

        protected global::System.Web.UI.WebControls.DropDownList ddlPageSize;
    }
}
