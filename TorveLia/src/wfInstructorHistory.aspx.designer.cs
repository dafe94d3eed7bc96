namespace TorveLia
{
    public partial class wfInstructorHistory
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.DropDownList ddlInstructor;
        protected global::AjaxControlToolkit.ListSearchExtender lseInstructor;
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
        protected global::System.Web.UI.WebControls.TextBox txtCommentBox;
        protected global::System.Web.UI.WebControls.Button btnCommentsOK;
        protected global::System.Web.UI.WebControls.Button btnCommentsCancel;
        protected global::System.Web.UI.WebControls.LinkButton lnkReturn;
        protected global::System.Web.UI.WebControls.ObjectDataSource srcCourses;
        protected global::System.Web.UI.WebControls.ObjectDataSource srcInstructorLevels;
        protected global::System.Web.UI.WebControls.ValidationSummary vs1;
    }
}
