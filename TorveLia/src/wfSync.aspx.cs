/*
 * Compares local reference tables with a catalog file and lets the user act on the differences.
 * Each refresh builds a SyncChanges, calls GetCatalogFile, and only on success binds its data view
 * twice, once per grid, using different ChangeType filters. Row counts read after binding decide
 * which buttons and messages show. btnUpdate_Click applies the Add/Alter changes and then reloads
 * the catalog to check them, while btnRemove_Click sends each checked Extra/Delete row through a
 * single SyncExtra. GridView3 shows SyncHistory and keeps its own sort state in ViewState,
 * separate from the base-class sort used by the other two grids.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

namespace TorveLia
{
    public partial class wfSync : TwoGridPage
    {
        /// <summary>
        /// Both grids name the same "SyncChanges" source; the split into Add/Alter and Extra/Delete
        /// rows is made only by the RowFilter in RefreshGrid and RefreshGrid2.
        /// </summary>
        protected override string MyListSource
        {
            get 
            {
                return "SyncChanges";
            }
        }

        /// <summary>
        /// Returns null, so this page supplies no item editor; the matching SetProperties and
        /// SetProperties2 overrides are empty.
        /// </summary>
        protected override ItemEditor MyItemEditor
        {
            get { return null; }
        }

        protected override System.Web.UI.WebControls.GridView MyGridView
        {
            get { return GridView1; }
        }

        protected override string MyKeyColumn
        {
            get { return "ChangeId"; }
        }

        protected override string MySortColumn
        {
            get { return "TableName"; }
        }

        /// <summary>
        /// All paging members return null and SetupPaging is empty, so each grid is bound in full
        /// with no paging controls.
        /// </summary>
        protected override Panel MyPagingPanel
        {
            get { return null; }
        }

        protected override LinkButton MyPrevious
        {
            get { return null; }
        }

        protected override LinkButton MyNext
        {
            get { return null; }
        }


        protected override DropDownList MyPageList
        {
            get { return null; }
        }

        protected override DropDownList MyPageSize
        {
            get { return null; }
        }

        protected override Label MyPages
        {
            get { return null; }
        }

        protected override string MyListSource2
        {
            get
            {
                return "SyncChanges";
            }
        }

        protected override ItemEditor MyItemEditor2
        {
            get { return null; }
        }

        protected override System.Web.UI.WebControls.GridView MyGridView2
        {
            get { return GridView2; }
        }

        protected override string MyKeyColumn2
        {
            get { return "ChangeId"; }
        }

        protected override string MySortColumn2
        {
            get { return "TableName"; }
        }
 
        /// <summary>
        /// Binds only on the first request; on postback the grids come back from view state and
        /// only the button and sort handlers rebind them.
        /// </summary>
        protected override void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                RemoveAllLists();
                RefreshAll();
            }
        }

        protected override void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // The base handler runs before the row colouring so the colours set here are applied
            // last.
            base.GridView1_RowDataBound(sender, e);
            GridViewRow gvr = e.Row;

            if (gvr.RowType == DataControlRowType.DataRow)
            {
                // The action text comes from the row's lblAction label, so every data row in
                // GridView1 must contain that control.
                string action = ((Label)gvr.FindControl("lblAction")).Text;

                // "Add" rows colour their first three cells and "Alter" rows their first four, so
                // the row needs at least that many cells; any other action is left uncoloured.
                if (action == "Add")
                {
                    for (int i = 0; i < 3; i++)
                    {
                        gvr.Cells[i].BackColor = System.Drawing.Color.LightCyan;
                    }
                }
                else if (action == "Alter")
                {
                    for (int i = 0; i < 4; i++)
                    {
                        gvr.Cells[i].BackColor = System.Drawing.Color.Yellow;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the controls on both tabs from one catalog load. If the catalog can't be read, both
        /// grids keep whatever they held and both labels show src.ErrorMessage.
        /// </summary>
        protected void RefreshAll()
        {
            SyncChanges src = new SyncChanges();

            if (src.GetCatalogFile())
            {
                RefreshGrid(src);
                RefreshGrid2(src);
                // The history grid is rebound from SyncHistory whether or not either change grid
                // has rows.
                RefreshGrid3();

                // Counts are read after DataBind, so they reflect the filtered views. For example,
                // 2 Add/Alter rows and 0 Extra/Delete rows reach the second branch: the update
                // button shows and the remove panel hides.
                if (this.GridView1.Rows.Count > 0 && this.GridView2.Rows.Count > 0) //ALTER/ADD and REMOVE changes
                {
                    this.btnUpdate.Visible = true;
                    this.lblUpdateMessage.Text = "";
                    this.pnlRemoveButtons.Visible = true;
                    this.lblRemoveMessage.Text = "";
                }
                else if (this.GridView1.Rows.Count > 0)  //ALTER/ADD but no REMOVE changes
                {
                    this.btnUpdate.Visible = true;
                    this.lblUpdateMessage.Text = "";
                    this.pnlRemoveButtons.Visible = false;
                    this.lblRemoveMessage.Text = "Please go to the Add/Alter tab to update your IQS reference tables.";
                }
                else if (this.GridView2.Rows.Count > 0)  //REMOVE changes but no ALTER/ADD changes
                {
                    this.btnUpdate.Visible = false;
                    this.lblUpdateMessage.Text = "Please go to the Remove tab to clean up non-standard data in your IQS reference tables.";
                    this.pnlRemoveButtons.Visible = true;
                    this.lblRemoveMessage.Text = "";
                }
                else //no ALTER/ADD or REMOVE changes
                {
                    this.btnUpdate.Visible = false;
                    this.lblUpdateMessage.Text = "This TorveLia database is consistent with the National IQS Catalog.";
                    this.pnlRemoveButtons.Visible = false;
                    this.lblRemoveMessage.Text = "This TorveLia database is consistent with the National IQS Catalog.";
                }
            }
            else //can't get the catalog file
            {
                this.btnUpdate.Visible = false;
                this.lblUpdateMessage.Text = src.ErrorMessage;
                this.pnlRemoveButtons.Visible = false;
                this.lblRemoveMessage.Text = src.ErrorMessage;
            }
        }

        protected void txtSearch2_Go(object sender, EventArgs e)
        {

        }
 
        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {

        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            // Applies changes only after a successful catalog load, then checks the result against
            // fresh data.
            SyncChanges src = new SyncChanges();

            if (src.GetCatalogFile())
            {
                src.ApplyChanges();

                // A new SyncChanges is loaded after ApplyChanges so the differences are worked out
                // again from the updated tables; reusing the first instance would bind the
                // pre-apply data.
                src = new SyncChanges();
                if (src.GetCatalogFile())
                {

                    // Only GridView1 and GridView3 are rebound here, so GridView2.Rows.Count below
                    // is still the count restored from its previous binding.
                    RefreshGrid(src);
                    RefreshGrid3();
                    this.btnUpdate.Visible = false;

                    //check for success of local changes
                    if (this.GridView1.Rows.Count == 0)
                    {
                        if (this.GridView2.Rows.Count > 0) 
                        {
                            this.lblUpdateMessage.Text = "The catalog changes have been successfully applied to your IQS reference tables.<br />Please go to the Remove tab to clean up non-standard data in your reference tables.";
                        }
                        else
                        {
                            this.lblUpdateMessage.Text = "This TorveLia database is consistent with the National IQS Catalog.";
                            this.lblRemoveMessage.Text = "This TorveLia database is consistent with the National IQS Catalog.";
                        }
                    }
                    else
                    {
                        this.lblUpdateMessage.Text = "An error was encountered. Please take a screenshot of this page and notify your regional IQS representative.";
                    }
                }
                else //can't get the catalog file
                {
                    // Binding a null source empties both change grids, so stale differences aren't
                    // shown when the catalog can't be read.
                    this.GridView1.DataSource = null;
                    this.GridView1.DataBind();
                    this.GridView2.DataSource = null;
                    this.GridView2.DataBind();
                    this.btnUpdate.Visible = false;
                    this.lblUpdateMessage.Text = "Unable to access the National IQS Catalog.<br />Please notify your regional IQS representative and try again later.";
                    this.pnlRemoveButtons.Visible = false;
                    this.lblRemoveMessage.Text = "Unable to access the National IQS Catalog.<br />Please notify your regional IQS representative and try again later.";
                }
            }
            else //can't get the catalog file
            {
                this.GridView1.DataSource = null;
                this.GridView1.DataBind();
                this.GridView2.DataSource = null;
                this.GridView2.DataBind();
                this.btnUpdate.Visible = false;
                this.lblUpdateMessage.Text = "Unable to access the National IQS Catalog.<br />Please notify your regional IQS representative and try again later.";
                this.pnlRemoveButtons.Visible = false;
                this.lblRemoveMessage.Text = "Unable to access the National IQS Catalog.<br />Please notify your regional IQS representative and try again later.";
            }
        }
        
        /// <summary>
        /// Loads a catalog into its own SyncChanges and then uses the shared binding routine; the
        /// return value of GetCatalogFile is not checked on this path.
        /// </summary>
        protected override void RefreshGrid()
        {
            SyncChanges src = new SyncChanges();
            src.GetCatalogFile();
            RefreshGrid(src);
        }

        protected void RefreshGrid(SyncChanges src)
        {
            DataView dv = src.GetGridDataView();
            // The base SortDirection is concatenated with no separator, so it must carry its own
            // leading space, e.g. "TableName" + " ASC" gives "TableName ASC".
            dv.Sort = SortExpression + SortDirection;
            // Keeps only Add and Alter rows for the first tab.
            dv.RowFilter = "ChangeType = 'Add' OR ChangeType = 'Alter'";
            this.GridView1.DataSource = dv;
            this.GridView1.DataBind();
        }

        protected override void SetupPaging()
        {

        }

        protected void txtSearch_Go(object sender, EventArgs e)
        {

        }

        protected void btnRemove_Click(object sender, EventArgs e)
        {
            // Errors build up across all checked rows and are reported together once the loop
            // ends.
            string errMsg = "";
            // One SyncExtra instance is reused for every checked row. Action is set once from
            // ddlAction, and the other properties are overwritten on each row.
            SyncExtra extra = new SyncExtra();
            extra.Action = this.ddlAction.SelectedValue;

            foreach (GridViewRow gvr in GridView2.Rows)
            {
                CheckBox chk = (CheckBox)gvr.FindControl("chkChange");

                if (chk.Checked)
                {
                    extra.TableName = ((Label)gvr.FindControl("lblTable")).Text;
                    // The item id comes from the grid's DataKeys for that row index, not from a
                    // visible cell.
                    extra.ItemID = this.GridView2.DataKeys[gvr.RowIndex].Value.ToString();
                    extra.ItemDescription = ((Label)gvr.FindControl("lblItem")).Text;

                    // A "Delete" selection calls DeleteItem; every other dropdown value goes
                    // through Update, using the chosen Action.
                    if (ddlAction.SelectedValue != "Delete")
                        extra.Update();
                    else
                        extra.DeleteItem();

                    int resultIn = extra.ReturnCode;
                    string errMsgIn = extra.ErrorMessage;

                    // Any ReturnCode other than 1 counts as a failure. For example, with three
                    // rows checked where only the second fails, errMsg ends up as that row's
                    // message followed by "<br />".
                    if (resultIn != 1) errMsg +=  errMsgIn + "<br />"; 
                }
            }

            // Resets the dropdown to "Agency"; setting SelectedValue throws if the list has no
            // item with that value.
            this.ddlAction.SelectedValue = "Agency"; 
            RefreshAfterRemove();

            // The alert is raised only when at least one row failed, after the grids have been
            // refreshed.
            if (errMsg != "") CreateNotificationAlert(errMsg);
        }

        protected override void SetProperties2(ItemEditor ited, GridViewRow gvr)
        {
      
        }

        /// <summary>
        /// Rebinds only GridView2 and GridView3; GridView1's count is taken from its existing
        /// binding.
        /// </summary>
        protected void RefreshAfterRemove()
        {
            SyncChanges src = new SyncChanges();

            if (src.GetCatalogFile())
            {
                RefreshGrid2(src);
                RefreshGrid3();

                // If Extra/Delete rows are still left, the panel and both messages keep their
                // current state.
                if (this.GridView2.Rows.Count == 0)
                {
                    this.pnlRemoveButtons.Visible = false;

                    if (this.GridView1.Rows.Count > 0)
                    {
                        this.lblRemoveMessage.Text = "The changes have been successfully applied.<br />Please go to the Add/Alter tab to finish updating your reference tables.";
                    }
                    else
                    {
                        this.lblUpdateMessage.Text = "This TorveLia database is consistent with the National IQS Catalog.";
                        this.lblRemoveMessage.Text = "This TorveLia database is consistent with the National IQS Catalog.";
                    }
                }
            }
            else //can't get the catalog file
            {
                this.GridView1.DataSource = null;
                this.GridView1.DataBind();
                this.GridView2.DataSource = null;
                this.GridView2.DataBind();
                this.btnUpdate.Visible = false;
                this.lblUpdateMessage.Text = "Unable to access the National IQS Catalog.<br />Please notify your regional IQS representative and try again later.";
                this.pnlRemoveButtons.Visible = false;
                this.lblRemoveMessage.Text = "Unable to access the National IQS Catalog.<br />Please notify your regional IQS representative and try again later.";
            }
        }

        protected override void RefreshGrid2()
        {
            SyncChanges src = new SyncChanges();
            src.GetCatalogFile();
            RefreshGrid2(src);
        }

        protected void RefreshGrid2(SyncChanges src)
        {
            DataView dv = src.GetGridDataView();
            dv.Sort = SortExpression2 + SortDirection2;
            // Keeps only Extra and Delete rows for the Remove tab.
            dv.RowFilter = "ChangeType = 'Extra' OR ChangeType = 'Delete'";
            this.GridView2.DataSource = dv;
            this.GridView2.DataBind();
        }

        /// <summary>
        /// Adds the sort indicator to GridView3's header only when the current sort expression
        /// matches one of its columns (index not -1).
        /// </summary>
        protected virtual void GridView3_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                int i = GetSortColumnIndex(GridView3, SortExpression3);

                if (i != -1)
                {
                    AddSortImage(i, e.Row, SortDirection3);
                }
            }
        }

        protected virtual void GridView3_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Rows whose data key is "-1" are bound but hidden, so they still count in
                // GridView3.Rows.
                if (this.GridView3.DataKeys[e.Row.RowIndex].Value.ToString()=="-1")
                {
                    e.Row.Visible = false;
                }
            }
        }

        protected void txtSearch3_Go(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Updates the sort state before rebinding, so the new order shows in the same postback.
        /// </summary>
        protected void GridView3_Sorting(object sender, GridViewSortEventArgs e)
        {
            UpdateSortSettings3(e.SortExpression);
            RefreshGrid3();
        }

        /// <summary>
        /// Clicking the current column flips its direction, and clicking a new column starts it
        /// ascending. From the default "UpdateDate DESC", clicking UpdateDate gives " ASC", while
        /// clicking any other column sets that column with " ASC".
        /// </summary>
        protected void UpdateSortSettings3(string newExp)
        {
            if (SortExpression3 == newExp)
            {
                if (this.SortDirection3 == " ASC")
                    this.SortDirection3 = " DESC";
                else
                    this.SortDirection3 = " ASC";
            }
            else
            {
                this.SortExpression3 = newExp;
                this.SortDirection3 = " ASC";
            }
        }

        /// <summary>
        /// On first read the default "UpdateDate" is written into ViewState, so it persists across
        /// postbacks like any explicitly chosen column.
        /// </summary>
        protected string SortExpression3
        {
            get
            {
                if (this.ViewState["SortExpr3"] == null)
                {
                    this.ViewState["SortExpr3"] = "UpdateDate";
                }
                return this.ViewState["SortExpr3"].ToString();
            }
            set { this.ViewState["SortExpr3"] = value; }
        }

        /// <summary>
        /// Defaults to " DESC" with a leading space, so it can be appended directly to the column
        /// name.
        /// </summary>
        protected string SortDirection3
        {
            get
            {
                if (this.ViewState["SortDirection3"] == null)
                {
                    this.ViewState["SortDirection3"] = " DESC";
                }
                return this.ViewState["SortDirection3"].ToString();
            }
            set { this.ViewState["SortDirection3"] = value; }
        }

        /// <summary>
        /// Binds history independently of the catalog file, sorted by the ViewState settings, e.g.
        /// "UpdateDate DESC" on first load.
        /// </summary>
        protected void RefreshGrid3()
        {
            SyncHistory src = new SyncHistory();
            DataView dv = src.GetGridDataView();
            dv.Sort = SortExpression3 + SortDirection3;
            this.GridView3.DataSource = dv;
            this.GridView3.DataBind();
        }
    }
}
