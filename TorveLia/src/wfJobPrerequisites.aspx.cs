/*
 * Edits two prerequisite lists for the job selected in ddlJob: experience prerequisites in
 * GridView1 and course prerequisites in GridView2. Paging is switched off for the first grid,
 * since its paging controls return null and SetupPaging does nothing. Choosing a job resets both
 * grids to their first page and refreshes them. MyParentKey exposes the selected job, which keys
 * the first grid's detail list, and both SetProperties methods write it as JobID. On first load,
 * EnforcePermissions runs last and hides add links and the first column of each grid for users
 * without edit rights.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using AjaxControlToolkit;

namespace TorveLia 
{
	public partial class wfJobPrerequisites : TwoGridPage
	{
		#region Define Grid-1 Properties
		protected override string MyListSource  {
            get { return "JobPrereqExperiences"; }
		}

		protected override ItemEditor MyItemEditor  {
			get { return new JobPrereqExperience(); }
		}

		protected override GridView MyGridView  {
			get { return GridView1; }
		}

		protected override string MyKeyColumn  {
			get { return "JobPrereqExperienceID"; }
		}

		protected override string MySortColumn  {
			get { return "PrereqGroup"; }
		}

	    /// <summary>
	    /// All paging controls return null, matching the empty SetupPaging override; GridView1
	    /// shows every row on one page.
	    /// </summary>
	    protected override Panel MyPagingPanel {
		    get { return null; }
		}

		protected override LinkButton MyPrevious  {
			get { return null; }
		}

		protected override LinkButton MyNext  {
			get { return null; }
		}

		protected override DropDownList MyPageList {
			get {return null;}
		}

		protected override DropDownList MyPageSize  {
			get { return null; }
		}
		
		protected override Label MyPages  {
			get { return null; }
		}

		#endregion

		#region Define Grid-2 Properties
		protected override string MyListSource2  {
			get { return "JobPrereqCourses"; }
		}

		protected override ItemEditor MyItemEditor2  {
			get { return new JobPrereqCourse(); }
		}

		protected override GridView MyGridView2  {
			get { return GridView2; }
		}

		protected override string MyKeyColumn2  {
			get { return "JobPrereqCourseID"; }
		}

		protected override string MySortColumn2  {
			get { return "CourseHazardTitle"; }
		}

		protected override LinkButton MyInsertButton2  {
			get { return lnkAdd2; }
		}
		#endregion

		protected override void Page_Load(Object sender, EventArgs e)
		{
			// check to see if Page is loading for the first time
			if (!Page.IsPostBack)
			{
                // remove into for Lookup lists that may be staled
                RemoveAllLists();

				// setup pull down lists
                ListSource list = GetCacheList("Jobs");
				DataView dv = list.GetDataView();
				dv.Sort = "JobCode ASC";

				ddlJob.DataSource = dv;
				ddlJob.DataBind();

				// call events to initialize the page and fonts
				if (ddlJob.Items.Count > 0)
				    ddlJob_Selected(sender, e);

				// Focus goes to the label, not the drop-down as on the job currency page.
				lblJob.Focus();
   				// Called after ddlJob_Selected so that hiding columns follows the first refresh;
   				// ddlJob_Selected itself checks CanEdit, so the add links stay hidden on later job
   				// changes too.
   				EnforcePermissions();           
			}
		}

		/// <summary>
		/// Both grids reset to page 0 and reload for the new job; the add links are shown only when
		/// CanEdit allows.
		/// </summary>
		protected void ddlJob_Selected(Object sender, EventArgs e)
		{
 			// REFRESH GRID1
            GridView1.PageIndex = 0;
            RefreshGrid();                  
            if (CanEdit())
				lnkAdd.Visible = true;

 			// REFRESH GRID2
            GridView2.PageIndex = 0;
			// The second grid refreshes after the first, using its own list source, key and sort
			// from the Grid-2 properties.
			RefreshGrid2();
  			if (CanEdit())
				lnkAdd2.Visible = true;
		}

		protected override void SetupFooterRow()
		{
			base.SetupFooterRow();
 			// This ddlJob is the footer row's prerequisite-job list, found by FindControl, not the
 			// page selector.
 			DropDownList ddl = (DropDownList)GridView1.FooterRow.FindControl("ddlJob");
			ddl.Focus();
		}

		protected override void SetupEditRow()
		{
			base.SetupEditRow();
 			DropDownList ddl = (DropDownList)GridView1.Rows[GridView1.EditIndex].FindControl("ddlJob");
			ddl.Focus();
		}
		
		
		protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
		{
			// The page selector supplies JobID, and the row's ddlJob supplies PrereqJobID, so a
			// row links two jobs.
			JobPrereqExperience ed = (JobPrereqExperience)ited;
			
			// Fill primary key
			ed.JobID = ddlJob.SelectedValue;    

			// set my properties            
			ed.PrereqJobID = ((DropDownList)gvr.FindControl("ddlJob")).SelectedValue;
            ed.JobsObj = (Jobs) GetCacheList("Jobs");
			ed.ExperienceTypeID = ((DropDownList)gvr.FindControl("ddlExperience")).SelectedValue;
            ed.ExperienceTypesObj = (ExperienceTypes) GetCacheList("ExperienceTypes");
			// PrereqGroup is free text and is also the first grid's sort column, so rows sharing a
			// group sort together.
			ed.PrereqGroup = ((TextBox)gvr.FindControl("txtPrereqGroup")).Text;
			ed.StandardLevelID = ((DropDownList)gvr.FindControl("ddlStandard")).SelectedValue;
            ed.StandardLevelsObj = (StandardLevels) GetCacheList("StandardLevels");
		}
        
        /// <summary>
        /// Left empty on purpose, because the paging controls above are null.
        /// </summary>
        protected override void SetupPaging()
        {
            // do not support
        }

        protected override ListSource GetGridListSource()
        {
            // Keys the experience list by MyParentKey, i.e. the job selected in ddlJob.
            return GetCacheDetailList("JobPrereqExperiences", this.MyParentKey);
        }

		#region Override Grid2 Events

		protected override void SetupFooterRow2()
		{
			base.SetupFooterRow2();
 			// Focus goes to the course drop-down of the second grid's footer row.
 			DropDownList ddl = (DropDownList)GridView2.FooterRow.FindControl("ddlCourse");
			ddl.Focus();
		}

		protected override void SetupEditRow2()
		{
			base.SetupEditRow2();
 			// The second grid's edited row is found through its own EditIndex.
 			DropDownList ddl = (DropDownList)GridView2.Rows[GridView2.EditIndex].FindControl("ddlCourse");
			ddl.Focus();
		}

		protected override void SetProperties2(ItemEditor ited, GridViewRow gvr)
		{
			// Course prerequisites use the same parent JobID as the experience rows, taken from
			// the page-level ddlJob.
			JobPrereqCourse ed = (JobPrereqCourse)ited;
			
			// Fill primary key
			ed.JobID = ddlJob.SelectedValue;    

			// set my properties            
			ed.CourseID = ((DropDownList)gvr.FindControl("ddlCourse")).SelectedValue;
            ed.CoursesObj = (Courses) GetCacheList("Courses");
			ed.PrereqTypeID = ((DropDownList)gvr.FindControl("ddlPrereq")).SelectedValue;
            ed.PrereqTypesObj = (PrereqTypes) GetCacheList("PrereqTypes");
			ed.StandardLevelID = ((DropDownList)gvr.FindControl("ddlStandard")).SelectedValue;
            ed.StandardLevelsObj = (StandardLevels) GetCacheList("StandardLevels");
		}
        
        #endregion

        protected override string MyParentKey
        {
            get
            {
                // The selected value from ddlJob, read each time it is accessed, so it follows the
                // current selection.
                return ddlJob.SelectedValue;
            }
        }

		private void EnforcePermissions()
		{
			// disable Edit Buttons
			if (!CanEdit())
			{
				lnkAdd.Visible = false;
				lnkAdd2.Visible = false;
				// Assumes column 0 of each grid holds the edit commands.
				GridView1.Columns[0].Visible = false;
				GridView2.Columns[0].Visible = false;
			}
		}
		
	}
}
