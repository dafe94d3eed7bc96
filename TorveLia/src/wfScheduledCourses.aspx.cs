/*
 * Lists scheduled courses in a OneGridPage grid and keeps its place across trips to the detail,
 * student selection and results pages. Before redirecting, the row commands and the schedule link
 * save sort, direction, filter and an absolute row index in session. The first load afterwards
 * reads them back and picks the page that holds that row. A hide-before date, kept in session and
 * defaulting to three months ago, is passed to ScheduledCourses when RefreshGrid binds a sorted,
 * filtered DataView. A separate export builds an iCalendar file from a stored query for a date
 * range and hands it to the download page through session.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Data.Sql;
using SelraLin;
using Parameter = SelraLin.Parameter;
using LORNEVO;
using System.Text;

namespace TorveLia
{
    public partial class wfScheduledCourses : OneGridPage
    {
        protected override string MyListSource
        {
            get
            {
                return "ScheduledCourses";
            }
        }

        protected override ItemEditor MyItemEditor
        {
            get
            {
                return new ScheduledCourse();
            }
        }

        protected override GridView MyGridView
        {
            get
            {
                return GridView1;
            }
        }

        protected override string MyKeyColumn
        {
            get
            {
                return "ScheduledCourseID";
            }
        }

        protected override string MySortColumn
        {
            get
            {
                return "StartDate";
            }
        }

        protected override Panel MyPagingPanel
        {
            get
            {
                return pnlPaging;
            }
        }

        protected override LinkButton MyPrevious
        {
            get
            {
                return lnkPrevious;
            }
        }

        protected override LinkButton MyNext
        {
            get
            {
                return lnkNext;
            }
        }

        protected override DropDownList MyPageList
        {
            get
            {
                return ddlPage;
            }
        }

        protected override DropDownList MyPageSize
        {
            get
            {
                return ddlPageSize;
            }
        }

        protected override Label MyPages
        {
            get
            {
                return lblPages;
            }
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            // Only the first request runs this block; on postbacks base.Page_Load is not called
            // from here.
            if (this.Page.IsPostBack == false)
            {
                RemoveAllLists();
                Session["ScheduledCourseId"] = "-1";
                // Returning from a detail page: the saved index, sort, direction and filter bring back the
                // same page of the grid. The sort and direction keys are read without a null
                // check, so they must be written together with the index.
                if (Session["ScheduledCourseIndex"] != null)
                {
                    SortExpression = Session["ScheduledCourseSort"].ToString();
                    SortDirection = Session["ScheduledCourseDir"].ToString();
                    FilterExpression = Session["ScheduledCourseFilter"] as string;
                    string s = Session["ScheduledCourseIndex"].ToString();
                    // Integer division turns the saved absolute row index into a page. Index 27
                    // with a page size of 10 gives page 2, the third page, and the -1 saved by
                    // lnkSchedule_Click gives 0. GridView1.PageSize is read as it stands at this
                    // point.
                    this.MyGridView.PageIndex = Int32.Parse(s) / GridView1.PageSize;
                }
                else
                {
                    // The value begins with a space so that, appended to a column name, it reads
                    // like StartDate DESC.
                    this.ViewState["SortDirection"] = " DESC";
                }
                if (Session["ScheduledCourseHideDate"] == null)
                {
                    // Defaults to three months before now, as a short date in the server's current
                    // culture.
                    Session["ScheduledCourseHideDate"] = DateTime.Now.AddMonths(-3).ToShortDateString();
                }
                txtHideBeforeDate.Text = Session["ScheduledCourseHideDate"].ToString();
                base.Page_Load(sender, e);
            }
        }

        protected override void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            base.GridView1_RowCreated(sender, e);

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // This is the row's absolute position across pages: page 2 with page size 10 and
                // row 7 gives 27. Page_Load later divides it back into a page index.
                int index = GridView1.PageIndex * GridView1.PageSize + e.Row.RowIndex;
                LinkButton lnk = (LinkButton)e.Row.FindControl("lnkDetails");
                lnk.CommandArgument = index.ToString();
                lnk = (LinkButton)e.Row.FindControl("lnkStudents");
                lnk.CommandArgument = index.ToString();
                lnk = (LinkButton)e.Row.FindControl("lnkResults");
                lnk.CommandArgument = index.ToString();
            }
        }

        protected void txtHideBeforeDate_Changed(object sender, EventArgs e)
        {
            DateTime sDate = new DateTime();
            // Text that does not parse leaves the stored date as it was, and the grid is still
            // refreshed with that older date.
            if (DateTime.TryParse(txtHideBeforeDate.Text, out sDate))
            {
                Session["ScheduledCourseHideDate"] = sDate.ToShortDateString();
            }
            RefreshGrid();
        }

        protected void txtSearch_Go(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(txtSearch.Text))
            {
                FilterExpression = null;
            }
            else
            {
                string search = ReplaceSpecialCharacters(txtSearch.Text);
                // For cleaned text abc the filter is (CourseCode LIKE '%abc%') OR (Title LIKE
                // '%abc%').
                FilterExpression = String.Format("(CourseCode LIKE '%{0}%') OR (Title LIKE '%{0}%') ", search);
            }
            RefreshGrid();
        }

        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
            // Not applicable. Items not inserted or updated through grid
        }

        /// <summary>
        /// Replaces the base refresh so that the list can be limited by the hide-before date.
        /// Session["ScheduledCourseHideDate"] must already be set, which the first Page_Load
        /// ensures; a missing key throws on ToString.
        /// </summary>
        protected override void RefreshGrid()
        {
            ScheduledCourses scs = new ScheduledCourses();
            scs.HideBeforeDate = Session["ScheduledCourseHideDate"].ToString();
            DataView dv = scs.GetGridDataView();
            // A sort of StartDate with direction " DESC" gives StartDate DESC. A null or empty
            // RowFilter leaves every row in view.
            dv.Sort = SortExpression + SortDirection;
            dv.RowFilter = FilterExpression;
            GridView1.DataSource = dv;
            GridView1.DataBind();
            // Called after DataBind so the paging controls are set from the newly bound grid.
            SetupPaging();
        }

        protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "Details" || e.CommandName == "SelectStudents" || e.CommandName == "PostResults")
            {
                // State is saved only for the three navigation commands, in the keys Page_Load
                // reads on return. The index is the absolute row position set in
                // GridView1_RowCreated.
                Session["ScheduledCourseSort"] = SortExpression;
                Session["ScheduledCourseDir"] = SortDirection;
                Session["ScheduledCourseFilter"] = FilterExpression;
                Session["ScheduledCourseIndex"] = e.CommandArgument.ToString();
            }
            // Response.Redirect ends the response here, so at most one redirect runs.
            if (e.CommandName == "Details")
                Response.Redirect("~/wfn/wf52ScheduleCourse.aspx");
            if (e.CommandName == "SelectStudents")
                Response.Redirect("~/wfn/wf53SelectStudents.aspx");
            if (e.CommandName == "PostResults")
                Response.Redirect("~/wfn/wf55CourseResults.aspx");
        }

        protected void lnkSchedule_Click(object sender, EventArgs e)
        {
            Session["ScheduledCourseSort"] = SortExpression;
            Session["ScheduledCourseDir"] = SortDirection;
            Session["ScheduledCourseFilter"] = FilterExpression;
            // The -1 index returns the user to the first page, since -1 divided by the page size
            // is 0.
            Session["ScheduledCourseIndex"] = "-1";
            Response.Redirect("~/wfn/wf52ScheduleCourse.aspx");
        }

        protected void ExportScheduledCourses(object sender, EventArgs e)
        {
            PassData pd = new PassData();
            List<Parameter> parms = new List<Parameter>();
            Parameter p1 = new Parameter();
            p1.ParameterName = "@startDate";
            p1.ParamDirection = ParameterDirection.Input;
            p1.ParameterType = DbType.DateTime;
            // The date box text is set as the parameter value without conversion here.
            p1.ParameterValue = txtStartDate.Text;
            parms.Add(p1);
            Parameter p2 = new Parameter();
            p2.ParameterName = "@endDate";
            p2.ParamDirection = ParameterDirection.Input;
            p2.ParameterType = DbType.DateTime;
            p2.ParameterValue = txtEndDate.Text;
            parms.Add(p2);
            DataSet ds = pd.GetData("FETCH", "ExportScheduledCourses", parms);
            // When no table comes back, nothing is exported and the page stays where it is.
            if (ds.Tables.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("BEGIN:VCALENDAR");
                sb.AppendLine("PRODID:-//TorveLia//TorveLia 4.0//EN");
                sb.AppendLine("VERSION:1.0");
                sb.AppendLine("CALSCALE:GREGORIAN");
                sb.AppendLine("METHOD:PUBLISH");
                sb.AppendLine("X-WR-CALNAME:Scheduled Courses");
                DataTable dtExp = ds.Tables[0];
                foreach (DataRow row in dtExp.Rows)
                {
                    if (row["Course"] != DBNull.Value)
                    {
                        // Each Course value is appended exactly as stored, with no separator, so
                        // its own calendar lines and line breaks must come from the stored value.
                        // Null values are skipped.
                        sb.Append(row["Course"]);
                    }
                }
                sb.AppendLine("END:VCALENDAR");
                Session["fileName"] = "ScheduledCourses.ics";
                // ASCII encoding turns any character outside ASCII into a question mark.
                Session["fileContents"] = System.Text.Encoding.ASCII.GetBytes(sb.ToString());
                Session["mimeType"] = "text/calendar";
                // These three session keys carry the file to wfDownloadFile.aspx.
                Response.Redirect("~/wfDownloadFile.aspx");
            }
        }

    }
}
