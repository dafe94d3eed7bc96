/*
 * Manages the incident list: it binds the "Incidents" list to GridView1, sorted by StartDate and
 * keyed by IncidentID, and restores the user's place in the grid when they return from the
 * post-experience page. As each data row is created, its lnkExperience link is stamped with the
 * row's absolute position. On a PostExperience command, that position is saved to session together
 * with the sort and filter, and the page redirects. On the next first load, those session values
 * are read back and the position is turned into a page index. Search sets a LIKE filter.
 * SetProperties copies a row's inputs and cached lookup lists into an Incident editor.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


namespace TorveLia 
{
	public partial class wfIncidents : OneGridPage
	{
		#region Define Properties
		protected override string MyListSource  {
            get { return "Incidents"; }
		}

		protected override ItemEditor MyItemEditor  {
			get { return new Incident(); }
		}

		protected override GridView MyGridView  {
			get { return GridView1; }
		}

		protected override string MyKeyColumn  {
			get { return "IncidentID"; }
		}

		protected override string MySortColumn  {
			get { return "StartDate"; }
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
            if (!Page.IsPostBack)
            {
                // remove into for Lookup lists that may be staled
                RemoveAllLists();

                // IncidentIndex acts as the marker: GridView1_RowCommand writes all four Incident*
                // keys together, so IncidentSort and IncidentDir are expected whenever it is
                // present.
                if (Session["IncidentIndex"] != null)
                {
                    // reset sort
                    SortExpression = Session["IncidentSort"].ToString();
                    SortDirection = Session["IncidentDir"].ToString();
                    FilterExpression = Session["IncidentFilter"] as string;

                    // set paging based on session value
                    string sIndex = Session["IncidentIndex"].ToString();
                    // Integer division turns the saved absolute row index into a zero-based page,
                    // e.g. index 23 with PageSize 10 gives page 2.
                    MyGridView.PageIndex = int.Parse(sIndex) / GridView1.PageSize;
                }
                else
                    this.ViewState["SortDirection"] = " DESC";

        		// Runs after the sort, filter and page index are restored, so the base load starts
        		// from that state; on postbacks this override never calls the base.
        		base.Page_Load(sender, e);

				// Runs after the base load, so the add link and first column are hidden for users
				// without edit rights.
				EnforcePermissions();
    		}
		}

		private void EnforcePermissions()
		{
			// disable Edit Buttons
			if (!CanEdit())
			{
				lnkAdd.Visible = false;
				// Relies on the edit commands being the grid's first column in the markup.
				GridView1.Columns[0].Visible = false;  
			}
		}

		protected override void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
		{
			base.GridView1_RowCreated(sender, e);

			if (e.Row.RowType == DataControlRowType.DataRow)
			{
				// Absolute row position across pages, e.g. PageIndex 2, PageSize 10, RowIndex 3
				// gives 23; Page_Load later divides it back into a page.
				int iIndex = (GridView1.PageIndex * GridView1.PageSize) + e.Row.RowIndex;
				LinkButton lnkExperience = (LinkButton)e.Row.FindControl("lnkExperience");
                // Rows whose template has no lnkExperience are skipped.
                if (lnkExperience != null)
                    lnkExperience.CommandArgument = iIndex.ToString();
			}                           
		}

		protected void txtSearch_Go(Object sender, EventArgs e)
		{
			// set logic for search
			if (string.IsNullOrEmpty(txtSearch.Text))
				FilterExpression = null;
			else
			{
				string sSearch = ReplaceSpecialCharacters(txtSearch.Text);
				// The same cleaned term fills both clauses, e.g. "ab" gives "(IncidentNumber LIKE
				// '%ab%') OR (IncidentName LIKE '%ab%') ".
				FilterExpression = string.Format("(IncidentNumber LIKE '%{0}%') OR (IncidentName LIKE '%{0}%') ", sSearch);			
			}

			// reset gridview
			RefreshGrid();
		}

		protected override void SetupFooterRow()
		{
			// When the grid shows no rows, the search box and filter are cleared before the footer
			// is set up, so a search that matched nothing is dropped.
			if (GridView1.Rows.Count == 0)
			{
				txtSearch.Text = "";
				FilterExpression = "";
			}
			 
			base.SetupFooterRow();
			
			TextBox txt = (TextBox)GridView1.FooterRow.FindControl("txtIncidentNumber");
			txt.Focus();
		}

		protected override void SetupEditRow()
		{
			base.SetupEditRow();
 			// The edited row is found through EditIndex, so this must run while the grid is in
 			// edit mode.
 			TextBox txt = (TextBox)GridView1.Rows[GridView1.EditIndex].FindControl("txtIncidentNumber");
			txt.Focus();
		}

		/// <summary>
		/// Text boxes are copied as entered; each lookup ID is paired with its cached list object
		/// from GetCacheList.
		/// </summary>
		protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
		{
			Incident ed = (Incident)ited;
			
			// set my properties
			ed.IncidentNumber = ((TextBox)gvr.FindControl("txtIncidentNumber")).Text;
            ed.IncidentName = ((TextBox)gvr.FindControl("txtIncidentName")).Text;
            ed.StartDate = ((TextBox)gvr.FindControl("txtStartDate")).Text;
			ed.HazardTypeID = ((DropDownList)gvr.FindControl("ddlHazard")).SelectedValue;
            ed.HazardTypesObj = (HazardTypes)GetCacheList("HazardTypes");
			ed.FuelTypeID = ((DropDownList)gvr.FindControl("ddlFuel")).SelectedValue;
            ed.FuelTypesObj = (FuelTypes)GetCacheList("FuelTypes");
			ed.SizeClassID = ((DropDownList)gvr.FindControl("ddlSize")).SelectedValue;
            ed.SizeClassesObj = (SizeClasses)GetCacheList("SizeClasses");
			ed.ManagementLevelID = ((DropDownList)gvr.FindControl("ddlManagement")).SelectedValue;
            ed.ManagementLevelsObj = (ManagementLevels)GetCacheList("ManagementLevels");
        }

	    
        protected void GridView1_RowCommand(Object sender, GridViewCommandEventArgs e)
        {
            // manual redirect to the Post Experience page, keeping sort, filter and row position in session
            if (e.CommandName == "PostExperience")
            {
                // While another grid operation is pending, that operation is handled instead and
                // nothing is stored or redirected.
                if (IsPendingOperation())
                    HandlePendingOperations();

                else
                {
                    Session["IncidentSort"] = SortExpression;
                    Session["IncidentDir"] = SortDirection;
                    Session["IncidentFilter"] = FilterExpression;
                    // CommandArgument is the absolute row index set in GridView1_RowCreated.
                    Session["IncidentIndex"] = e.CommandArgument.ToString();

                    Response.Redirect("~/wfn/wf35PostExperience.aspx");
                }
            }
        }
	}
}
