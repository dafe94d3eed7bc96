namespace TorveLia
{
	public partial class wfPostRT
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
		protected global::System.Web.UI.WebControls.DropDownList ddlCourse;
		protected global::AjaxControlToolkit.ListSearchExtender lseCourse;
		protected global::System.Web.UI.WebControls.TextBox txtCompletedDate;
		protected global::System.Web.UI.WebControls.ImageButton imgBtnDate;
		protected global::AjaxControlToolkit.CalendarExtender cexCompletedDate;
		protected global::System.Web.UI.WebControls.CompareValidator cvCompletedDate;
		protected global::System.Web.UI.WebControls.DropDownList ddlInstructor;
		protected global::AjaxControlToolkit.ListSearchExtender lseInstructor;
		protected global::System.Web.UI.WebControls.DropDownList ddlInstructorLevel;
		protected global::System.Web.UI.WebControls.TextBox txtHours;
		protected global::System.Web.UI.WebControls.RangeValidator rvHours;
		protected global::AjaxControlToolkit.ValidatorCalloutExtender vceHours;
		protected global::System.Web.UI.WebControls.DropDownList ddlLocation;
		protected global::AjaxControlToolkit.ListSearchExtender lseLocation;
		protected global::System.Web.UI.WebControls.DropDownList ddlAgency;
		protected global::AjaxControlToolkit.ListSearchExtender lseAgency;
		protected global::System.Web.UI.WebControls.Button btnHistory;
		protected global::System.Web.UI.WebControls.CheckBoxList lstPersons;
		protected global::System.Web.UI.WebControls.Button btnSelectAll;
		protected global::System.Web.UI.WebControls.Button btnClearAll;
		protected global::System.Web.UI.WebControls.Button btnUpdate;
		protected global::System.Web.UI.WebControls.ObjectDataSource srcCourses;
		protected global::System.Web.UI.WebControls.ObjectDataSource srcLocations;
		protected global::System.Web.UI.WebControls.ObjectDataSource srcAgencies;
		protected global::System.Web.UI.WebControls.ObjectDataSource srcInstructorLevels;
		protected global::System.Web.UI.WebControls.ValidationSummary vs1;
	}
}
