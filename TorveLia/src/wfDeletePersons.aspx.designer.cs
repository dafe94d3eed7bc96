namespace TorveLia
{
    public partial class wfDeletePersons
    {
        protected global::System.Web.UI.WebControls.DropDownList ddlNWCGFilter;
        protected global::System.Web.UI.WebControls.DropDownList ddlOrgFilter1;
        protected global::System.Web.UI.WebControls.DropDownList ddlOrgFilter2;
        protected global::System.Web.UI.WebControls.DropDownList ddlOrgFilter3;
        protected global::System.Web.UI.WebControls.DropDownList ddlOrgFilter4;
        protected global::System.Web.UI.WebControls.DropDownList ddlOrgFilter5;
        protected global::System.Web.UI.WebControls.TextBox txtSearchPersons;
        protected global::System.Web.UI.WebControls.ListBox lstFiltered;
        protected global::System.Web.UI.WebControls.ListBox lstSelected;
    }
}
