/*
 * Edits QLA groups: a drop-down lists the groups, and a grid lists every job with a check box that
 * is ticked when the job belongs to the selected group. Choosing a group copies its id to a hidden
 * field and its name to a text box. It then loads all jobs into the grid and keeps that group's
 * job rows in ViewState, which row binding reads to set the check boxes. Saving sends the name and
 * the ticked job keys as one QLAGroup update, then reloads the drop-down with the saved group
 * selected; cancel and delete also end by reloading it.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LORNEVO;
using SelraLin;

namespace TorveLia
{
    public class wfQLAJobs: OneGridPage
    {
        protected UpdatePanel UpdatePanel1;
        protected Label lblQLAGroup;
        protected DropDownList ddlQLAGroup;
        protected AjaxControlToolkit.ListSearchExtender lseQLAGRoup;
        protected LinkButton lnkAdd;
        protected Image imgNew;
        protected HiddenField hfQLAGroupID;
        protected Label lblGroupName;
        protected TextBox txtGroupName;
        protected RequiredFieldValidator rfvGroupName;
        protected AjaxControlToolkit.ValidatorCalloutExtender vceGroupName;
        protected GridView GridView1;
        protected Button btnSave;
        protected Button btnCancel;
        protected Button btnDelete;
        protected Button btnInvisibleDelete;
        protected ValidationSummary vs1;

        protected override string MyListSource
        {
            get { return "QLAGroups"; }
        }
        protected override ItemEditor MyItemEditor
        {
            get { return new JobPrereqExperience(); }
        }
        protected override GridView MyGridView
        {
            get { return GridView1; }
        }
        protected override string MyKeyColumn
        {
            get { return "GroupID"; }
        }
        protected override string MySortColumn
        {
            get { return "GroupName"; }
        }
        /// <summary>
        /// These paging members return null, so no paging controls are supplied to the base page.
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
        protected override void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                RemoveAllLists();

                refreshGroups(null);

                lblQLAGroup.Focus();
            }
        }

        /// <summary>
        /// Rebinds the drop-down sorted by GroupName, selects selectedId when one is given, and
        /// loads the grid for the selected group. With no groups, the grid and fields are left as
        /// they were.
        /// </summary>
        private void refreshGroups(String selectedId)
        {
            ListSource ls = new QLAGroups();
            DataView dv = ls.GetDataView();
            dv.Sort = "GroupName ASC";
            ddlQLAGroup.DataSource = dv;
            ddlQLAGroup.DataBind();

            if (ddlQLAGroup.Items.Count > 0)
            {
                if (selectedId != null)
                {
                    ddlQLAGroup.SelectedValue = selectedId;
                }
                ddlGroup_Selected(null, null);
            }
        }

        /// <summary>
        /// Also called from code with null arguments. Resets the grid to its first page and labels
        /// the save button 'Update'.
        /// </summary>
        protected void ddlGroup_Selected(object sender, EventArgs e)
        {
            hfQLAGroupID.Value = ddlQLAGroup.SelectedItem.Value;
            txtGroupName.Text = ddlQLAGroup.SelectedItem.Text;

            GridView1.PageIndex = 0;
            loadGrid(ddlQLAGroup.SelectedItem.Value);
            btnSave.Text = "Update";
        }

        private void loadGrid(string groupID)
        {
            #region GetAllJobs
            ReportData rdGetAllJobs = new ReportData();
            rdGetAllJobs.ClassName = "Jobs";
            rdGetAllJobs.Fetch();
            DataSet dsGetAllJobs = ((Root)rdGetAllJobs).GetResults;
            DataView dv = dsGetAllJobs.Tables[0].DefaultView;
            // An unset sort or GroupName, the page's group sort column, becomes JobCode for the
            // jobs view. SortDirection is appended directly, so it must carry its own leading
            // space, such as ' DESC'.
            if (SortExpression == null || SortExpression == "GroupName")
            {
                SortExpression = "JobCode";
            }
            dv.Sort = SortExpression + SortDirection;
            #endregion

            #region GetQLAGroup
            // Fetches this group's job rows, passing groupID as the Int32 parameter @QLAGroupID.
            PassData pdGetQLAGroup = new PassData();

            List<SelraLin.Parameter> p1 = new List<SelraLin.Parameter>();
            SelraLin.Parameter p2 = new SelraLin.Parameter();
            p2.ParameterName = "@QLAGroupID";
            p2.ParameterType = DbType.Int32;
            p2.ParameterValue = groupID;
            p1.Add(p2);

            DataSet ds = null;
            ds = pdGetQLAGroup.GetData("FETCH", "QLAGroupJobs", p1);

            DataTable qlaJobs = null;
            // ViewState is replaced only when a table comes back. Grid_RowDataBound reads it
            // during the DataBind below, so this step must come first.
            if (ds.Tables.Count > 0)
            {
                qlaJobs = ds.Tables[0];
                ViewState["QLAJobs"] = qlaJobs;
            }
            #endregion


            GridView1.DataSource = dv;
            GridView1.DataBind();

        }

        /// <summary>
        /// Stores the new sort, then reloads through ddlGroup_Selected so both the jobs and the
        /// group's job rows are fetched again.
        /// </summary>
        protected void GridJobs_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Sorting code.
            UpdateSortSettings(e.SortExpression);
            ddlGroup_Selected(null, null);
        }

        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
        }
        protected string MyParentKey
        {
            get
            {
                return ddlQLAGroup.SelectedValue;
            }
        }

        /// <summary>
        /// Ticks a row's box when any stored QLA job row has a JobID equal to the row's data key,
        /// compared as strings.
        /// </summary>
        protected void Grid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Highlight the checkboxes of Jobs associated with the QLA
            // group being displayed.
            //
            if (ViewState["QLAJobs"] != null)
            {
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    DataTable qlaJobs = (DataTable)ViewState["QLAJobs"];
                    CheckBox chk = (CheckBox)e.Row.FindControl("checkSelectJob");
                    chk.Checked = false;
                    if (chk != null)
                    {
                        string buildingKey = GridView1.DataKeys[e.Row.RowIndex].Value.ToString();
                        foreach (System.Data.DataRow dr in qlaJobs.Rows)
                        {
                            if (dr["JobID"].ToString().Equals(buildingKey))
                            {
                                chk.Checked = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects the data keys of ticked rows on the current grid and saves them with the name.
        /// On ReturnCode -1, the error is shown and the page is left as it is. For a new group,
        /// GroupID '0' is replaced by the ReturnCode so the reload can select it; for example, a
        /// group saved with code 12 is reselected as '12'.
        /// </summary>
        protected void saveQLAGroup(object sender, EventArgs e)
        {
            QLAGroup qlag = new QLAGroup();
            qlag.ItemID = hfQLAGroupID.Value;
            qlag.GroupID = hfQLAGroupID.Value;
            qlag.GroupName = txtGroupName.Text;

            List<String> selectedJobs = new List<String>();
            foreach (GridViewRow r in GridView1.Rows)
            {
                CheckBox checkSelectJob =  (CheckBox)r.FindControl("checkSelectJob");
                if (checkSelectJob.Checked) {
                    selectedJobs.Add(GridView1.DataKeys[r.RowIndex].Value.ToString());
                }
            }            
            qlag.SelectedJobs = selectedJobs;
            qlag.Update();
            if (qlag.ReturnCode == -1) { CreateNotificationAlert(qlag.ErrorMessage); return; }
            if (qlag.GroupID == "0")
                qlag.GroupID = qlag.ReturnCode.ToString();
            

            refreshGroups(qlag.GroupID);
        }

        protected void cancelChanges(object sender, EventArgs e)
        {
            refreshGroups(null);
        }

        /// <summary>
        /// Inserts and selects an item with value '0', so the grid loads for id '0' and a later
        /// save sends GroupID '0', which creates a group.
        /// </summary>
        protected void addQLAGroup(object sender, EventArgs e)
        {
            hfQLAGroupID.Value = "0";
            txtGroupName.Text = "";
            ddlQLAGroup.Items.Insert(0, new ListItem("", "0"));
            ddlQLAGroup.SelectedIndex = 0;
            ddlGroup_Selected(sender, e);
            btnSave.Text = "Create";
        }

        /// <summary>
        /// Deletes the group held in the hidden field, then reloads the drop-down without choosing
        /// a selection.
        /// </summary>
        protected void deleteQLAGroup(object sender, EventArgs e)
        {
            QLAGroup qlag = new QLAGroup();
            qlag.ItemID = hfQLAGroupID.Value;
            qlag.Delete(qlag.ItemID);
            refreshGroups(null);
        }

    }
}
