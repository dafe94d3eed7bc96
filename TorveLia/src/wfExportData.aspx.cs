/*
 * Runs a page where a user narrows people down through six cascading organization drop-downs,
 * ticks people in a grid, chooses which data sections to include, and downloads the result as a
 * zip of CSV files. Picking a value at one level rebinds the next level. Through the chained
 * change handlers it then rebinds every level below, ending with a refresh of the persons grid.
 * The string senders "Load" and "Single" steer which branch each level takes. On export the
 * selections go into a Hashtable kept in ViewState and are passed to a ReportData fetch, and the
 * returned tables are named, turned into CSV text and zipped. The zip bytes reach a download page
 * through Session.
 */
using System;
using System.Collections;
using System.Data;
using System.Web.UI.WebControls;
using Ionic.Zip;
using LORNEVO;

namespace TorveLia
{
    public partial class wfExportData : BasePage
    {
        Hashtable _pvtReportParam;

        /// <summary>
        /// Selected value that, at the state level and at level 1, copies itself into the next
        /// drop-down and disables it. Levels 2 to 4 test the literal "1", which is the same string.
        /// cleanOrgParam turns it into an empty string before it goes into the export parameters.
        /// </summary>
        const string WILDCARD = "1";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding happens only on the first request; on postbacks the drop-downs and grid keep
            // their state, so the user's selections and ticked rows are not reset.
            if (!IsPostBack)
            {
                // Binding the organization lists before the grid matters, because
                // RefreshPersonsGrid reads the SelectedValue of every level to build its person
                // query.
                populateOrgs(ddlStateNWCG, ddlOrgLevel1, ddlOrgLevel2, ddlOrgLevel3, ddlOrgLevel4, ddlOrgLevel5);
                RefreshPersonsGrid();
            }
        }

        private string getReportName(string ReportCode)
        {
            // Loads the Report matching the given code and returns its GetXML value as the file
            // name.
            Report currReport = new Report();
            currReport.ReportCode = ReportCode;
            currReport.Fetch();
            string reportFilename = currReport.GetXML;
            return reportFilename;
        }

        private DataSet getData()
        {
            // The fetch is driven by ReportParam, which setExportParams must have filled earlier
            // in the same request; when it is null, no parameter table is passed.
            ReportData ds = new ReportData();
            ds.ClassName = "ExportData";
            if (ReportParam != null)
                ds.ReportParamHT = ReportParam;
            ds.Fetch();

            DataSet ets = ds.GetResults;

            // Table 0 is always named PersonOrg, whether or not cbPersonOrg is ticked.
            ets.Tables[0].TableName = "PersonOrg";

            // Later tables are named in a fixed checkbox order (Qualifications, Experience,
            // Training, TargetPositions, TaskBooks), skipping unticked ones. For example, with
            // only Qualifications and Training ticked, table 1 becomes Qualifications and table 2
            // becomes Training. The result set must hold at least one table per ticked box plus
            // table 0, or the index lookup throws and lbExport_Click shows the message.
            int tableNumber = 1;
            if (cbQualifications.Checked)
            {
                ets.Tables[tableNumber].TableName = "Qualifications";
                tableNumber++;
            }

            if (cbExperience.Checked)
            {
                ets.Tables[tableNumber].TableName = "Experience";
                tableNumber++;
            }

            if (cbTraining.Checked)
            {
                ets.Tables[tableNumber].TableName = "Training";
                tableNumber++;
            }

            if (cbTargetPositions.Checked)
            {
                ets.Tables[tableNumber].TableName = "TargetPositions";
                tableNumber++;
            }

            if (cbTaskBooks.Checked)
            {
                ets.Tables[tableNumber].TableName = "TaskBooks";
                tableNumber++;
            }

            // Any table past the renamed ones keeps its fetched name; CompressFile treats the last
            // table as the column-header lookup.
            return ets;
        }

        protected void lbExport_Click(object sender, EventArgs e)
        {
            try
            {
                // Order matters: setExportParams stores ReportParam, getData reads it, and
                // createFile zips the result. Any exception, including the "select 1 or more
                // persons" check, is turned into a notification alert instead of a file.
                setExportParams();
                DataSet ds = getData();
                createFile(ds);
            }
            catch (Exception ex)
            {
                CreateNotificationAlert(ex.Message);
            }
        }

