/*
 * Shows and edits the teaching history of one instructor, who is picked from a dropdown filled
 * from the cached instructor list. The overridden properties hand the base grid page its list
 * name, key and sort columns, and the grid and paging controls. GetGridListSource keys the grid's
 * rows to the selected instructor. SetProperties copies a footer or edit row into an
 * InstructorHistory editor.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Web.Configuration;
using System.Web.SessionState;
using System.Web.Security;
using System.Data.SqlTypes;

namespace TorveLia
{
    public partial class wfInstructorHistory : OneGridPage
    {
        protected override string MyListSource { get { return "InstructorHistories"; } }
        protected override ItemEditor MyItemEditor { get { return new InstructorHistory(); } }
        protected override GridView MyGridView { get { return GridView1; } }
        protected override string MyKeyColumn { get { return "InstructorHistoryID"; } }
        protected override string MySortColumn { get { return "CourseHazardTitle"; } }

        protected override Panel MyPagingPanel { get { return pnlPaging; } }
        protected override LinkButton MyPrevious { get { return lnkPrevious; } }
        protected override LinkButton MyNext { get { return lnkNext; } }
        protected override DropDownList MyPageList { get { return ddlPage; } }
        protected override DropDownList MyPageSize { get { return ddlPageSize; } }
        protected override Label MyPages { get { return lblPages; } }

        /// <summary>
        /// Setup runs only on the first request; without an InstructorIndex in session the user is
        /// sent back to the instructors page.
        /// </summary>
        protected override void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                if (Session["InstructorIndex"] == null)
                {
                    Response.Redirect("~/wfn/wf15Instructors.aspx");
                }
                else
                {
                    ListSource lsInstructor = GetCacheList("Instructors");
                    DataView dvInstructor = lsInstructor.GetDataView();

                    // Column and direction are joined with no separator, so the direction value
                    // must carry its own, e.g. "Name" + " DESC".
                    dvInstructor.Sort = Session["InstructorSort"].ToString() + Session["InstructorDir"].ToString();

                    if (Session["InstructorFilter"] != null)
                    {
                        dvInstructor.RowFilter = Session["InstructorFilter"].ToString();
                    }

                    ddlInstructor.DataSource = dvInstructor;
                    ddlInstructor.DataBind();

                    // The stored index is a position in this sorted, filtered view, so the sort
                    // and filter are applied before it is used; Int32.Parse throws on a
                    // non-numeric value.
                    string index = Session["InstructorIndex"].ToString();

                    ddlInstructor.SelectedIndex = Int32.Parse(index);

                    // Calling the handler directly loads the grid for the preselected instructor,
                    // as a user selection would.
                    ddlInstructor_Selected(sender, e);
                }
            }
        }

        protected void ddlInstructor_Selected(object sender, EventArgs e)
        {
            // Starts at the first page, since the old page index may exceed the new instructor's
            // page count.
            MyGridView.PageIndex = 0;
            RefreshGrid();
            lnkAdd.Visible = true;
        }

        protected override void SetupFooterRow()
        {
            base.SetupFooterRow();
            // The footer row holds the inputs for a new entry.
            DropDownList ddlCourse = (DropDownList)GridView1.FooterRow.FindControl("ddlCourse");
            ddlCourse.Focus();
        }

        protected override void SetupEditRow()
        {
            base.SetupEditRow();

            GridViewRow gvrEdit = GridView1.Rows[GridView1.EditIndex];
            DropDownList ddlCourse = (DropDownList)gvrEdit.FindControl("ddlCourse");
            ddlCourse.Focus();
        }

        /// <summary>
        /// The instructor comes from the page dropdown, not the row; each cast throws if its
        /// control is absent.
        /// </summary>
        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
            InstructorHistory ih = (InstructorHistory)ited;
            ih.InstructorID = ddlInstructor.SelectedValue;
            ih.CourseID = ((DropDownList)gvr.FindControl("ddlCourse")).SelectedValue;
            ih.CoursesObj = (Courses)this.GetCacheList("Courses");
            ih.DateTaught = ((TextBox)gvr.FindControl("txtDateTaught")).Text;
            ih.HoursTaught = ((TextBox)gvr.FindControl("txtHoursTaught")).Text;
            ih.InstructorLevelID = ((DropDownList)gvr.FindControl("ddlInstructLevel")).SelectedValue;
            ih.Comments = ((HiddenField)gvr.FindControl("hfComments")).Value;
        }

        protected override ListSource GetGridListSource()
        {
            InstructorHistories ihs = new InstructorHistories();

            // MasterKey limits the rows to the instructor selected in the dropdown.
            ihs.MasterKey = ddlInstructor.SelectedValue;

            return ihs;
        }

        protected void lnkReturn_Click(object sender, EventArgs e)
        {
            // Leaving is deferred while an insert or edit is pending.
            if (IsPendingOperation())
            {
                HandlePendingOperations();
            }
            else
            {
                Response.Redirect("~/wfn/wf15Instructors.aspx");
            }
        }
    }
}
