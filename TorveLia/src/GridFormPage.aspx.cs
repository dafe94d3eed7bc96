using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using AjaxControlToolkit;

namespace TorveLia
{
    /* ***********************************************************************
     * This page allows a user to work on one item in a FormView:
     *  1. Create new item
     *  2. Edit one item
     *  3. Delete one item
     * 
     * The page presents three different modes: ReadOnly, Edit and Insert.
     *
     * A derived page sets the properties of the ItemEditor.
     *************************************************************************/
    public abstract class GridFormPage : OneGridPage
    {
        #region Abstract Properties

        protected abstract FormView MyFormView { get; }

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Derived pages copy the form row's input values into the editor before it inserts or
        /// updates.
        /// </summary>
        protected abstract void SetProperties2(ItemEditor ed, FormViewRow fvr);

        #endregion

        #region EventHandlers

        /// <summary>
        /// Unlike FormGridPage, mode changes here are never blocked by pending edits.
        /// </summary>
        protected void FormView1_ModeChanging(Object sender, FormViewModeEventArgs e)
        {
            MyFormView.ChangeMode(e.NewMode);
            RefreshForm();
        }

        protected void FormView1_ItemUpdating(Object sender, FormViewUpdateEventArgs e)
        {
            // Create instance of ItemEditor
            ItemEditor ctlEditor = MyItemEditor;
            // The form's data key is set as the item ID so that the update targets the row being
            // shown.
            ctlEditor.ItemID = MyFormView.DataKey.Value.ToString();

            // Get reference to the FormView row
            FormViewRow row = MyFormView.Row;

            // Set properties of ItemEditor
            SetProperties2(ctlEditor, row);

            // Perform the update. In case of error, notify the user.
            string strMessage = UpdateItem(ctlEditor);
            // Errors appear in the form's own lblMessage label, so every form template must
            // contain that control.
            if (strMessage != null)
            {
                Label lblMessage = (Label)row.FindControl("lblMessage");
                lblMessage.Text = strMessage;
            }
        }

        protected string UpdateItem(ItemEditor ed)
        {
            ed.Update();

            int intReturnCode = ed.ReturnCode;
            string strMessage = ed.ErrorMessage;

            // -1 means failure. Any other code leads to the cached row being refreshed from the
            // editor's values.
            if (intReturnCode != -1)
            {
                // Update the item in the cached list
                ListSource src = GetCacheList(MyListSource);
                src.UpdateDataTable(ed);

                MyFormView.ChangeMode(FormViewMode.ReadOnly);
                RefreshForm();

                return null;
            }

            return strMessage;
        }

        protected void FormView1_ItemDeleting(Object sender, FormViewDeleteEventArgs e)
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
            ItemEditor ctlEditor = MyItemEditor;
            ctlEditor.Delete(strID);

            int intReturnCode = ctlEditor.ReturnCode;
            string strMessage = ctlEditor.ErrorMessage;
            ctlEditor = null;

            // Only a return code of 1 counts as a successful delete; the message is returned for
            // every other code.
            if (intReturnCode == 1)
            {
                // Delete the item from the list
                ListSource src = GetCacheList(MyListSource);
                // Throws if the key is not an integer. The cached row is removed only when one
                // matches.
                string strFilter = MyKeyColumn + " = " + int.Parse(strID);
                DataTable dt = src.GetDataTable();
                DataRow[] rows = dt.Select(strFilter);
                if (rows != null && rows.Length > 0)
                {
                    dt.Rows.Remove(rows[0]);
                }

                MyFormView.ChangeMode(FormViewMode.ReadOnly);
                RefreshForm();

                return null;
            }
            else
            {
                return strMessage;
            }
        }

        protected void FormView1_ItemInserting(Object sender, FormViewInsertEventArgs e)
        {
            // Create instance of ItemEditor
            ItemEditor ctlEditor = MyItemEditor;

            // Get reference to the FormView row
            FormViewRow row = MyFormView.Row;

            // Set properties of ItemEditor
            SetProperties2(ctlEditor, row);

            // Perform the update. In case of error, notify the user.
            string strMessage = InsertItem(ctlEditor);
            if (strMessage != null)
            {
                Label lblMessage = (Label)row.FindControl("lblMessage");
                lblMessage.Text = strMessage;
            }
        }

        protected string InsertItem(ItemEditor ed)
        {
            ed.Insert();

            int intReturnCode = ed.ReturnCode;
            string strMessage = ed.ErrorMessage;

            // The insert return code becomes the new row's key in the cached list.
            if (intReturnCode != -1)
            {
                // Insert the item into the cached list
                ListSource src = GetCacheList(MyListSource);
                src.InsertDataRow(intReturnCode.ToString(), ed);

                MyFormView.ChangeMode(FormViewMode.ReadOnly);
                RefreshForm();

                return null;
            }
            else
            {
                return strMessage;
            }
        }

        /// <summary>
        /// Binds the whole cached list with no sort or filter, so the form's page index follows the
        /// list's natural order.
        /// </summary>
        protected void RefreshForm()
        {
            ListSource src = GetCacheList(MyListSource);

            DataView dv = src.GetDataView();
            MyFormView.DataSource = dv;
            MyFormView.DataBind();
        }
        #endregion
    }
}
