/*
 * Organization list page built on OneGridPage that shows one organization level at a time, chosen
 * in ddlOrgLevel. The level is the drop-down's selected index. It is used both to filter the list
 * in RefreshGrid and to set OrgLevel on saved items, and grid column 3 is shown only for level 0.
 * RefreshGrid is overridden to filter by level, sort, bind and then rebuild paging. Each run of
 * SetProperties also queues a Hangfire background job that calls HFJobs.UpdatePersonsJob.
 */
using System;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Hangfire;

namespace TorveLia
{
    public partial class wfOrgs : OneGridPage
    {
        protected override String MyListSource
        {
            get { return "OrgNames"; }
        }
        protected override ItemEditor MyItemEditor
        {
            get { return new Org(); }
        }

        protected override GridView MyGridView
        {
            get { return GridView1; }
        }

        protected override String MyKeyColumn
        {
            get { return "OrgID"; }
        }
        protected override String MySortColumn
        {
            get { return "Abbreviation"; }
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
        /// base.Page_Load is not called. On the first request this method binds the level list,
        /// selects index 0, fills the grid and puts focus on the level list; postbacks do nothing
        /// here.
        /// </summary>
        protected override void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                OrgLevels levels = new OrgLevels();
                ddlOrgLevel.DataSource = levels.GetLevels();
                ddlOrgLevel.DataBind();

                ddlOrgLevel.SelectedIndex = 0;

                RefreshGrid();

                ddlOrgLevel.Focus();
            }
        }

        // ---------------------------------------------------------------------
        //	ddlOrgLevel_Selected
        //
        // ---------------------------------------------------------------------
        protected void ddlOrgLevel_Selected(object sender, System.EventArgs e)
        {
            // Column 3 is visible only when the first level (index 0) is selected; the grid is
            // then refreshed for the newly chosen level.
            if (ddlOrgLevel.SelectedIndex == 0)
                MyGridView.Columns[3].Visible = true;
            else
                MyGridView.Columns[3].Visible = false;

            RefreshGrid();
        }

        // ---------------------------------------------------------------------
        //	SetupFooterRow
        //
        // ---------------------------------------------------------------------
        protected override void SetupFooterRow()
        {
            // This page has no search box, so nothing is reset before the base footer setup; focus
            // goes to the abbreviation box.
            base.SetupFooterRow();

            TextBox txt = (TextBox)GridView1.FooterRow.FindControl("txtAbbreviation");
            txt.Focus();
        }

        // ---------------------------------------------------------------------
        //	SetupEditRow
        //
        // ---------------------------------------------------------------------
        protected override void SetupEditRow()
        {
            base.SetupEditRow();

            TextBox txt = (TextBox)GridView1.Rows[GridView1.EditIndex].FindControl("txtAbbreviation");
            txt.Focus();
        }

        // ---------------------------------------------------------------------
        //	SetProperties
        //
        // ---------------------------------------------------------------------
        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
            Org item = (Org)ited;

            // OrgLevel comes from the level drop-down, not from the row, so a new or edited item
            // takes whichever level is currently selected.
            item.OrgLevel = CurrentLevel;
            item.Abbreviation = ((TextBox)gvr.FindControl("txtAbbreviation")).Text;
            item.Description = ((TextBox)gvr.FindControl("txtDescription")).Text;
            item.GeographicArea = ((TextBox)gvr.FindControl("txtGeographicArea")).Text;
            item.ContactName = ((TextBox)gvr.FindControl("txtContactName")).Text;
            item.ContactPhone = StringUtility.trimPhoneNumber(((TextBox)gvr.FindControl("txtContactPhone")).Text);
            item.ContactEmail = ((TextBox)gvr.FindControl("txtContactEmail")).Text;

            // BackgroundJob.Enqueue stores the call for a Hangfire worker and returns its id
            // straight away. UpdatePersonsJob therefore runs later and outside this request, with
            // one job queued per run of this method.
            string jobId = BackgroundJob.Enqueue(() =>
                new HFJobs().UpdatePersonsJob());
        }

        // ---------------------------------------------------------------------
        //	RefreshGrid
        //
        // ---------------------------------------------------------------------
        protected override void RefreshGrid()
        {
            // Get database table
            OrgNames items = (OrgNames)GetGridListSource();

            // Apply level filter
            DataView dv = items.GetOrgNamesDataView(CurrentLevel);

            // Apply sorting
            dv.Sort = SortExpression + SortDirection;

            // Bind to grid
            this.MyGridView.DataSource = dv;
            // The view being bound has its Sort set to SortExpression and SortDirection joined
            // with no separator. SortDirection must therefore start with its own space, as in "
            // DESC", or be empty for DataView to accept it.
            this.MyGridView.DataBind();

            // Go to paging controls
            SetupPaging();
        }

        // ---------------------------------------------------------------------
        //	CurrentLevel
        //
        // ---------------------------------------------------------------------
        private String CurrentLevel
        {
            get
            {
                // The level is the zero-based position in ddlOrgLevel turned into text, not the
                // item's value; the third entry, for example, gives "2".
                return ddlOrgLevel.SelectedIndex.ToString();
            }
        }

    }
}