        private void createFile(DataSet ds)
        {
            // The zip bytes and file name are passed through Session; wfDownloadFile.aspx reads
            // them after the redirect, so both keys must be set before Response.Redirect ends this
            // response.
            byte[] zippedStream = CompressFile(ds);
            Session["fileName"] = "IQSDataExport.zip";
            Session["fileContents"] = zippedStream;
            Response.Redirect("~/wfDownloadFile.aspx");
        }

        /// <summary>
        /// Builds one CSV text block. The header is the TableColumns value of the first row in
        /// dtColumnNames whose TableName matches this table's name, ignoring case, so "Training"
        /// matches "TRAINING". After it comes only the first column of each data row, each followed
        /// by a newline. If no header row matches, strheader starts as null, and concatenating onto
        /// it yields just the data lines.
        /// </summary>
        String ConvertDataTableToCSV(DataTable dt, DataTable dtColumnNames)
        {
            string strheader = null;

            foreach (DataRow dr in dtColumnNames.Rows)
            {
                if (dr["TableName"].ToString().ToUpper() == dt.TableName.ToUpper())
                {
                    strheader += dr["TableColumns"].ToString() + "\n";
                    break;
                }
            }

            foreach (DataRow dr in dt.Rows)
            {
                strheader = strheader + (dr[0].ToString() + "\n");                
            }
            return strheader;
        }

        /// <summary>
        /// Each table except the last becomes one entry in the zip. The last table is passed to
        /// ConvertDataTableToCSV as the header lookup for every other table. For example, with four
        /// tables, entries are made for tables 0 to 2, and table 3 supplies their headers.
        /// </summary>
        byte[] CompressFile(DataSet ds)
        {
            System.IO.MemoryStream outputStream = new System.IO.MemoryStream();
            using (ZipFile zip = new ZipFile())
            {
                for (int i = 0; i < ds.Tables.Count - 1; i++)
                {
                    // The entry is added under the bare table name and then renamed to name +
                    // ".csv" on the next lines; its comment keeps the bare name.
                    ZipEntry entry = zip.AddEntry(ds.Tables[i].TableName, ConvertDataTableToCSV(ds.Tables[i], ds.Tables[ds.Tables.Count - 1]));
                    entry.Comment = ds.Tables[i].TableName;
                    entry.FileName = ds.Tables[i].TableName + ".csv";
                }
                // The archive is written to the memory stream inside the using block, and the
                // bytes are copied out before the ZipFile is disposed.
                zip.Save(outputStream);
                return outputStream.ToArray();
            }
        }

        private void setExportParams()
        {
            // A new Hashtable is built on every export, so the fixed keys added below never
            // collide on Add.
            Hashtable ht = new Hashtable();

            // Each level passes through cleanOrgParam, so a wildcard selection becomes an empty
            // string. Other values, including the blank placeholder, pass through unchanged.
            ht.Add("StateNWCG", cleanOrgParam(ddlStateNWCG));
            ht.Add("OrgLevel1", cleanOrgParam(ddlOrgLevel1));
            ht.Add("OrgLevel2", cleanOrgParam(ddlOrgLevel2));
            ht.Add("OrgLevel3", cleanOrgParam(ddlOrgLevel3));
            ht.Add("OrgLevel4", cleanOrgParam(ddlOrgLevel4));
            ht.Add("OrgLevel5", cleanOrgParam(ddlOrgLevel5));

            ArrayList al = new ArrayList();
            // Grid row i and DataKeys[i] refer to the same record, so the PersonId key can be
            // taken by row index. The grid's DataKeyNames must include PersonId.
            for (int i = 0; i < gridViewPersons.Rows.Count; i++)
            {
                // The first control in cell 0 must be a CheckBox; the direct cast throws if it is
                // any other type. The null test only covers a null control.
                CheckBox cb = (CheckBox)gridViewPersons.Rows[i].Cells[0].Controls[0];
                if (cb != null && cb.Checked == true)
                {
                    al.Add(gridViewPersons.DataKeys[i]["PersonId"].ToString());
                }
            }
            if (al.Count == 0)
            {
                throw new Exception("You must select 1 or more persons.");
            }
            // The selected ids are packed by ReportData.BuildXMLforList into a single value under
            // the key PersonId.
            ht.Add("PersonId", ReportData.BuildXMLforList(al, "PersonId"));

            // These flags tell the data fetch which sections to return; getData names the returned
            // tables using the same checkbox states.
            ht.Add("PersonOrg", cbPersonOrg.Checked);
            ht.Add("Qualifications", cbQualifications.Checked);
            ht.Add("Experience", cbExperience.Checked);
            ht.Add("Training", cbTraining.Checked);
            ht.Add("TargetPositions", cbTargetPositions.Checked);
            ht.Add("TaskBooks", cbTaskBooks.Checked);

            // Saving through the property puts the table in ViewState, where getData reads it
            // back.
            ReportParam = ht;
        }

