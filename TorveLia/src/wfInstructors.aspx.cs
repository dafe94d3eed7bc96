/*
 * Instructor list page built on OneGridPage, with search by last or first name, a History link on
 * each row, and a way to add instructors picked from the cached IqsPersons list. Before going to
 * the history page, RowCommand saves the sort, direction, filter and the clicked row's list index
 * in Session. On the next first-time load, Page_Load reads those keys back and reopens the grid on
 * the page that holds that row. RowCreated writes the list index into each History link, which
 * ties the two ends together. When CanEdit(null) is false, the edit controls are hidden.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace TorveLia
{
    public partial class wfInstructors : OneGridPage
    {
        protected override String MyListSource
        {
            get { return "Instructors"; }
        }
        protected override ItemEditor MyItemEditor
        {
            get { return new Instructor(); }
        }

        protected override GridView MyGridView
        {
            get { return GridView1; }
        }

        protected override String MyKeyColumn
        {
            get { return "InstructorID"; }
        }
        protected override String MySortColumn
        {
            get { return "LastName"; }
        }

        protected override Panel MyPagingPanel
        {
            get { return pnlPaging; }
        }
        protected override LinkButton MyPrevious
        {
            get { return lnkPrevious; }
        }
        protected override LinkButton MyNext
        {
            get { return lnkNext; }
        }
        protected override DropDownList MyPageList
        {
            get { return ddlPage; }
        }
        protected override DropDownList MyPageSize
        {
            get { return ddlPageSize; }
        }
        protected override Label MyPages
        {
            get { return lblPages; }
        }

        /// <summary>
        /// Runs only on the first request: it restores the saved position, then runs the base load,
        /// then applies permissions. On a postback nothing here runs, not even the base load.
        /// </summary>
        protected override void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Remove any stale data left in Cache.
                RemoveAllLists();

                // If there is information about previous position in 
                // Session, set the sort and page to that point.
                if (Session["InstructorSort"] != null)
                {
                    // Only InstructorSort is tested; the other three keys are read on the
                    // assumption that RowCommand wrote all four together. The cast with as string
                    // lets a saved null filter stay null.
                    this.SortExpression = Session["InstructorSort"].ToString();
                    this.SortDirection = Session["InstructorDir"].ToString();
                    this.FilterExpression = Session["InstructorFilter"] as string;

                    String sIndex = Session["InstructorIndex"].ToString();
                    // Integer division turns the saved list index into a zero-based page number.
                    // For example, index 47 with PageSize 20 gives page 2, the third page. The
                    // page list is then set to the same position.
                    GridView1.PageIndex = Int32.Parse(sIndex) / GridView1.PageSize;
                    ddlPage.SelectedIndex = GridView1.PageIndex;

                }
                // The base load runs after the restore, so the sort, filter and page set above are
                // already in place when it runs.
                base.Page_Load(sender, e);

                EnforcePermissions();
            }
        }

        // ---------------------------------------------------------------------
        //	EnforcePermissions
        //
        // ---------------------------------------------------------------------
        private void EnforcePermissions()
        {
            // Without edit rights, the add link, the IQS add button and the first grid column are
            // all hidden.
            if (!CanEdit(null))
            {
                lnkAdd.Visible = false;
                btnAddFromIqs.Visible = false;
                GridView1.Columns[0].Visible = false;  // Edit command
            }
        }

        // ---------------------------------------------------------------------
        //	RowCreated
        //
        // Set the list index as argument of the History links
        // ---------------------------------------------------------------------
        protected override void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            base.GridView1_RowCreated(sender, e);

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // This is the row's position in the whole list, not within its page. On page 2
                // with 20 rows per page, row 7 gives 40 + 7 = 47. Page_Load later divides this
                // number back into a page.
                int listIndex = (GridView1.PageIndex * GridView1.PageSize) + e.Row.RowIndex;

                // "History" Link
                LinkButton lnkHistory = (LinkButton)e.Row.FindControl("lnkHistory");
                lnkHistory.CommandArgument = listIndex.ToString();
            }
        }

        // ---------------------------------------------------------------------
        //	txtSearch_Go
        //
        // ---------------------------------------------------------------------
        protected void txtSearch_Go(object sender, System.EventArgs e)
        {
            if (String.IsNullOrEmpty(txtSearch.Text))
            {
                FilterExpression = null;
            }
            else
            {
                String searchString = ReplaceSpecialCharacters(txtSearch.Text);
                // The same cleaned text fills both placeholders, so a match in either name keeps
                // the row. For abc the filter is (LastName LIKE '%abc%') OR (FirstName LIKE
                // '%abc%').
                FilterExpression = String.Format("(LastName LIKE '%{0}%') OR (FirstName LIKE '%{0}%') ", searchString);
            }

            RefreshGrid();
        }

        // ---------------------------------------------------------------------
        //	SetupFooterRow
        //
        // ---------------------------------------------------------------------
        protected override void SetupFooterRow()
        {
            // An empty grid clears the search box and filter before the base footer setup, so an
            // add does not start under a leftover filter.
            if (GridView1.Rows.Count == 0)
            {
                txtSearch.Text = "";
                FilterExpression = "";
            }

            base.SetupFooterRow();

            TextBox txt = (TextBox)GridView1.FooterRow.FindControl("txtLastName");
            txt.Focus();
        }

        // ---------------------------------------------------------------------
        //	SetupEditRow
        //
        // ---------------------------------------------------------------------
        protected override void SetupEditRow()
        {
            base.SetupEditRow();

            TextBox txt = (TextBox)GridView1.Rows[GridView1.EditIndex].FindControl("txtLastName");
            txt.Focus();
        }

        // ---------------------------------------------------------------------
        //	SetProperties
        //
        // ---------------------------------------------------------------------
        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
            Instructor item = (Instructor)ited;

            item.LastName = ((TextBox)gvr.FindControl("txtLastName")).Text;
            item.FirstName = ((TextBox)gvr.FindControl("txtFirstName")).Text;
            item.MiddleInitial = ((TextBox)gvr.FindControl("txtMiddleInitial")).Text;
            item.AgencyID = ((DropDownList)gvr.FindControl("ddlAgency")).SelectedValue;
            // Along with the chosen AgencyID, the editor receives the cached Agencies list. The
            // phone and fax values pass through StringUtility.trimPhoneNumber before they are
            // stored.
            item.AgenciesObj = (Agencies)GetCacheList("Agencies");
            item.WorkPhone = StringUtility.trimPhoneNumber(((TextBox)gvr.FindControl("txtWorkPhone")).Text);
            item.CellPhone = StringUtility.trimPhoneNumber(((TextBox)gvr.FindControl("txtCellPhone")).Text);
            item.Fax = StringUtility.trimPhoneNumber(((TextBox)gvr.FindControl("txtFax")).Text);
            item.Email = ((TextBox)gvr.FindControl("txtEmail")).Text;

            item.InactiveDate = ((TextBox)gvr.FindControl("txtInactiveDate")).Text;
        }

        // ---------------------------------------------------------------------
        //	GridView1_RowCommand
        //
        // ---------------------------------------------------------------------
        protected void GridView1_RowCommand(Object sender, GridViewCommandEventArgs e)
        {
            // Only the PostHistory command is handled here; any other command name does nothing in
            // this handler.
            if (e.CommandName == "PostHistory")
            {
                // While IsPendingOperation returns true, HandlePendingOperations runs and the page
                // stays where it is instead of navigating away.
                if (IsPendingOperation())
                {
                    HandlePendingOperations();
                }
                else
                {
                    // Page_Load reads these four keys when the page is loaded again. The index is
                    // the list index that RowCreated placed in CommandArgument.
                    Session["InstructorSort"] = SortExpression;
                    Session["InstructorDir"] = SortDirection;
                    Session["InstructorFilter"] = FilterExpression;
                    Session["InstructorIndex"] = e.CommandArgument.ToString();

                    Response.Redirect("~/wfn/wf56InstructorHistory.aspx");
                }
            }
        }

        // ---------------------------------------------------------------------
        //	btnAddFromIqs_Click
        //
        // ---------------------------------------------------------------------
        protected void btnAddFromIqs_Click(object sender, System.EventArgs e)
        {
            // A pending operation blocks the IQS picker in the same way it blocks the History
            // link.
            if (IsPendingOperation())
            {
                HandlePendingOperations();
                return;
            }

            ListSource IqsPersons = GetCacheList("IqsPersons");
            DataView dv = IqsPersons.GetDataView();
            // The people are sorted by FullName ascending before binding, so the drop-down lists
            // them alphabetically. pnlSelect is then shown so the user can pick one.
            dv.Sort = "FullName ASC";

            ddlIqsPerson.DataSource = dv;
            ddlIqsPerson.DataBind();

            pnlSelect.Visible = true;
            return;
        }

        // ---------------------------------------------------------------------
        //	btnIqsPersonOK_Click
        //
        // ---------------------------------------------------------------------
        protected void btnIqsPersonOK_Click(object sender, System.EventArgs e)
        {
            Instructor instructor = new Instructor();
            // The new instructor is built from the selected person's value.
            // RemoveInstructorCacheList runs before RefreshGrid, and the picker is hidden last.
            instructor.MakeInstructor(ddlIqsPerson.SelectedValue);
            RemoveInstructorCacheList();
            RefreshGrid();

            pnlSelect.Visible = false;
        }

        // ---------------------------------------------------------------------
        //	btnCancel_Click
        //
        // ---------------------------------------------------------------------
        protected void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Cancel only hides the picker; nothing is created or refreshed.
            pnlSelect.Visible = false;
        }
    }
}
