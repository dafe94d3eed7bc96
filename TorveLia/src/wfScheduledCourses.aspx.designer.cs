namespace TorveLia
{
    public partial class wfScheduledCourses
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.Panel pnlSearch;
        protected global::System.Web.UI.WebControls.TextBox txtHideBeforeDate;
        protected global::System.Web.UI.WebControls.ImageButton imgBtnHideBeforeDate;
        protected global::AjaxControlToolkit.CalendarExtender cexHideBeforeDate;
        protected global::System.Web.UI.WebControls.TextBox txtSearch;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.LinkButton lnkSchedule;
        protected global::System.Web.UI.WebControls.Image imgNew;
        protected global::System.Web.UI.WebControls.Panel pnlPaging;
        protected global::System.Web.UI.WebControls.LinkButton lnkPrevious;
        protected global::System.Web.UI.WebControls.DropDownList ddlPage;
        protected global::System.Web.UI.WebControls.Label lblPages;
        protected global::System.Web.UI.WebControls.LinkButton lnkNext;
        protected global::System.Web.UI.WebControls.Panel pnlPageSize;
        protected global::System.Web.UI.WebControls.Label lblPageSize;
        protected global::System.Web.UI.WebControls.DropDownList ddlPageSize;
        protected global::System.Web.UI.WebControls.TextBox txtStartDate;
        protected global::System.Web.UI.WebControls.ImageButton imgBtnStartDate;
        protected global::AjaxControlToolkit.CalendarExtender clndrExtStartDate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvStartDate;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator revStartDate;
        protected global::AjaxControlToolkit.ValidatorCalloutExtender vceregStartDate;
        protected global::AjaxControlToolkit.ValidatorCalloutExtender vceStartDate;
        protected global::System.Web.UI.WebControls.TextBox txtEndDate;
        protected global::System.Web.UI.WebControls.ImageButton imgBtnEndDate;
        protected global::AjaxControlToolkit.CalendarExtender clndrExtEndDate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvEndDate;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator revEndDate;
        protected global::AjaxControlToolkit.ValidatorCalloutExtender vceEndDate;
        protected global::AjaxControlToolkit.ValidatorCalloutExtender vceregEndDate;
        protected global::System.Web.UI.WebControls.Button btnExportCourses;
        protected global::System.Web.UI.WebControls.ValidationSummary vs1;
    }
}
