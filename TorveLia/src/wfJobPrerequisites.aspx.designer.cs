namespace TorveLia
{
	public partial class wfJobPrerequisites
	{
		protected global::System.Web.UI.UpdatePanel UpdatePanel1;
		protected global::System.Web.UI.WebControls.Label lblJob;
		protected global::System.Web.UI.WebControls.DropDownList ddlJob;
		protected global::AjaxControlToolkit.ListSearchExtender lseJob;
		protected global::System.Web.UI.WebControls.GridView GridView1;
		protected global::System.Web.UI.WebControls.LinkButton lnkAdd;
		protected global::System.Web.UI.WebControls.Image imgNew;
		protected global::System.Web.UI.WebControls.GridView GridView2;
		protected global::System.Web.UI.WebControls.LinkButton lnkAdd2;
		protected global::System.Web.UI.WebControls.Image imgNew2;
		protected global::System.Web.UI.WebControls.ValidationSummary vs1;
		protected global::System.Web.UI.WebControls.ObjectDataSource srcJobs;
		protected global::System.Web.UI.WebControls.ObjectDataSource srcExperienceTypes;
		protected global::System.Web.UI.WebControls.ObjectDataSource srcStandardLevels;
		protected global::System.Web.UI.WebControls.ObjectDataSource srcCourses;
		protected global::System.Web.UI.WebControls.ObjectDataSource srcPrereqTypes;
	}
}
