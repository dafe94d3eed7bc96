/*
 * Runs a multi-step web import of experience records from a tab-separated export file. The upload
 * step parses and checks each line into ImportExperience records kept in ViewState. The incident
 * step lets the user match each distinct incident to an existing one or leave it to be created.
 * The record step narrows the records by the person's organization, using a five-level dropdown
 * cascade whose choices are saved through SetSessionFilterID. The final step creates missing
 * incidents once per display name, inserts or updates each checked experience, saves a JSON log
 * and builds a Crystal Reports document; a separate log view lists, pages and reopens earlier
 * logs.
 */
using SelraLin;
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using LORNEVO;

namespace TorveLia
{
    /// <summary>
    /// Import person experience from a ROSS Export file
    /// </summary>
    public partial class wf63ImportExperience : BasePage
    {
        /// <summary>
        /// Result text that filterPersons writes when a person falls outside the selected
        /// organization filter. It is also the exact value that method compares against to undo
        /// that failure, so records failed for any other reason carry a different Result and are
        /// never revived by the filter.
        /// </summary>
        private const string NOTINOLA = "The person was not in the selected OLA.";
        #region Page Events

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request resets the view; on postbacks the MultiView keeps whichever
            // step the handlers last chose, so the wizard position survives round trips.
            if (!IsPostBack)
            {
                mvFilter.SetActiveView(viewImportFile);
                fileImport.Focus();
            }
        }

        /// <summary>
        /// Upload handler for the first step. It accepts names ending in csv or xls, decodes the
        /// bytes as ASCII and splits them into lines on newline. If the header check passes, each
        /// data line becomes an ImportExperience whose Success and Result come from a chain of
        /// checks where the first failure wins. Every parsed record, passing or failing, is kept so
        /// the final log reports every line. A file with an accepted name but no bytes produces no
        /// alert and no change.
        /// </summary>
        protected void uploadPersons(object sender, EventArgs e)
        {
            // Hides any log grid left open from the log view so the import steps start without it.
            phLogsGrid.Visible = false;
            if (System.Text.RegularExpressions.Regex.IsMatch(fileImport.FileName, ".csv$") ||
                System.Text.RegularExpressions.Regex.IsMatch(fileImport.FileName, ".xls$"))
            {
                if (fileImport.FileBytes != null && fileImport.FileBytes.Length > 0)
                {
                    System.Text.ASCIIEncoding asv = new System.Text.ASCIIEncoding();
                    string s = asv.GetString(fileImport.FileBytes);
                    string[] lines = s.Split('\n');
                    // Ensure that this is a ROSS Experience export file
                    if (ImportExperience.IsFileValid(lines))
                    {  
                        // The cached lookup lists are handed to each ImportExperience constructor
                        // so the record can fill its IDs; the checks below then read only those
                        // IDs and the parsed date.
                        Jobs jobs = (Jobs)GetCacheList("Jobs");
                        ExperienceTypes exps = (ExperienceTypes)GetCacheList("ExperienceTypes");
                        HazardTypes hazards = (HazardTypes)GetCacheList("HazardTypes");
                        DispatchOrgs dispatchOrgs = (DispatchOrgs)GetCacheList("DispatchOrgs");
                        Providers dispatchAreas = (Providers)GetCacheList("Providers");
                        IqsPersons persons = (IqsPersons)GetCacheList("IqsPersons");

                        // Holds every parsed line's record in file order until it is sorted and
                        // stored in ViewState.
                        List<ImportExperience> experienceRecords = new List<ImportExperience>();

                        //Start at first row after the headers
                        for (int i = 1; i < lines.Length; i++)
                        {
                            // Blank lines and lines without at least one tab are skipped outright
                            // and never appear in the results. Trim also removes a carriage return
                            // left when Windows line endings are split on newline only.
                            if (lines[i].Trim() != "" && lines[i].Split('\t').Length > 1)
                            {
                                ImportExperience exp = new ImportExperience(lines[i].Trim(), jobs, exps, hazards,
                                    persons, dispatchOrgs, dispatchAreas);

                                // Checks run in a fixed order and stop at the first failure, so a
                                // line with both an unknown job and an unknown person reports only
                                // the job. Both -1 and 0 count as a missing job.
                                if (exp.JobID == -1 || exp.JobID == 0)
                                {
                                    exp.Success = false;
                                    exp.Result = "Job " + exp.JobCode + " not found.";
                                }
                                else if (!EntryExists.doesEntryExist("Persons", "ClearingHouseID", exp.ResourceClearingHouseID, null, null))
                                {
                                    // This is the only check that calls out to EntryExists, once
                                    // per line; the others read values already on the record.
                                    exp.Success = false;
                                    exp.Result = "Person not found with Clearinghouse ID: " + exp.ResourceClearingHouseID;
                                }
                                else if (exp.ExperienceTypeID == -1)
                                {
                                    exp.Success = false;
                                    exp.Result = "Experience Type " + exp.ExperienceTypeName + " not found.";
                                }
                                else if (exp.StartDate == DateTime.MinValue)
                                {
                                    // DateTime.MinValue is the value this page treats as no date,
                                    // here and wherever it formats dates later.
                                    exp.Success = false;
                                    exp.Result = "Experience Date not valid.";
                                }
                                else
                                {
                                    // Success here means only that the lookups resolved;
                                    // filterPersons may still flip it for the organization filter,
                                    // and performFinalImport sets it again from the save outcome.
                                    exp.Success = true;
                                }
                                // Failing records are added too: they never reach the grids, which
                                // show only Success records, but they stay in the list that is
                                // counted and logged at the end.
                                experienceRecords.Add(exp);
                            }
                        }

                        // No comparer is passed, so this uses ImportExperience's own default
                        // ordering rather than the grid's sort settings.
                        experienceRecords.Sort();
                        // ViewState carries the list across every later postback, so
                        // ImportExperience must be serializable, and every handler that reads this
                        // key depends on it having been set here.
                        ViewState["ImportedExperience"] = experienceRecords;
                        mvFilter.SetActiveView(viewSelectIncidents);
                        // On this first pass the incident grid is still empty, so filterIncidents
                        // has no earlier picks to keep and binds fresh rows.
                        filterIncidents();
                    }
                    else
                    {
                        CreateNotificationAlert("The file is not a valid ROSS Experience export file.");
                    }
                }
            }
            else
            {
                // A wrong extension is the only case that gets this alert; a right extension with
                // bad content gets the other alert above.
                CreateNotificationAlert("The file must be in the correct format.");
            }
        }

        /// <summary>
        /// Reduces records to one per incident by matching IncidentName and IncidentNumber
        /// case-insensitively and keeping the first record seen. If the kept record has no
        /// IncidentID but a later duplicate has one, the ID is copied onto the kept record. Because
        /// ImportExperience is a reference type, that copy changes the same object held in the
        /// caller's list. Example: [A/X-1 ID 0, a/x-1 ID 42, B/Y-2 ID 0] yields two entries, with
        /// the A entry now carrying 42.
        /// </summary>
        private List<ImportExperience> filterDuplicateIncidents(List<ImportExperience> experienceRecords)
        {
            List<ImportExperience> uniqueExperienceRecords = new List<ImportExperience>();
            for (int i = 0; i < experienceRecords.Count; i++)
            {
                bool exists = false;
                // A linear scan of the kept list runs for each record, so the work grows with the
                // square of the record count.
                for (int j = 0; j < uniqueExperienceRecords.Count; j++)
                {
                    if (experienceRecords[i].IncidentName.ToUpper() == uniqueExperienceRecords[j].IncidentName.ToUpper() &&
                        experienceRecords[i].IncidentNumber.ToUpper() == uniqueExperienceRecords[j].IncidentNumber.ToUpper())
                    {
                        exists = true;
                        // Only fills a missing ID; an ID the kept record already has is never
                        // replaced by a later duplicate's.
                        if (uniqueExperienceRecords[j].IncidentID == 0 && experienceRecords[i].IncidentID != 0)
                        {
                            uniqueExperienceRecords[j].IncidentID = experienceRecords[i].IncidentID;

                        }
                        break;
                    }
                }
                if (!exists)
                {
                    uniqueExperienceRecords.Add(experienceRecords[i]);
                }

            }
            // Sorted again so the incident grid shows a stable order regardless of which duplicate
            // was kept first.
            uniqueExperienceRecords.Sort();
            return uniqueExperienceRecords;
        }

        /// <summary>
        /// Drops the parsed records and returns to the upload step; the grids keep their old rows
        /// until the next upload rebinds them.
        /// </summary>
        protected void cancelImport(object sender, EventArgs e)
        {
            ViewState["ImportedExperience"] = null;
            mvFilter.SetActiveView(viewImportFile);
        }