        /// <summary>
        /// Backed by ViewState rather than the unused-looking field, so it is null until the first
        /// export and travels with the page across postbacks.
        /// </summary>
        public Hashtable ReportParam
        {
            get
            {
                return (Hashtable)ViewState["ReportParam"];
            }
            set
            {
                ViewState["ReportParam"] = value;
            }
        }

        private void populateOrgs(DropDownList ddlStateNWCG, DropDownList ddlOrg1, DropDownList ddlOrg2, DropDownList ddlOrg3, DropDownList ddlOrg4, DropDownList ddlOrg5)
        {
            // Binds only the top-level list. When it has rows and the session holds a saved
            // level-0 filter, that value is selected and the cascade runs with the sender "Load",
            // so each lower level restores its own saved session filter in turn.
            OlaFilters0 ola = GetCacheOlaFilterList("OlaFilters0", SessionUserID, "", "", "", "", "", "");

            ddlStateNWCG.DataSource = ola.GetDataView();
            ddlStateNWCG.DataBind();

            if (ola.GetDataTable().Rows.Count > 0)
            {
                string sessionStateNWCGID = this.GetSessionFilterID("0");
                if (sessionStateNWCGID != null)
                {
                    ddlStateNWCG.SelectedValue = sessionStateNWCGID;
                    stateNWCGChanged("Load", null);
                }
            }
        }

        /// <summary>
        /// Copies the page's six drop-down fields into the caller's locals through ref parameters,
        /// giving every handler the same local names for the levels.
        /// </summary>
        private void assignOrgDropDowns(ref DropDownList ddlNWCG, ref DropDownList ddlOrg1, ref DropDownList ddlOrg2, ref DropDownList ddlOrg3,
          ref DropDownList ddlOrg4, ref DropDownList ddlOrg5)
        {
            ddlNWCG = ddlStateNWCG;
            ddlOrg1 = ddlOrgLevel1;
            ddlOrg2 = ddlOrgLevel2;
            ddlOrg3 = ddlOrgLevel3;
            ddlOrg4 = ddlOrgLevel4;
            ddlOrg5 = ddlOrgLevel5;
        }

        /// <summary>
        /// Rebinds level 1 to the options under the selected state, then picks one of four
        /// branches. A wildcard state copies the wildcard down and disables level 1. A "Load"
        /// sender restores the session value. A single option is auto-selected. Anything else gets
        /// a blank placeholder and clears every lower level.
        /// </summary>
        protected void stateNWCGChanged(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null;
            DropDownList ddlOrg1 = null;
            DropDownList ddlOrg2 = null;
            DropDownList ddlOrg3 = null;
            DropDownList ddlOrg4 = null;
            DropDownList ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);

            string stateNWCGID = ddlNWCG.SelectedValue;

            OlaFilters1 ola = (OlaFilters1)GetCacheOlaFilterList("OlaFilters1", SessionUserID, stateNWCGID, "", "", "", "", "");

            ddlOrg1.DataSource = ola.GetDataView();
            ddlOrg1.DataBind();

