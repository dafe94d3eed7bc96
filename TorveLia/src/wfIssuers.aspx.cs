/*
 * Binds OneGridPage to the Issuers list by naming its list source, editor, key and sort columns,
 * and by passing over this page's grid and paging controls. The search button filters on the
 * issuer name and rebuilds the grid. SetProperties fills an Issuer editor from the name, inactive
 * date and comments boxes of a row. Footer and edit rows get focus on the name box once the base
 * class has set them up.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace TorveLia
{
    public partial class wfIssuers : OneGridPage
    {
        protected override String MyListSource
        {
            get { return "Issuers"; }
        }
        protected override ItemEditor MyItemEditor
        {
            // Each read creates a new Issuer, so editors are never shared between uses.
            get { return new Issuer(); }
        }

        protected override GridView MyGridView
        {
            get { return GridView1; }
        }

        protected override String MyKeyColumn
        {
            get { return "IssuerID"; }
        }
        protected override String MySortColumn
        {
            get { return "IssuerName"; }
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
            // A null or empty search sets FilterExpression to null and so shows every issuer
            // again.
            if (String.IsNullOrEmpty(txtSearch.Text))
            {
                FilterExpression = null;
            }
            else
            {
                String searchString = ReplaceSpecialCharacters(txtSearch.Text);
                // The text from ReplaceSpecialCharacters is wrapped in % on both sides. For xyz
                // the result is (IssuerName LIKE '%xyz%'), a match anywhere in the name.
                FilterExpression = String.Format("(IssuerName LIKE '%{0}%') ", searchString);
             }

            RefreshGrid();
        }

        // ---------------------------------------------------------------------
        //	SetupFooterRow
        //
        // ---------------------------------------------------------------------
        protected override void SetupFooterRow()
        {
            // With zero data rows, the search text and filter are emptied before the base footer
            // setup, so adding an issuer does not stay under a filter that hid every row.
            if (GridView1.Rows.Count == 0)
            {
                txtSearch.Text = "";
                FilterExpression = "";
            }

            base.SetupFooterRow();

            TextBox txt = (TextBox)GridView1.FooterRow.FindControl("txtName");
            txt.Focus();
        }

        // ---------------------------------------------------------------------
        //	SetupEditRow
        //
        // ---------------------------------------------------------------------
        protected override void SetupEditRow()
        {
            // The edit row is looked up at EditIndex after the base setup, and its name box gets
            // focus.
            base.SetupEditRow();

            TextBox txt = (TextBox)GridView1.Rows[GridView1.EditIndex].FindControl("txtName");
            txt.Focus();
        }

        // ---------------------------------------------------------------------
        //	SetProperties
        //
        // ---------------------------------------------------------------------
        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
            // The cast relies on the editor coming from MyItemEditor. The text boxes txtName,
            // txtInactiveDate and txtComments must exist in the given row.
            Issuer item = (Issuer)ited;

            item.IssuerName = ((TextBox)gvr.FindControl("txtName")).Text;
            item.InactiveDate = ((TextBox)gvr.FindControl("txtInactiveDate")).Text;
            item.Comments = ((TextBox)gvr.FindControl("txtComments")).Text;

        }
    }
}