        /// <summary>
        /// Submit handler for the second step. It copies each incident row's choices onto every
        /// record whose IncidentDisplayName matches that row's first cell. Choosing an existing
        /// incident sets IncidentID and the type. Leaving the empty create-new entry takes only the
        /// type, if one is picked. Job hazards are then checked for Success records, and the org
        /// dropdowns are filled for the third step.
        /// </summary>
        protected void importIncidents(object sender, EventArgs e)
        {
            List<ImportExperience> importedExperience = new List<ImportExperience>();

            // A missing list, for example after cancelImport, leaves the empty list so both loops
            // below do nothing.
            if (ViewState["ImportedExperience"] != null)
            {
                importedExperience = (List<ImportExperience>)ViewState["ImportedExperience"];
            }
            foreach (ImportExperience exp in importedExperience)
            {
                // Rows are matched by their visible text rather than a data key, ignoring case and
                // surrounding spaces, so the first cell must render the display name exactly; the
                // first matching row wins.
                for (int i = 0; i < gridIncidents.Rows.Count; i++)
                {
                    string incidentName = gridIncidents.Rows[i].Cells[0].Text;
                    if (exp.IncidentDisplayName.ToUpper() == incidentName.Trim().ToUpper())
                    {
                        // Cell 4 holds the association list whose empty value is the create-new
                        // entry added in gridIncidents_RowDataBound.
                        DropDownList ddlAssocIncident = (DropDownList)gridIncidents.Rows[i].Cells[4].Controls[0];
                        if (ddlAssocIncident.SelectedValue != "")
                        {
                            exp.IncidentID = Convert.ToInt32(ddlAssocIncident.SelectedValue);

                            // When an incident is chosen, the type is read without an empty check,
                            // so the type list is expected to hold a numeric selection in that
                            // case.
                            DropDownList incidentTypeList = (DropDownList)gridIncidents.Rows[i].Cells[3].Controls[0];
                            exp.IncidentTypeID = Convert.ToInt32(incidentTypeList.SelectedValue);
                            exp.IncidentType = incidentTypeList.SelectedItem.Text;
                        }
                        else
                        {
                            DropDownList incidentTypeList = (DropDownList)gridIncidents.Rows[i].Cells[3].Controls[0];
                            if (incidentTypeList.SelectedValue != "")
                            {
                                exp.IncidentTypeID = Convert.ToInt32(incidentTypeList.SelectedValue);
                                exp.IncidentType = incidentTypeList.SelectedItem.Text;
                            }
                        }

                        break;
                    }
                }
            }

            // validateJobHazard runs only for records still marked Success, using the cached job
            // list; its effects are kept in the list saved back below.
            Jobs jobs = (Jobs)GetCacheList("Jobs");
            foreach (ImportExperience exp in importedExperience)
            {
                if (exp.Success)
                {
                    exp.validateJobHazard(jobs);
                }
            }
            // Saved back because the loops above changed the record objects, and the next postback
            // rebuilds the list from ViewState rather than from this variable.
            ViewState["ImportedExperience"] = importedExperience;

            //Assign dropdowns
            populateOrgs(ddlNWCGFilter, ddlOrgFilter1, ddlOrgFilter2, ddlOrgFilter3, ddlOrgFilter4, ddlOrgFilter5);
            // The experience grid for this step is bound by filterPersons, which is reached only
            // through the org cascade; if populateOrgs finds no saved selection, the grid keeps
            // whatever it last showed.
            mvFilter.SetActiveView(viewSelectRecords);
            btnPerformImport.Focus();
        }

        /// <summary>
        /// Final step. For each checked grid row that has an evaluation chosen, it finds every
        /// record with that row's RequestID, creates the record's incident if needed, then inserts
        /// or updates an Experience built from the row's inputs. Each touched record gets Success
        /// and Result set, and unchecked rows get "Not selected for import.". Records that never
        /// reached the grid keep their earlier failure. Counts, the JSON log and the report follow,
        /// and the page returns to the upload step.
        /// </summary>
        protected void performFinalImport(object sender, EventArgs e)
        {

            // This maps IncidentDisplayName to the ID returned by Insert, so records that share a
            // new incident create it only once. A failed insert is also stored, with its
            // non-positive code. Later records for the same name then keep IncidentID 0 and are
            // reported as not associated with an incident.
            Dictionary<string, int> createdIncidents = new Dictionary<string, int>();
            Jobs jobs = (Jobs)GetCacheList("Jobs");
            DataTable dtJobs = jobs.GetDataTable();
            List<ImportExperience> experienceList = new List<ImportExperience>();

            if (ViewState["ImportedExperience"] != null)
            {
                experienceList = (List<ImportExperience>)ViewState["ImportedExperience"];
            }

            //Get selected experience entries
            for (int i = 0; i < gridExperience.Rows.Count; i++)
            {
                // Controls are found by fixed cell and control positions that must match the grid
                // markup: checkbox in cell 0, type in 4, job in 5, operational periods in 7,
                // evaluation in 8, quality in 9, and the comment box inside a container in cell
                // 10. The same positions are used in storeGridInputs, restoreGridInputs and
                // gridExperience_RowDataBound, so a column change must be made in all four places.
                CheckBox chkInclude = (CheckBox)gridExperience.Rows[i].Cells[0].Controls[0];
                DropDownList ddlExperienceType = (DropDownList)gridExperience.Rows[i].Cells[4].Controls[0];
                DropDownList ddlJob = (DropDownList)gridExperience.Rows[i].Cells[5].Controls[0];
                DropDownList ddlEvaluation = (DropDownList)gridExperience.Rows[i].Cells[8].Controls[1];
                TextBox txtQuality = (TextBox)gridExperience.Rows[i].Cells[9].Controls[1];
                TextBox txtOps = (TextBox)gridExperience.Rows[i].Cells[7].Controls[1];
                TextBox txtComments = (TextBox)gridExperience.Rows[i].Cells[10].Controls[3].Controls[1];
                // A checked row with no evaluation chosen is treated as not selected and falls to
                // the else branch.
                if (chkInclude != null && chkInclude.Checked &&
                    ddlEvaluation.SelectedValue != "")
                {
                    // RequestID comes from the grid's DataKeys, so the grid's key names must
                    // include it. The loop below does not break, so several records sharing one
                    // RequestID are all saved with this row's inputs.
                    int requestID = Convert.ToInt32(gridExperience.DataKeys[i]["RequestID"].ToString());
                    foreach (ImportExperience exp in experienceList)
                    {
                        if (exp.RequestID == requestID)
                        {
                            // IncidentID 0 means no existing incident was chosen or matched in the
                            // earlier steps, so one is created from the record's own incident
                            // fields.
                            if (exp.IncidentID == 0)
                            {
                                //create the incident
                                if (createdIncidents.ContainsKey(exp.IncidentDisplayName))
                                {
                                    int createdID = Convert.ToInt32(createdIncidents[exp.IncidentDisplayName]);
                                    if (createdID > 0)
                                    {
                                        exp.IncidentID = createdID;
                                    }
                                }
                                else
                                {
                                    Incident incident = new Incident();
                                    // The type comes from the choice made in importIncidents or
                                    // the match found in gridIncidents_RowDataBound, and it is
                                    // passed as a string.
                                    incident.HazardTypeID = exp.IncidentTypeID.ToString();
                                    incident.IncidentName = exp.IncidentName;
                                    incident.IncidentNumber = exp.IncidentNumber;
                                    // When the record has no initial date, the incident is
                                    // inserted without a start date.
                                    if (exp.IncidentInitialDate != DateTime.MinValue)
                                    {
                                        incident.StartDate = exp.IncidentInitialDate.ToShortDateString();
                                    }

                                    incident.Insert();

                                    // A positive ReturnCode is the new incident's ID; any other
                                    // value counts as failure, and its ErrorMessage becomes the
                                    // record's Result.
                                    if (incident.ReturnCode > 0)
                                    {
                                        exp.IncidentID = (int)incident.ReturnCode;
                                    }
                                    else
                                    {
                                        exp.Success = false;
                                        exp.Result = incident.ErrorMessage;
                                    }
                                    // The name is added even after a failed insert, so later
                                    // records with the same name do not retry the insert.
                                    createdIncidents.Add(exp.IncidentDisplayName, Convert.ToInt32(incident.ReturnCode));
                                }
                            }

                            // A record reaches the save only with an incident ID; a failed
                            // creation, new or remembered, leaves 0 and goes to the else branch.
                            if (exp.IncidentID != 0)
                            {
                                //Save the experience entry
                                Experience x = new Experience();
                                x.Comments = txtComments.Text;
                                x.OperationalPeriods = txtOps.Text;
                                x.Quality = txtQuality.Text;
                                // The date is set only when present; otherwise the Experience
                                // keeps its own default.
                                if (exp.StartDate != DateTime.MinValue) { x.ExperienceDate = exp.StartDate.ToShortDateString(); } 
                                x.ExperienceType = exp.ExperienceTypeName;
                                if (exp.ExperienceTypeID != -1)
                                {
                                    x.ExperienceTypeID = exp.ExperienceTypeID.ToString();
                                }
                                x.IncidentID = exp.IncidentID.ToString();
                                x.JobID = ddlJob.SelectedValue;
                                // The type and job actually saved come from the row's dropdowns,
                                // so edits in the grid win over the parsed values; the record is
                                // updated to match so the log shows what was saved.
                                x.ExperienceTypeID = ddlExperienceType.SelectedValue; 
                                exp.ExperienceTypeID = Convert.ToInt32(ddlExperienceType.SelectedValue);
                                exp.ExperienceTypeName = ddlExperienceType.SelectedItem.Text;
                                exp.JobID = Convert.ToInt32(ddlJob.SelectedValue);
                                // Looks up the chosen job in the cached job grid table by
                                // comparing JobID as text, to fill the hazard abbreviation and
                                // title shown in the log.
                                var result = jobs.GetGridDataTable().Rows.Cast<DataRow>().Where(r => r["JobID"].ToString().Equals(exp.JobID.ToString())).FirstOrDefault();

                                exp.JobHazardType = result["HazardAbbr"].ToString();
                                exp.JobName = result["Title"].ToString();
                                // A non-zero ExperienceID makes this an update of an existing
                                // entry; below, an ItemID of "0" selects Insert and any other
                                // value selects Update.
                                if (exp.ExperienceID != 0)
                                {
                                    x.ItemID = exp.ExperienceID.ToString();
                                }
                                if (ddlEvaluation.SelectedValue != "")
                                {
                                    x.EvaluationID = ddlEvaluation.SelectedValue;
                                }
                                x.PersonID = exp.PersonID.ToString();
                                x.RequestID = exp.RequestID.ToString();
                                x.UserID = base.SessionUserID;

                                if (x.ItemID == "0")
                                {
                                    x.Insert();
                                }
                                else 
                                {
                                    x.Update();
                                }

                                // Only -1 is treated as a save failure; any other ReturnCode
                                // counts as saved.
                                if (x.ReturnCode == -1)
                                {
                                    exp.Success = false;
                                    exp.Result = x.ErrorMessage;
                                }
                                else
                                {
                                    // MaintainQuals runs after each successful save; a non-empty
                                    // message replaces the success text, but the record still
                                    // counts as imported.
                                    string msg = x.MaintainQuals();
                                    if (!string.IsNullOrEmpty(msg))
                                    {
                                        exp.Result = msg;
                                    }
                                    else
                                    {
                                        exp.Result = "Successfully Imported";
                                    }
                                    
                                    exp.Success = true;
                                }
                            }
                            else
                            {
                                exp.Success = false;
                                // Keeps an earlier message, such as the incident insert error,
                                // instead of overwriting it with the generic one.
                                if (string.IsNullOrEmpty(exp.Result)) { exp.Result = "Could not be associated with an incident."; }
                            }
                        }
                    }
                }
                else
                {
                    // Rows left unchecked or without an evaluation mark every record with this
                    // RequestID as not imported, overwriting any earlier Result.
                    int requestId = Convert.ToInt32(gridExperience.DataKeys[i]["RequestID"].ToString());
                    foreach (ImportExperience exp in experienceList)
                    {
                        if (exp.RequestID == requestId)
                        {
                            exp.Success = false;
                            exp.Result = "Not selected for import.";
                        }
                    }

                }
            }

            // Sorted with the default ordering before counting, so the log and the report list
            // records in that order.
            experienceList.Sort();

            // One count record covers the whole run, and every record in the list adds to exactly
            // one of the two totals, including those that failed at upload or under the
            // organization filter. Example: 10 records of which 7 saved gives 7 and 3.
            ImportExperienceCount countRec = new ImportExperienceCount();
            //get counts
            foreach (ImportExperience importRec in experienceList)
            {
                if (importRec.Success)
                {
                    countRec.TotalSuccessCount += 1;
                }
                else
                {
                    countRec.TotalFailureCount += 1;
                }
            }

            // Wrapped in a list because both the report table and the JSON log take it as a
            // collection of rows.
            List<ImportExperienceCount> countList = new List<ImportExperienceCount>();
            countList.Add(countRec);
            //Create Log

            saveLog(experienceList, countList);

            // The same document is stored under two keys: ImportResultsDoc is what downloadReport
            // exports, and ReportDoc is the key gridLogs_RowCommand also sets before opening the
            // report display page.
            CrystalDecisions.CrystalReports.Engine.ReportDocument doc = CreateLogReport(experienceList, countList);
            Session["ImportResultsDoc"] = doc;
            Session["ReportDoc"] = doc;
            // Only the success total switches between singular and plural; with 1 success and 4
            // failures the label reads "1 record was successfully imported. 4 records were not
            // imported."
            if (countRec.TotalSuccessCount == 1)
            {
                lblRecordCount.Text = countRec.TotalSuccessCount.ToString() + " record was successfully imported. " + countRec.TotalFailureCount.ToString() +
                                        " records were not imported.";
            }
            else
            {
                lblRecordCount.Text = countRec.TotalSuccessCount.ToString() + " records were successfully imported. " + countRec.TotalFailureCount.ToString() +
                                        " records were not imported.";
            }
            phResults.Visible = true;

            // Returns to the upload step with the results panel shown, ready for another file;
            // ViewState still holds the last list until a new upload replaces it.
            mvFilter.SetActiveView(viewImportFile);
        }