            // The wildcard branch runs the level-1 handler while still passing the original
            // sender, so a "Load" cascade carries on down the levels.
            if (stateNWCGID == WILDCARD)
            {
                ddlOrg1.SelectedValue = WILDCARD;
                orgLevel1Changed(sender, e);
                ddlOrg1.Enabled = false;
            }
            else if (sender.ToString() == "Load")
            {
                string sessionOrgLevel1ID = GetSessionFilterID("1");
                ddlOrg1.SelectedValue = sessionOrgLevel1ID;
                orgLevel1Changed(sender, e);
                ddlOrg1.Enabled = true;
            }
            else if (ddlOrg1.Items.Count == 1)
            {
                ddlOrg1.SelectedIndex = 0;
                // Passing "Single" instead of the original sender keeps lower levels out of the
                // "Load" branch, so they do not overwrite the auto-selection with session values.
                orgLevel1Changed("Single", e);
                ddlOrg1.Enabled = true;
            }
            else
            {
                // The blank item at index 0 marks "nothing chosen yet". The next level's handler
                // removes it once a real value is picked, and the PreRender tooltip code skips
                // lists whose first value is blank.
                ddlOrg1.Items.Insert(0, "");
                ddlOrg1.SelectedIndex = 0;
                ddlOrg1.Enabled = true;
                ClearLevel2();
            }

