/*
 * Grid page for maintaining one group of code reference entries. The group comes from the CG query
 * string and is kept in ViewState across postbacks. OneGridPage supplies the grid handling, while
 * this class supplies the controls, key and sort columns, and the mapping from group name to the
 * cached list source it reads. Inserts, updates and deletes go through a CodeRef editor and, on
 * success, patch the cached list source in place. Abbreviations in three groups are limited to
 * letters and digits. In three other groups, changing an abbreviation calls MarkRoss before the
 * cache is updated.
 */
using LORNEVO;
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;

namespace TorveLia
{
    public partial class wfCodeReference : OneGridPage
    {
        /// <summary>
        /// Cache list name for the current CodeGroup; for example, CG=Agency reads 'Agencies'. Any
        /// unrecognized or empty group maps to an empty string.
        /// </summary>
        protected override string MyListSource
        { get { switch (CodeGroup)
                {
                    case "EmploymentStatus": return "EmploymentStatuses";
                    case "HazardType": return "HazardTypes";
                    case "FuelType": return "FuelTypes";
                    case "ManagementLevel": return "ManagementLevels";
                    case "SizeClass": return "SizeClasses";
                    case "JetPort": return "JetPorts";
                    case "TeamCrew": return "TeamsCrews";
                    case "Agency": return "Agencies";
                    case "Provider": return "Providers";
                    case "Dispatch": return "DispatchOrgs";
                    case "HomeUnit": return "HomeUnits";
                    case "AttachmentCategory": return "AttachmentCategories";
                    default: return "";
                }
            }
        }

        /// <summary>
        /// Each read returns a new CodeRef.
        /// </summary>
        protected override ItemEditor MyItemEditor
        { get { return new CodeRef(); } }

        protected override GridView MyGridView
        { get { return GridView1; } }

        protected override string MyKeyColumn
        { get { return "CodeID"; } }

        protected override string MySortColumn
        { get { return "CodeAbbrev"; } }

        protected override Panel MyPagingPanel
        { get { return pnlPaging; } }

        protected override LinkButton MyPrevious
        { get { return lnkPrevious; } }

        protected override LinkButton MyNext
        { get { return lnkNext; } }

        protected override DropDownList MyPageList
        { get { return ddlPage; } }

        protected override DropDownList MyPageSize
        { get { return ddlPageSize; } }

        protected override Label MyPages
        { get { return lblPages; } }

        /// <summary>
        /// Base handling runs first, and then employment-status rows get bold styling.
        /// </summary>
        protected override void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            base.GridView1_RowDataBound(sender, e); // Need to call the base form for the NPS IDs
            showESBold(e);//show bolded font for EF1-EF3 and the 'SEA'
        }

        protected override void Page_Load(Object sender, EventArgs e)
        {
            // CodeGroup and permissions are set only on the first request; later postbacks read
            // CodeGroup back from ViewState.
            if (!Page.IsPostBack)
            {
                // A missing CG stores an empty group, which makes MyListSource an empty name.
                if (Request.QueryString["CG"] != null) // Only non-Null on first Page_Load
                { CodeGroup = Request.QueryString["CG"]; }
                else
                { CodeGroup = ""; }

                // Only the presence of R matters and its value is not read. It reveals the link
                // back to the management page.
                if (Request.QueryString["R"] != null)
                {
                    lnkReturn.Visible = true;
                }

                EnforcePermissions();
            }

            // Called after CodeGroup is stored, so MyListSource already reflects the group when
            // the base code runs.
            base.Page_Load(sender, e);
        }

        private String CodeGroup
        {
            // ToString on a missing ViewState entry throws, so this depends on Page_Load having
            // stored a value on the first request.
            get { return ViewState["vsCodeGroup"].ToString(); }
            set { ViewState["vsCodeGroup"] = value; }
        }

        protected override void Page_LoadComplete(object sender, EventArgs e)
        {
            // The cached list for this group also supplies the page title.
            ReferenceGroup rg = (ReferenceGroup)GetCacheList(MyListSource);
            Page.Title = rg.PageTitle;
            (Master.FindControl("lblPageTitle") as Label).Text = rg.PageTitle; // See web.Master
        }

        private void EnforcePermissions()
        {
            // CanEdit is asked with null, i.e. not about a specific item. Without edit rights, the
            // add link and the grid's first column are hidden.
            if (!CanEdit(null))
            {
                lnkAdd.Visible = false;
                GridView1.Columns[0].Visible = false;
            }
        }

        protected override void SetupFooterRow()
        {
            base.SetupFooterRow();
            TextBox txtCodeAbbrev = (TextBox)GridView1.FooterRow.FindControl("txtCodeAbbrev");
            txtCodeAbbrev.Focus();
        } 