        /// <summary>
        /// Builds a Crystal Reports document from a report file under the application's Reports
        /// folder. Table 0 gets the experience records and table 1 the count record, so the list
        /// types and their order must match the tables defined in that report. Used both right
        /// after an import and when reopening a saved log.
        /// </summary>
        private CrystalDecisions.CrystalReports.Engine.ReportDocument CreateLogReport(List<ImportExperience> experienceList, List<ImportExperienceCount> countList)
        {
            CrystalDecisions.CrystalReports.Engine.ReportDocument objRpt =
                ReportFactory.CreateReportForCrystalReportViewer<CrystalDecisions.CrystalReports.Engine.ReportDocument>(this);
            objRpt.Load(Request.PhysicalApplicationPath + "\\Reports\\rptImportRossExperienceResults.rpt");

            objRpt.Database.Tables[0].SetDataSource(experienceList);
            objRpt.Database.Tables[1].SetDataSource(countList);

            return objRpt;
        }

        /// <summary>
        /// Saves the import results log
        /// </summary>
        /// <param name="experienceList"></param>
        /// <param name="countList"></param>
        private void saveLog(List<ImportExperience> experienceList, List<ImportExperienceCount> countList)
        {
            // Both lists are stored as JSON text, and gridLogs_RowCommand turns the same columns
            // back into these types, so renaming properties of ImportExperience or
            // ImportExperienceCount changes what older logs can restore.
            RossImportExperienceLog log = new RossImportExperienceLog();
            log.ExperienceList = Newtonsoft.Json.JsonConvert.SerializeObject(experienceList);
            log.CountList = Newtonsoft.Json.JsonConvert.SerializeObject(countList);
            // The importing user is stored as the session user ID in text form.
            log.ImportedBy = base.SessionUserID.ToString();
            log.Update();
        }

        /// <summary>
        /// Exports the results of the last import in this session as a PDF attachment named
        /// ImportROSSLog; performFinalImport must have stored ImportResultsDoc first.
        /// </summary>
        protected void downloadReport(object sender, EventArgs e)
        {
            CrystalDecisions.CrystalReports.Engine.ReportDocument doc = (CrystalDecisions.CrystalReports.Engine.ReportDocument)Session["ImportResultsDoc"];
            doc.ExportToHttpResponse(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, Response, true, "ImportROSSLog");
        }

        #endregion

        #region Person Filter

        /// <summary>
        /// Checks every row's include box. This changes only what is on the page; the records in
        /// ViewState are untouched until performFinalImport reads the boxes.
        /// </summary>
        protected void selectAllExperience(object sender, EventArgs e)
        {
            foreach (GridViewRow gridRow in gridExperience.Rows)
            {
                CheckBox chkInclude = (CheckBox)gridRow.Cells[0].Controls[0];
                if (chkInclude != null)
                {
                    chkInclude.Checked = true;
                }
            }
        }

        /// <summary>
        /// Same as selectAllExperience, but clears every box.
        /// </summary>
        protected void selectNoExperience(object sender, EventArgs e)
        {
            foreach (GridViewRow gridRow in gridExperience.Rows)
            {
                CheckBox chkInclude = (CheckBox)gridRow.Cells[0].Controls[0];
                if (chkInclude != null)
                {
                    chkInclude.Checked = false;
                }
            }
        }

        /// <summary>
        /// Snapshot of one experience row's user inputs, keyed by RequestID as text.
        /// storeGridInputs takes it before a rebind and restoreGridInputs writes it back, so
        /// sorting or refiltering does not lose unsaved edits.
        /// </summary>
        public struct RowInfo
        {
            public string RequestID;
            public bool Selected;
            public string Evaluation;
            public string Quality;
            public string Comments;
            public string OP;
            public string ExperienceType;
        }
        /// <summary>
        /// Fills each data row's lists from cached lookups and preselects the record's values;
        /// header and footer rows are skipped. Setting SelectedValue to a value missing from the
        /// bound list throws, so each record's ExperienceTypeID and JobID must be among the cached
        /// IDs.
        /// </summary>
        protected void gridExperience_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // DataItem is the ImportExperience object from the list bound in filterPersons or
                // gridExperience_Sorting.
                ImportExperience exp = (ImportExperience)e.Row.DataItem;

                //Experience Type
                DropDownList ddlExperienceType = (DropDownList)e.Row.Cells[4].Controls[0];
                if (ddlExperienceType != null)
                {
                    ExperienceTypes exps = (ExperienceTypes)GetCacheList("ExperienceTypes");
                    ddlExperienceType.DataSource = exps.GetDataTable();
                    ddlExperienceType.DataTextField = "CodeAbbrev";
                    ddlExperienceType.DataValueField = "CodeID";
                    ddlExperienceType.DataBind();
                    ddlExperienceType.SelectedValue = exp.ExperienceTypeID.ToString();
                }

                //Job
                DropDownList ddlJobList = (DropDownList)e.Row.Cells[5].Controls[0];
                if (ddlJobList != null)
                {
                    Jobs jobs = (Jobs)GetCacheList("Jobs");
                    ddlJobList.DataSource = jobs.GetDataTable();
                    ddlJobList.DataTextField = "JobHazardTitle";
                    ddlJobList.DataValueField = "JobID";
                    ddlJobList.DataBind();
                    ddlJobList.SelectedValue = exp.JobID.ToString();
                }

                //OPS
                TextBox txtOps = (TextBox)e.Row.Cells[7].Controls[1];
                // A text of -1 in the operational periods box is shown as empty.
                if (txtOps.Text == "-1") { txtOps.Text = ""; }

                //Evaluation
                DropDownList ddlEvaluationList = (DropDownList)e.Row.Cells[8].Controls[1];
                if (ddlEvaluationList != null)
                {
                    EvaluationTypes pes = (EvaluationTypes)GetCacheList("EvaluationTypes");
                    ddlEvaluationList.DataSource = pes.GetDataTable();
                    ddlEvaluationList.DataTextField = "CodeAbbrev";
                    ddlEvaluationList.DataValueField = "CodeID";
                    ddlEvaluationList.DataBind();
                    // An EvaluationID of -1 leaves the list on its first item, and
                    // performFinalImport later reads whatever is selected.
                    if (exp.EvaluationID != -1)
                    {
                        ddlEvaluationList.SelectedValue = exp.EvaluationID.ToString();
                    }
                }

