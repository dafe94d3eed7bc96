/*
 * Records fitness levels for the people within a state and five org-level filters, using two grids
 * that share a Fitnesses list built from the six filter dropdowns. gvFitness supports group
 * updates: every checked row gets the shared certifier, effective date and computed expiration.
 * GridView1 supports paged, searchable editing one row at a time and colours expiration dates.
 * Both save paths call UpdateRow and, on success, mark the person's qualifications as updated and
 * rebind. Applying the filters rebinds both grids, and clearing them empties both grids and
 * disables the group update.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;

using AjaxControlToolkit;

namespace TorveLia
{
    public partial class wfFitness : OneGridPage
    {
        /// <summary>
        /// Cell indexes of the person and current-level columns, which RestoreSelections uses to
        /// highlight checked rows.
        /// </summary>
        private const int COL_Person = 0;
        private const int COL_CurrentFL = 1;

        #region Override
        protected override DropDownList MyNWCGFilter { get { return ddlNWCGFilter; } }
        protected override DropDownList MyOrgFilter1 { get { return ddlOrgFilter1; } }
        protected override DropDownList MyOrgFilter2 { get { return ddlOrgFilter2; } }
        protected override DropDownList MyOrgFilter3 { get { return ddlOrgFilter3; } }
        protected override DropDownList MyOrgFilter4 { get { return ddlOrgFilter4; } }
        protected override DropDownList MyOrgFilter5 { get { return ddlOrgFilter5; } }

        protected override string MyListSource { get { return "Fitnesses"; } }

        protected override ItemEditor MyItemEditor
        {
            get
            {
                return new Fitness();
            }
        }
        protected override GridView MyGridView { get { return GridView1; } }
        protected override string MyKeyColumn { get { return "FitnessID"; } }
        protected override string MySortColumn { get { return "FullName"; } }
        protected override Panel MyPagingPanel { get { return pnlPaging; } }
        protected override LinkButton MyPrevious { get { return lnkPrevious; } }
        protected override LinkButton MyNext { get { return lnkNext; } }
        protected override DropDownList MyPageList { get { return ddlPage; } }
        protected override DropDownList MyPageSize { get { return ddlPageSize; } }
        protected override Label MyPages { get { return lblPages; } }
        /// <summary>
        /// On the first request, the certification and warning periods are stored in hidden fields
        /// so later postbacks can read them; SetExpDateColor parses the warning period as an
        /// integer.
        /// </summary>
        protected override void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                RemoveAllLists(); // lookup lists need to be built fresh
                IqsProperties iqs = new IqsProperties();
                hfCertPeriod.Value = iqs.FitnessCertPeriod;
                hfWarningPeriod.Value = iqs.FitnessWarningPeriod;
                SetupOrgFilters();
            }
        }

        /// <summary>
        /// Once filtering finishes, focus moves to the group certifier list, which is the first
        /// input for a group update.
        /// </summary>
        protected override void FinishFiltering()
        {
            ddlGroupCertifier.Focus();
        }

        protected override void ApplyOrgFilter()
        {
            // Both grids go back to page 0 because a new filter changes the row count, and an old
            // page index could lie beyond the last page.
            gvFitness.PageIndex = 0;
            GridView1.PageIndex = 0;
            RefreshList();
            RefreshGrid();
            btnGroupUpdate.Enabled = true;
        }

        protected override void ClearFilteredValues() 
        { 
            // Binding a null source empties each grid. The group update button stays disabled
            // until ApplyOrgFilter turns it on again.
            gvFitness.DataSource = null;
            gvFitness.DataBind();
            btnGroupUpdate.Enabled = false;
            GridView1.DataSource = null;
            GridView1.DataBind();
            pnlPaging.Visible = false;
        }

        #endregion

        #region Group Update

        protected void gvFitness_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                if (gvFitness.DataKeys[e.Row.RowIndex].Value.ToString() == "-1")
                {
                    e.Row.Visible = false; // hide the empty row
                }
            }
        }
        /// <summary>
        /// If any row is checked, the page index stays as it is, so paging away cannot drop the
        /// selection; HandlePendingOperations is called and RestoreSelections re-marks the checked
        /// rows. Only when nothing is checked does the grid move to the new page and rebind.
        /// </summary>
        protected void gvFitness_PageIndexChanging(Object sender, GridViewPageEventArgs e)
        {
            if (IsPendingGroupOperation())
            {
                HandlePendingOperations();
                RestoreSelections();
            }
            else
            {
                gvFitness.PageIndex = e.NewPageIndex;
                RefreshList();
            }
        }

        /// <summary>
        /// Returns true at the first checked row and false for a grid with no rows.
        /// </summary>
        private bool IsPendingGroupOperation()
        {
            foreach (GridViewRow gvr in gvFitness.Rows)
            {
                CheckBox chkSelected = (CheckBox)gvr.FindControl("chkSelected");
                if (chkSelected.Checked)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Highlights each checked row's person cell and also marks its current level. When
        /// hfFitness is empty, the current-level cell is coloured. Otherwise the label among lblA,
        /// lblM, lblL and lblN whose ID from FitnessLevels matches the stored value is coloured.
        /// </summary>
        private void RestoreSelections()
        {
            FitnessLevels list = new FitnessLevels();
            String ArdID = list.ArduousID;
            String ModID = list.ModerateID;
            String LteID = list.LightID;
            String NonID = list.NoneID;
            Label lblFitnessLevel = null;
            foreach (GridViewRow gvr in gvFitness.Rows)
            {
                CheckBox chkSelected = (CheckBox)gvr.FindControl("chkSelected");
                if (chkSelected.Checked)
                {
                    gvr.Cells[COL_Person].BackColor = Color.FromArgb(177, 219, 197);
                    String status = ((HiddenField)gvr.FindControl("hfFitness")).Value;
                    if (status == "")
                    {
                        gvr.Cells[COL_CurrentFL].BackColor = Color.FromArgb(177, 219, 197);
                    }
                    else
                    {
                        if (status == ArdID)
                        {
                            lblFitnessLevel = (Label)gvr.FindControl("lblA");
                        }
                        else if (status == ModID)
                        {
                            lblFitnessLevel = (Label)gvr.FindControl("lblM");
                        }
                        else if (status == LteID)
                        {
                            lblFitnessLevel = (Label)gvr.FindControl("lblL");
                        }
                        else if (status == NonID)
                        {
                            lblFitnessLevel = (Label)gvr.FindControl("lblN");
                        }
                    }
                    if (lblFitnessLevel != null)
                    {
                        lblFitnessLevel.BackColor = Color.FromArgb(177, 219, 197);
                    }
                }
            }
        }

        /// <summary>
        /// Saves every checked row using the group values and joins each failure message with
        /// "&lt;br /&gt;". A row that saves is unchecked and its person's qualifications are marked
        /// updated. Rows that fail stay checked so they can be retried. The grids are rebound only
        /// if every row succeeded; for example, with three rows checked and one failing, two rows
        /// are unchecked, one message appears, and nothing is rebound.
        /// </summary>
        protected void btnGroupUpdate_Click(object sender, EventArgs e)
        {
            Qualification qlist = new Qualification();
            // One Fitnesses list is built from the current filters and shared by every editor in
            // the loop.
            Fitnesses src = (Fitnesses)GetGridListSource();
            string msg = "";
            foreach (GridViewRow gvr in gvFitness.Rows)
            {
                CheckBox chkSelected = (CheckBox)gvr.FindControl("chkSelected");
                if (chkSelected.Checked)
                {
                    Fitness ed = new Fitness();
                    ed.ItemID = gvFitness.DataKeys[gvr.RowIndex].Value.ToString();
                    SelectProperties(ed, gvr, src);
                    string tmp = UpdateRow(ed);
                    if (tmp != null)
                    {
                        msg += tmp + "<br />";
                    }
                    else
                    {
                        chkSelected.Checked = false;
                        string persid = ((HiddenField)gvr.FindControl("hfPersonID")).Value;
                        qlist.UpdateQualsUpdated(persid, true);
                    }
                }
            }
            if (msg == "")
            {
                RefreshList();
                RefreshGrid();
            }
            else
            {
                CreateNotificationAlert(msg);
            }
        }

        /// <summary>
        /// Fills a group-update editor from the row's hidden fields and name label plus the shared
        /// group controls. The level comes from hfFitness, or from hfFitnessLevelID when hfFitness
        /// is empty. The expiration date comes from hfComputedDate, not txtGroupExpirationDate.
        /// Comments is not set.
        /// </summary>
        protected void SelectProperties(Fitness ed, GridViewRow gvr, Fitnesses src)
        {
            ed.PersonID = ((HiddenField)gvr.FindControl("hfPersonID")).Value;
            ed.FullName = ((Label)gvr.FindControl("lblName")).Text;
            ed.FullNameTag = ((Label)gvr.FindControl("lblName")).ToolTip;
            ed.FitnessesObj = src;
            ed.FitnessLevelsObj = (FitnessLevels)GetCacheList("FitnessLevels");
            string FitLvlID = ((HiddenField)gvr.FindControl("hfFitness")).Value;
            if (String.IsNullOrEmpty(FitLvlID))
            {
                ed.FitnessLevelID = ((HiddenField)gvr.FindControl("hfFitnessLevelID")).Value;
            }
            else
            {
                ed.FitnessLevelID = FitLvlID;
            }
            ed.CertifierID = ddlGroupCertifier.SelectedValue;
            ed.CertifiersObj = (Certifiers)GetCacheList("Certifiers");
            ed.EffectiveDate = txtGroupEffectiveDate.Text;
            ed.ExpirationDate = hfComputedDate.Value.ToString();
        }

        /// <summary>
        /// Rebinds the group grid sorted by FullName and asks UpdatePanel2 to re-render so the new
        /// rows are sent back on a partial postback.
        /// </summary>
        protected void RefreshList()
        {
            ListSource src = GetGridListSource();
            DataView dv = src.GetGridDataView();
            dv.Sort = "FullName ASC";
            gvFitness.DataSource = dv;
            gvFitness.DataBind();
            UpdatePanel2.Update();
        }
        #endregion

        /// <summary>
        /// An empty search clears the filter. Otherwise the text is passed through
        /// ReplaceSpecialCharacters and used in a LIKE match on FullName; if the cleaned text is
        /// Ann, the filter becomes (FullName LIKE '%Ann%').
        /// </summary>
        protected void txtSearch_Go(Object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(txtSearch.Text))
            {
                FilterExpression = null;
            }
            else
            {
                string filter = ReplaceSpecialCharacters(txtSearch.Text);
                FilterExpression = String.Format("(FullName LIKE '%{0}%')", filter);
            }
            RefreshGrid();
        }

        /// <summary>
        /// The base row handling runs first, and then only data rows get their expiration date
        /// coloured.
        /// </summary>
        protected override void GridView1_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            base.GridView1_RowDataBound(sender, e);
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                SetExpDateColor(e.Row);
            }
        }

        private void SetExpDateColor(GridViewRow gvr)
        {
            // The warning period is parsed again for each row and passed with the date text to
            // ExpDateColor, which picks the back colour. Rows with an empty date are left
            // uncoloured.
            int warningPeriod = int.Parse(hfWarningPeriod.Value);
            Label lblDate = (Label)gvr.FindControl("lblExpirationDate");
            if (lblDate != null && !String.IsNullOrEmpty(lblDate.Text))
            {
                lblDate.BackColor = ExpDateColor(lblDate.Text, warningPeriod);
            }
        }

        /// <summary>
        /// After the base sets up the edit row, focus goes to that row's fitness level dropdown.
        /// </summary>
        protected override void SetupEditRow() 
        {
            base.SetupEditRow();
            GridViewRow gvr = GridView1.Rows[GridView1.EditIndex];
            DropDownList opt = (DropDownList)gvr.FindControl("ddlFitnessLevel");
            opt.Focus();
        }

        /// <summary>
        /// Saves the row being edited. On success, it marks the person's qualifications as updated,
        /// leaves edit mode and rebinds both grids so the group list also shows the change. On
        /// failure, it shows the message and the row stays in edit mode.
        /// </summary>
        protected void gvEditFitness_RowUpdating(Object sender, GridViewUpdateEventArgs e)
        {
            Fitness ed = new Fitness();
            ed.ItemID = GridView1.DataKeys[e.RowIndex].Value.ToString();
            GridViewRow gvr = GridView1.Rows[e.RowIndex];
            SetProperties(ed, gvr);
            string msg = UpdateRow(ed);
            if (msg == null)
            {
                Qualification qlist = new Qualification();
                string persid = ((HiddenField)gvr.FindControl("hfPersonID")).Value;
                qlist.UpdateQualsUpdated(persid, true);
                GridView1.EditIndex = -1;
                RefreshGrid();
                RefreshList();
            }
            else
            {
                CreateNotificationAlert(msg);
            }
        }

        /// <summary>
        /// Unlike SelectProperties, this takes every value from the edit row's own controls,
        /// including level, certifier, both dates and Comments.
        /// </summary>
        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
            Fitness ed = (Fitness)ited;
            ed.PersonID = ((HiddenField)gvr.FindControl("hfPersonID")).Value;
            ed.FullName = ((Label)gvr.FindControl("lblName")).Text;
            ed.FullNameTag = ((Label)gvr.FindControl("lblName")).ToolTip;
            ed.FitnessLevelID = ((DropDownList)gvr.FindControl("ddlFitnessLevel")).SelectedValue;
            ed.FitnessesObj = (Fitnesses)GetGridListSource();
            ed.FitnessLevelsObj = (FitnessLevels)GetCacheList("FitnessLevels");
            ed.CertifierID = ((DropDownList)gvr.FindControl("ddlCertifier")).SelectedValue;
            ed.CertifiersObj = (Certifiers)GetCacheList("Certifiers");
            ed.EffectiveDate = ((TextBox)gvr.FindControl("txtEffectiveDate")).Text;
            ed.ExpirationDate = ((TextBox)gvr.FindControl("txtExpirationDate")).Text;
            ed.Comments = ((TextBox)gvr.FindControl("txtComments")).Text;
        }

        /// <summary>
        /// Builds a new, uncached Fitnesses on each call from the six filter dropdowns, so the list
        /// always reflects the current selections.
        /// </summary>
        protected override ListSource GetGridListSource()
        {
            Fitnesses src = new Fitnesses();
            src.StateNWCGID = ddlNWCGFilter.SelectedValue;
            src.OrgLevel1ID = ddlOrgFilter1.SelectedValue;
            src.OrgLevel2ID = ddlOrgFilter2.SelectedValue;
            src.OrgLevel3ID = ddlOrgFilter3.SelectedValue;
            src.OrgLevel4ID = ddlOrgFilter4.SelectedValue;
            src.OrgLevel5ID = ddlOrgFilter5.SelectedValue;
            return src;
        }
    }
}
