/*
 * Builds the parameter tables that the report views pass to the report layer, and drives the
 * cascading organization filter of six drop-down lists (a state list plus five levels) shared by
 * many filter views. Each set...Params method collects checked grid rows, selected list items,
 * drop-down values or one-shot Session values, wraps each list with ReportData.BuildXMLforList,
 * and stores the Hashtable in ViewState through ReportParam. The filter chain starts at
 * populateOrgs, which binds the state list and restores the saved choice. Each level's change
 * handler binds the next level from cached OlaFilters data and saves its own choice with
 * SetSessionFilterID, then forces, restores, auto-selects or prompts for the next level, calling
 * the next handler in turn. Every handler first asks assignOrgDropDowns which six controls belong
 * to the active view of mvFilter, so the same code serves all of those views, and PreRender
 * handlers add tooltips from the same cached data.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.Caching;
using System.Web.UI.WebControls.WebParts;
using LORNEVO;
using AjaxControlToolkit;

namespace TorveLia
{
    public partial class wfReportsMain : BasePage
    {

        /// <summary>
        /// Collects the checked work-force needs and the org path for the training-needs report.
        /// The org path here comes from one drop-down whose value is a comma list, not from six
        /// separate lists.
        /// </summary>
        private void setTrainingNeedsParams()
        {
            // A new table is built on each call, so ReportParam is replaced as a whole and keeps
            // no keys from an earlier report.
            Hashtable paramlist = new Hashtable();
            ArrayList jobs = new ArrayList();
            // Row index i also indexes DataKeys, which holds the keys of the rows on the grid's
            // current page in the same order. The key read therefore matches the row whose box is
            // checked, and only rows on the current page are seen.
            for (int i = 0; i < gridView12Needs.Rows.Count; i++)
            {
                CheckBox check = getCheckBox(gridView12Needs.Rows[i]);
                // getCheckBox may return null for a row without a check box, and such rows are
                // skipped instead of throwing.
                if (check != null && check.Checked)
                {
                    jobs.Add(gridView12Needs.DataKeys[i]["WorkForceNeedID"].ToString());
                }
            }
            // Example: the value "10,20,30,40,50,60" gives StateNWCG from "10" and OrgLevel1
            // through OrgLevel5 from "20" to "60", each passed through cleanOrgParam.
            string[] levels = ddlView12OrgPath.SelectedValue.Split(',');
            // With fewer than six parts no org keys are added at all; an empty selection splits to
            // a single empty part and lands here. Parts after the sixth are ignored.
            if (levels.Length >= 6)
            {
                paramlist.Add("StateNWCG", cleanOrgParam(levels[0].ToString()));
                paramlist.Add("OrgLevel1", cleanOrgParam(levels[1].ToString()));
                paramlist.Add("OrgLevel2", cleanOrgParam(levels[2].ToString()));
                paramlist.Add("OrgLevel3", cleanOrgParam(levels[3].ToString()));
                paramlist.Add("OrgLevel4", cleanOrgParam(levels[4].ToString()));
                paramlist.Add("OrgLevel5", cleanOrgParam(levels[5].ToString()));
            }
            // The JobId key is added even when nothing is checked, so the report always receives
            // the entry, built from a possibly empty list.
            paramlist.Add("JobId", ReportData.BuildXMLforList(jobs, "JobId"));
            this.ReportParam = paramlist;

        }

        /// <summary>
        /// Collects the checked courses, the six separate org drop-downs of view 13 and a refresher
        /// date for the refresher report.
        /// </summary>
        private void setTrainingRefresherParams()
        {
            Hashtable paramlist = new Hashtable();
            ArrayList courses = new ArrayList();
            for (int i = 0; i < gridView13Courses.Rows.Count; i++)
            {
                CheckBox check = getCheckBox(gridView13Courses.Rows[i]);
                if (check != null && check.Checked)
                {
                    courses.Add(gridView13Courses.DataKeys[i]["CourseId"].ToString());
                }
            }
            // Here cleanOrgParam is given the drop-down control itself rather than a split string,
            // as in setTrainingNeedsParams.
            paramlist.Add("StateNWCG", cleanOrgParam(ddlView13StateNWCG));
            paramlist.Add("OrgLevel1", cleanOrgParam(ddlView13Org1));
            paramlist.Add("OrgLevel2", cleanOrgParam(ddlView13Org2));
            paramlist.Add("OrgLevel3", cleanOrgParam(ddlView13Org3));
            paramlist.Add("OrgLevel4", cleanOrgParam(ddlView13Org4));
            paramlist.Add("OrgLevel5", cleanOrgParam(ddlView13Org5));
            paramlist.Add("CourseId", ReportData.BuildXMLforList(courses, "CourseId"));
            // The raw text box value goes through CleanDateTime, and whatever it returns for blank
            // or unparseable text is what the report receives.
            paramlist.Add("RefresherDate", CleanDateTime(txtView13RefresherDate.Text));
            this.ReportParam = paramlist;

        }

        /// <summary>
        /// Collects the view 14 org path, the provider and dispatch choices, and the selected team
        /// or crew entries.
        /// </summary>
        private void setPersonDispatchProviderParams()
        {
            Hashtable paramlist = new Hashtable();
            // org path
            paramlist.Add("StateNWCG", cleanOrgParam(ddlView14StateNWCG));
            paramlist.Add("OrgLevel1", cleanOrgParam(ddlView14Org1));
            paramlist.Add("OrgLevel2", cleanOrgParam(ddlView14Org2));
            paramlist.Add("OrgLevel3", cleanOrgParam(ddlView14Org3));
            paramlist.Add("OrgLevel4", cleanOrgParam(ddlView14Org4));
            paramlist.Add("OrgLevel5", cleanOrgParam(ddlView14Org5));
            // Provider and Dispatch are stored as raw SelectedValue strings without cleanOrgParam,
            // so with no selection the report gets an empty string for each.
            paramlist.Add("Provider", ddlView14Provider.SelectedValue);
            paramlist.Add("Dispatch", ddlView14Dispatch.SelectedValue);
            // One list read from lbView14TeamCrew feeds both the XML parameter and the
            // all-selected flag, so the two always describe the same selection.
            ArrayList teamCrew = getList(lbView14TeamCrew);
            paramlist.Add("TeamCrew", ReportData.BuildXMLforList(teamCrew, "TeamCrew"));
            paramlist.Add("AllTeamCrewSelected", isAllSelected(teamCrew, lbView14TeamCrew));
            this.ReportParam = paramlist;
        }

        /// <summary>
        /// Reads every selected item of the instructor list box. The order of the ids follows the
        /// list's item order, not the order in which the user selected them.
        /// </summary>
        private void setInstructorParams()
        {
            Hashtable paramlist = new Hashtable();
            ArrayList instructors = new ArrayList();
            for (int i = 0; i < lbView15Instructors.Items.Count; i++)
            {
                if (lbView15Instructors.Items[i].Selected)
                {
                    instructors.Add(lbView15Instructors.Items[i].Value);
                }
            }
            paramlist.Add("InstructorId", ReportData.BuildXMLforList(instructors, "InstructorId"));
            this.ReportParam = paramlist;

        }

        /// <summary>
        /// Combines a scheduled course id handed over through Session with the ids of any checked
        /// class rows.
        /// </summary>
        private void setScheduledCourseParams()
        {
            Hashtable paramlist = new Hashtable();
            ArrayList courses = new ArrayList();
            // The Session value is read once and removed at once, so it applies only to the first
            // report built after it was set. A later postback does not see it again.
            if (Session["ScheduledCourseId"] != null)
            {
                // The Session id goes first in the list. It is not compared with checked rows, so
                // the same id can appear twice.
                courses.Add(Session["ScheduledCourseId"]);
                Session.Remove("ScheduledCourseId");
            }
            for (int i = 0; i < gridView16Classes.Rows.Count; i++)
            {
                CheckBox check = getCheckBox(gridView16Classes.Rows[i]);
                if (check != null && check.Checked)
                {
                    courses.Add(gridView16Classes.DataKeys[i]["ScheduledCourseId"].ToString());
                }
            }
            paramlist.Add("ScheduledCourseId", ReportData.BuildXMLforList(courses, "ScheduledCourseId"));
            this.ReportParam = paramlist;

        }
        /// <summary>
        /// Builds certificate parameters entirely from values left in Session: one scheduled course
        /// id and two lists of person ids. Each value is removed after it is read, so it is used
        /// once.
        /// </summary>
        private void setTrainingCertificateParams()
        {
            Hashtable paramlist = new Hashtable();
            ArrayList courses = new ArrayList();
            ArrayList IQSPersons = new ArrayList();
            ArrayList outsiders = new ArrayList();
            if (Session["ScheduledCourseId"] != null)
            {
                courses.Add(Session["ScheduledCourseId"]);
                Session.Remove("ScheduledCourseId");
            }
            if (Session["SelectedIQSPersons"] != null)
            {
                // The Session entry must hold an ArrayList or the cast throws. The stored list
                // object itself is used, not a copy of it.
                IQSPersons = (ArrayList)Session["SelectedIQSPersons"];
                Session.Remove("SelectedIQSPersons");
            }
            if (Session["SelectedOutsidePersons"] != null)
            {
                outsiders = (ArrayList)Session["SelectedOutsidePersons"];
                Session.Remove("SelectedOutsidePersons");
            }
            // All three keys are always added; a missing Session value leaves its list empty.
            paramlist.Add("CourseId", ReportData.BuildXMLforList(courses, "CourseId"));
            paramlist.Add("IQSPersonId", ReportData.BuildXMLforList(IQSPersons, "IQSPersonId"));
            paramlist.Add("OutsidePersonId", ReportData.BuildXMLforList(outsiders, "OutsidePersonId"));
            this.ReportParam = paramlist;
        }

        private void setReportParam()
        {
        }


        /// <summary>
        /// Kept in ViewState, so parameters built on one postback are still there on the next,
        /// which means the Hashtable and its values must be serializable. Reads return null until
        /// something assigns it.
        /// </summary>
        public Hashtable ReportParam
        {
            get { return (Hashtable)ViewState["ReportParam"]; }
            set { ViewState["ReportParam"] = value; }

        }

        /// <summary>
        /// Once assigned, the ViewState value takes precedence. Before that the RFID query string
        /// value is used, so the first request has to carry RFID.
        /// </summary>
        public string ViewID
        {
            get { if (ViewState["ViewID"] != null) { return ViewState["ViewID"].ToString(); } else { return Request.QueryString["RFID"].ToString(); } }
            set { ViewState["ViewID"] = value; }
        }

        /// <summary>
        /// There is no fallback and no null check here, so ReportCode must be assigned before it is
        /// read or the getter throws.
        /// </summary>
        public string ReportCode
        {
            get { return ViewState["ReportCode"].ToString(); }
            set { ViewState["ReportCode"] = value; }
        }


        /// <summary>
        /// Appends one item per row of the "MyPersons" result to the given list box without
        /// clearing it first, so a second call adds the same people again.
        /// </summary>
        private void populatePersons(ListBox lbPeople)
        {
            ReportData data = new ReportData();
            data.ClassName = "MyPersons";

            // Fetch must run before GetResults is read; the cast to Root is how the result set is
            // reached.
            data.Fetch();
            DataSet myData = ((Root)data).GetResults;

            // A result with no tables leaves the list box unchanged.
            if (myData.Tables.Count > 0)
            {
                foreach (DataRow row in myData.Tables[0].Rows)
                {
                    ListItem li = new ListItem();
                    li.Value = row["PersonId"].ToString();
                    // Example: LastName "Ng", FirstName "Ana", MiddleName "Lee" gives "Ng, Ana
                    // Lee". An empty middle name leaves a trailing space, as in "Ng, Ana ".
                    li.Text = row["LastName"].ToString() + ", " + row["FirstName"].ToString() + " " + row["MiddleName"].ToString();
                    lbPeople.Items.Add(li);
                }
            }
        }

        /// <summary>
        /// Binds the incidents grid to the first result table with the newest StartDate first. A
        /// result with no tables would throw at Tables[0].
        /// </summary>
        private void populateIncidents()
        {
            ReportData data = new ReportData();
            data.ClassName = "Incidents";
            data.Fetch();
            DataSet myData = ((Root)data).GetResults;
            myData.Tables[0].Columns["IncidentId"].ColumnName = "IncidentId";
            // Sorting is applied through a DataView over the table, so the rows of the table
            // itself keep their order.
            DataView sortedView = new DataView(myData.Tables[0]);
            sortedView.Sort = "StartDate desc";
            gridIncidents.DataSource = sortedView;
            gridIncidents.DataBind();
        }
        /// <summary>
        /// Appends one item per station row, with the StationID as value and the non-empty name and
        /// address parts joined by commas as text.
        /// </summary>
        private void populateStations(DropDownList ddlStations)
        {
            ReportData data = new ReportData();
            data.ClassName = "Stations";

            data.Fetch();
            DataSet myData = ((Root)data).GetResults;

            ddlStations.DataSource = myData.Tables[0];

            foreach (DataRow row in myData.Tables[0].Rows)
            {
                ListItem li = new ListItem();
                li.Value = row["StationID"].ToString();
                // combine fields for the text
                li.Text = "";
                // Each non-empty part adds its text followed by ", ", and empty parts add nothing,
                // so no doubled separators appear between parts.
                if (!string.IsNullOrEmpty(row["StationName"].ToString())) { li.Text += row["StationName"].ToString() + ", "; }
                if (!string.IsNullOrEmpty(row["AddressLine1"].ToString())) { li.Text += row["AddressLine1"].ToString() + ", "; }
                if (!string.IsNullOrEmpty(row["AddressLine2"].ToString())) { li.Text += row["AddressLine2"].ToString() + ", "; }
                if (!string.IsNullOrEmpty(row["City"].ToString())) { li.Text += row["City"].ToString() + ", "; }
                if (!string.IsNullOrEmpty(row["State"].ToString())) { li.Text += row["State"].ToString() + ", "; }
                // PostalCode adds no separator because it is the last part. Example: StationName
                // "North" and City "Elm" with every other part empty build "North, Elm, ", which
                // the next step trims to "North, Elm". With PostalCode "123" the text ends "Elm,
                // 123" and nothing is trimmed.
                if (!string.IsNullOrEmpty(row["PostalCode"].ToString())) { li.Text += row["PostalCode"].ToString(); }
                // trim any trailing ", "
                li.Text = System.Text.RegularExpressions.Regex.Replace(li.Text, ", $", "");
                ddlStations.Items.Add(li);
            }
        }

        /// <summary>
        /// Starts the org filter for a view. It binds the state list from the user's cached level-0
        /// filter data and, when a state was saved in Session earlier, selects it and replays the
        /// whole cascade.
        /// </summary>
        private void populateOrgs(DropDownList ddlStateNWCG, DropDownList ddlOrg1, DropDownList ddlOrg2, DropDownList ddlOrg3, DropDownList ddlOrg4, DropDownList ddlOrg5)
        {
            // The empty strings stand for the levels below the top, so only the user id shapes
            // this top-level list.
            OlaFilters0 myOla = GetCacheOlaFilterList("OlaFilters0", SessionUserID, "", "", "", "", "", "");
            DataView view = myOla.GetDataView();
            // The state list is bound only when the view has rows. Otherwise it is left as it was
            // and an alert is shown instead.
            if (view.Count > 0)
            {
                ddlStateNWCG.DataSource = view;
                ddlStateNWCG.DataBind();
                if (myOla.GetDataTable().Rows.Count > 0)
                {
                    // GetSessionFilterID gives null when no state was saved. In that case nothing
                    // is selected and no lower level is filled.
                    string stateId = GetSessionFilterID("0");
                    if (stateId != null)
                    {
                        ddlStateNWCG.SelectedValue = stateId;
                        // The literal "Load" passed as sender tells each handler down the chain to
                        // restore its saved level from Session instead of prompting.
                        stateNWCGChanged("Load", null);
                    }
                }
            }
            else
            {
                // No organizations were found
                CreateNotificationAlert("No OLA has been defined.  Please contact your IQS manager.");
            }
        }

        /// <summary>
        /// Returns, through the ref parameters, the six org lists of the active mvFilter view.
        /// Active view index n uses the controls numbered View(n+1), except index 1, which uses the
        /// unnumbered set. An index with no case leaves all six arguments as they were passed in.
        /// </summary>
        private void assignOrgDropDowns(ref DropDownList ddlNWCG, ref DropDownList ddlOrg1, ref DropDownList ddlOrg2, ref DropDownList ddlOrg3, ref DropDownList ddlOrg4, ref DropDownList ddlOrg5)
        {
            switch (this.mvFilter.ActiveViewIndex)
            {
                case 0:
                    ddlNWCG = this.ddlView1StateNWCG;
                    ddlOrg1 = this.ddlView1Org1;
                    ddlOrg2 = this.ddlView1Org2;
                    ddlOrg3 = this.ddlView1Org3;
                    ddlOrg4 = this.ddlView1Org4;
                    ddlOrg5 = this.ddlView1Org5;
                    break;
                case 1:
                    ddlNWCG = this.ddlStateNWCG;
                    ddlOrg1 = this.ddlOrgLevel1;
                    ddlOrg2 = this.ddlOrgLevel2;
                    ddlOrg3 = this.ddlOrgLevel3;
                    ddlOrg4 = this.ddlOrgLevel4;
                    ddlOrg5 = this.ddlOrgLevel5;
                    break;
                case 3:
                    ddlNWCG = this.ddlView4StateNWCG;
                    ddlOrg1 = this.ddlView4Org1;
                    ddlOrg2 = this.ddlView4Org2;
                    ddlOrg3 = this.ddlView4Org3;
                    ddlOrg4 = this.ddlView4Org4;
                    ddlOrg5 = this.ddlView4Org5;
                    break;
                case 4:
                    ddlNWCG = this.ddlView5StateNWCG;
                    ddlOrg1 = this.ddlView5Org1;
                    ddlOrg2 = this.ddlView5Org2;
                    ddlOrg3 = this.ddlView5Org3;
                    ddlOrg4 = this.ddlView5Org4;
                    ddlOrg5 = this.ddlView5Org5;
                    break;
                case 5:
                    ddlNWCG = this.ddlView6StateNWCG;
                    ddlOrg1 = this.ddlView6Org1;
                    ddlOrg2 = this.ddlView6Org2;
                    ddlOrg3 = this.ddlView6Org3;
                    ddlOrg4 = this.ddlView6Org4;
                    ddlOrg5 = this.ddlView6Org5;
                    break;
                case 6:
                    ddlNWCG = this.ddlView7StateNWCG;
                    ddlOrg1 = this.ddlView7Org1;
                    ddlOrg2 = this.ddlView7Org2;
                    ddlOrg3 = this.ddlView7Org3;
                    ddlOrg4 = this.ddlView7Org4;
                    ddlOrg5 = this.ddlView7Org5;
                    break;
                case 7:
                    ddlNWCG = this.ddlView8StateNWCG;
                    ddlOrg1 = this.ddlView8Org1;
                    ddlOrg2 = this.ddlView8Org2;
                    ddlOrg3 = this.ddlView8Org3;
                    ddlOrg4 = this.ddlView8Org4;
                    ddlOrg5 = this.ddlView8Org5;
                    break;
                case 9:
                    ddlNWCG = this.ddlView10StateNWCG;
                    ddlOrg1 = this.ddlView10Org1;
                    ddlOrg2 = this.ddlView10Org2;
                    ddlOrg3 = this.ddlView10Org3;
                    ddlOrg4 = this.ddlView10Org4;
                    ddlOrg5 = this.ddlView10Org5;
                    break;
                case 12:
                    ddlNWCG = this.ddlView13StateNWCG;
                    ddlOrg1 = this.ddlView13Org1;
                    ddlOrg2 = this.ddlView13Org2;
                    ddlOrg3 = this.ddlView13Org3;
                    ddlOrg4 = this.ddlView13Org4;
                    ddlOrg5 = this.ddlView13Org5;
                    break;
                case 13:
                    ddlNWCG = this.ddlView14StateNWCG;
                    ddlOrg1 = this.ddlView14Org1;
                    ddlOrg2 = this.ddlView14Org2;
                    ddlOrg3 = this.ddlView14Org3;
                    ddlOrg4 = this.ddlView14Org4;
                    ddlOrg5 = this.ddlView14Org5;
                    break;
                case 16:
                    ddlNWCG = this.ddlView17StateNWCG;
                    ddlOrg1 = this.ddlView17Org1;
                    ddlOrg2 = this.ddlView17Org2;
                    ddlOrg3 = this.ddlView17Org3;
                    ddlOrg4 = this.ddlView17Org4;
                    ddlOrg5 = this.ddlView17Org5;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles a change of the state list, or a replay with the sender "Load". It saves the
        /// state, rebinds level 1 for it, and then sets level 1 in one of four ways. Every way
        /// except the prompt calls orgLevel1Changed, so the cascade continues downward.
        /// </summary>
        protected void stateNWCGChanged(object sender, EventArgs e)
        {
            // Clear out the sub org levels
            DropDownList ddlStateNWCG = null;
            DropDownList ddlOrgLevel1 = null;
            DropDownList ddlOrgLevel2 = null;
            DropDownList ddlOrgLevel3 = null;
            DropDownList ddlOrgLevel4 = null;
            DropDownList ddlOrgLevel5 = null;
            assignOrgDropDowns(ref ddlStateNWCG, ref ddlOrgLevel1, ref ddlOrgLevel2, ref ddlOrgLevel3, ref ddlOrgLevel4, ref ddlOrgLevel5);

            string stateNWCG = ddlStateNWCG.SelectedValue;
            // The state is saved under key "0" before level 1 is bound, so a later visit can
            // restore it through populateOrgs.
            SetSessionFilterID("0", stateNWCG);
            // The cached list is keyed by the user and the path chosen so far. The cast requires
            // the cache to return an OlaFilters1 for this key.
            OlaFilters1 myOla = (OlaFilters1)GetCacheOlaFilterList("OlaFilters1", SessionUserID, stateNWCG, "", "", "", "", "");
            ddlOrgLevel1.DataSource = myOla.GetDataView();
            ddlOrgLevel1.DataBind();
            // A state value of "1" forces level 1 to "1" and locks it. The sender is passed
            // through unchanged, so a "Load" replay keeps restoring the levels below this one.
            if (stateNWCG == "1")
            {
                // NWCG selected, therefore IQS is only option
                ddlOrgLevel1.SelectedValue = "1";
                orgLevel1Changed(sender, e);
                ddlOrgLevel1.Enabled = false;
            }
            else if (sender.ToString() == "Load")
            {
                // state has been restored from Session when returning to page
                string stateOrgLevel1 = GetSessionFilterID("1");
                // The saved value must be one of the items just bound, because setting
                // SelectedValue to a value missing from the list throws.
                ddlOrgLevel1.SelectedValue = stateOrgLevel1;
                orgLevel1Changed(sender, e);
                ddlOrgLevel1.Enabled = true;
            }
            else if (ddlOrgLevel1.Items.Count == 1)
            {
                // Only 1 item was found, auto-select it
                ddlOrgLevel1.SelectedIndex = 0;
                // Below this point "Single" is treated like any sender other than "Load", so the
                // next level is forced, auto-selected or prompted but never restored from Session.
                orgLevel1Changed("Single", e);
                ddlOrgLevel1.Enabled = true;
            }
            else
            {
                // The empty first item acts as a prompt, and the next handler removes it once a
                // real entry is picked. ClearLevel2 empties and disables every lower level, so no
                // child choices from the old state remain.
                ddlOrgLevel1.Items.Insert(0, "");
                ddlOrgLevel1.SelectedIndex = 0;
                ddlOrgLevel1.Enabled = true;
                this.ClearLevel2();
            }
            // Focus is set at each level as the cascade unwinds. The outermost handler's call runs
            // last, so it decides where focus ends up.
            ddlOrgLevel1.Focus();
        }

        /// <summary>
        /// Handles a level-1 change or a cascade step. It rebinds level 2 for the state and level-1
        /// path and uses the same forced, restore, single-item and prompt cases as the state
        /// handler, then refreshes the view's results.
        /// </summary>
        protected void orgLevel1Changed(object sender, EventArgs e)
        {
            // Clear out the sub org levels
            DropDownList ddlStateNWCG = null;
            DropDownList ddlOrgLevel1 = null;
            DropDownList ddlOrgLevel2 = null;
            DropDownList ddlOrgLevel3 = null;
            DropDownList ddlOrgLevel4 = null;
            DropDownList ddlOrgLevel5 = null;
            assignOrgDropDowns(ref ddlStateNWCG, ref ddlOrgLevel1, ref ddlOrgLevel2, ref ddlOrgLevel3, ref ddlOrgLevel4, ref ddlOrgLevel5);


            // remove the prompt if there is one
            if (ddlOrgLevel1.Items[0].ToString() == "") ddlOrgLevel1.Items.RemoveAt(0);
            string stateNWCG = ddlStateNWCG.SelectedValue;
            string level1 = ddlOrgLevel1.SelectedValue;
            // The level-1 choice is saved under key "1". Together, keys "0" to "5" hold the whole
            // path for the next visit.
            SetSessionFilterID("1", level1);
            OlaFilters2 myOla = (OlaFilters2)GetCacheOlaFilterList("OlaFilters2", SessionUserID, stateNWCG, level1, "", "", "", "");
            ddlOrgLevel2.DataSource = myOla.GetDataView();
            ddlOrgLevel2.DataBind();
            // Two level-1 values force level 2: "1" forces "1", and "2" forces "3". These pairs
            // are fixed here, so the forced value has to exist in the level-2 list just bound.
            if (level1 == "1")
            {
                // IQS, there is only one choice
                ddlOrgLevel2.SelectedValue = "1";
                orgLevel2Changed(sender, e);
                ddlOrgLevel2.Enabled = false;
            }
            else if (level1 == "2")
            {
                // CDC, there is only one choice
                ddlOrgLevel2.SelectedValue = "3";
                // Example: picking level-1 value "2" selects "3" in level 2 and calls
                // orgLevel2Changed. Its own rule forces level 3 to "4", which then forces level 4
                // to "5" and level 5 to "6", leaving all four lower lists locked.
                orgLevel2Changed(sender, e);
                ddlOrgLevel2.Enabled = false;
            }
            else if (sender.ToString() == "Load")
            {
                // Org2 has been restored from Session when returning to page
                string level2 = GetSessionFilterID("2");
                ddlOrgLevel2.SelectedValue = level2;
                orgLevel2Changed(sender, e);
                ddlOrgLevel2.Enabled = true;
            }
            else if (ddlOrgLevel2.Items.Count == 1)
            {
                // Only 1 item was found, auto-select it
                ddlOrgLevel2.SelectedIndex = 0;
                orgLevel2Changed("Single", e);
                ddlOrgLevel2.Enabled = true;
            }
            else
            {
                ddlOrgLevel2.Items.Insert(0, "");
                ddlOrgLevel2.SelectedIndex = 0;
                ddlOrgLevel2.Enabled = true;
                this.ClearLevel3();
            }
            // ApplyFilter runs only after the lower levels are settled. In a full cascade each
            // handler from level 5 back up to level 1 calls it, so results are refreshed five
            // times, the last with the complete path.
            ApplyFilter();
            ddlOrgLevel2.Focus();
        }

        /// <summary>
        /// Level-2 step: the same pattern, binding level 3 from the path through level 2 and saving
        /// the choice under key "2".
        /// </summary>
        protected void orgLevel2Changed(object sender, EventArgs e)
        {
            // Clear out the sub org levels
            DropDownList ddlStateNWCG = null;
            DropDownList ddlOrgLevel1 = null;
            DropDownList ddlOrgLevel2 = null;
            DropDownList ddlOrgLevel3 = null;
            DropDownList ddlOrgLevel4 = null;
            DropDownList ddlOrgLevel5 = null;
            assignOrgDropDowns(ref ddlStateNWCG, ref ddlOrgLevel1, ref ddlOrgLevel2, ref ddlOrgLevel3, ref ddlOrgLevel4, ref ddlOrgLevel5);

            // remove the prompt if there is one
            if (ddlOrgLevel2.Items[0].ToString() == "") ddlOrgLevel2.Items.RemoveAt(0);
            string stateNWCG = ddlStateNWCG.SelectedValue;
            string level1 = ddlOrgLevel1.SelectedValue;
            string level2 = ddlOrgLevel2.SelectedValue;
            SetSessionFilterID("2", level2);
            OlaFilters3 myOla = (OlaFilters3)GetCacheOlaFilterList("OlaFilters3", SessionUserID, stateNWCG, level1, level2, "", "", "");
            ddlOrgLevel3.DataSource = myOla.GetDataView();
            ddlOrgLevel3.DataBind();
            // The forced pairs at this level are "1" to level 3 "1", and "3" to level 3 "4".
            if (level2 == "1")
            {
                // IQS, there is only one choice
                ddlOrgLevel3.SelectedValue = "1";
                orgLevel3Changed(sender, e);
                ddlOrgLevel3.Enabled = false;
            }
            else if (level2 == "3")
            {
                // CDC, there is only one choice
                ddlOrgLevel3.SelectedValue = "4";
                orgLevel3Changed(sender, e);
                ddlOrgLevel3.Enabled = false;
            }
            else if (sender.ToString() == "Load")
            {
                // Org3 has been restored from Session when returning to page
                string level3 = GetSessionFilterID("3");
                ddlOrgLevel3.SelectedValue = level3;
                orgLevel3Changed(sender, e);
                ddlOrgLevel3.Enabled = true;
            }
            else if (ddlOrgLevel3.Items.Count == 1)
            {
                // Only 1 item was found, auto-select it
                ddlOrgLevel3.SelectedIndex = 0;
                orgLevel3Changed("Single", e);
                ddlOrgLevel3.Enabled = true;
            }
            else
            {
                ddlOrgLevel3.Items.Insert(0, "");
                ddlOrgLevel3.SelectedIndex = 0;
                ddlOrgLevel3.Enabled = true;
                // Only the prompt case clears the levels below. The other cases rebind the next
                // level and leave it to the next handler to rebind or clear further down.
                this.ClearLevel4();
            }
            ApplyFilter();
            ddlOrgLevel3.Focus();
        }

        /// <summary>
        /// Level-3 step: binds level 4 from the path through level 3 and saves the choice under key
        /// "3". The forced pairs are "1" to "1" and "4" to "5".
        /// </summary>
        protected void orgLevel3Changed(object sender, EventArgs e)
        {
            // Clear out the sub org levels
            DropDownList ddlStateNWCG = null;
            DropDownList ddlOrgLevel1 = null;
            DropDownList ddlOrgLevel2 = null;
            DropDownList ddlOrgLevel3 = null;
            DropDownList ddlOrgLevel4 = null;
            DropDownList ddlOrgLevel5 = null;
            assignOrgDropDowns(ref ddlStateNWCG, ref ddlOrgLevel1, ref ddlOrgLevel2, ref ddlOrgLevel3, ref ddlOrgLevel4, ref ddlOrgLevel5);

            // remove the prompt if there is one
            if (ddlOrgLevel3.Items[0].ToString() == "") ddlOrgLevel3.Items.RemoveAt(0);
            string stateNWCG = ddlStateNWCG.SelectedValue;
            string level1 = ddlOrgLevel1.SelectedValue;
            string level2 = ddlOrgLevel2.SelectedValue;
            string level3 = ddlOrgLevel3.SelectedValue;
            SetSessionFilterID("3", level3);
            // Each level's cache key adds one more chosen value, and the trailing empty strings
            // stand for the levels not yet chosen.
            OlaFilters4 myOla = (OlaFilters4)GetCacheOlaFilterList("OlaFilters4", SessionUserID, stateNWCG, level1, level2, level3, "", "");
            ddlOrgLevel4.DataSource = myOla.GetDataView();
            ddlOrgLevel4.DataBind();
            if (level3 == "1")
            {
                // IQS Not on Assignment, there is only one choice
                ddlOrgLevel4.SelectedValue = "1";
                orgLevel4Changed(sender, e);
                ddlOrgLevel4.Enabled = false;
            }
            else if (level3 == "4")
            {
                // CDC, there is only one choice
                ddlOrgLevel4.SelectedValue = "5";
                orgLevel4Changed(sender, e);
                ddlOrgLevel4.Enabled = false;
            }
            else if (sender.ToString() == "Load")
            {
                // Org4 has been restored from Session when returning to page
                string level4 = GetSessionFilterID("4");
                ddlOrgLevel4.SelectedValue = level4;
                orgLevel4Changed(sender, e);
                ddlOrgLevel4.Enabled = true;
            }
            else if (ddlOrgLevel4.Items.Count == 1)
            {
                // Only 1 item was found, auto-select it
                ddlOrgLevel4.SelectedIndex = 0;
                orgLevel4Changed("Single", e);
                ddlOrgLevel4.Enabled = true;
            }
            else
            {
                ddlOrgLevel4.Items.Insert(0, "");
                ddlOrgLevel4.SelectedIndex = 0;
                ddlOrgLevel4.Enabled = true;
                this.ClearLevel5();
            }
            ApplyFilter();
            ddlOrgLevel4.Focus();
        }

        /// <summary>
        /// Level-4 step: binds level 5 and saves the choice under key "4". The forced pairs are "1"
        /// to "1" and "5" to "6". In the prompt case ClearTable runs in place of a ClearLevel
        /// method, because no org list lies below level 5.
        /// </summary>
        protected void orgLevel4Changed(object sender, EventArgs e)
        {
            // Clear out the sub org levels
            DropDownList ddlStateNWCG = null;
            DropDownList ddlOrgLevel1 = null;
            DropDownList ddlOrgLevel2 = null;
            DropDownList ddlOrgLevel3 = null;
            DropDownList ddlOrgLevel4 = null;
            DropDownList ddlOrgLevel5 = null;
            assignOrgDropDowns(ref ddlStateNWCG, ref ddlOrgLevel1, ref ddlOrgLevel2, ref ddlOrgLevel3, ref ddlOrgLevel4, ref ddlOrgLevel5);

            // remove the prompt if there is one
            if (ddlOrgLevel4.Items[0].ToString() == "") ddlOrgLevel4.Items.RemoveAt(0);
            string stateNWCG = ddlStateNWCG.SelectedValue;
            string level1 = ddlOrgLevel1.SelectedValue;
            string level2 = ddlOrgLevel2.SelectedValue;
            string level3 = ddlOrgLevel3.SelectedValue;
            string level4 = ddlOrgLevel4.SelectedValue;
            SetSessionFilterID("4", level4);
            // The full path of state and levels 1 to 4 keys this cached list. The empty last
            // argument stands for level 5, which is the level being listed.
            OlaFilters5 myOla = (OlaFilters5)GetCacheOlaFilterList("OlaFilters5", SessionUserID, stateNWCG, level1, level2, level3, level4, "");
            ddlOrgLevel5.DataSource = myOla.GetDataView();
            ddlOrgLevel5.DataBind();
            if (level4 == "1")
            {
                // IQS Home Unit, there is only one choice
                ddlOrgLevel5.SelectedValue = "1";
                orgLevel5Changed(sender, e);
                ddlOrgLevel5.Enabled = false;
            }
            else if (level4 == "5")
            {
                // CDC Home Unit, there is only one choice
                ddlOrgLevel5.SelectedValue = "6";
                orgLevel5Changed(sender, e);
                ddlOrgLevel5.Enabled = false;
            }
            else if (sender.ToString() == "Load")
            {
                // Org5 has been restored from Session when returning to page
                string level5 = GetSessionFilterID("5");
                ddlOrgLevel5.SelectedValue = level5;
                orgLevel5Changed(sender, e);
                ddlOrgLevel5.Enabled = true;
            }
            else if (ddlOrgLevel5.Items.Count == 1)
            {
                // Only 1 item was found, auto-select it
                ddlOrgLevel5.SelectedIndex = 0;
                orgLevel5Changed("Single", e);
                ddlOrgLevel5.Enabled = true;
            }
            else
            {
                ddlOrgLevel5.Items.Insert(0, "");
                ddlOrgLevel5.SelectedIndex = 0;
                ddlOrgLevel5.Enabled = true;
                this.ClearTable();
            }
            ApplyFilter();
            ddlOrgLevel5.Focus();
        }

        /// <summary>
        /// End of the cascade. It drops the prompt, saves the level-5 choice under key "5",
        /// refreshes the results and moves focus to the first input after the filter in the active
        /// view.
        /// </summary>
        protected void orgLevel5Changed(object sender, EventArgs e)
        {
            // Clear out the sub org levels
            DropDownList ddlStateNWCG = null;
            DropDownList ddlOrgLevel1 = null;
            DropDownList ddlOrgLevel2 = null;
            DropDownList ddlOrgLevel3 = null;
            DropDownList ddlOrgLevel4 = null;
            DropDownList ddlOrgLevel5 = null;
            assignOrgDropDowns(ref ddlStateNWCG, ref ddlOrgLevel1, ref ddlOrgLevel2, ref ddlOrgLevel3, ref ddlOrgLevel4, ref ddlOrgLevel5);

            // remove the prompt if there is one
            if (ddlOrgLevel5.Items[0].ToString() == "") ddlOrgLevel5.Items.RemoveAt(0);
            SetSessionFilterID("5", ddlOrgLevel5.SelectedValue);
            ApplyFilter();
            // The cases follow mvFilter.ActiveViewIndex, and an index without a case sets no focus
            // here.
            switch (this.mvFilter.ActiveViewIndex)
            {
                case 0:
                    lbView1EmploymentStatus.Focus();
                    break;
                case 1:
                    lbEmploymentStatus.Focus();
                    break;
                case 3:
                    txtView4ReviewDate.Focus();
                    break;
                case 4:
                    lbView5EmploymentStatus.Focus();
                    break;
                case 5:
                    gridView6Jobs.Focus();
                    break;
                case 6:
                    gridView7Courses.Focus();
                    break;
                case 7:
                    lbView8AvailablePersons.Focus();
                    break;
                case 9:
                    gridView10Jobs.Focus();
                    break;
                case 11:
                    gridView12Needs.Focus();
                    break;
                case 12:
                    gridView13Courses.Focus();
                    break;
                default:
                    break;
            }



        }

        /// <summary>
        /// Refreshes the results for the active view. Index 7 refilters the persons of view 8,
        /// index 11 reloads the work-force needs grid, and every other index runs filterPersons.
        /// Null sender and args are passed because no control event is involved.
        /// </summary>
        protected void ApplyFilter()
        {
            if (this.mvFilter.ActiveViewIndex == 7)
            {
                this.filterView8Persons(null, null);
            }
            else if (this.mvFilter.ActiveViewIndex == 11)
            {
                this.populateWorkForceNeeds(gridView12Needs);
            }
            else
            {
                this.filterPersons(null, null);
            }
        }

        // Clear the form data for Level 2
        protected void ClearLevel2()
        {
            DropDownList ddlStateNWCG = null;
            DropDownList ddlOrgLevel1 = null;
            DropDownList ddlOrgLevel2 = null;
            DropDownList ddlOrgLevel3 = null;
            DropDownList ddlOrgLevel4 = null;
            DropDownList ddlOrgLevel5 = null;
            assignOrgDropDowns(ref ddlStateNWCG, ref ddlOrgLevel1, ref ddlOrgLevel2, ref ddlOrgLevel3, ref ddlOrgLevel4, ref ddlOrgLevel5);

            // The items are removed, not just deselected, so the PreRender tooltip step skips this
            // list until it is rebound.
            ddlOrgLevel2.Items.Clear();
            ddlOrgLevel2.Enabled = false;
            // Each ClearLevel method calls the one below it, so ClearLevel2 ends up emptying and
            // disabling levels 2, 3, 4 and 5.
            this.ClearLevel3();
        }
        // Clear the form data for Level 3
        protected void ClearLevel3()
        {
            DropDownList ddlStateNWCG = null;
            DropDownList ddlOrgLevel1 = null;
            DropDownList ddlOrgLevel2 = null;
            DropDownList ddlOrgLevel3 = null;
            DropDownList ddlOrgLevel4 = null;
            DropDownList ddlOrgLevel5 = null;
            assignOrgDropDowns(ref ddlStateNWCG, ref ddlOrgLevel1, ref ddlOrgLevel2, ref ddlOrgLevel3, ref ddlOrgLevel4, ref ddlOrgLevel5);

            ddlOrgLevel3.Items.Clear();
            ddlOrgLevel3.Enabled = false;
            this.ClearLevel4();
        }
        // Clear the form data for Level 4
        protected void ClearLevel4()
        {
            DropDownList ddlStateNWCG = null;
            DropDownList ddlOrgLevel1 = null;
            DropDownList ddlOrgLevel2 = null;
            DropDownList ddlOrgLevel3 = null;
            DropDownList ddlOrgLevel4 = null;
            DropDownList ddlOrgLevel5 = null;
            assignOrgDropDowns(ref ddlStateNWCG, ref ddlOrgLevel1, ref ddlOrgLevel2, ref ddlOrgLevel3, ref ddlOrgLevel4, ref ddlOrgLevel5);

            ddlOrgLevel4.Items.Clear();
            ddlOrgLevel4.Enabled = false;
            this.ClearLevel5();
        }
        // Clear the form data for Level 5
        protected void ClearLevel5()
        {
            DropDownList ddlStateNWCG = null;
            DropDownList ddlOrgLevel1 = null;
            DropDownList ddlOrgLevel2 = null;
            DropDownList ddlOrgLevel3 = null;
            DropDownList ddlOrgLevel4 = null;
            DropDownList ddlOrgLevel5 = null;
            assignOrgDropDowns(ref ddlStateNWCG, ref ddlOrgLevel1, ref ddlOrgLevel2, ref ddlOrgLevel3, ref ddlOrgLevel4, ref ddlOrgLevel5);

            // Level 5 is the bottom of the chain, so nothing further is cleared.
            ddlOrgLevel5.Items.Clear();
            ddlOrgLevel5.Enabled = false;

        }

        protected void ClearTable()
        {
        }

        /// <summary>
        /// Adds tooltips to the active view's state list from the cached level-0 filter data on
        /// every render. Unlike the level handlers below, it does not check for items, the enabled
        /// state or a prompt.
        /// </summary>
        protected void ddlNWCG_PreRender(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null;
            DropDownList ddlOrg1 = null;
            DropDownList ddlOrg2 = null;
            DropDownList ddlOrg3 = null;
            DropDownList ddlOrg4 = null;
            DropDownList ddlOrg5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlOrg1, ref ddlOrg2, ref ddlOrg3, ref ddlOrg4, ref ddlOrg5);

            // put the filter onto the tooltips
            OlaFilters0 filter = GetCacheOlaFilterList("OlaFilters0", SessionUserID, "", "", "", "", "", "");
            DataView view = filter.GetDataView();
            // Assign tool tips from the first table in the DataSet
            this.AddFilterToolTips(ddlNWCG, view);
        }
        protected void ddlLevel1_PreRender(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null;
            DropDownList ddlLevel1 = null;
            DropDownList ddlLevel2 = null;
            DropDownList ddlLevel3 = null;
            DropDownList ddlLevel4 = null;
            DropDownList ddlLevel5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlLevel1, ref ddlLevel2, ref ddlLevel3, ref ddlLevel4, ref ddlLevel5);

            // Tooltips are added only when the list has items, is enabled and has no empty prompt
            // at the top. Locked, forced lists and lists still waiting for a choice get none.
            if (ddlLevel1.Items.Count > 0 && ddlLevel1.Enabled && ddlLevel1.Items[0].Value != "")
            {
                string NWCG = ddlNWCG.SelectedValue;
                // put the filter onto the tooltips
                OlaFilters1 filter = (OlaFilters1)GetCacheOlaFilterList("OlaFilters1", SessionUserID, NWCG, "", "", "", "", "");
                DataView view = filter.GetDataView();
                // Assign tool tips from the first table in the DataSet
                this.AddFilterToolTips(ddlLevel1, view);
            }
        }
        protected void ddlLevel2_PreRender(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null;
            DropDownList ddlLevel1 = null;
            DropDownList ddlLevel2 = null;
            DropDownList ddlLevel3 = null;
            DropDownList ddlLevel4 = null;
            DropDownList ddlLevel5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlLevel1, ref ddlLevel2, ref ddlLevel3, ref ddlLevel4, ref ddlLevel5);
            // Same guard as level 1: a level-2 list that was forced and disabled, or still shows
            // its prompt, is left without tooltips.
            if (ddlLevel2.Items.Count > 0 && ddlLevel2.Enabled && ddlLevel2.Items[0].Value != "")
            {
                string NWCG = ddlNWCG.SelectedValue;
                string LV1 = ddlLevel1.SelectedValue;
                // put the filter onto the tooltips
                OlaFilters2 filter = (OlaFilters2)GetCacheOlaFilterList("OlaFilters2", SessionUserID, NWCG, LV1, "", "", "", "");
                DataView view = filter.GetDataView();
                // Assign tool tips from the first table in the DataSet
                this.AddFilterToolTips(ddlLevel2, view);
            }
        }
        protected void ddlLevel3_PreRender(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null;
            DropDownList ddlLevel1 = null;
            DropDownList ddlLevel2 = null;
            DropDownList ddlLevel3 = null;
            DropDownList ddlLevel4 = null;
            DropDownList ddlLevel5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlLevel1, ref ddlLevel2, ref ddlLevel3, ref ddlLevel4, ref ddlLevel5);
            if (ddlLevel3.Items.Count > 0 && ddlLevel3.Enabled && ddlLevel3.Items[0].Value != "")
            {
                string NWCG = ddlNWCG.SelectedValue;
                string LV1 = ddlLevel1.SelectedValue;
                string LV2 = ddlLevel2.SelectedValue;
                // put the filter onto the tooltips
                OlaFilters3 filter = (OlaFilters3)GetCacheOlaFilterList("OlaFilters3", SessionUserID, NWCG, LV1, LV2, "", "", "");
                DataView view = filter.GetDataView();
                // Assign tool tips from the first table in the DataSet
                this.AddFilterToolTips(ddlLevel3, view);
            }
        }
        protected void ddlLevel4_PreRender(object sender, EventArgs e)
        {
            DropDownList ddlNWCG = null;
            DropDownList ddlLevel1 = null;
            DropDownList ddlLevel2 = null;
            DropDownList ddlLevel3 = null;
            DropDownList ddlLevel4 = null;
            DropDownList ddlLevel5 = null;
            assignOrgDropDowns(ref ddlNWCG, ref ddlLevel1, ref ddlLevel2, ref ddlLevel3, ref ddlLevel4, ref ddlLevel5);
            // Same three-part guard for level 4. No such handler appears here for level 5.
            if (ddlLevel4.Items.Count > 0 && ddlLevel4.Enabled && ddlLevel4.Items[0].Value != "")
            {
                string NWCG = ddlNWCG.SelectedValue;
                string LV1 = ddlLevel1.SelectedValue;
                string LV2 = ddlLevel2.SelectedValue;
                string LV3 = ddlLevel3.SelectedValue;
                // put the filter onto the tooltips
                OlaFilters4 filter = (OlaFilters4)GetCacheOlaFilterList("OlaFilters4", SessionUserID, NWCG, LV1, LV2, LV3, "", "");
                DataView view = filter.GetDataView();
                // Assign tool tips from the first table in the DataSet
                this.AddFilterToolTips(ddlLevel4, view);
            }
        }


    }
}
