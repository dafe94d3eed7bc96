namespace TorveLia
{
    public partial class wf63ImportExperience
    {
        protected global::System.Web.UI.WebControls.MultiView mvFilter;
        protected global::System.Web.UI.WebControls.View viewImportFile;
        protected global::System.Web.UI.WebControls.FileUpload fileImport;
        protected global::System.Web.UI.WebControls.PlaceHolder phResults;
        protected global::System.Web.UI.WebControls.Label lblRecordCount;
        protected global::System.Web.UI.WebControls.TextBox txtStartDate;
        protected global::System.Web.UI.WebControls.TextBox txtEndDate;
        protected global::System.Web.UI.WebControls.PlaceHolder phLogsGrid;
        protected global::System.Web.UI.WebControls.GridView gridLogs;
        protected global::System.Web.UI.WebControls.Panel pnlPaging;
        protected global::System.Web.UI.WebControls.LinkButton lnkPrevious;
        protected global::System.Web.UI.WebControls.DropDownList ddlPage;
        protected global::System.Web.UI.WebControls.Label lblPages;
        protected global::System.Web.UI.WebControls.LinkButton lnkNext;
        protected global::System.Web.UI.WebControls.DropDownList ddlPageSize;
        protected global::System.Web.UI.WebControls.View viewSelectIncidents;
        protected global::System.Web.UI.WebControls.GridView gridIncidents;
        protected global::System.Web.UI.WebControls.View viewSelectRecords;
        protected global::System.Web.UI.WebControls.DropDownList ddlNWCGFilter;
        protected global::System.Web.UI.WebControls.DropDownList ddlOrgFilter1;
        protected global::System.Web.UI.WebControls.DropDownList ddlOrgFilter2;
        protected global::System.Web.UI.WebControls.DropDownList ddlOrgFilter3;
        protected global::System.Web.UI.WebControls.DropDownList ddlOrgFilter4;
        protected global::System.Web.UI.WebControls.DropDownList ddlOrgFilter5;
        protected global::System.Web.UI.WebControls.Label lblExperienceCount;
        protected global::System.Web.UI.WebControls.GridView gridExperience;
        protected global::System.Web.UI.WebControls.Button btnPerformImport;
    }
}
