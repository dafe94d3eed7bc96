/*
 * Configures a OneGridPage for training location records, keyed by LocationID and sorted by
 * FacilityName, with a fresh TrainingLocations object as the grid's list source. Search text
 * filters rows on facility or agency name before the grid is refreshed. Insert and edit rows are
 * prepared by the base class, and then the facility name box receives focus. SetProperties copies
 * the facility details, the chosen agency and the contact fields from a row into a
 * TrainingLocation editor.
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
    public partial class wfTrainingLocations : OneGridPage
    {
        protected override string MyListSource
        {
            get
            {
                return "";
            }
        }

        protected override ItemEditor MyItemEditor
        {
            get
            {
                // A new editor is returned on every read.
                return new TrainingLocation();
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
                return "LocationID";
            }
        }

        protected override string MySortColumn
        {
            get
            {
                return "FacilityName";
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
                // For cleaned text abc the filter is (FacilityName LIKE '%abc%') OR (AgencyName
                // LIKE '%abc%'), so a match in either name keeps the row.
                FilterExpression = String.Format("(FacilityName LIKE '%{0}%') OR (AgencyName LIKE '%{0}%') ", search);
            }
            RefreshGrid();
        }

        protected override void SetupFooterRow()
        {
            // An empty grid, such as one whose filter matched nothing, has its search box and
            // filter reset before the base setup runs.
            if (GridView1.Rows.Count == 0)
            {
                txtSearch.Text = "";
                FilterExpression = "";
            }
            base.SetupFooterRow();
            // The footer control is looked up only after base.SetupFooterRow. A missing
            // txtFacilityName makes Focus throw a NullReferenceException.
            TextBox t = (TextBox)GridView1.FooterRow.FindControl("txtFacilityName");
            t.Focus();
        }

        protected override void SetupEditRow()
        {
            base.SetupEditRow();
            // EditIndex must name a row on the current page when this runs.
            GridViewRow editRow = GridView1.Rows[GridView1.EditIndex];
            TextBox txtFacilityName = (TextBox)editRow.FindControl("txtFacilityName");
            txtFacilityName.Focus();
        }

        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
            TrainingLocation tl = (TrainingLocation)ited;
            tl.FacilityName = ((TextBox)gvr.FindControl("txtFacilityName")).Text;
            tl.Address = ((TextBox)gvr.FindControl("txtAddress")).Text;
            // AgencyID is the dropdown's SelectedValue string, which is empty when nothing is
            // selected.
            tl.AgencyID = ((DropDownList)gvr.FindControl("ddlAgency")).SelectedValue;
            tl.FacilityInfo = ((TextBox)gvr.FindControl("txtFacilityInfo")).Text;
            tl.ContactName = ((TextBox)gvr.FindControl("txtContactName")).Text;
            tl.ContactPhone = ((TextBox)gvr.FindControl("txtContactPhone")).Text;
            // All fields are copied as typed text, and no format checking happens in this method.
            tl.ContactFax = ((TextBox)gvr.FindControl("txtContactFax")).Text;
            tl.ContactEmail = ((TextBox)gvr.FindControl("txtContactEmail")).Text;
        }

        protected override ListSource GetGridListSource()
        {
            TrainingLocations tls = new TrainingLocations();
            // Each call builds a new TrainingLocations list source.
            return tls;
        }

    }
}
