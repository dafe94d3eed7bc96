/*
 * Job list page built on OneGridPage, with search by job code or title and focus on the job code
 * box in footer and edit rows. SetProperties copies text boxes and four drop-downs into a Job
 * editor, passing each lookup id together with its cached lookup list. UpdateRow replaces the base
 * save step. After a successful update, it compares the edited code with the code the grid's list
 * still holds for that item, calls MarkRoss when they differ, and then updates the list's data
 * table.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace TorveLia
{
    public partial class wfJobs : OneGridPage
    {
        protected override String MyListSource
        {
            get { return "Jobs"; }
        }
        protected override ItemEditor MyItemEditor
        {
            get { return new Job(); }
        }

        protected override GridView MyGridView
        {
            get { return GridView1; }
        }

        protected override String MyKeyColumn
        {
            get { return "JobID"; }
        }
        protected override String MySortColumn
        {
            get { return "JobCode"; }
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
                // The same text fills both placeholders, so a match in the code or in the title
                // keeps the row. For 12 the filter is (JobCode LIKE '%12%') OR (Title LIKE
                // '%12%').
                FilterExpression = String.Format("(JobCode LIKE '%{0}%') OR (Title LIKE '%{0}%') ", searchString);
            }

            RefreshGrid();
        }

        // ---------------------------------------------------------------------
        //	SetupFooterRow
        //
        // ---------------------------------------------------------------------
        protected override void SetupFooterRow()
        {
            // When the grid has no data rows, the search box and filter are cleared before the
            // base footer setup, so a new job is not entered under a filter that matched nothing.
            if (GridView1.Rows.Count == 0)
            {
                txtSearch.Text = "";
                FilterExpression = "";
            }

            base.SetupFooterRow();

            TextBox txt = (TextBox)GridView1.FooterRow.FindControl("txtJobCode");
            txt.Focus();
        }

        // ---------------------------------------------------------------------
        //	SetupEditRow
        //
        // ---------------------------------------------------------------------
        protected override void SetupEditRow()
        {
            base.SetupEditRow();

            TextBox txt = (TextBox)GridView1.Rows[GridView1.EditIndex].FindControl("txtJobCode");
            txt.Focus();
        }

        // ---------------------------------------------------------------------
        //	SetProperties
        //
        // ---------------------------------------------------------------------
        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
            Job item = (Job)ited;

            // Each drop-down's SelectedValue is paired with its cached lookup list (HazardTypes,
            // FitnessLevels, FunctionalAreas, StandardLevels), so the editor gets both the chosen
            // id and the list it belongs to. CertPeriod and the two dates are passed on as raw
            // text.
            item.JobCode = ((TextBox)gvr.FindControl("txtJobCode")).Text;
            item.HazardTypeID = ((DropDownList)gvr.FindControl("ddlHazard")).SelectedValue;
            item.HazardTypesObj = (HazardTypes)GetCacheList("HazardTypes");
            item.Title = ((TextBox)gvr.FindControl("txtTitle")).Text;
            item.FitnessLevelID = ((DropDownList)gvr.FindControl("ddlFitness")).SelectedValue;
            item.FitnessLevelsObj = (FitnessLevels)GetCacheList("FitnessLevels");
            item.CertPeriod = ((TextBox)gvr.FindControl("txtCertPeriod")).Text;

            item.FunctionalAreaID = ((DropDownList)gvr.FindControl("ddlFunction")).SelectedValue;
            item.FunctionalAreasObj = (FunctionalAreas)GetCacheList("FunctionalAreas");

            item.ActiveDate = ((TextBox)gvr.FindControl("txtActiveDate")).Text;
            item.InactiveDate = ((TextBox)gvr.FindControl("txtInactiveDate")).Text;

            item.StandardLevelID = ((DropDownList)gvr.FindControl("ddlStandard")).SelectedValue;
            item.StandardLevelsObj = (StandardLevels)GetCacheList("StandardLevels");
        }

        // ---------------------------------------------------------------------
        //	UpdateRow
        //
        // Special for Job: detect JobCode change, mark the job if necessary
        // ---------------------------------------------------------------------
        protected override String UpdateRow(ItemEditor ed)
        {
            // A ReturnCode of -1 means failure, and ErrorMessage is returned. Any other code
            // counts as success, and null is returned.
            ed.Update();
            int ret = ed.ReturnCode;
            string msg = ed.ErrorMessage;

            // Success, update ds and data store
            if (ret != -1)
            {
                Jobs items = (Jobs)GetGridListSource();
                // The comparison has to happen before UpdateDataTable, because until then the list
                // still holds the code from before this update. Renaming A12 to A13 finds A12 in
                // the list, sees the difference and calls MarkRoss; an unchanged code skips that
                // call.
                Job job = (Job)ed;

                // Special: detect JobCode change
                if (job.JobCode != items.JobCode(ed.ItemID))
                {
                    job.MarkRoss();
                }

                // The grid's list is updated only after a successful update; on failure it is left
                // as it was.
                items.UpdateDataTable(ed);
                return null;
            }
            else
            {
                return msg;
            }
        }
    }
}
