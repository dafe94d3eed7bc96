/*
 * Base page for a master–detail layout: a FormView shows one item from a list, and the inherited
 * GridView shows that item's detail rows. The "1" members describe the form's list, the same way
 * the OneGridPage members describe the grid's list. The form binds to a cached list, sorted and
 * filtered by values kept in ViewState. The grid's source is keyed by the form's current DataKey,
 * so the form must be bound before the grid is refreshed. Insert, update and delete go through an
 * ItemEditor. On success they patch the cached list, return the form to ReadOnly and rebind it.
 * IsPendingOperation blocks paging and mode changes while any edit is open.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using AjaxControlToolkit;

namespace TorveLia
{
    public abstract class FormGridPage : OneGridPage
    {
        #region Abstract Properties

        protected abstract string MyListSource1 { get; }

        protected abstract ItemEditor MyItemEditor1 { get; }

        protected abstract FormView MyFormView { get; }

        protected abstract string MyKeyColumn1 { get; }

        protected abstract string MySortColumn1 { get; }

        #endregion

        #region Abstract Methods

        protected abstract void SetProperties1(ItemEditor ed, FormViewRow fvr);

        #endregion

        #region EventHandlers

        /// <summary>
        /// The form is bound first because the grid source reads MyParentKey from the form. In
        /// Insert mode the grid is not refreshed.
        /// </summary>
        protected override void Page_Load(Object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                RefreshForm();
                if (MyFormView.CurrentMode != FormViewMode.Insert)
                    RefreshGrid();
            }
        }

        protected void FormView1_PageIndexChanging(Object sender, FormViewPageEventArgs e)
        {
            // Determine if a batch edit is pending. If pending, let user know they
            // must first save or cancel edits
            if (IsPendingOperation())
            {
                // Cancelling keeps the form on its current item until the open edit is saved or
                // cancelled.
                e.Cancel = true;
                HandlePendingOperations();
            }
            else
            {
                MyFormView.PageIndex = e.NewPageIndex;
                RefreshForm();
            }
        }

        protected virtual void FormView1_PageIndexChanged(object sender, EventArgs e)
        {
            // A new parent item gets a new detail list, so the grid goes back to its first page.
            MyGridView.PageIndex = 0;
            RefreshGrid();
        }

        protected virtual void FormView1_ModeChanging(Object sender, FormViewModeEventArgs e)
        {
            // Switching to ReadOnly is always allowed, so a cancel can still end a pending edit.
            // Switching to Edit or Insert is blocked while an edit is open.
            if (IsPendingOperation() && e.NewMode != FormViewMode.ReadOnly)
            {
                HandlePendingOperations();
            }
            else
            {
                MyFormView.ChangeMode(e.NewMode);
                RefreshForm();
            }
        }

        protected string FilterExpression1
        {
            get
            {
                // An unset value yields null, which leaves the form's view unfiltered.
                if (ViewState["FilterExpr1"] != null)
                {
                    return ViewState["FilterExpr1"].ToString();
                }
                else
                {
                    return null;
                }
            }
            set { ViewState["FilterExpr1"] = value; }
        }
        #endregion

        #region Worker Methods

        protected string SortExpression1
        {
            get
            {
                // On first read, the default column is stored in ViewState, so later postbacks
                // keep it until a caller replaces it.
                if (ViewState["SortExpr1"] == null)
                    ViewState["SortExpr1"] = MySortColumn1;

                return ViewState["SortExpr1"].ToString();
            }

            set { ViewState["SortExpr1"] = value; }
        }

        protected string SortDirection1
        {
            get
            {
                // The leading space matters because RefreshForm joins this value directly onto the
                // sort column.
                if (ViewState["SortDir1"] == null)
                    ViewState["SortDir1"] = " ASC";

                return ViewState["SortDir1"].ToString();
            }

            set { ViewState["SortDir1"] = value; }
        }

        protected virtual void FormView1_ItemInserting(Object sender, FormViewInsertEventArgs e)
        {
            // Create instance of ItemEditor
            ItemEditor ctlEditor = MyItemEditor1;

            // Get reference to the FormView row
            FormViewRow row = MyFormView.Row;

            // Set properties of ItemEditor
            SetProperties1(ctlEditor, row);

            // Perform the update. In case of error, notify the user.
            string strMessage = InsertItem(ctlEditor);
            // A null message means success; InsertItem has already returned the form to ReadOnly.
            if (strMessage != null)
                CreateNotificationAlert(strMessage);
        }

        protected string InsertItem(ItemEditor ed)
        {
            ed.Insert();

            int intReturnCode = ed.ReturnCode;
            string strMessage = ed.ErrorMessage;

            // A return code of -1 means failure. Any other code is the new item's key; for
            // example, 42 inserts a cached row with ID "42".
            if (intReturnCode != -1)
            {
                // Insert the item into the cached list
                ListSource src = GetCacheList(MyListSource1);
                src.InsertDataRow(intReturnCode.ToString(), ed);

                MyFormView.ChangeMode(FormViewMode.ReadOnly);
                RefreshForm();

                return null;
            }

            return strMessage;
        }

        protected void FormView1_ItemUpdating(Object sender, FormViewUpdateEventArgs e)
        {
            // Create instance of ItemEditor
            ItemEditor ctlEditor = MyItemEditor1;
            // The key comes from the item the form is showing, before the form fields are copied
            // into the editor.
            ctlEditor.ItemID = MyFormView.DataKey.Value.ToString();

            // Get reference to the FormView row
            FormViewRow row = MyFormView.Row;

            // Set properties of ItemEditor
            SetProperties1(ctlEditor, row);

            // Perform the update. In case of error, notify the user.
            string strMessage = UpdateItem(ctlEditor);
            if (strMessage != null)
                CreateNotificationAlert(strMessage);
        }

        protected string UpdateItem(ItemEditor ed)
        {
            ed.Update();

            int intReturnCode = ed.ReturnCode;
            string strMessage = ed.ErrorMessage;

            // Same rule as insert: only -1 is a failure. On success the cached table is updated
            // from the editor's values.
            if (intReturnCode != -1)
            {
                // Update the item in the cached list
                ListSource src = GetCacheList(MyListSource1);
                src.UpdateDataTable(ed);

                MyFormView.ChangeMode(FormViewMode.ReadOnly);
                RefreshForm();

                return null;
            }

            return strMessage;
        }

        protected virtual void FormView1_ItemDeleting(Object sender, FormViewDeleteEventArgs e)
        {
            // get the ID of the item being deleted
            string strID = MyFormView.DataKey.Value.ToString();

            // Get reference to the FormView row
            FormViewRow row = MyFormView.Row;

            // Perform the delete. In case of error, notify the user.
            string strMessage = DeleteItem(strID);
            if (strMessage != null)
                CreateNotificationAlert(strMessage);
        }

        protected string DeleteItem(string strID)
        {
            // Create an instance of ItemEditor
            ItemEditor ctlEditor = MyItemEditor1;
            ctlEditor.Delete(strID);

            int intReturnCode = ctlEditor.ReturnCode;
            string strMessage = ctlEditor.ErrorMessage;
            ctlEditor = null;

            // Delete succeeds only on a return code of exactly 1, unlike the -1 test used by
            // insert and update.
            if (intReturnCode == 1)
            {
                // Delete the item from the list
                ListSource src = GetCacheList(MyListSource1);
                // With key column K and ID "17", the filter is "K = 17". A non-numeric ID makes
                // int.Parse throw.
                string strFilter = MyKeyColumn1 + " = " + int.Parse(strID);
                DataTable dt = src.GetDataTable();
                DataRow[] rows = dt.Select(strFilter);
                if (rows != null && rows.Length > 0)
                {
                    // Only the first matching row is removed; if none matches, the cached list is
                    // left as it is.
                    dt.Rows.Remove(rows[0]);
                }

                MyFormView.ChangeMode(FormViewMode.ReadOnly);
                RefreshForm();
                
                return null;
            }

            return strMessage;
        }

        /// <summary>
        /// Three cases count as pending: a grid row in edit mode, the grid's footer shown, or the
        /// form not in ReadOnly.
        /// </summary>
        protected override bool IsPendingOperation()
        {
            // When in Edit or Insert mode, a batch operation is pending
            if (MyGridView.EditIndex != -1 ||
                MyGridView.ShowFooter ||
                MyFormView.CurrentMode != FormViewMode.ReadOnly)
            {
                return true;
            }

            return false;
        }

        protected void RefreshForm()
        {
            ListSource src = GetCacheList(MyListSource1);
            DataView dv = src.GetDataView();

            // Sort and filter are set on the view before binding, so the form's paging follows
            // that order.
            dv.Sort = (SortExpression1 + SortDirection1);
            dv.RowFilter = FilterExpression1;

            MyFormView.DataSource = dv;
            MyFormView.DataBind();
        }

        protected override ListSource GetGridListSource()
        {
            // Detail rows are fetched for the form's current item; this needs the form already
            // bound.
            return GetCacheDetailList(MyListSource, MyParentKey);
        }

        protected string MyParentKey
        {
            // Valid only while the form has a current item, because it reads that item's DataKey
            // value.
            get { return MyFormView.DataKey.Value.ToString(); }
        }
        #endregion
    }
}