        protected override void SetupEditRow()
        {
            base.SetupEditRow();
            GridViewRow gvr = GridView1.Rows[GridView1.EditIndex];
            TextBox txtCodeAbbrev = (TextBox)gvr.FindControl("txtCodeAbbrev");
            // Dispatch abbreviations cannot be edited in place: the label shows the current value,
            // the text box is hidden, and focus moves to the description box.
            if (CodeGroup == "Dispatch")
            {
                Label lblCodeAbbrev = (Label)gvr.FindControl("lblCodeAbbrev");
                TextBox txtCodeValue = (TextBox)gvr.FindControl("txtCodeValue");
                lblCodeAbbrev.Visible = true;
                txtCodeAbbrev.Visible = false;
                txtCodeValue.Focus();
            }
            else
            {
                txtCodeAbbrev.Focus();
            }
        }

        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
            // Tags the editor with the page's CodeGroup, then reads the abbreviation, description
            // and comment text boxes from the given row.
            CodeRef cr = (CodeRef)ited;
            cr.CodeGroup = CodeGroup;
            cr.Abbreviation = ((TextBox)gvr.FindControl("txtCodeAbbrev")).Text;
            cr.Description = ((TextBox)gvr.FindControl("txtCodeValue")).Text;
            cr.Comments = ((TextBox)gvr.FindControl("txtComments")).Text;
        }

        protected string AbbreviationValidate(ItemEditor ed) 
        {
            CodeRef cr = (CodeRef) ed;
            string abbreviation = cr.Abbreviation;
            //validate the abbreviation on the code tables that IQ needs it formatted correctly
            //Dispatch, Provider and HomeUnit
            if (CodeGroup == "Dispatch" || CodeGroup == "Provider" || CodeGroup == "HomeUnit")
            {
                // Letters and digits only, and an empty abbreviation also matches. Example: 'AB12'
                // passes, while 'AB-12' or 'AB 12' returns the error.
                if (!Regex.IsMatch(abbreviation, "^[a-zA-Z0-9]*$"))
                {
                    return "Enter a valid Abbreviation!";
                }
            }
            // Null means success to InsertRow and UpdateRow. Groups other than the three above
            // accept any abbreviation here.
            return null;
        }

        protected override String InsertRow(ItemEditor ed)
        {
            String valid = AbbreviationValidate(ed);
            if (valid != null) return valid; // contains nothing if valid, contains error string if invalid
            ed.Insert();
            int id = ed.ReturnCode;
            string message = ed.ErrorMessage;
            // ReturnCode -1 marks failure. Any other value is taken as the new row's id, and the
            // row is added to the cached list under that key.
            if (id != -1)
            {
                ListSource ls = GetGridListSource();
                ls.InsertDataRow(id.ToString(), ed);
                // Null means success, the same convention AbbreviationValidate uses.
                return null;
            }
            else
            {
                return message;
            }
        }

        protected override string UpdateRow(ItemEditor ed)
        {
            String valid = AbbreviationValidate(ed);
            if (valid != null) return valid; // contains nothing if valid, contains error string if invalid
            ed.Update();
            int id = ed.ReturnCode;
            string message = ed.ErrorMessage;
            if (id != -1)
            {
                ReferenceGroup ls = (ReferenceGroup)GetGridListSource();
                //Because editing a JetPort, Provider or Employment Status can generate a list of Person 
                // PendingRossUpdates, I find the existing ListSource to compare the old abbreviation if the abbrev was changed,
                //THEN the ListSource is updated in the cache.  
                if (CodeGroup == "Provider" || CodeGroup == "EmploymentStatus" || CodeGroup == "JetPort")
                {
                    CodeRef cr = (CodeRef)ed;
                    //The role code is the description value for employment status.
                    if (cr.Abbreviation != ls.Abbreviation(ed.ItemID)) // See MarkRoss in Code.cs
                    {
                        cr.MarkRoss();
                    }
                }
                // Applied for every successful update, including the three groups above.
                ls.UpdateDataTable(ed);
                return null;
            }
            else
            {
                return message;
            }
        }

        protected override String DeleteRow(String strID)
        {
            CodeRef cr = new CodeRef();
            cr.CodeGroup = CodeGroup;
            cr.Delete(strID);
            int id = cr.ReturnCode;
            string message = cr.ErrorMessage;
            // Delete signals success with ReturnCode 1, whereas Insert and Update treat anything
            // but -1 as success.
            if (id == 1)
            {
                ListSource ls = GetGridListSource();
                // Builds a DataTable filter such as 'CodeID = 42'; parsing to int keeps the
                // expression numeric.
                string expression = MyKeyColumn + " = " + int.Parse(strID); // Note that int.Parse throws an exception
                DataTable dt = ls.GetDataTable();                           //        when the argument is not an integer.     
                DataRow[] foundRows = dt.Select(expression);
                if (foundRows != null && foundRows.Length > 0)
                {
                    // Only the first matching row is removed. If none is found the cache is left
                    // as is, and the grid still refreshes.
                    dt.Rows.Remove(foundRows[0]);
                }
                RefreshGrid();
                return null;
            }
            else
            {
                return message;
            }
        }

        protected void lnkReturn_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/wft/wf61RossManagement.aspx?T=PD");
        }

        private void showESBold(GridViewRowEventArgs e)
        {
            GridViewRow gvr = e.Row;
            // Abbreviations PFT, PPT, EFF and SEA are shown bold, together with their description
            // label when it is present.
            if (CodeGroup == "EmploymentStatus")//only applies to employment statuses
            {
                if (gvr.RowType == DataControlRowType.DataRow) // Skip header and footer rows.
                {
                    Label lblCodeAbbrev = (Label)gvr.FindControl("lblCodeAbbrev");
                    Label lblCodeValue = (Label)gvr.FindControl("lblCodeValue");
                    if (lblCodeAbbrev != null)
                    {
                        if (lblCodeAbbrev.Text == "PFT" || lblCodeAbbrev.Text == "PPT" || lblCodeAbbrev.Text == "EFF" || lblCodeAbbrev.Text == "SEA")
                        {
                            lblCodeAbbrev.Font.Bold = true;
                            if (lblCodeValue != null)
                                lblCodeValue.Font.Bold = true;
                        }
                    }
                }
            }
        }
    }
}
