/*
 * Configures a OneGridPage for course equivalency records. The overrides hand the base class the
 * grid, paging controls, list name, key and sort columns, a fresh CourseEquivalency editor and a
 * fresh CourseEquivalencies list source. Search text becomes a row filter over both course titles
 * before the grid is refreshed. When an insert or edit row is prepared, the base setup runs first
 * and then the first course dropdown gets focus. SetProperties copies the three dropdown choices
 * from that row into the editor.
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
    public partial class wfCourseEquivs : OneGridPage
    {
        protected override string MyListSource
        {
            get
            {
                return "CourseEquivalencies";
            }
        }

        protected override ItemEditor MyItemEditor
        {
            get
            {
                // Each read creates a new editor, so values set on one instance are not seen
                // through a later read.
                return new CourseEquivalency();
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
                return "CourseEquivalencyID";
            }
        }

        protected override string MySortColumn
        {
            get
            {
                return "CourseHazardTitle1";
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
                // For cleaned text abc the filter becomes (CourseHazardTitle1 LIKE '%abc%') OR
                // (CourseHazardTitle2 LIKE '%abc%'), so a match in either title keeps the row.
                FilterExpression = String.Format("(CourseHazardTitle1 LIKE '%{0}%') OR (CourseHazardTitle2 LIKE '%{0}%') ", search);
            }
            RefreshGrid();
        }

        protected override void SetupFooterRow()
        {
            // With a filter that matches nothing the grid has no footer, so the filter and search
            // box are cleared before the insert row is set up.
            if (GridView1.Rows.Count == 0)
            {
                txtSearch.Text = "";
                FilterExpression = "";
            }
            // The base call must come first because FooterRow is read right after it. The cast
            // throws if ddlCourse1 is not a DropDownList, and Focus throws if the control is
            // missing.
            base.SetupFooterRow();
            DropDownList ce1 = (DropDownList)GridView1.FooterRow.FindControl("ddlCourse1");
            ce1.Focus();
        }

        protected override void SetupEditRow()
        {
            base.SetupEditRow();
            // EditIndex must point at a row on the current page, and base.SetupEditRow runs before
            // it is read.
            GridViewRow editRow = GridView1.Rows[GridView1.EditIndex];
            DropDownList ddlCourse1 = (DropDownList)editRow.FindControl("ddlCourse1");
            ddlCourse1.Focus();
        }

        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
            CourseEquivalency ce = (CourseEquivalency)ited;
            // SelectedValue is taken as a string; with nothing selected a DropDownList returns an
            // empty string.
            ce.CourseID = ((DropDownList)gvr.FindControl("ddlCourse1")).SelectedValue;
            ce.EquivalentCourseID = ((DropDownList)gvr.FindControl("ddlCourse2")).SelectedValue;
            ce.StandardLevelID = ((DropDownList)gvr.FindControl("ddlStandard")).SelectedValue;
        }

        protected override ListSource GetGridListSource()
        {
            CourseEquivalencies c = new CourseEquivalencies();
            return c;
        }

    }
}
