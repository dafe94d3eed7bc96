namespace TorveLia
{
    public partial class wfFitness
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel3;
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
        protected global::AjaxControlToolkit.TabContainer tcFitness;
        protected global::AjaxControlToolkit.TabPanel tpGroup;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::System.Web.UI.WebControls.DropDownList ddlGroupCertifier;
        protected global::AjaxControlToolkit.ListSearchExtender lseCertifier;
        protected global::System.Web.UI.WebControls.TextBox txtGroupEffectiveDate;
        protected global::System.Web.UI.WebControls.ImageButton imgBtnEffectiveDate;
        protected global::AjaxControlToolkit.CalendarExtender cexEffectiveDate;
        protected global::System.Web.UI.WebControls.TextBox txtGroupExpirationDate;
        protected global::System.Web.UI.WebControls.ImageButton imgBtnExpirationDate;
        protected global::AjaxControlToolkit.CalendarExtender cexExpirationDate;
        protected global::System.Web.UI.WebControls.HiddenField hfComputedDate;
        protected global::System.Web.UI.WebControls.HiddenField hfCertPeriod;
        protected global::System.Web.UI.WebControls.HiddenField hfWarningPeriod;
        protected global::System.Web.UI.WebControls.DropDownList ddlFitnessIDs;
        protected global::System.Web.UI.WebControls.Button btnSelectAll;
        protected global::System.Web.UI.WebControls.Button btnClearAll;
        protected global::System.Web.UI.WebControls.Button btnGroupUpdate;
        protected global::System.Web.UI.WebControls.GridView gvFitness;
        protected global::AjaxControlToolkit.TabPanel tpIndividual;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.TextBox txtSearch;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Panel pnlPaging;
        protected global::System.Web.UI.WebControls.LinkButton lnkPrevious;
        protected global::System.Web.UI.WebControls.DropDownList ddlPage;
        protected global::System.Web.UI.WebControls.Label lblPages;
        protected global::System.Web.UI.WebControls.LinkButton lnkNext;
        protected global::System.Web.UI.WebControls.Panel pnlPageSize;
        protected global::System.Web.UI.WebControls.Label lblPageSize;
        protected global::System.Web.UI.WebControls.DropDownList ddlPageSize;
        protected global::System.Web.UI.WebControls.ObjectDataSource srcFitnessLevels;
        protected global::System.Web.UI.WebControls.ObjectDataSource srcCertifiers;
        protected global::System.Web.UI.WebControls.ValidationSummary vs1;
    }
}
