/*
 * Shows agency records in a grid driven by the OneGridPage base class. The overrides in the first
 * region tell that base which list source, key and sort columns, item editor and paging controls
 * to use. The search handler turns the search box into a LIKE filter on AgencyName and refreshes
 * the grid. The footer and edit-row setups put the cursor in the row's name box. SetProperties
 * copies the name and comments from a grid row onto the Agency being saved.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace TorveLia
{
    /// <summary>
    /// wfAgencies
    /// </summary>
    public partial class wfAgencies : OneGridPage
    {

        #region OneGrid Requirements

        protected override string MyListSource
        {
            get { return "Agencies"; }
        }

        protected override ItemEditor MyItemEditor
        {
            // A new Agency is built on every read of this property, so each caller gets its own
            // editor instance.
            get { return new Agency(); }
        }

        protected override GridView MyGridView
        {
            get { return GridView1; }
        }

        protected override string MyKeyColumn
        {
            get { return "AgencyID"; }
        }

        protected override string MySortColumn
        {
            get { return "AgencyName"; }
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
        #endregion

        /// <summary>
        /// wfAgencies filter
        /// </summary>
        protected void txtSearch_Go(object sender, EventArgs e)
        {
            // Empty search text sets the filter to null, so the refreshed grid is not narrowed by
            // any search.
            if (string.IsNullOrEmpty(txtSearch.Text))
            {
                FilterExpression = null;
            }
            else    // Use the property
            {
                // The typed text is passed through ReplaceSpecialCharacters before it goes inside
                // the quoted LIKE pattern. For example, "fire" gives "(AgencyName LIKE '%fire%')
                // ".
                string searchTxt = ReplaceSpecialCharacters(txtSearch.Text);

                FilterExpression = string.Format("(AgencyName LIKE '%{0}%') ", searchTxt);
            }

            RefreshGrid();
        }

        protected override void SetupFooterRow()
        {
            // With no grid rows, the search box and filter are both reset to empty before the base
            // footer setup runs.
            if (GridView1.Rows.Count == 0)
            {
                txtSearch.Text = "";
                FilterExpression = "";
            }

            base.SetupFooterRow();
		
            // The cast assumes the footer template holds a TextBox with ID txtName. Focusing it
            // lets a new agency name be typed at once.
            System.Web.UI.WebControls.TextBox Name = (System.Web.UI.WebControls.TextBox)GridView1.FooterRow.FindControl("txtName");

            Name.Focus();
        }

        /// <summary>
        /// wfAgencies editing
        /// </summary>
        protected override void SetupEditRow()
        {
            base.SetupEditRow();

            // EditIndex picks the row currently in edit mode. Base setup runs first, before the
            // name box is looked up in that row.
            System.Web.UI.WebControls.TextBox Name = (System.Web.UI.WebControls.TextBox)GridView1.Rows[GridView1.EditIndex].FindControl("txtName");

            Name.Focus();
        }

        /// <summary>
        /// wfAgencies item properties
        /// </summary>
        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
            // The cast assumes the editor passed in is an Agency, as MyItemEditor supplies.
            Agency p = (Agency)ited;

            p.AgencyName = ((TextBox)gvr.FindControl("txtName")).Text;
            p.Comments = ((TextBox)gvr.FindControl("txtComments")).Text;
        }
    }
}