                //Comment Button
                Button btnCommentRow = (Button)e.Row.Cells[10].Controls[1];
                if (btnCommentRow != null)
                {
                    TextBox txtComments = (TextBox)e.Row.Cells[10].Controls[3].Controls[1];
                    Button btnOkComment = (Button)e.Row.Cells[10].Controls[3].Controls[3];
                    Button btnCancelComment = (Button)e.Row.Cells[10].Controls[3].Controls[5];
                    // The comment dialog scripts receive the client IDs of the row's text box and
                    // its container, so each row's dialog works on its own controls. ClientID is
                    // read after the row has joined the grid, so it carries the row's naming
                    // prefix.
                    btnCommentRow.OnClientClick = "return multiCommentDialog(this, '" + txtComments.ClientID + "', '" + e.Row.Cells[10].Controls[3].ClientID + "')";
                    btnOkComment.OnClientClick = "return multiFinishComments(255, '" + btnCommentRow.ClientID + "', '" + txtComments.ClientID + "', '" + e.Row.Cells[10].Controls[3].ClientID + "')";
                    btnCancelComment.OnClientClick = "return multiCancelComments('" + btnCommentRow.ClientID + "', '" + txtComments.ClientID + "', '" + e.Row.Cells[10].Controls[3].ClientID + "')";
                }

            }


        }

        /// <summary>
        /// Re-sorts only the records still marked Success, the same set filterPersons shows, and
        /// keeps the user's inputs across the rebind by matching RequestID.
        /// </summary>
        protected void gridExperience_Sorting(object sender, GridViewSortEventArgs e)
        {
            List<RowInfo> experienceRows = storeGridInputs();

            // Must run before the comparer is built, since it updates the ViewState sort field and
            // direction that the comparer reads.
            UpdateSortSettings(e.SortExpression);

            List<ImportExperience> experienceRecords = (List<ImportExperience>)ViewState["ImportedExperience"];
            List<ImportExperience> allExperience = new List<ImportExperience>();
            foreach (ImportExperience exp in experienceRecords)
            {
                if (exp.Success)
                {
                    allExperience.Add(exp);
                }
            }

            ImportExperienceComparer comparer = new ImportExperienceComparer();
            comparer.ComparisonMethod = this.SortExpression;
            comparer.ComparisonOrder = this.SortDirection;
            allExperience.Sort(comparer);

            gridExperience.DataSource = allExperience;
            gridExperience.DataBind();

            restoreGridInputs(experienceRows);
        }


        /// <summary>
        /// Reads each current row's include box, type, evaluation, comments, quality and
        /// operational periods into a RowInfo under the row's RequestID data key. It must be called
        /// before the grid is rebound, while the old rows still exist.
        /// </summary>
        private List<RowInfo> storeGridInputs()
        {
            List<RowInfo> experienceRows = new List<RowInfo>();
            for (int i = 0; i < gridExperience.Rows.Count; i++)
            {
                CheckBox chkInclude = (CheckBox)(gridExperience.Rows[i].Cells[0].Controls[0]);
                DropDownList ddlExperienceType = (DropDownList)gridExperience.Rows[i].Cells[4].Controls[0];
                TextBox txtComments = (TextBox)gridExperience.Rows[i].Cells[10].Controls[3].Controls[1];
                DropDownList ddlEvaluation = (DropDownList)gridExperience.Rows[i].Cells[8].Controls[1];
                TextBox txtJobOps = (TextBox)gridExperience.Rows[i].Cells[7].Controls[1];
                TextBox txtQuality = (TextBox)gridExperience.Rows[i].Cells[9].Controls[1];

                RowInfo exp = new RowInfo();
                exp.RequestID = gridExperience.DataKeys[i]["RequestID"].ToString();
                exp.Selected = chkInclude.Checked;
                exp.Comments = txtComments.Text;
                exp.Evaluation = ddlEvaluation.SelectedValue;
                exp.ExperienceType = ddlExperienceType.SelectedValue;
                exp.Quality = txtQuality.Text;
                exp.OP = txtJobOps.Text;

                experienceRows.Add(exp);
            }

            return experienceRows;
        }

        /// <summary>
        /// For each snapshot, finds the rebound row with the same RequestID and writes the inputs
        /// back. Snapshots for records no longer shown are dropped, and rows that are new keep
        /// their bound defaults. The comment button's text is set to the comment, so the button
        /// shows the restored comment.
        /// </summary>
        private void restoreGridInputs(List<RowInfo> experienceRows)
        {
            foreach (RowInfo rowInfo in experienceRows)
            {
                for (int i = 0; i < gridExperience.Rows.Count; i++)
                {
                    CheckBox chkInclude = (CheckBox)(gridExperience.Rows[i].Cells[0].Controls[0]);
                    TextBox txtComments = (TextBox)gridExperience.Rows[i].Cells[10].Controls[3].Controls[1];
                    Button btnCommentButton = (Button)gridExperience.Rows[i].Cells[10].Controls[1];
                    DropDownList ddlExperienceType = (DropDownList)gridExperience.Rows[i].Cells[4].Controls[0];
                    DropDownList ddlEvaluation = (DropDownList)gridExperience.Rows[i].Cells[8].Controls[1];
                    TextBox txtQuality = (TextBox)gridExperience.Rows[i].Cells[9].Controls[1];
                    TextBox txtJobOp = (TextBox)gridExperience.Rows[i].Cells[7].Controls[1];
                    if (gridExperience.DataKeys[i]["RequestID"].ToString() == rowInfo.RequestID)
                    {
                        chkInclude.Checked = rowInfo.Selected;
                        txtComments.Text = rowInfo.Comments;
                        btnCommentButton.Text = rowInfo.Comments;
                        ddlEvaluation.SelectedValue = rowInfo.Evaluation;
                        ddlExperienceType.SelectedValue = rowInfo.ExperienceType;
                        txtQuality.Text = rowInfo.Quality;
                        txtJobOp.Text = rowInfo.OP;
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Maps a grid sort expression to a comparer field, ignoring case; null or an unknown
        /// expression becomes DefaultSort. Choosing the current field again flips the direction,
        /// and a new field starts ascending. Example: PersonName, then PersonName, then
        /// ExperienceDate gives Person ascending, Person descending, then ExperienceDate ascending.
        /// </summary>
        protected void UpdateSortSettings(string newExp)
        {
            ImportExperienceComparer.SortFields sf;
            if (newExp == null)
            {
                sf = ImportExperienceComparer.SortFields.DefaultSort;
            }
            else if (newExp.ToUpper() == "INCIDENTDISPLAYNAME")
            {
                sf = ImportExperienceComparer.SortFields.Incident;
            }
            else if (newExp.ToUpper() == "PERSONNAME")
            {
                sf = ImportExperienceComparer.SortFields.Person;
            }
            else if (newExp.ToUpper() == "EXPERIENCETYPENAME")
            {
                sf = ImportExperienceComparer.SortFields.ExperienceType;
            }
            else if (newExp.ToUpper() == "JOBDISPLAYNAME")
            {
                sf = ImportExperienceComparer.SortFields.Job;
            }
            else if (newExp.ToUpper() == "EXPERIENCEDATE")
            {
                sf = ImportExperienceComparer.SortFields.ExperienceDate;
            }
            else if (newExp.ToUpper() == "IMPORTSTATUS")
            {
                sf = ImportExperienceComparer.SortFields.ImportStatus;
            }
            else
            {
                sf = ImportExperienceComparer.SortFields.DefaultSort;
            }

            if (this.SortExpression == sf)
            {	//we are re-sorting on the same column
                if (this.SortDirection == ImportExperienceComparer.SortOrder.Ascending)
                    this.SortDirection = ImportExperienceComparer.SortOrder.Descending;
                else
                    this.SortDirection = ImportExperienceComparer.SortOrder.Ascending;

            }
            else
            {
                this.SortExpression = sf;
                this.SortDirection = ImportExperienceComparer.SortOrder.Ascending;
            }
        }

        /// <summary>
        /// Kept in ViewState so the sort survives postbacks; the first read stores and returns
        /// DefaultSort.
        /// </summary>
        protected ImportExperienceComparer.SortFields SortExpression
        {
            get
            {
                if (ViewState["SortExpr"] == null)
                    ViewState["SortExpr"] = ImportExperienceComparer.SortFields.DefaultSort;

                return (ImportExperienceComparer.SortFields)ViewState["SortExpr"];
            }
            set { ViewState["SortExpr"] = value; }
        }

        /// <summary>
        /// Same pattern as SortExpression, starting at Ascending.
        /// </summary>
        protected ImportExperienceComparer.SortOrder SortDirection
        {
            get
            {
                if (ViewState["SortDirection"] == null)
                    ViewState["SortDirection"] = ImportExperienceComparer.SortOrder.Ascending;

                return (ImportExperienceComparer.SortOrder)ViewState["SortDirection"];
            }
            set { ViewState["SortDirection"] = value; }
        }

        /// <summary>
        /// Inverse of UpdateSortSettings: it turns a sort field back into the column's
        /// SortExpression and returns that column's index, so the header arrow lands on the right
        /// column. DefaultSort shares the incident column, and -1 means no column has that
        /// expression, so no arrow is drawn.
        /// </summary>
        protected int GetSortColumnIndex(ImportExperienceComparer.SortFields sortExp)
        {
            string sortExpression = "";
            switch (sortExp)
            {
                case ImportExperienceComparer.SortFields.ExperienceDate:
                    sortExpression = "ExperienceDate";
                    break;
                case ImportExperienceComparer.SortFields.ExperienceType:
                    sortExpression = "ExperienceTypeName";
                    break;
                case ImportExperienceComparer.SortFields.Incident:
                    sortExpression = "IncidentDisplayName";
                    break;
                case ImportExperienceComparer.SortFields.Job:
                    sortExpression = "JobDisplayName";
                    break;
                case ImportExperienceComparer.SortFields.Person:
                    sortExpression = "PersonName";
                    break;
                case ImportExperienceComparer.SortFields.ImportStatus:
                    sortExpression = "ImportStatus";
                    break;
                default:
                    sortExpression = "IncidentDisplayName";
                    break;
            }
            foreach (DataControlField field in gridExperience.Columns)
            {
                if (field.SortExpression == sortExpression)
                    return gridExperience.Columns.IndexOf(field);
            }

            return -1;
        }

        //add Sort Direction Indicator To Header Text
        protected void gridExperience_RowCreated(Object sender, GridViewRowEventArgs e)
        {
            // RowCreated runs whenever rows are built, both on binding and when rows are rebuilt
            // from ViewState on postback, so the header gets its arrow each time.
            if (e.Row.RowType == DataControlRowType.Header)
            {
                int iColumnIndex = GetSortColumnIndex(this.SortExpression);
                if (iColumnIndex != -1)
                    AddSortImage(iColumnIndex, e.Row, this.SortDirection);
            }
        }

        //Add sort direction to the column header
        protected void AddSortImage(int columnIndex, GridViewRow headerRow, ImportExperienceComparer.SortOrder sortDir)
        {
            // Adds an image control to the header cell after its existing content, pointing at the
            // ascending or descending icon.
            Image sortDirection = new Image();

            if (sortDir == ImportExperienceComparer.SortOrder.Ascending)
            {
                sortDirection.ImageUrl = "~/Images/Asc.gif";
                sortDirection.AlternateText = "Ascending Order";
            }
            else
            {
                sortDirection.ImageUrl = "~/Images/Desc.gif";
                sortDirection.AlternateText = "Descending Order";
            }

            headerRow.Cells[columnIndex].Controls.Add(sortDirection);
        }

        #endregion
        #region Incident Assignment

        /// <summary>
        /// Prepares each incident row. It shows the incident date, fills the type list from cached
        /// hazard types sorted by code, and fills the association list with cached incidents plus a
        /// first create-new item with an empty value. It then looks for an existing incident with
        /// the same number and writes that incident's ID and type onto the record, which is the
        /// same object held in the ViewState list. The hidden field in cell 3 receives the type ID
        /// so filterIncidents can restore it after a later rebind.
        /// </summary>
        protected void gridIncidents_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                ImportExperience exp = null;
                if (e.Row.DataItem != null)
                { exp = (ImportExperience)e.Row.DataItem; }

                Label lblDate = (Label)(e.Row.Cells[1].Controls[1]);

                if (exp.IncidentInitialDate != DateTime.MinValue)
                {
                    lblDate.Text = exp.IncidentInitialDate.ToShortDateString();
                }
                else
                {
                    lblDate.Text = "";
                }

                DropDownList ddlIncidentType = (DropDownList)e.Row.Cells[3].Controls[0];
                if (ddlIncidentType != null)
                {
                    HazardTypes hazards = (HazardTypes)GetCacheList("HazardTypes");
                    DataView incidentTypes = hazards.GetDataView();
                    incidentTypes.Sort = "CodeAbbrev";
                    ddlIncidentType.DataSource = incidentTypes;
                    ddlIncidentType.DataTextField = "CodeAbbrev";
                    ddlIncidentType.DataValueField = "CodeID";
                    ddlIncidentType.DataBind();
                }

                DropDownList ddlAssocIncident = (DropDownList)e.Row.Cells[4].Controls[0];
                if (ddlAssocIncident != null)
                {
                    ListItem createNew = new ListItem();
                    createNew.Text = "Create a new incident from ROSS import";
                    createNew.Value = "";
                    Incidents incidents = (Incidents)GetCacheList("Incidents");
                    DataView incidentView = incidents.GetDataView();
                    incidentView.Sort = "NumberName";
                    ddlAssocIncident.DataSource = incidentView;
                    ddlAssocIncident.DataTextField = "NumberName";
                    ddlAssocIncident.DataValueField = "IncidentID";
                    ddlAssocIncident.DataBind();
                    // Inserted after DataBind so the create-new item sits at index 0 and survives
                    // the bind, which would otherwise replace the items.
                    ddlAssocIncident.Items.Insert(0, createNew);

                    // Scans the underlying table rows rather than the sorted view, so when several
                    // incidents share a number the first in table order is taken; the comparison
                    // ignores case, and only the record's number is trimmed.
                    foreach (DataRow incident in incidentView.Table.Rows)
                    {

                        if (exp.IncidentNumber != null && incident["IncidentNumber"] != System.DBNull.Value &&
                            exp.IncidentNumber.Trim().ToUpper() == incident["IncidentNumber"].ToString().ToUpper())
                        {
                            exp.IncidentID = Convert.ToInt32(incident["IncidentID"].ToString());
                            exp.IncidentTypeID = Convert.ToInt32(incident["HazardTypeID"].ToString());
                            exp.IncidentType = incident["HazardAbbr"].ToString();
                            break;
                        }
                    }

                    if (exp != null)
                    {
                        // A matched or earlier-set ID preselects that incident; otherwise the
                        // association list stays on create-new and only the type is preselected.
                        if (exp.IncidentID != 0)
                        {
                            ddlAssocIncident.SelectedValue = exp.IncidentID.ToString();
                            if (ddlIncidentType != null)
                            {
                                ddlIncidentType.SelectedValue = exp.IncidentTypeID.ToString();
                                ddlIncidentType.DataBind();
                            }
                            // Controls[2] of cell 3 is a hidden field holding the type ID, which
                            // filterIncidents copies back into the type list after rebinding.
                            HiddenField selectedIncidentTypeCode = (HiddenField)e.Row.Cells[3].Controls[2];
                            selectedIncidentTypeCode.Value = exp.IncidentTypeID.ToString();
                        }
                        else
                        {
                            ddlIncidentType.SelectedValue = exp.IncidentTypeID.ToString();
                            ddlIncidentType.DataBind();
                            HiddenField selectedIncidentTypeCode = (HiddenField)e.Row.Cells[3].Controls[2];
                            selectedIncidentTypeCode.Value = exp.IncidentTypeID.ToString();
                        }

                    }

                }
            }

        }
        #endregion

        #region Org Filtering

        /// <summary>
        /// Fills the top organization list for the session user. When a selection was saved
        /// earlier, it selects that value and replays the whole cascade with sender "Load", so each
        /// lower level restores its saved choice too. The lower lists are filled only through that
        /// cascade.
        /// </summary>
        private void populateOrgs(
            DropDownList ddlStateNWCG,
            DropDownList ddlOrg1, DropDownList ddlOrg2, DropDownList ddlOrg3,
            DropDownList ddlOrg4, DropDownList ddlOrg5)
        {
            OlaFilters0 ddlNWCG = (OlaFilters0)GetCacheOlaFilterList("OlaFilters0", base.SessionUserID,
                "", "", "", "", "", "");
            ddlStateNWCG.DataSource = ddlNWCG.GetDataView();
            ddlStateNWCG.DataBind();

            // When the user has no entries, nothing is selected and the lower levels are left as
            // they are.
            if (ddlNWCG.GetDataTable().Rows.Count > 0)
            {
                string stateNWCGID = GetSessionFilterID("0");
                if (stateNWCGID != null)
                {
                    ddlStateNWCG.SelectedValue = stateNWCGID;
                    // The string "Load" as sender is how the level handlers tell a replay from a
                    // user change; a control passed as sender prints its type name, never that
                    // text.
                    stateNWCGChanged("Load", null);
                }
            }
        }


        /// <summary>
        /// Copies the six page fields into the caller's locals through ref parameters, so every
        /// handler works with the same short names; it always hands back the same six controls.
        /// </summary>
        private void assignOrgDropDowns(ref DropDownList ddlNWCG, ref DropDownList ddlOrg1, ref DropDownList ddlOrg2, ref DropDownList ddlOrg3,
            ref DropDownList ddlOrg4, ref DropDownList ddlOrg5)
        {
            ddlNWCG = ddlNWCGFilter;
            ddlOrg1 = ddlOrgFilter1;
            ddlOrg2 = ddlOrgFilter2;
            ddlOrg3 = ddlOrgFilter3;
            ddlOrg4 = ddlOrgFilter4;
            ddlOrg5 = ddlOrgFilter5;
        }

        /// <summary>
        /// Top level of the organization cascade. It saves the chosen value as filter 0, loads the
        /// level 1 list for it, then takes one of four paths. Value "1" forces level 1 to "1", runs
        /// its handler and locks it. A "Load" replay restores the saved level 1 choice. A
        /// single-item list is auto-selected and handled with sender "Single". Otherwise a blank
        /// first item waits for the user and the deeper levels are cleared. Unlike the lower
        /// levels, this handler does not call ApplyFilter itself.
        /// </summary>
        protected void stateNWCGChanged(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null, ddlOrg1 = null, ddlOrg2 = null, ddlOrg3 = null, ddlOrg4 = null, ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);
            string stateNWCGID = ddlNWCG.SelectedValue;
            SetSessionFilterID("0", stateNWCGID);

            OlaFilters1 ddlOrg1Value = (OlaFilters1)GetCacheOlaFilterList(
                "OlaFilters1",
                base.SessionUserID, stateNWCGID, "", "", "", "", "");
            ddlOrg1.DataSource = ddlOrg1Value.GetDataView();
            ddlOrg1.DataBind();

            // In the forced path the sender is passed through unchanged, so a replay stays a
            // replay on the way down.
            if (stateNWCGID == "1")
            {
                ddlOrg1.SelectedValue = "1";
                orgLevel1Changed(sender, e);
                ddlOrg1.Enabled = false;
            }
            else if (sender.ToString() == "Load")
            {
                string orgLevel1ID = GetSessionFilterID("1");
                ddlOrg1.SelectedValue = orgLevel1ID;
                orgLevel1Changed(sender, e);
                ddlOrg1.Enabled = true;
            }
            else if (ddlOrg1.Items.Count == 1)
            {
                ddlOrg1.SelectedIndex = 0;
                // "Single" as sender keeps the lower level from taking the Load path, since this
                // choice was not restored from saved filters.
                orgLevel1Changed("Single", e);
                ddlOrg1.Enabled = true;
            }
            else
            {
                // The blank item makes the user choose; orgLevel1Changed removes it again once a
                // value is picked.
                ddlOrg1.Items.Insert(0, "");
                ddlOrg1.SelectedIndex = 0;
                ddlOrg1.Enabled = true;
                ClearLevel2();
            }

            ddlOrg1.Focus();
        }

        /// <summary>
        /// Level 1 handler, with the same shape as those below it: drop the blank placeholder, save
        /// this level's value, reload the next list filtered by every level above, choose a path,
        /// then refilter. Here value "1" forces level 2 to "1" and value "2" forces it to "3", both
        /// locked. ApplyFilter runs after the deeper handler returns, so a chain that descends
        /// through several levels filters once per level.
        /// </summary>
        protected void orgLevel1Changed(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null, ddlOrg1 = null, ddlOrg2 = null, ddlOrg3 = null, ddlOrg4 = null, ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);
            // ListItem.ToString gives the item text, so this removes the blank entry inserted when
            // the list was last shown; it must happen before SelectedValue is read.
            if (ddlOrg1.Items[0].ToString() == "")
                ddlOrg1.Items.RemoveAt(0);

            string stateNWCGID = ddlNWCG.SelectedValue;
            string orgLevel1ID = ddlOrg1.SelectedValue;

            // Saved before the next level loads, so a later Load replay can restore it.
            SetSessionFilterID("1", orgLevel1ID);

            OlaFilters2 ddlOrg2Value = (OlaFilters2)GetCacheOlaFilterList("OlaFilters2",
                base.SessionUserID, stateNWCGID, orgLevel1ID, "", "", "", "");
            ddlOrg2.DataSource = ddlOrg2Value.GetDataView();
            ddlOrg2.DataBind();

            if (orgLevel1ID == "1")
            {
                ddlOrg2.SelectedValue = "1";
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
                string orgLevel2ID = GetSessionFilterID("2");
                ddlOrg2.SelectedValue = orgLevel2ID;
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
            // Runs in the blank path too, so the grids follow the current partial selection.
            ApplyFilter();
            ddlOrg2.Focus();
        }

        /// <summary>
        /// Level 2: value "1" forces level 3 to "1" and value "3" forces it to "4"; otherwise it
        /// takes the same restore, single-item and blank paths as level 1.
        /// </summary>
        protected void orgLevel2Changed(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null, ddlOrg1 = null, ddlOrg2 = null, ddlOrg3 = null, ddlOrg4 = null, ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);
            if (ddlOrg2.Items[0].ToString() == "")
                ddlOrg2.Items.RemoveAt(0);

            string stateNWCGID = ddlNWCG.SelectedValue;
            string orgLevel1ID = ddlOrg1.SelectedValue;
            string orgLevel2ID = ddlOrg2.SelectedValue;
            SetSessionFilterID("2", orgLevel2ID);

            OlaFilters3 ddlOrg3Value = (OlaFilters3)GetCacheOlaFilterList(
                "OlaFilters3",
                base.SessionUserID, stateNWCGID, orgLevel1ID, orgLevel2ID, "", "", "");
            ddlOrg3.DataSource = ddlOrg3Value.GetDataView();
            ddlOrg3.DataBind();

            if (orgLevel2ID == "1")
            {
                ddlOrg3.SelectedValue = "1";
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
                string orgLevel3ID = GetSessionFilterID("3");
                ddlOrg3.SelectedValue = orgLevel3ID;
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
                ClearLevel4();
            }
            ApplyFilter();
            ddlOrg3.Focus();
        }

        /// <summary>
        /// Level 3: value "1" forces level 4 to "1" and value "4" forces it to "5"; otherwise it
        /// takes the same paths as the levels above.
        /// </summary>
        protected void orgLevel3Changed(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null, ddlOrg1 = null, ddlOrg2 = null, ddlOrg3 = null, ddlOrg4 = null, ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);
            if (ddlOrg3.Items[0].ToString() == "")
                ddlOrg3.Items.RemoveAt(0);

            string stateNWCGID = ddlNWCG.SelectedValue;
            string orgLevel1ID = ddlOrg1.SelectedValue;
            string orgLevel2ID = ddlOrg2.SelectedValue;
            string orgLevel3ID = ddlOrg3.SelectedValue;
            SetSessionFilterID("3", orgLevel3ID);

            OlaFilters4 ddlOrg4Value = (OlaFilters4)GetCacheOlaFilterList(
                "OlaFilters4",
                base.SessionUserID, stateNWCGID, orgLevel1ID, orgLevel2ID, orgLevel3ID, "", "");
            ddlOrg4.DataSource = ddlOrg4Value.GetDataView();
            ddlOrg4.DataBind();

            if (orgLevel3ID == "1")
            {
                ddlOrg4.SelectedValue = "1";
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
                string orgLevel4ID = GetSessionFilterID("4");
                ddlOrg4.SelectedValue = orgLevel4ID;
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
            ApplyFilter();
            ddlOrg4.Focus();
        }

        /// <summary>
        /// Level 4: value "1" forces level 5 to "1" and value "5" forces it to "6"; otherwise it
        /// takes the same restore, single-item and blank paths.
        /// </summary>
        protected void orgLevel4Changed(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null, ddlOrg1 = null, ddlOrg2 = null, ddlOrg3 = null, ddlOrg4 = null, ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);
            if (ddlOrg4.Items[0].ToString() == "")
                ddlOrg4.Items.RemoveAt(0);

            string stateNWCGID = ddlNWCG.SelectedValue;
            string orgLevel1ID = ddlOrg1.SelectedValue;
            string orgLevel2ID = ddlOrg2.SelectedValue;
            string orgLevel3ID = ddlOrg3.SelectedValue;
            string orgLevel4ID = ddlOrg4.SelectedValue;
            SetSessionFilterID("4", orgLevel4ID);

            OlaFilters5 ddlOrg5Value = (OlaFilters5)GetCacheOlaFilterList(
                "OlaFilters5",
                base.SessionUserID, stateNWCGID, orgLevel1ID, orgLevel2ID, orgLevel3ID, orgLevel4ID, "");
            ddlOrg5.DataSource = ddlOrg5Value.GetDataView();
            ddlOrg5.DataBind();

            if (orgLevel4ID == "1")
            {
                ddlOrg5.SelectedValue = "1";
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
                string orgLevel5ID = GetSessionFilterID("5");
                ddlOrg5.SelectedValue = orgLevel5ID;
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
                ClearTable();
            }
            ApplyFilter();
            ddlOrg5.Focus();
        }

        /// <summary>
        /// Last level: drops the placeholder, saves the value and refilters, then moves focus to
        /// the experience grid.
        /// </summary>
        protected void orgLevel5Changed(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null, ddlOrg1 = null, ddlOrg2 = null, ddlOrg3 = null, ddlOrg4 = null, ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);
            if (ddlOrg5.Items[0].ToString() == "")
                ddlOrg5.Items.RemoveAt(0);
            SetSessionFilterID("5", ddlOrg5.SelectedValue);

            ApplyFilter();
            gridExperience.Focus();
        }

        /// <summary>
        /// Refilters both grids while keeping the user's experience inputs. filterPersons rebinds
        /// the experience grid, filterIncidents rebinds the incident grid while keeping its chosen
        /// associations, and the snapshot is then written back. The snapshot must be taken before
        /// the first rebind, or the old rows are gone.
        /// </summary>
        protected void ApplyFilter()
        {
            List<RowInfo> experienceRows = storeGridInputs();
            filterPersons(null, null);
            filterIncidents();
            restoreGridInputs(experienceRows);
        }

        /// <summary>
        /// Empties and disables level 2 and, through the chain, every level below it, so no stale
        /// choice remains under an unselected parent. Disabled lists are also skipped by the
        /// PreRender tooltip handlers.
        /// </summary>
        protected void ClearLevel2()
        {
            DropDownList ddlNWCG = null, ddlOrg1 = null, ddlOrg2 = null, ddlOrg3 = null, ddlOrg4 = null, ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);
            ddlOrg2.Items.Clear();
            ddlOrg2.Enabled = false;
            ClearLevel3();
        }

        protected void ClearLevel3()
        {
            DropDownList ddlNWCG = null, ddlOrg1 = null, ddlOrg2 = null, ddlOrg3 = null, ddlOrg4 = null, ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);
            ddlOrg3.Items.Clear();
            ddlOrg3.Enabled = false;
            ClearLevel4();
        }

        protected void ClearLevel4()
        {
            DropDownList ddlNWCG = null, ddlOrg1 = null, ddlOrg2 = null, ddlOrg3 = null, ddlOrg4 = null, ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);
            ddlOrg4.Items.Clear();
            ddlOrg4.Enabled = false;
            ClearLevel5();
        }

        protected void ClearLevel5()
        {
            DropDownList ddlNWCG = null, ddlOrg1 = null, ddlOrg2 = null, ddlOrg3 = null, ddlOrg4 = null, ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);
            ddlOrg5.Items.Clear();
            ddlOrg5.Enabled = false;
        }

        protected void ClearTable()
        {
        }

        /// <summary>
        /// Filters the data
        /// </summary>
        protected void filterPersons(object sender, EventArgs e)
        {

            // The org query returns the persons in the current selection, and each record is
            // checked against it by PersonID compared as text.
            List<ImportExperience> importRecords = (List<ImportExperience>)ViewState["ImportedExperience"];
            DataSet ds = filterPersonsData();

            //Mark experience records as invalid if the person isn't part of the OLA
            foreach (ImportExperience importRec in importRecords)
            {
                bool validPerson = false;
                // If the query returns no table, every record counts as outside the filter.
                if (ds.Tables.Count > 0)
                {
                    foreach (DataRow prow in ds.Tables[0].Rows)
                    {
                        if (prow["PersonId"].ToString() == importRec.PersonID.ToString())
                        {
                            validPerson = true;
                            break;
                        }
                    }
                }
                if (validPerson)
                {
                    // Only failures caused by this filter are undone; a record that failed a
                    // lookup at upload keeps its failure even when its person is in the filter.
                    // Example: a record marked NOTINOLA whose person appears after the user widens
                    // the filter goes back to Success with an empty Result.
                    if (!importRec.Success && importRec.Result == NOTINOLA)
                    {
                        importRec.Result = "";
                        importRec.Success = true;
                    }
                }
                else
                {
                    // Only records currently passing are marked, so an earlier, different failure
                    // message is not replaced.
                    if (importRec.Success == true)
                    {
                        importRec.Success = false;
                        importRec.Result = NOTINOLA;
                    }
                }
            }

            // Written back so importIncidents, sorting and performFinalImport all see the updated
            // flags.
            ViewState["ImportedExperience"] = importRecords;
            List<ImportExperience> allExperience = new List<ImportExperience>();
            foreach (ImportExperience exp in importRecords)
            {
                if (exp.Success)
                {
                    allExperience.Add(exp);
                }
            }

            // Sorted with the grid's current sort settings, so refiltering keeps the column order
            // the user chose.
            ImportExperienceComparer comparer = new ImportExperienceComparer();
            comparer.ComparisonMethod = this.SortExpression;
            comparer.ComparisonOrder = this.SortDirection;
            allExperience.Sort(comparer);

            gridExperience.DataSource = allExperience;
            gridExperience.DataBind();

            // The label counts only the records shown in the grid, not every line in the file.
            lblExperienceCount.Text = allExperience.Count.ToString();
        }

        /// <summary>
        /// Rebinds the incident grid with one row per distinct incident among Success records while
        /// keeping the associations the user chose. Before rebinding, it maps each row's
        /// IncidentNumber data key to its selected incident ID, skipping rows left on create-new.
        /// After rebinding, rows with the same number get that incident back, plus their type from
        /// the hidden field. Example: a row X-1 set to incident 57 still shows 57 after a refilter.
        /// </summary>
        private void filterIncidents()
        {

            Dictionary<string, int> incidentDropdowns = new Dictionary<string, int>();

            for (int i = 0; i < gridIncidents.Rows.Count; i++)
            {
                DropDownList incidentDropdown = (DropDownList)gridIncidents.Rows[i].Cells[4].Controls[0];
                if (incidentDropdown.SelectedValue != "")
                {
                    // If two rows share a number, the first row's choice wins.
                    if (!incidentDropdowns.ContainsKey(gridIncidents.DataKeys[i]["IncidentNumber"].ToString()))
                    {
                        incidentDropdowns.Add(gridIncidents.DataKeys[i]["IncidentNumber"].ToString(), Convert.ToInt32(incidentDropdown.SelectedValue));
                    }
                }
            }

            List<ImportExperience> importRecords = (List<ImportExperience>)ViewState["ImportedExperience"];
            List<ImportExperience> uniqueIncidents = new List<ImportExperience>();
            foreach (ImportExperience importRec in importRecords)
            {
                if (importRec.Success)
                {
                    uniqueIncidents.Add(importRec);
                }
            }

            //filter the incident records to get a unique list of incidents
            uniqueIncidents = filterDuplicateIncidents(uniqueIncidents);

            // Binding fires gridIncidents_RowDataBound for each row, which may auto-match
            // incidents and sets the hidden type field read below.
            gridIncidents.DataSource = uniqueIncidents;
            gridIncidents.DataBind();

            //for any incidents populated with a match, set the dropbowns.
            createIncidentHazardHash();
            // Runs after the script is registered, and only rows whose number was in the saved map
            // are touched; others keep what binding selected.
            for (int i = 0; i < gridIncidents.Rows.Count; i++)
            {
                DropDownList ddlAssocIncident = (DropDownList)gridIncidents.Rows[i].Cells[4].Controls[0];
                DropDownList incidentTypeList = (DropDownList)gridIncidents.Rows[i].Cells[3].Controls[0];
                HiddenField incidentTypeID = (HiddenField)gridIncidents.Rows[i].Cells[3].Controls[2];
                if (incidentDropdowns.ContainsKey(gridIncidents.DataKeys[i]["IncidentNumber"].ToString()))
                {
                    ddlAssocIncident.SelectedValue = incidentDropdowns[gridIncidents.DataKeys[i]["IncidentNumber"].ToString()].ToString();
                    incidentTypeList.SelectedValue = incidentTypeID.Value;
                }
            }

        }

        /// <summary>
        /// Emits a client script that defines incidentHazards as a map from incident ID to hazard
        /// type ID for every cached incident, listing each ID once, as in lines of the form
        /// incidentHazards[12] = 3;. It is registered under the key incidentHazard, so repeat calls
        /// in one request keep the first block. The sort set on the view does not affect the order,
        /// since the loop walks the underlying table.
        /// </summary>
        private void createIncidentHazardHash()
        {
            List<string> foundIncidents = new List<string>();
            Incidents incidents = (Incidents)GetCacheList("Incidents");
            DataView incidentView = incidents.GetDataView();
            incidentView.Sort = "NumberName";
            string jsVar = "var incidentHazards = new Object();\n";
            foreach (DataRow incident in incidentView.Table.Rows)
            {
                if (!foundIncidents.Contains(incident["IncidentID"].ToString()))
                {
                    foundIncidents.Add(incident["IncidentID"].ToString());
                    jsVar += "incidentHazards[" + incident["IncidentID"] + "] = " + incident["HazardTypeID"] + ";\n";
                }
            }
            ScriptManager.RegisterClientScriptBlock(this, typeof(Page), "incidentHazard", jsVar, true);

        }

        /// <summary>
        /// Create the DataSet of results to filter
        /// </summary>
        /// <returns ></returns>
        private DataSet filterPersonsData()
        {
            // Runs the ReportFilterPersonsForOrgs query with one parameter per org level.
            // cleanOrgParam turns a "1" choice into an empty string, and a cleared level already
            // gives an empty string through SelectedValue.
            ReportData rd = new ReportData();
            rd.ClassName = "ReportFilterPersonsForOrgs";
            rd.ReportParamHT = new System.Collections.Hashtable();
            rd.ReportParamHT.Add("StateNWCG", cleanOrgParam(ddlNWCGFilter));
            rd.ReportParamHT.Add("OrgLevel1", cleanOrgParam(ddlOrgFilter1));
            rd.ReportParamHT.Add("OrgLevel2", cleanOrgParam(ddlOrgFilter2));
            rd.ReportParamHT.Add("OrgLevel3", cleanOrgParam(ddlOrgFilter3));
            rd.ReportParamHT.Add("OrgLevel4", cleanOrgParam(ddlOrgFilter4));
            rd.ReportParamHT.Add("OrgLevel5", cleanOrgParam(ddlOrgFilter5));
            rd.Fetch();
            return rd.GetResults;
        }

        /// <summary>
        /// Example: a selected value of "1" gives "", "42" gives "42", and an empty list gives "".
        /// </summary>
        private string cleanOrgParam(DropDownList ddlOrg)
        {
            //If the option is "Any" then the value is empty
            if (ddlOrg.SelectedValue == "1")
            {
                return "";
            }
            else
            {
                return ddlOrg.SelectedValue;
            }
        }

        #endregion

        #region Filter Tool Tips

        /// <summary>
        /// Tooltips are added just before render, after the cascade has finished changing the
        /// lists; the top list always gets them.
        /// </summary>
        protected void ddlNWCG_PreRender(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null, ddlOrg1 = null, ddlOrg2 = null, ddlOrg3 = null, ddlOrg4 = null, ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);
            OlaFilters0 ddlNWCGValue = (OlaFilters0)GetCacheOlaFilterList("OlaFilters0", base.SessionUserID, "", "", "", "", "", "");
            DataView ddlNWCGView = ddlNWCGValue.GetDataView();
            AddFilterToolTips(ddlNWCG, ddlNWCGView);
        }

        /// <summary>
        /// Skipped for a disabled list, which the cascade has either cleared or locked, and while
        /// the blank placeholder is first; the list data is fetched again with the same filters
        /// used to fill it.
        /// </summary>
        protected void ddlLevel1_PreRender(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null, ddlOrg1 = null, ddlOrg2 = null, ddlOrg3 = null, ddlOrg4 = null, ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);
            if (ddlOrg1.Enabled && ddlOrg1.Items[0].Value != "")
            {
                string stateNWCGID = ddlNWCG.SelectedValue;
                OlaFilters1 ddlOrg1Value = (OlaFilters1)GetCacheOlaFilterList("OlaFilters1", base.SessionUserID, stateNWCGID, "", "", "", "", "");
                DataView ddlOrg1View = ddlOrg1Value.GetDataView();
                AddFilterToolTips(ddlOrg1, ddlOrg1View);
            }
        }

        /// <summary>
        /// Same as ddlLevel1_PreRender for level 2, filtered by the top and level 1 choices.
        /// </summary>
        protected void ddlLevel2_PreRender(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null, ddlOrg1 = null, ddlOrg2 = null, ddlOrg3 = null, ddlOrg4 = null, ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);
            if (ddlOrg2.Enabled && ddlOrg2.Items[0].Value != "")
            {
                string stateNWCGID = ddlNWCG.SelectedValue;
                string orgLevel1ID = ddlOrg1.SelectedValue;
                OlaFilters2 ddlOrg2Value = (OlaFilters2)GetCacheOlaFilterList("OlaFilters2", base.SessionUserID, stateNWCGID, orgLevel1ID, "", "", "", "");
                DataView ddlOrg2View = ddlOrg2Value.GetDataView();
                AddFilterToolTips(ddlOrg2, ddlOrg2View);
            }
        }

        /// <summary>
        /// Same pattern for level 3, filtered by the three levels above it.
        /// </summary>
        protected void ddlLevel3_PreRender(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null, ddlOrg1 = null, ddlOrg2 = null, ddlOrg3 = null, ddlOrg4 = null, ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);
            if (ddlOrg3.Enabled && ddlOrg3.Items[0].Value != "")
            {
                string stateNWCGID = ddlNWCG.SelectedValue;
                string orgLevel1ID = ddlOrg1.SelectedValue;
                string orgLevel2ID = ddlOrg2.SelectedValue;
                OlaFilters3 ddlOrg3Value = (OlaFilters3)GetCacheOlaFilterList("OlaFilters3", base.SessionUserID, stateNWCGID, orgLevel1ID, orgLevel2ID, "", "", "");
                DataView ddlOrg3View = ddlOrg3Value.GetDataView();
                AddFilterToolTips(ddlOrg3, ddlOrg3View);
            }
        }

        /// <summary>
        /// Same pattern for level 4, filtered by the four levels above it.
        /// </summary>
        protected void ddlLevel4_PreRender(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null, ddlOrg1 = null, ddlOrg2 = null, ddlOrg3 = null, ddlOrg4 = null, ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);
            if (ddlOrg4.Enabled && ddlOrg4.Items[0].Value != "")
            {
                string stateNWCGID = ddlNWCG.SelectedValue;
                string orgLevel1ID = ddlOrg1.SelectedValue;
                string orgLevel2ID = ddlOrg2.SelectedValue;
                string orgLevel3ID = ddlOrg3.SelectedValue;
                OlaFilters4 ddlOrg4Value = (OlaFilters4)GetCacheOlaFilterList("OlaFilters4", base.SessionUserID, stateNWCGID, orgLevel1ID, orgLevel2ID, orgLevel3ID, "", "");
                DataView ddlOrg4View = ddlOrg4Value.GetDataView();
                AddFilterToolTips(ddlOrg4, ddlOrg4View);
            }
        }

        /// <summary>
        /// Same pattern for level 5, filtered by all five levels above it.
        /// </summary>
        protected void ddlLevel5_PreRender(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null, ddlOrg1 = null, ddlOrg2 = null, ddlOrg3 = null, ddlOrg4 = null, ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);
            if (ddlOrg5.Enabled && ddlOrg5.Items[0].Value != "")
            {
                string stateNWCGID = ddlNWCG.SelectedValue;
                string orgLevel1ID = ddlOrg1.SelectedValue;
                string orgLevel2ID = ddlOrg2.SelectedValue;
                string orgLevel3ID = ddlOrg3.SelectedValue;
                string orgLevel4ID = ddlOrg4.SelectedValue;
                OlaFilters5 ddlOrg5Value = (OlaFilters5)GetCacheOlaFilterList("OlaFilters5", base.SessionUserID, stateNWCGID, orgLevel1ID, orgLevel2ID, orgLevel3ID, orgLevel4ID, "");
                DataView ddlOrg5View = ddlOrg5Value.GetDataView();
                AddFilterToolTips(ddlOrg5, ddlOrg5View);
            }
        }

        #endregion

        #region Log View

        /// <summary>
        /// Lists saved import logs between the two dates typed by the user, which are passed as
        /// DateTime parameters straight from the text boxes, then shows the log grid and rebuilds
        /// the pager. Every paging handler calls this again because the grid keeps no data source
        /// across postbacks.
        /// </summary>
        protected void ViewRossExperienceLogs(object sender, EventArgs e)
        {
            List<SelraLin.Parameter> actParams = new List<SelraLin.Parameter>();

            SelraLin.Parameter startDate = new SelraLin.Parameter();
            startDate.ParamDirection = ParameterDirection.Input;
            startDate.ParameterName = "@startDate";
            startDate.ParameterType = DbType.DateTime;
            startDate.ParameterValue = txtStartDate.Text;

            SelraLin.Parameter endDate = new SelraLin.Parameter();
            endDate.ParamDirection = ParameterDirection.Input;
            endDate.ParameterName = "@endDate";
            endDate.ParameterType = DbType.DateTime;
            endDate.ParameterValue = txtEndDate.Text;

            actParams.Add(startDate);
            actParams.Add(endDate);

            PassData pd = new PassData();
            DataSet ds = pd.GetData("FETCHALL", "ROSSImportExperienceLog", actParams);

            phLogsGrid.Visible = true;

            gridLogs.DataSource = ds.Tables[0];
            gridLogs.DataBind();
            SetupPaging();
        }

        /// <summary>
        /// Opens a saved log as a report. CommandArgument is the row's index on the current page,
        /// which selects the DataKeys entry holding the log ID. The JSON lists written by saveLog
        /// are turned back into their types and fed to CreateLogReport, then the browser is sent to
        /// the report display page that reads ReportDoc. If the fetch returns no row, nothing
        /// happens.
        /// </summary>
        protected void gridLogs_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "ViewReport")
            {
                List<SelraLin.Parameter> actParams = new List<SelraLin.Parameter>();

                SelraLin.Parameter prmLogID = new SelraLin.Parameter();
                prmLogID.ParamDirection = ParameterDirection.Input;
                prmLogID.ParameterName = "@LogID";
                prmLogID.ParameterType = DbType.Int32;
                prmLogID.ParameterValue = gridLogs.DataKeys[Convert.ToInt32(e.CommandArgument)].Value.ToString();
                actParams.Add(prmLogID);

                PassData pd = new PassData();
                DataSet ds = pd.GetData("FETCH", "ROSSImportExperienceLog", actParams);
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    string experienceList = ds.Tables[0].Rows[0]["ExperienceList"].ToString();
                    string countList = ds.Tables[0].Rows[0]["CountList"].ToString();

                    List<ImportExperience> experiences = (List<ImportExperience>)Newtonsoft.Json.JsonConvert.DeserializeObject(experienceList, typeof(List<ImportExperience>));
                    List<ImportExperienceCount> importCountList = (List<ImportExperienceCount>)Newtonsoft.Json.JsonConvert.DeserializeObject(countList, typeof(List<ImportExperienceCount>));
                    CrystalDecisions.CrystalReports.Engine.ReportDocument rptDoc = CreateLogReport(experiences, importCountList);
                    Session["ReportDoc"] = rptDoc;
                    Response.Redirect("~/wfr/wfReportsDisplay.aspx");
                }
            }
        }

        /// <summary>
        /// Shows the pager only when there is more than one page. It fills the page list with 1 to
        /// PageCount and hides previous on the first page and next on the last. Example: 3 pages at
        /// PageIndex 0 gives items 1, 2 and 3, the label " of 3", previous hidden and next shown.
        /// </summary>
        protected virtual void SetupPaging()
        {
            if (gridLogs.PageCount > 1)
            {
                pnlPaging.Visible = true;
                ddlPage.Items.Clear();
                for (int i = 0; i < gridLogs.PageCount; i++)
                {
                    ddlPage.Items.Add((i + 1).ToString());
                }
                ddlPage.SelectedIndex = gridLogs.PageIndex;
                lblPages.Text = " of " + gridLogs.PageCount;

                if (gridLogs.PageIndex == 0)
                {
                    lnkPrevious.Visible = false;
                }

                else
                {
                    lnkPrevious.Visible = true;
                }

                if (gridLogs.PageIndex == (gridLogs.PageCount - 1))
                {
                    lnkNext.Visible = false;
                }

                else
                {
                    lnkNext.Visible = true;
                }

            }
            else
            {
                pnlPaging.Visible = false;
            }
        }

        protected virtual void ddlPage_Selected(Object sender, EventArgs e)
        {
            // The list index is zero-based like PageIndex, so choosing item "2" at index 1 moves
            // to the second page.
            gridLogs.PageIndex = ddlPage.SelectedIndex;
            ViewRossExperienceLogs(sender, e);
        }

        protected virtual void ddlPageSize_Selected(Object sender, EventArgs e)
        {
            // Only the size changes here; the current page index is kept as it was.
            gridLogs.PageSize = Convert.ToInt32(ddlPageSize.SelectedValue);
            ViewRossExperienceLogs(sender, e);
        }

        protected virtual void lnkPrevious_Click(Object sender, EventArgs e)
        {
            // No lower bound is checked, because SetupPaging hides this link on the first page.
            gridLogs.PageIndex = gridLogs.PageIndex - 1;
            ViewRossExperienceLogs(sender, e);
        }

        protected virtual void lnkNext_Click(Object sender, EventArgs e)
        {
            // No upper bound is checked, because SetupPaging hides this link on the last page.
            gridLogs.PageIndex = gridLogs.PageIndex + 1;
            ViewRossExperienceLogs(sender, e);
        }
        #endregion
    }
}
