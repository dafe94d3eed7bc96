namespace TorveLia
{
    public partial class wfPostExperience
    {
        protected global::System.Web.UI.WebControls.HiddenField hfUserID;
        protected global::System.Web.UI.WebControls.DropDownList ddlIncident;
        protected global::System.Web.UI.WebControls.HiddenField hfIncidentDate;
        protected global::System.Web.UI.WebControls.HiddenField hfIncidentID;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.Button btnRefresh;
        protected global::System.Web.UI.WebControls.Button btnRefreshAddAnother;
        protected global::System.Web.UI.WebControls.GridView GridView1;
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
        protected global::System.Web.UI.WebControls.LinkButton lnkReturn;
        protected global::System.Web.UI.WebControls.Button btnEdit;
        protected global::System.Web.UI.WebControls.Panel pnlEdit;
        protected global::System.Web.UI.WebControls.Panel pnlTitlebar;
        protected global::TorveLia.CommonObj.PopupHeader mpeHeader;
        protected global::System.Web.UI.WebControls.HiddenField hfPersonID;
        protected global::System.Web.UI.WebControls.Label lblShowPerson;
        protected global::System.Web.UI.WebControls.DropDownList ddlPerson;
        protected global::System.Web.UI.WebControls.DropDownList ddlExperienceType;
        protected global::System.Web.UI.WebControls.DropDownList ddlJob;
        protected global::AjaxControlToolkit.ListSearchExtender lseJob;
        protected global::System.Web.UI.WebControls.TextBox txtExperienceDate;
        protected global::System.Web.UI.WebControls.ImageButton imgBtnExperienceDate;
        protected global::AjaxControlToolkit.CalendarExtender cexExperienceDate;
        protected global::System.Web.UI.WebControls.TextBox txtPeriods;
        protected global::System.Web.UI.WebControls.DropDownList ddlEvaluation;
        protected global::System.Web.UI.WebControls.TextBox txtQuality;
        protected global::System.Web.UI.WebControls.TextBox txtComments;
        protected global::System.Web.UI.WebControls.Button btnOK;
        protected global::System.Web.UI.WebControls.Button btnSaveAndAdd;
        protected global::System.Web.UI.WebControls.Button btnCancel;
        protected global::AjaxControlToolkit.ModalPopupExtender mpxEdit;
        protected global::System.Web.UI.WebControls.ObjectDataSource srcExperienceTypes;
        protected global::System.Web.UI.WebControls.ObjectDataSource srcJobs;
        protected global::System.Web.UI.WebControls.ObjectDataSource srcEvaluationTypes;
    }
}
