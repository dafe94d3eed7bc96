/*
 * Edits the currencies of one job, chosen in the page-level ddlJob. The first load fills that list
 * from the cached Jobs list, sorted by JobCode. It refreshes the grid and shows the add link only
 * when at least one job exists. GetGridListSource returns the detail list for the selected job.
 * SetProperties stores that job as MaintainedJobID, and the row's own ddlJob as MaintainingJobID.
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
	public partial class wfJobCurrencies : OneGridPage
	{
		#region Define Properties
		protected override string MyListSource  {
            get { return "JobCurrencies"; }
		}

		protected override ItemEditor MyItemEditor  {
			get { return new JobCurrency(); }
		}

		protected override GridView MyGridView  {
			get { return GridView1; }
		}

		protected override string MyKeyColumn  {
			get { return "JobCurrencyID"; }
		}

		protected override string MySortColumn  {
			get { return "JobHazardTitle"; }
		}

	    protected override Panel MyPagingPanel {
		    get { return pnlPaging; }
		}

		protected override LinkButton MyPrevious  {
			get { return lnkPrevious; }
		}

		protected override LinkButton MyNext  {
			get { return lnkNext; }
		}

		protected override DropDownList MyPageList {
			get {return ddlPage;}
		}

		protected override DropDownList MyPageSize  {
			get { return ddlPageSize; }
		}
		
		protected override Label MyPages  {
			get { return lblPages; }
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
				// Sorting the DataView before binding orders the drop-down by job code.
				dv.Sort = "JobCode ASC";

				ddlJob.DataSource = dv;
				ddlJob.DataBind();

				// call events to initialize the page and fonts
				if (ddlJob.Items.Count > 0)
				{
					// call routine to refresh GridView   
					RefreshGrid();                  
					// With no jobs, the grid is never refreshed and lnkAdd keeps its markup
					// visibility.
					lnkAdd.Visible = true;
				}

				// start cursor
				ddlJob.Focus();
			}
		}

		protected void ddlJob_Selected(Object sender, EventArgs e)
		{
			// Returns to the first page so a newly chosen job never opens on a page index past its
			// own row count.
			MyGridView.PageIndex = 0;

			RefreshGrid();                  
			lnkAdd.Visible = true;
		}

		protected override void SetupFooterRow()
		{
			base.SetupFooterRow();
 			// This ddlJob is the one inside the footer row, found by FindControl, not the
 			// page-level job selector.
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
			// Two different ddlJob controls are read here: the page selector gives the parent key,
			// and the row's drop-down gives the maintaining job.
			JobCurrency ed = (JobCurrency)ited;
			
			// Fill primary key
            ed.MaintainedJobID = ddlJob.SelectedValue;    

			// set my properties            
			ed.MaintainingJobID = ((DropDownList)gvr.FindControl("ddlJob")).SelectedValue;
            ed.JobsObj = (Jobs) GetCacheList("Jobs");
			ed.StandardLevelID = ((DropDownList)gvr.FindControl("ddlStandard")).SelectedValue;
            ed.StandardLevelsObj = (StandardLevels) GetCacheList("StandardLevels");
		}

        protected override ListSource GetGridListSource()
        {
            // The detail list is keyed by the selected job value, so changing ddlJob changes which
            // rows the grid shows.
            return GetCacheDetailList("JobCurrencies", ddlJob.SelectedValue);
        }
	}
}
