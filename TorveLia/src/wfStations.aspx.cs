/*
 * Binds OneGridPage to the Stations list through overrides that give the list source, editor type,
 * key column, default sort column, grid and paging controls. A search filters stations by name or
 * city and refreshes the grid. SetProperties copies six address text boxes from a row into a
 * Station editor. Footer and edit rows get focus on the station name box after the base class has
 * prepared them.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace TorveLia
{
    public partial class wfStations : OneGridPage
    {
        protected override String MyListSource
        {
            get { return "Stations"; }
        }
        protected override ItemEditor MyItemEditor
        {
            // A new Station is returned on every read, so each use works on its own editor.
            get { return new Station(); }
        }

        protected override GridView MyGridView
        {
            get { return GridView1; }
        }

        protected override String MyKeyColumn
        {
            get { return "StationID"; }
        }
        protected override String MySortColumn
        {
            get { return "StationName"; }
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
            // A null or empty search text sets FilterExpression to null and removes any earlier
            // filter.
            if (String.IsNullOrEmpty(txtSearch.Text))
            {
                FilterExpression = null;
            }
            else
            {
                String searchString = ReplaceSpecialCharacters(txtSearch.Text);
                // The same text is used for both columns, so a hit in either the name or the city
                // keeps the row. For ville the filter is (StationName LIKE '%ville%') OR (City
                // LIKE '%ville%').
                FilterExpression = String.Format("(StationName LIKE '%{0}%') OR (City LIKE '%{0}%') ", searchString);
            }

            RefreshGrid();
        }

        // ---------------------------------------------------------------------
        //	SetupFooterRow
        //
        // ---------------------------------------------------------------------
        protected override void SetupFooterRow()
        {
            // If no data rows are shown, the search box and filter are cleared before the base
            // footer setup, so adding a station does not happen under a filter that hid
            // everything.
            if (GridView1.Rows.Count == 0)
            {
                txtSearch.Text = "";
                FilterExpression = "";
            }

            base.SetupFooterRow();

            TextBox txt = (TextBox)GridView1.FooterRow.FindControl("txtStationName");
            txt.Focus();
        }

        // ---------------------------------------------------------------------
        //	SetupEditRow
        //
        // ---------------------------------------------------------------------
        protected override void SetupEditRow()
        {
            base.SetupEditRow();

            // The edit row is found at EditIndex only after the base setup, and its station name
            // box receives focus.
            TextBox txt = (TextBox)GridView1.Rows[GridView1.EditIndex].FindControl("txtStationName");
            txt.Focus();
        }

        // ---------------------------------------------------------------------
        //	SetProperties
        //
        // ---------------------------------------------------------------------
        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
            Station item = (Station)ited;

            // All six values are copied as plain text with no trimming or checks here. The IDs
            // from txtStationName to txtPostalCode must all exist in the row that is passed in.
            item.StationName = ((TextBox)gvr.FindControl("txtStationName")).Text;
            item.AddressLine1 = ((TextBox)gvr.FindControl("txtAddressLine1")).Text;
            item.AddressLine2 = ((TextBox)gvr.FindControl("txtAddressLine2")).Text;
            item.City = ((TextBox)gvr.FindControl("txtCity")).Text;
            item.State = ((TextBox)gvr.FindControl("txtState")).Text;
            item.PostalCode = ((TextBox)gvr.FindControl("txtPostalCode")).Text;
        }
    }
}
