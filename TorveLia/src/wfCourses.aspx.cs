/*
 * Configures a OneGridPage for course records, with CourseID as the key and CourseCode as the
 * default sort. The search handler filters on course code or title and then refreshes the grid.
 * Insert and edit rows are set up by the base class first, and then the course code box gets
 * focus. SetProperties reads every input of the given row into a Course editor, including whether
 * it is a refresher course. It also attaches the cached hazard type, course type and standard
 * level lists next to the chosen IDs.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.Sql;
using SelraLin;

namespace TorveLia
{
    public partial class wfCourses : OneGridPage
    {
        protected override string MyListSource
        {
            get
            {
                return "Courses";
            }
        }

        protected override ItemEditor MyItemEditor
        {
            get
            {
                return new Course();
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
                return "CourseID";
            }
        }

        protected override string MySortColumn
        {
            get
            {
                return "CourseCode";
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

        protected void txtSearch_Go(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(txtSearch.Text))
            {
                FilterExpression = null;
            }
            else
            {
                string search = ReplaceSpecialCharacters(txtSearch.Text);
                // With cleaned text abc the filter is (CourseCode LIKE '%abc%') OR (Title LIKE
                // '%abc%').
                FilterExpression = String.Format("(CourseCode LIKE '%{0}%') OR (Title LIKE '%{0}%') ", search);
            }
            RefreshGrid();
        }

        protected override void SetupFooterRow()
        {
            if (GridView1.Rows.Count == 0)
            {
                txtSearch.Text = "";
                FilterExpression = "";
            }
            base.SetupFooterRow();
            // FooterRow is read only after the base setup has run. A missing or differently typed
            // txtCourseCode control ends in an exception.
            TextBox t = (TextBox)GridView1.FooterRow.FindControl("txtCourseCode");
            t.Focus();
        }

        protected override void SetupEditRow()
        {
            base.SetupEditRow();
            // Reading Rows at EditIndex requires an edit row to be active on the current page.
            GridViewRow editRow = GridView1.Rows[GridView1.EditIndex];
            TextBox txtCourseCode = (TextBox)editRow.FindControl("txtCourseCode");
            txtCourseCode.Focus();
        }

        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
            Course ce = (Course)ited;
            ce.CourseCode = ((TextBox)gvr.FindControl("txtCourseCode")).Text;
            ce.HazardTypeID = ((DropDownList)gvr.FindControl("ddlHazard")).SelectedValue;
            // The lookup list is taken from the page cache under the key HazardTypes and cast; a
            // cached object of another type makes the cast throw.
            ce.HazardTypesObj = (HazardTypes)GetCacheList("HazardTypes");
            ce.Title = ((TextBox)gvr.FindControl("txtTitle")).Text;
            ce.Hours = ((TextBox)gvr.FindControl("txtHours")).Text;
            ce.CourseTypeID = ((DropDownList)gvr.FindControl("ddlCourseType")).SelectedValue;
            ce.CourseTypesObj = (CourseTypes)GetCacheList("CourseTypes");
            // The refresher flag is stored as the text true or false. When the box is unchecked
            // the period is forced to an empty string, so any value left in txtRefresherPeriod is
            // dropped.
            if (((CheckBox)gvr.FindControl("chkIsRefresher")).Checked)
            {
                ce.IsRefresher = "true";
                ce.RefresherPeriod = ((TextBox)gvr.FindControl("txtRefresherPeriod")).Text;
            }
            else
            {
                ce.IsRefresher = "false";
                ce.RefresherPeriod = "";
            }
            // Dates are passed on as typed, without parsing in this method.
            ce.ActiveDate = ((TextBox)gvr.FindControl("txtActiveDate")).Text;
            ce.InactiveDate = ((TextBox)gvr.FindControl("txtInactiveDate")).Text;
            ce.StandardLevelID = ((DropDownList)gvr.FindControl("ddlStandard")).SelectedValue;
            ce.StandardLevelsObj = (StandardLevels)GetCacheList("StandardLevels");
        }

    }
}
