namespace TorveLia
{
    public partial class wfExportData
    {
        protected global::System.Web.UI.WebControls.Panel pnlFilter;

        protected global::System.Web.UI.WebControls.DropDownList ddlStateNWCG;

        protected global::System.Web.UI.WebControls.DropDownList ddlOrgLevel1;

        protected global::System.Web.UI.WebControls.DropDownList ddlOrgLevel2;

        protected global::System.Web.UI.WebControls.DropDownList ddlOrgLevel3;

        protected global::System.Web.UI.WebControls.DropDownList ddlOrgLevel4;

        protected global::System.Web.UI.WebControls.DropDownList ddlOrgLevel5;

        protected global::System.Web.UI.WebControls.GridView gridViewPersons;

        protected global::System.Web.UI.WebControls.Button btnViewSelectAllPersons;

        protected global::System.Web.UI.WebControls.Button btnViewSelectNonePersons;

        protected global::System.Web.UI.WebControls.CheckBox cbPersonOrg;

        protected global::System.Web.UI.WebControls.CheckBox cbQualifications;

        protected global::System.Web.UI.WebControls.CheckBox cbTraining;

        protected global::System.Web.UI.WebControls.CheckBox cbExperience;

        protected global::System.Web.UI.WebControls.CheckBox cbTargetPositions;

        protected global::System.Web.UI.WebControls.CheckBox cbTaskBooks;

        protected global::System.Web.UI.WebControls.Button lbExport;
    }
}
