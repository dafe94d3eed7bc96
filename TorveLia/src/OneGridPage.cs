using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Web.UI.WebControls;

namespace TorveLia
{
    /// <summary>
    /// Base class for simple pages consisting of a single GridView
    /// </summary>
    public abstract class OneGridPage : BasePage
    {
        #region Abstract Methods/Properties

        protected abstract string MyListSource { get; }
        protected abstract ItemEditor MyItemEditor { get; }
        protected abstract GridView MyGridView { get; }
        protected abstract string MyKeyColumn { get; }
        protected abstract string MySortColumn { get; }
        protected abstract Panel MyPagingPanel { get; }
        protected abstract LinkButton MyPrevious { get; }
        protected abstract LinkButton MyNext { get; }
        protected abstract DropDownList MyPageList { get; }
        protected abstract DropDownList MyPageSize { get; }
        protected abstract Label MyPages { get; }

        protected abstract void SetProperties(ItemEditor ed, GridViewRow gvr);

        #endregion

        #region Event Handlers

        /// <summary>
        /// The grid is bound only on the first request; postbacks rely on view state plus the
        /// handlers below.
        /// </summary>
        protected virtual void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                RefreshGrid();
            }
        }

        //Add sort direction indicator
        protected virtual void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {

            if (e.Row.RowType == DataControlRowType.Header)
            {
                // SortExpression falls back to MySortColumn, so the arrow shows even before the
                // user sorts.
                int sortColumnIndex = GetSortColumnIndex(MyGridView, SortExpression);

                // Call AddSortImage if this is the header row and the header represents 
                // the column on which the GridView in sorted.

                if (sortColumnIndex != -1)
                {
                    AddSortImage(sortColumnIndex, e.Row, SortDirection);
                }

            }
        }
       
        protected virtual void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Don't show new rows during insert operation
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Rows keyed -1 stay bound but are hidden, so the data key indexes still match the
                // grid rows.
                if (MyGridView.DataKeys[e.Row.RowIndex].Value.ToString() == "-1")
                {
                    e.Row.Visible = false;
                }
            }
        }

        protected override void ApplyOrgFilter()
        {
            RefreshGrid();
        }

        protected virtual void ddlPage_Selected(object sender, EventArgs e)
        {
            if (IsPendingOperation())
            {
                HandlePendingOperations();
                // The dropdown already moved to the new page, so it is reset to the grid's actual
                // page.
                MyPageList.SelectedIndex = MyGridView.PageIndex;
            }
            else
            {
                MyGridView.PageIndex = MyPageList.SelectedIndex;
                RefreshGrid();
            }
        }

        protected virtual void ddlPageSize_Selected(object sender, EventArgs e)
        {
            if (IsPendingOperation())
            {
                HandlePendingOperations();
                // Puts the size dropdown back to the grid's current PageSize so the two stay in
                // step.
                MyPageSize.SelectedValue = MyGridView.PageSize.ToString();
            }
            else
            {
                // Back to the first page, because the old index may be past the end at the new
                // page size.
                MyGridView.PageIndex = 0;
                MyGridView.PageSize = Convert.ToInt32(MyPageSize.SelectedValue);
                RefreshGrid();
            }
        }
        protected virtual void lnkPrevious_Click(object sender, EventArgs e)
        {
            if (IsPendingOperation())
            {
                HandlePendingOperations();
            }
            else
            {
                MyGridView.PageIndex = MyGridView.PageIndex - 1;
                RefreshGrid();
            }
        }

        protected virtual void lnkNext_Click(object sender, EventArgs e)
        {
            if (IsPendingOperation())
            {
                HandlePendingOperations();
            }
            else
            {
                MyGridView.PageIndex = MyGridView.PageIndex + 1;
                RefreshGrid();
            }
        }

        protected virtual void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            if (IsPendingOperation())
            {
                HandlePendingOperations();
            }
            else
            {
                MyGridView.PageIndex = e.NewPageIndex;
                RefreshGrid();
            }
        }
        /// <summary>
        /// Sorting is allowed even while an edit or insert is pending, unlike the paging handlers.
        /// </summary>
        protected void GridView1_Sorting(Object sender, GridViewSortEventArgs e)
        {
            UpdateSortSettings(e.SortExpression);
            this.RefreshGrid();
        }

        protected void UpdateSortSettings(string newExp)
        {
            if (SortExpression == newExp)
            {
                // The direction strings keep a leading space because they are appended straight
                // onto the column name, e.g. "Sequence" + " DESC".
                if (SortDirection == " ASC")
                    SortDirection = " DESC";
                else
                    SortDirection = " ASC";
            }
            else
            {
                // A new column always starts ascending, whatever the direction on the previous
                // column.
                SortExpression = newExp;
                SortDirection = " ASC";
            }
        }

        /// <summary>
        /// Return index of the grid column given the sort expression
        /// </summary>
        protected int GetSortColumnIndex(GridView gv, string sortExp)
        {
            foreach (DataControlField field in gv.Columns)
            {
                if (field.SortExpression == sortExp)
                {
                    // Returns the first column with a matching expression, or -1 when none
                    // matches.
                    return gv.Columns.IndexOf(field);
                }
            }
            return -1;
        }

        // This is a helper method used to add a sort image to the header of a column that has
        // been clicked to sort the GridView.
        protected void AddSortImage(int columnIndex, GridViewRow headerRow, string sortDir)
        {
            // Create the sorting image based on the sort direction.
            Image sortImage = new Image();
            // Any value other than exactly " ASC" shows the descending image.
            if (sortDir == " ASC")
            {
                sortImage.ImageUrl = "~/Images/Asc.gif";
                sortImage.AlternateText = "Ascending Order";
            }
            else
            {
                sortImage.ImageUrl = "~/Images/Desc.gif";
                sortImage.AlternateText = "Descending Order";
            }

            // Add the image to the appropriate header cell.

            headerRow.Cells[columnIndex].Controls.Add(sortImage);

        }
        protected string SortExpression
        {
            get
            {
                // The default is written into ViewState, so it survives postbacks once it has been
                // read.
                if (ViewState["SortExpr"] == null)
                {
                    ViewState["SortExpr"] = MySortColumn;
                }
                return ViewState["SortExpr"].ToString();
            }
            set
            {
                ViewState["SortExpr"] = value;
            }

        }
        protected string SortDirection
        {
            get
            {
                if (ViewState["SortDirection"] == null)
                {
                    ViewState["SortDirection"] = " ASC"; ;
                }
                return ViewState["SortDirection"].ToString();
            }
            set
            {
                ViewState["SortDirection"] = value;
            }
        }
        protected void Insert_Click(object sender, EventArgs e)
        {
            if (IsPendingOperation())
                HandlePendingOperations();
            else
                SetupFooterRow();
        }

        protected virtual void SetupFooterRow()
        {
            // Turning on the footer is what puts the grid into insert mode; IsPendingOperation
            // checks this flag.
            MyGridView.ShowFooter = true;
            RefreshGrid();
        }

        protected void GridView1_RowCancelingInsert(Object sender, EventArgs e)
        {
            // Get out of insert mode
            MyGridView.ShowFooter = false;
            RefreshGrid();
        }

        protected virtual void GridView1_RowInserting(Object sender, EventArgs e)
        {
            ItemEditor ed = MyItemEditor;
            // The footer row holds the values typed in for the new item.
            GridViewRow gvrow = MyGridView.FooterRow;
            SetProperties(ed, gvrow);
            string err = InsertRow(ed);
            if (err == null)
            {
                // Get out of insert mode
                MyGridView.ShowFooter = false;
                RefreshGrid();
            }
            else
            {
                // The footer stays visible, so the user can correct the entry and submit again.
                CreateNotificationAlert(err);
            }
        }

               
        //code refactored into its own method so it can be called from the initial insert event
        protected virtual string InsertRow(ItemEditor ed)
        {
            ed.Insert();
            Int32 result = ed.ReturnCode;
            string errorMsg = ed.ErrorMessage;

            // A return code of -1 means failure; any other value is taken as the new row's key.
            if (result != -1)
            {
                // Get the source
                ListSource source = GetGridListSource();

                // Insert a row in the data source
                source.InsertDataRow(result.ToString(), ed);
                return null;
            }
            else
            {
                return errorMsg;
            }
        }

        protected virtual void GridView1_RowEditing(Object sender, GridViewEditEventArgs e)
        {
            if (IsPendingOperation())
            {
                HandlePendingOperations();
            }
            else
            {
                // Request entry into edit mode
                MyGridView.EditIndex = e.NewEditIndex;
                SetupEditRow();
            }
        }

        protected virtual void SetupEditRow()
        {
            RefreshGrid();
        }

        protected void GridView1_RowCancelingEdit(Object sender, GridViewCancelEditEventArgs e)
        {
            // Get out of edit mode
            MyGridView.EditIndex = -1;
            RefreshGrid();
        }

        protected virtual void GridView1_RowUpdating(Object sender, GridViewUpdateEventArgs e)
        {
            ItemEditor ed = MyItemEditor;
            // Uses the row's data key, not its position, to identify the item being updated.
            ed.ItemID = MyGridView.DataKeys[e.RowIndex].Value.ToString();
            GridViewRow gvrow = MyGridView.Rows[e.RowIndex];
            SetProperties(ed, gvrow);
            string err = UpdateRow(ed);
            if (err == null)
            {
                // Get out of edit mode
                MyGridView.EditIndex = -1;
                RefreshGrid();
            }
            else
            {
                CreateNotificationAlert(err);
            }
        }

        //code refactored into its own method so it can be called from the initial update event
        protected virtual string UpdateRow(ItemEditor ed)
        {
            // Like InsertRow, -1 means failure; only on success is the cached table changed.
            ed.Update();
            Int32 result = ed.ReturnCode;
            string errorMsg = ed.ErrorMessage;

            if (result != -1)
            {
                // Get the source
                ListSource source = GetGridListSource();

                // Update the row in the data source
                source.UpdateDataTable(ed);
                return null;
            }
            else
            {
                return errorMsg;
            }
        }

        protected virtual void GridView1_RowDeleting(Object sender, GridViewDeleteEventArgs e)
        {
            // Get the currently selected row's ID
            string strID = MyGridView.DataKeys[e.RowIndex].Value.ToString();
            // The delete is not blocked by a pending edit or insert, unlike the other row
            // handlers.
            string err = this.DeleteRow(strID);
            if (err != null)
                CreateNotificationAlert(err);
        }

        protected virtual string DeleteRow(string strID)
        {
            ItemEditor ed = MyItemEditor;
            ed.Delete(strID);
            Int32 result = ed.ReturnCode;
            string errorMsg = ed.ErrorMessage;
            ed = null;
            // Delete treats only a return code of exactly 1 as success, which is stricter than the
            // -1 check used for insert and update.
            if (result == 1)
            {
                // Get the source
                ListSource source = GetGridListSource();

                // Delete the row from the data row list
                string filter = MyKeyColumn + " = " + int.Parse(strID);
                DataTable table = source.GetDataTable();
                DataRow[] dr = table.Select(filter);
                // Removes at most one matching row from the cached table.
                if (dr != null && dr.Length > 0)
                {
                    table.Rows.Remove(dr[0]);
                }

                RefreshGrid();
                return null;
            }
            else return errorMsg;
        }

        #endregion

        #region Operations Methods
        
        protected virtual bool IsPendingOperation()
        {
            // Insert mode (footer shown) or edit mode (EditIndex set) counts as a pending
            // operation.
            if (MyGridView.EditIndex != -1 || MyGridView.ShowFooter)
                return true;
            else
                return false;
        }

        protected void HandlePendingOperations()
        {
            CreateNotificationAlert("Complete pending operation before starting a new operation.");
        }

        protected void CancelPendingOperations()
        {
            MyGridView.EditIndex = -1;
            MyGridView.ShowFooter = false;
        }

        #endregion


        #region Data Handling Methods

        protected virtual void RefreshGrid()
        {
            ListSource source = GetGridListSource();

            DataView dv = source.GetGridDataView();
            // Produces, for example, "Sequence ASC", because SortDirection carries its own leading
            // space.
            dv.Sort = SortExpression + SortDirection;
            dv.RowFilter = this.FilterExpression;

            MyGridView.DataSource = dv;
            MyGridView.DataBind();

            // Paging is set up after DataBind because PageCount is only known once the grid is
            // bound.
            SetupPaging();
        }

        //Sometimes page has a different reference listsource for the grid vs. the editor, or is using a different kind of listsource.
        //By refactoring this code, we can handle more of the other logic in this base class; for example, the InsertRow method needs to run regardless
        //of the listsource.  When we can, however, we can use this default method to call the listsource we pass to the main listsource property.
        protected virtual ListSource GetGridListSource()
        {
            // Overridable for pages whose grid uses a different or non-cached list source.
            return GetCacheList(MyListSource);
        }

        protected virtual void SetupPaging()
        {
            // Set up the paging panel if we have multiple pages
            if (MyGridView.PageCount > 1)
            {
                MyPagingPanel.Visible = true;
                MyPageList.Items.Clear();
                for (int i = 0; i < MyGridView.PageCount; i++)
                {
                    // The dropdown shows pages starting at 1, so its SelectedIndex equals the
                    // grid's 0-based PageIndex.
                    MyPageList.Items.Add((i + 1).ToString());
                }
                MyPageList.SelectedIndex = MyGridView.PageIndex;
                MyPages.Text = " of " + MyGridView.PageCount;
                if (MyGridView.PageIndex == 0)
                {
                    MyPrevious.Visible = false;
                }
                else
                {
                    MyPrevious.Visible = true;
                }
                // For example, with PageCount 3, Next is hidden on PageIndex 2.
                if (MyGridView.PageIndex == (MyGridView.PageCount - 1))
                {
                    MyNext.Visible = false;
                }
                else
                {
                    MyNext.Visible = true;
                }
            }
            else
            {
                // With a single page, or none, the whole paging panel is hidden.
                MyPagingPanel.Visible = false;
            }
        }


        #endregion


    }
}