            ddlOrg1.Focus();
        }

        /// <summary>
        /// Same four-way cascade as stateNWCGChanged, one level down, plus a fixed rule: when level
        /// 1 is "2", level 2 is forced to "3" and disabled. That value then forces levels 3 to 5
        /// through the matching rules below ("3" leads to "4", "4" to "5", "5" to "6").
        /// </summary>
        protected void orgLevel1Changed(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null;
            DropDownList ddlOrg1 = null;
            DropDownList ddlOrg2 = null;
            DropDownList ddlOrg3 = null;
            DropDownList ddlOrg4 = null;
            DropDownList ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);
            // Drops the blank placeholder now that a real choice exists, so it cannot be
            // reselected. The list must hold at least one item here.
            if (ddlOrg1.Items[0].ToString() == "") ddlOrg1.Items.RemoveAt(0);

            string stateNWCGID = ddlNWCG.SelectedValue;
            string orgLevel1ID = ddlOrg1.SelectedValue;

            // The option list for each level is filtered by every level above it, so all selected
            // ancestor values are passed and the deeper slots stay empty.
            OlaFilters2 ola = (OlaFilters2)GetCacheOlaFilterList("OlaFilters2", SessionUserID, stateNWCGID, orgLevel1ID, "", "", "", "");

            ddlOrg2.DataSource = ola.GetDataView();
            ddlOrg2.DataBind();

            if (orgLevel1ID == WILDCARD)
            {
                ddlOrg2.SelectedValue = WILDCARD;
                orgLevel2Changed(sender, e);
                ddlOrg2.Enabled = false;
            }
            else if (orgLevel1ID == "2")
            {
                ddlOrg2.SelectedValue = "3";
                orgLevel2Changed(sender, e);
                ddlOrg2.Enabled = false;
            }
            else if (sender.ToString() == "Load")
            {
                string sessionOrgLevel2ID = GetSessionFilterID("2");
                ddlOrg2.SelectedValue = sessionOrgLevel2ID;
                orgLevel2Changed(sender, e);
                ddlOrg2.Enabled = true;
            }
            else if (ddlOrg2.Items.Count == 1)
            {
                ddlOrg2.SelectedIndex = 0;
                orgLevel2Changed("Single", e);
                ddlOrg2.Enabled = true;
            }
            else
            {
                ddlOrg2.Items.Insert(0, "");
                ddlOrg2.SelectedIndex = 0;
                ddlOrg2.Enabled = true;
                ClearLevel3();
            }

            ddlOrg2.Focus();
        }

        protected void orgLevel2Changed(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null;
            DropDownList ddlOrg1 = null;
            DropDownList ddlOrg2 = null;
            DropDownList ddlOrg3 = null;
            DropDownList ddlOrg4 = null;
            DropDownList ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);
            if (ddlOrg2.Items[0].ToString() == "") ddlOrg2.Items.RemoveAt(0);

            string stateNWCGID = ddlNWCG.SelectedValue;
            string orgLevel1ID = ddlOrg1.SelectedValue;
            string orgLevel2ID = ddlOrg2.SelectedValue;

            OlaFilters3 ola = (OlaFilters3)GetCacheOlaFilterList("OlaFilters3", SessionUserID, stateNWCGID, orgLevel1ID, orgLevel2ID, "", "", "");

            ddlOrg3.DataSource = ola.GetDataView();
            ddlOrg3.DataBind();

            // Compares against the literal "1" rather than WILDCARD; both are the same string, so
            // this is the wildcard pass-through.
            if (orgLevel2ID == "1")
            {
                ddlOrg3.SelectedValue = WILDCARD;
                orgLevel3Changed(sender, e);
                ddlOrg3.Enabled = false;
            }
            else if (orgLevel2ID == "3")
            {
                ddlOrg3.SelectedValue = "4";
                orgLevel3Changed(sender, e);
                ddlOrg3.Enabled = false;
            }
            else if (sender.ToString() == "Load")
            {
                string sessionOrgLevel3ID = GetSessionFilterID("3");
                ddlOrg3.SelectedValue = sessionOrgLevel3ID;
                orgLevel3Changed(sender, e);
                ddlOrg3.Enabled = true;
            }
            else if (ddlOrg3.Items.Count == 1)
            {
                ddlOrg3.SelectedIndex = 0;
                orgLevel3Changed("Single", e);
                ddlOrg3.Enabled = true;
            }
            else
            {
                ddlOrg3.Items.Insert(0, "");
                ddlOrg3.SelectedIndex = 0;
                ddlOrg3.Enabled = true;
                // Clearing starts at level 4 and chains down through level 5, so nothing stale
                // remains below the newly blanked level 3.
                ClearLevel4();
            }

            ddlOrg3.Focus();
        }

        protected void orgLevel3Changed(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null;
            DropDownList ddlOrg1 = null;
            DropDownList ddlOrg2 = null;
            DropDownList ddlOrg3 = null;
            DropDownList ddlOrg4 = null;
            DropDownList ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);
            if (ddlOrg3.Items[0].ToString() == "") ddlOrg3.Items.RemoveAt(0);

            string stateNWCGID = ddlNWCG.SelectedValue;
            string orgLevel1ID = ddlOrg1.SelectedValue;
            string orgLevel2ID = ddlOrg2.SelectedValue;
            string orgLevel3ID = ddlOrg3.SelectedValue;

            OlaFilters4 ola = (OlaFilters4)GetCacheOlaFilterList("OlaFilters4", SessionUserID, stateNWCGID, orgLevel1ID, orgLevel2ID, orgLevel3ID, "", "");

            ddlOrg4.DataSource = ola.GetDataView();
            ddlOrg4.DataBind();

            if (orgLevel3ID == "1")
            {
                ddlOrg4.SelectedValue = WILDCARD;
                orgLevel4Changed(sender, e);
                ddlOrg4.Enabled = false;
            }
            else if (orgLevel3ID == "4")
            {
                ddlOrg4.SelectedValue = "5";
                orgLevel4Changed(sender, e);
                ddlOrg4.Enabled = false;
            }
            else if (sender.ToString() == "Load")
            {
                string sessionOrgLevel4ID = GetSessionFilterID("4");
                ddlOrg4.SelectedValue = sessionOrgLevel4ID;
                orgLevel4Changed(sender, e);
                ddlOrg4.Enabled = true;
            }
            else if (ddlOrg4.Items.Count == 1)
            {
                ddlOrg4.SelectedIndex = 0;
                orgLevel4Changed("Single", e);
                ddlOrg4.Enabled = true;
            }
            else
            {
                ddlOrg4.Items.Insert(0, "");
                ddlOrg4.SelectedIndex = 0;
                ddlOrg4.Enabled = true;
                ClearLevel5();
            }

            ddlOrg4.Focus();
        }

        protected void orgLevel4Changed(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null;
            DropDownList ddlOrg1 = null;
            DropDownList ddlOrg2 = null;
            DropDownList ddlOrg3 = null;
            DropDownList ddlOrg4 = null;
            DropDownList ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);
            if (ddlOrg4.Items[0].ToString() == "") ddlOrg4.Items.RemoveAt(0);

            string stateNWCGID = ddlNWCG.SelectedValue;
            string orgLevel1ID = ddlOrg1.SelectedValue;
            string orgLevel2ID = ddlOrg2.SelectedValue;
            string orgLevel3ID = ddlOrg3.SelectedValue;
            string orgLevel4ID = ddlOrg4.SelectedValue;

            OlaFilters5 ola = (OlaFilters5)GetCacheOlaFilterList("OlaFilters5", SessionUserID, stateNWCGID, orgLevel1ID, orgLevel2ID, orgLevel3ID, orgLevel4ID, "");

            ddlOrg5.DataSource = ola.GetDataView();
            ddlOrg5.DataBind();

            // A wildcard or fixed value at level 4 pushes a value into level 5 and finishes the
            // cascade there, which ends in the persons-grid refresh.
            if (orgLevel4ID == "1")
            {
                ddlOrg5.SelectedValue = WILDCARD;
                orgLevel5Changed(sender, e);
                ddlOrg5.Enabled = false;
            }
            else if (orgLevel4ID == "5")
            {
                ddlOrg5.SelectedValue = "6";
                orgLevel5Changed(sender, e);
                ddlOrg5.Enabled = false;
            }
            else if (sender.ToString() == "Load")
            {
                string sessionOrgLevel5ID = GetSessionFilterID("5");
                ddlOrg5.SelectedValue = sessionOrgLevel5ID;
                orgLevel5Changed(sender, e);
                ddlOrg5.Enabled = true;
            }
            else if (ddlOrg5.Items.Count == 1)
            {
                ddlOrg5.SelectedIndex = 0;
                orgLevel5Changed("Single", e);
                ddlOrg5.Enabled = true;
            }
            else
            {
                ddlOrg5.Items.Insert(0, "");
                ddlOrg5.SelectedIndex = 0;
                ddlOrg5.Enabled = true;
                // Level 5 is the last drop-down, so there are no lower levels left to clear.
                ClearTable();
            }

            ddlOrg5.Focus();
        }

        /// <summary>
        /// End of the cascade: every change path eventually reaches this handler, which rebuilds
        /// the persons grid from the final selections on all six levels.
        /// </summary>
        protected void orgLevel5Changed(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null;
            DropDownList ddlOrg1 = null;
            DropDownList ddlOrg2 = null;
            DropDownList ddlOrg3 = null;
            DropDownList ddlOrg4 = null;
            DropDownList ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);
            if (ddlOrg5.Items[0].ToString() == "") ddlOrg5.Items.RemoveAt(0);

            RefreshPersonsGrid();

            this.cbPersonOrg.Focus();
        }

        //******************************************************************************************************
        // CLEAR
        // Clears subsequent dropdowns
        //******************************************************************************************************
        protected void ClearLevel2()
        {
            // Each ClearLevel method empties and disables its own drop-down and then calls the
            // next one down, so ClearLevel2 empties levels 2 to 5. Disabling matters because the
            // PreRender handlers test Enabled before reading Items[0] of a list that may be empty.
            DropDownList ddlNWCG = null;
            DropDownList ddlOrg1 = null;
            DropDownList ddlOrg2 = null;
            DropDownList ddlOrg3 = null;
            DropDownList ddlOrg4 = null;
            DropDownList ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);

            ddlOrg2.Items.Clear();
            ddlOrg2.Enabled = false;

            ClearLevel3();
        }

        protected void ClearLevel3()
        {
            DropDownList ddlNWCG = null;
            DropDownList ddlOrg1 = null;
            DropDownList ddlOrg2 = null;
            DropDownList ddlOrg3 = null;
            DropDownList ddlOrg4 = null;
            DropDownList ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);

            ddlOrg3.Items.Clear();
            ddlOrg3.Enabled = false;

            ClearLevel4();
        }

        protected void ClearLevel4()
        {
            DropDownList ddlNWCG = null;
            DropDownList ddlOrg1 = null;
            DropDownList ddlOrg2 = null;
            DropDownList ddlOrg3 = null;
            DropDownList ddlOrg4 = null;
            DropDownList ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);

            ddlOrg4.Items.Clear();
            ddlOrg4.Enabled = false;

            ClearLevel5();
        }

        protected void ClearLevel5()
        {
            DropDownList ddlNWCG = null;
            DropDownList ddlOrg1 = null;
            DropDownList ddlOrg2 = null;
            DropDownList ddlOrg3 = null;
            DropDownList ddlOrg4 = null;
            DropDownList ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);

            ddlOrg5.Items.Clear();
            ddlOrg5.Enabled = false;
        }

        protected void ClearTable()
        {
        }

        //******************************************************************************************************
        // MANAGE GRID
        // Gets data from db, assigns data source to grid, binds grid
        //******************************************************************************************************
        //******************************************************************************************************
        // ASSOCIATED PERSONS
        // 1-Get data from db
        // 2-Assign data source to grid: gridViewPersons
        // 3-Bind the grid
        //******************************************************************************************************
        protected virtual void RefreshPersonsGrid()
        {
            // The person query uses the raw SelectedValue of each level (see
            // GetPersonsGridListSource), unlike the export, which cleans wildcards to empty
            // strings.
            ListSource ls = GetPersonsGridListSource();
            DataView myDataView = ls.GetGridDataView();
            // Sorting by name and filtering out PersonID -1 here fixes the row order that
            // setExportParams relies on when it pairs grid rows with DataKeys by index.
            myDataView.Sort = "FullName ASC";
            myDataView.RowFilter = "PersonID <> -1";
            this.gridViewPersons.DataSource = myDataView;
            this.gridViewPersons.DataBind();
        }

        protected ListSource GetPersonsGridListSource()
        {
            IqsPersons ipl = new IqsPersons();

            // Raw selected values are copied, so a wildcard stays "1" and a blank placeholder
            // stays an empty string.
            ipl.StateNWCGID = ddlStateNWCG.SelectedValue;
            ipl.OrgLevel1ID = ddlOrgLevel1.SelectedValue;
            ipl.OrgLevel2ID = ddlOrgLevel2.SelectedValue;
            ipl.OrgLevel3ID = ddlOrgLevel3.SelectedValue;
            ipl.OrgLevel4ID = ddlOrgLevel4.SelectedValue;
            ipl.OrgLevel5ID = ddlOrgLevel5.SelectedValue;

            return ipl;
        }

        //*************************************************************************************************
        // ADD FILTER TOOLTIPS
        // Adds tool tips to the enabled, populated filter dropdowns
        //*************************************************************************************************
        protected void ddlNWCG_PreRender(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null;
            DropDownList ddlOrg1 = null;
            DropDownList ddlOrg2 = null;
            DropDownList ddlOrg3 = null;
            DropDownList ddlOrg4 = null;
            DropDownList ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);

            // Rebuilds the same level-0 filter list that populateOrgs bound, so the tooltips line
            // up with the items shown.
            OlaFilters0 ola = GetCacheOlaFilterList("OlaFilters0", SessionUserID, "", "", "", "", "", "");
            DataView dv = ola.GetDataView();
            AddFilterToolTips(ddlNWCG, dv);
        }

        protected void ddlLevel1_PreRender(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null;
            DropDownList ddlOrg1 = null;
            DropDownList ddlOrg2 = null;
            DropDownList ddlOrg3 = null;
            DropDownList ddlOrg4 = null;
            DropDownList ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);

            // Enabled is tested first. Cleared levels are disabled and empty, so short-circuiting
            // keeps Items[0] from being read on an empty list. A blank first value means the
            // placeholder is showing, and no tooltips are added then.
            if (ddlOrg1.Enabled == true && ddlOrg1.Items[0].Value != "")
            {
                string stateNWCGID = ddlNWCG.SelectedValue;
                // The filter arguments repeat those of the matching change handler, so the data
                // view describes the same options the list was bound to.
                OlaFilters1 ola = (OlaFilters1)GetCacheOlaFilterList("OlaFilters1", SessionUserID, stateNWCGID, "", "", "", "", "");
                DataView dv = ola.GetDataView();
                AddFilterToolTips(ddlOrg1, dv);
            }
        }

        protected void ddlLevel2_PreRender(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null;
            DropDownList ddlOrg1 = null;
            DropDownList ddlOrg2 = null;
            DropDownList ddlOrg3 = null;
            DropDownList ddlOrg4 = null;
            DropDownList ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);

            if (ddlOrg2.Enabled == true && ddlOrg2.Items[0].Value != "")
            {
                string stateNWCGID = ddlNWCG.SelectedValue;
                string orgLevel1ID = ddlOrg1.SelectedValue;

                OlaFilters2 ola = (OlaFilters2)GetCacheOlaFilterList("OlaFilters2", SessionUserID, stateNWCGID, orgLevel1ID, "", "", "", "");
                DataView dv = ola.GetDataView();
                AddFilterToolTips(ddlOrg2, dv);
            }
        }

        protected void ddlLevel3_PreRender(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null;
            DropDownList ddlOrg1 = null;
            DropDownList ddlOrg2 = null;
            DropDownList ddlOrg3 = null;
            DropDownList ddlOrg4 = null;
            DropDownList ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);

            if (ddlOrg3.Enabled == true && ddlOrg3.Items[0].Value != "")
            {
                string stateNWCGID = ddlNWCG.SelectedValue;
                string orgLevel1ID = ddlOrg1.SelectedValue;
                string orgLevel2ID = ddlOrg2.SelectedValue;

                OlaFilters3 ola = (OlaFilters3)GetCacheOlaFilterList("OlaFilters3", SessionUserID, stateNWCGID, orgLevel1ID, orgLevel2ID, "", "", "");
                DataView dv = ola.GetDataView();
                AddFilterToolTips(ddlOrg3, dv);
            }
        }

        protected void ddlLevel4_PreRender(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null;
            DropDownList ddlOrg1 = null;
            DropDownList ddlOrg2 = null;
            DropDownList ddlOrg3 = null;
            DropDownList ddlOrg4 = null;
            DropDownList ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);

            if (ddlOrg4.Enabled == true && ddlOrg4.Items[0].Value != "")
            {
                string stateNWCGID = ddlNWCG.SelectedValue;
                string orgLevel1ID = ddlOrg1.SelectedValue;
                string orgLevel2ID = ddlOrg2.SelectedValue;
                string orgLevel3ID = ddlOrg3.SelectedValue;

                OlaFilters4 ola = (OlaFilters4)GetCacheOlaFilterList("OlaFilters4", SessionUserID, stateNWCGID, orgLevel1ID, orgLevel2ID, orgLevel3ID, "", "");
                DataView dv = ola.GetDataView();
                AddFilterToolTips(ddlOrg4, dv);
            }
        }

        protected void ddlLevel5_PreRender(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null;
            DropDownList ddlOrg1 = null;
            DropDownList ddlOrg2 = null;
            DropDownList ddlOrg3 = null;
            DropDownList ddlOrg4 = null;
            DropDownList ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);

            if (ddlOrg5.Enabled == true && ddlOrg5.Items[0].Value != "")
            {
                string stateNWCGID = ddlNWCG.SelectedValue;
                string orgLevel1ID = ddlOrg1.SelectedValue;
                string orgLevel2ID = ddlOrg2.SelectedValue;
                string orgLevel3ID = ddlOrg3.SelectedValue;
                string orgLevel4ID = ddlOrg4.SelectedValue;

                OlaFilters5 ola = (OlaFilters5)GetCacheOlaFilterList("OlaFilters5", SessionUserID, stateNWCGID, orgLevel1ID, orgLevel2ID, orgLevel3ID, orgLevel4ID, "");
                DataView dv = ola.GetDataView();
                AddFilterToolTips(ddlOrg5, dv);
            }
        }

        private string cleanOrgParam(DropDownList ddlOrg)
        {
            // Maps the wildcard to an empty string. Any other selection, including the blank
            // placeholder, is returned as it is.
            if (ddlOrg.SelectedValue == WILDCARD)
            {
                return "";
            }
            else
            {
                return ddlOrg.SelectedValue;
            }
        }

        protected void selectAllPersons(object sender, System.EventArgs e)
        {
            // GridView.Rows holds only the rows rendered in the current page, so only those
            // checkboxes change.
            foreach (GridViewRow row in this.gridViewPersons.Rows)
            {
                CheckBox checkBox = (CheckBox)row.Cells[0].Controls[0];
                if (checkBox != null)
                {
                    checkBox.Checked = true;
                }
            }
        }

        protected void selectNonePersons(object sender, System.EventArgs e)
        {
            foreach (GridViewRow row in this.gridViewPersons.Rows)
            {
                // Mirrors selectAllPersons, unticking the checkbox in cell 0 of each rendered row;
                // setExportParams will then find none selected unless some are ticked again.
                CheckBox checkBox = (CheckBox)row.Cells[0].Controls[0];
                if (checkBox != null)
                {
                    checkBox.Checked = false;
                }
            }
        }
    }   // partial class wfExportData
} // namespace TorveLia
