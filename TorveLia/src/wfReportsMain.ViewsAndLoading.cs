/*
 * Drives the reports page: a view number picks which filter panel of the mvFilter multi-view is
 * shown and fills that panel's lists and grids, and a report code later turns into either a
 * Crystal Reports document or a CSV download. getReportXmlDocument supplies the report's XML, from
 * which the title, the .rpt file name and the data class name are read. getData uses that class
 * name to fetch a DataSet and then renames, trims and extends its tables for that report.
 * LoadReport and LoadCSVReport both finish by putting their output in session state and
 * redirecting to another page. Several branches of getData read the Checked state of filter-panel
 * checkboxes, so those fields must hold the user's choices, or the defaults set by
 * checkPMRCheckboxes, before getData runs.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Xml.Serialization;
using LORNEVO;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;
using System.Data.SqlClient;

namespace TorveLia
{
    /// <summary>
    /// Main reports page, controlling what options are displayed to the user and then creating the
    /// desired reports.
    /// </summary>
    public partial class wfReportsMain : BasePage
    {
        /// <summary>
        /// Toggle between the different report options the user has.
        /// </summary>
        /// <param name="ViewID">Number corresponding to the report the user has selected.</param>
        private void toggleViews(string ViewID)
        {
            System.Collections.ArrayList originalCheckedIDs = new System.Collections.ArrayList();
            // ViewID is compared as text, so "1" matches but "01" or " 1" falls through to the
            // default view. A null ViewID also reaches default, because no case matches null.
            switch (ViewID)
            {
                // Each case first makes its own panel the active view of mvFilter, then fills that
                // panel and sets focus. A multi-view renders only its active view, so the other
                // panels' controls are not shown.
                case "1":
                    // Incident(s) with Persons Assigned
                    mvFilter.SetActiveView(View1);
                    // List controls are filled only on the first request. On later postbacks they
                    // are left alone, so what the controls already hold, including the user's
                    // selections, is kept rather than rebuilt.
                    if (!IsPostBack)
                    {
                        // populateOrgs takes the state drop-down followed by the five
                        // organisation-level drop-downs in level order. Every view with an org
                        // filter passes its own six controls in this same order.
                        populateOrgs(ddlView1StateNWCG, ddlView1Org1, ddlView1Org2, ddlView1Org3, ddlView1Org4, ddlView1Org5);
                        // The first argument names the code table and the second is the list box
                        // it fills. Views 1, 2, 5 and 6 all load the EmploymentStatus and TeamCrew
                        // code tables this way.
                        populateCodeLB("EmploymentStatus", lbView1EmploymentStatus);
                        populateCodeLB("TeamCrew", lbView1TeamCrew);
                    }

                    // Focus is set on every request, postback or not, so the first filter control
                    // of the active view gets the cursor each time the view is shown.
                    ddlView1StateNWCG.Focus();
                    break;

                case "2":
                    // Personnel Certifications Report
                    mvFilter.SetActiveView(View2);
                    // Everything in view 2, including which approval and section controls are
                    // visible, is set only on the first request. The visibility chosen for the
                    // report code at that point carries through later postbacks.
                    if (!IsPostBack)
                    {
                        populateOrgs(ddlStateNWCG, ddlOrgLevel1, ddlOrgLevel2, ddlOrgLevel3, ddlOrgLevel4, ddlOrgLevel5);
                        populateCodeLB("EmploymentStatus", lbEmploymentStatus);
                        // StandardLevel codes fill a drop-down rather than a list box. getData's
                        // IncidentQualificationCard branch later treats an empty SelectedValue
                        // here as no level chosen.
                        populateCodeDDL("StandardLevel", ddlQualificationLevel);
                        populateCodeLB("TeamCrew", lbView2TeamCrew);
                        // filterPersons is called directly with null sender and event arguments,
                        // the way an event handler is invoked, so that its filtering runs once on
                        // first load.
                        filterPersons(null, null);

                        // If Report Code is IQCCODE (Incident Qualification Card), approval section will be visible.
                        if (ReportCode == IQCCODE)
                        {
                            // Only the IQC report code shows the approver fields and the
                            // requested-level row. Every other report code sharing view 2 gets the
                            // same six controls hidden in the else branch.
                            IQSApproverTable.Visible = true;    // The IQS Signature Section.
                            approvalDateRow.Visible = true;     // Displays Approval Date Section
                            approverCell.Visible = true;        // Displays Approver Date Text Box.
                            approverLabelCell.Visible = true;   // Labels Approver Text box as "Approver".
                            approverTitleRow.Visible = true;    // Approver's Title Section.
                            qualLevelRow.Visible = true;        // Displays Requested Qualification Drop Down.
                        }
                        else
                        {
                            // Hides Approval Section visible to all other reports that use this page.
                            IQSApproverTable.Visible = false;
                            approvalDateRow.Visible = false;
                            approverCell.Visible = false;
                            approverLabelCell.Visible = false;
                            approverTitleRow.Visible = false;
                            qualLevelRow.Visible = false;
                        }

                        // If Report Code is PMRCODE (Master Report) Additional Display Section Checkoxes Displayed
                        if (ReportCode == PMRCODE)
                        {
                            // For the master report the panel and all nine checkboxes are shown.
                            // getData's PersonsMasterRecord branch reads cbView2DisplayEmail and
                            // the eight section boxes and passes their Checked values to its
                            // add...Tables helpers.
                            view2DisplaySectionsPanel.Visible = true;
                            cbView2DisplayEmail.Visible = true;
                            cbview2personInfoCheck.Visible = true;
                            cbview2qualificationsCheck.Visible = true;
                            cbview2targetPositionsCheck.Visible = true;
                            cbview2taskBooksCheck.Visible = true;
                            cbview2trainingCheck.Visible = true;
                            cbview2experienceCheck.Visible = true;
                            cbview2courseEquivalenciesCheck.Visible = true;
                            cbview2displayAttachmentsCheck.Visible = true;
                        }
                        else
                        {
                            // Hides additional display setting chechboxes visible to other reports
                            view2DisplaySectionsPanel.Visible = false;

                            // Display Email Checkbox
                            if (ReportCode == UPICODE)
                                cbView2DisplayEmail.Visible = true;
                            else
                                cbView2DisplayEmail.Visible = false;

                            // The eight section checkboxes are hidden for every code other than
                            // the master report. Only the email box can stay visible, and only for
                            // UPICODE. getData's PersonUpdateInformation branch also reads
                            // cbView2DisplayEmail.
                            cbview2personInfoCheck.Visible = false;
                            cbview2qualificationsCheck.Visible = false;
                            cbview2targetPositionsCheck.Visible = false;
                            cbview2taskBooksCheck.Visible = false;
                            cbview2trainingCheck.Visible = false;
                            cbview2experienceCheck.Visible = false;
                            cbview2courseEquivalenciesCheck.Visible = false;
                            cbview2displayAttachmentsCheck.Visible = false;
                        }

                    }

                    // Focus goes to view 2's state drop-down on every request, not just the first.
                    ddlStateNWCG.Focus();
                    break;

                // View 3 has no first-request guard, so its incident grid is rebuilt on every
                // request.
                case "3":
                    // Persons by Incident Report
                    mvFilter.SetActiveView(View3);

                    // The IDs taken from the grid before populateIncidents runs are handed to
                    // restoreChecks after it, keyed on the same IncidentId column. This store,
                    // populate, restore order is used for every grid in this method.
                    originalCheckedIDs = storeChecks(gridIncidents, "IncidentId");

                    populateIncidents();
                    restoreChecks(originalCheckedIDs, gridIncidents, "IncidentId");

                    gridIncidents.Focus();
                    break;

                case "4":
                    // Timesheets by Incident Report
                    mvFilter.SetActiveView(View4);

                    // View 4 fills only its org drop-downs and has no grid or report-code-specific
                    // controls.
                    if (!IsPostBack)
                    {
                        populateOrgs(ddlView4StateNWCG, ddlView4Org1, ddlView4Org2, ddlView4Org3, ddlView4Org4, ddlView4Org5);
                    }

                    ddlView4StateNWCG.Focus();
                    break;

                case "5":
                    // Jobs Inactive for Days X Report
                    mvFilter.SetActiveView(View5);

                    if (!IsPostBack)
                    {
                        populateOrgs(ddlView5StateNWCG, ddlView5Org1, ddlView5Org2, ddlView5Org3, ddlView5Org4, ddlView5Org5);
                        populateCodeLB("EmploymentStatus", lbView5EmploymentStatus);
                        populateCodeLB("TeamCrew", lbView5TeamCrew);
                        // populateStations is called only for view 5, on its station drop-down.
                        populateStations(ddlView5Stations);
                    }

                    // The ROSS-persons row is switched on for PLCODE and FQPLCODE but is never
                    // hidden here. For other codes it keeps whatever visibility it already had.
                    if (ReportCode == PLCODE || ReportCode == FQPLCODE)
                        trView5RossPersons.Visible = true;

                    ddlView5StateNWCG.Focus();
                    break;

                case "6":
                    // Persons Qualified Report  
                    mvFilter.SetActiveView(View6);

                    if (!IsPostBack)
                    {
                        populateOrgs(ddlView6StateNWCG, ddlView6Org1, ddlView6Org2, ddlView6Org3, ddlView6Org4, ddlView6Org5);
                        populateCodeLB("EmploymentStatus", lbView6EmploymentStatus);
                        populateCodeLB("TeamCrew", lbView6TeamCrew);
                    }

                    // View 6 fills its org and code lists once, but it rebuilds its job grid on
                    // every request, with checks carried over by JobId.
                    originalCheckedIDs = storeChecks(gridView6Jobs, "JobId");
                    populateJobs(gridView6Jobs);
                    restoreChecks(originalCheckedIDs, gridView6Jobs, "JobId");

                    // Show Start and End Date rows
                    if (ReportCode == QEBCODE || ReportCode == PTBECODE)
                    {
                        // The start and end date rows are only ever switched on here, for QEBCODE
                        // and PTBECODE. This method has no branch that hides them.
                        trView6StartDate.Visible = true;
                        trView6EndDate.Visible = true;
                    }

                    // Show Display Email Checkbox
                    if (ReportCode == QEBCODE || ReportCode == PQCODE || ReportCode == PTBECODE || ReportCode == OTBCODE)
                        trView6DisplayEmail.Visible = true;
                    else
                        trView6DisplayEmail.Visible = false;

                    // The CSV button is shown only for PQCODE. LoadCSVReport likewise produces
                    // file content only for PQCODE.
                    if (ReportCode == PQCODE)
                        btnFinishCSV.Visible = true;
                    else
                        btnFinishCSV.Visible = false;

                    ddlView6StateNWCG.Focus();
                    break;

                case "7":
                    // Training Courses Completed Report
                    mvFilter.SetActiveView(View7);
                    // View 7 fills its org drop-downs once but rebuilds its course grid on every
                    // request, carrying checks over by CourseId.
                    if (!IsPostBack)
                    {
                        populateOrgs(ddlView7StateNWCG, ddlView7Org1, ddlView7Org2, ddlView7Org3, ddlView7Org4, ddlView7Org5);
                    }

                    originalCheckedIDs = storeChecks(gridView7Courses, "CourseId");
                    populateCourses(gridView7Courses);
                    restoreChecks(originalCheckedIDs, gridView7Courses, "CourseId");

                    ddlView7StateNWCG.Focus();
                    break;

                case "8":
                    // Training Course Roster Report
                    mvFilter.SetActiveView(View8);
                    if (!IsPostBack)
                    {
                        // filterView8Persons is invoked like an event handler with null arguments,
                        // only on the first request.
                        filterView8Persons(null,null);
                        populateOrgs(ddlView8StateNWCG, ddlView8Org1, ddlView8Org2, ddlView8Org3, ddlView8Org4, ddlView8Org5);
                    }

                    // Views 8 and 9 both call populateScheduledCourses, each on its own grid, with
                    // checks keyed on ScheduledCourseId.
                    originalCheckedIDs = storeChecks(gridView8ScheduledCourses, "ScheduledCourseId");
                    populateScheduledCourses(gridView8ScheduledCourses);
                    restoreChecks(originalCheckedIDs, gridView8ScheduledCourses, "ScheduledCourseId");

                    ddlView8StateNWCG.Focus();
                    break;

                case "9":
                    // Training Course Roster Report (Based on ScheduledCourse Id)
                    mvFilter.SetActiveView(View9);

                    originalCheckedIDs = storeChecks(gridView9ScheduledCourses, "ScheduledCourseId");
                    populateScheduledCourses(gridView9ScheduledCourses);
                    restoreChecks(originalCheckedIDs, gridView9ScheduledCourses, "ScheduledCourseId");
                    // The email checkbox shown here for TCRCODE is the one getData reads for the
                    // TrainingCourseRoster data class.
                    gridView9ScheduledCourses.Focus();

                    // Hides Display Email Checkbox if not used
                    if (ReportCode == TCRCODE)
                        cbView9DisplayEmail.Visible = true;
                    else
                        cbView9DisplayEmail.Visible = false;

                    break;

                case "10":
                    // Users OLA Report
                    mvFilter.SetActiveView(View10);
                    if (!IsPostBack)
                    {
                        populateOrgs(ddlView10StateNWCG, ddlView10Org1, ddlView10Org2, ddlView10Org3, ddlView10Org4, ddlView10Org5);
                    }

                    // Views 6 and 10 both use populateJobs, each on its own grid.
                    originalCheckedIDs = storeChecks(gridView10Jobs, "JobId");
                    populateJobs(gridView10Jobs);
                    restoreChecks(originalCheckedIDs, gridView10Jobs, "JobId");

                    ddlView10StateNWCG.Focus();
                    break;

                case "11":
                    // Course Equivalency Report
                    mvFilter.SetActiveView(View11);

                    // View 11 has no org filter. Its course grid is rebuilt on every request and
                    // then takes focus.
                    originalCheckedIDs = storeChecks(gridView11Courses, "CourseId");
                    populateCourses(gridView11Courses);
                    restoreChecks(originalCheckedIDs, gridView11Courses, "CourseId");
                    gridView11Courses.Focus();
                    break;

                case "12":
                    // Workforce Needs Analysis Area Report
                    mvFilter.SetActiveView(View12);
                    if (!IsPostBack)
                    {
                        // View 12 filters on a single workforce org-path drop-down instead of the
                        // state and five org-level drop-downs.
                        populateWorkforceOrgPaths(ddlView12OrgPath);
                    }

                    // Checks in the needs grid are carried over keyed on WorkForceNeedID.
                    originalCheckedIDs = storeChecks(gridView12Needs, "WorkForceNeedID");
                    populateWorkForceNeeds(gridView12Needs);
                    restoreChecks(originalCheckedIDs, gridView12Needs, "WorkForceNeedID");

                    ddlView12OrgPath.Focus();
                    break;

                case "13":
                    // Training Refreshers Needed Report
                    mvFilter.SetActiveView(View13);
                    if (!IsPostBack)
                    {
                        populateOrgs(ddlView13StateNWCG, ddlView13Org1, ddlView13Org2, ddlView13Org3, ddlView13Org4, ddlView13Org5);
                    }

                    originalCheckedIDs = storeChecks(gridView13Courses, "CourseId");
                    // View 13 lists refresher courses through populateRefresherCourses rather than
                    // populateCourses.
                    populateRefresherCourses(gridView13Courses);
                    restoreChecks(originalCheckedIDs, gridView13Courses, "CourseId");

                    ddlView13StateNWCG.Focus();

                    // The email row appears only for TRNCODE. getData's TrainingRefreshersNeeded
                    // branch reads cbView13DisplayEmail.
                    if (ReportCode == TRNCODE)
                        trView13DisplayEmail.Visible = true;
                    else
                        trView13DisplayEmail.Visible = false;
                    break;

                case "14":
                    // Team Crew Report
                    mvFilter.SetActiveView(View14);
                    if (!IsPostBack)
                    {
                        populateOrgs(ddlView14StateNWCG, ddlView14Org1, ddlView14Org2, ddlView14Org3, ddlView14Org4, ddlView14Org5);
                        // View 14 loads the TeamCrew codes along with its org drop-downs.
                        populateCodeLB("TeamCrew", lbView14TeamCrew);
                    }
                    ddlView14StateNWCG.Focus();
                    break;

                case "15":
                    // Instructor Course History Report
                    mvFilter.SetActiveView(View15);

                    // View 15 fills its instructor list box once and has no org filter.
                    if (!IsPostBack)
                        populateInstructors(lbView15Instructors);
                    lbView15Instructors.Focus();
                    break;

                case "16":
                    // Training Course Roster by Course Report
                    mvFilter.SetActiveView(View16);

                    // View 16 passes a drop-down to populateCourses rather than a grid. Its email
                    // row appears only for TCRHCODE, and getData's TrainingCourseRosterHistory
                    // branch reads cbView16DisplayEmail.
                    if (!IsPostBack)
                        populateCourses(ddlView16Courses);

                    // Show Display Email Checkbox
                    if (ReportCode == TCRHCODE)
                        trView16DisplayEmail.Visible = true;
                    else
                        trView16DisplayEmail.Visible = false;
                    ddlView16Courses.Focus();
                    break;

                case "17":
                    // Persons Not Taken Course Report
                    mvFilter.SetActiveView(View17);
                    if (!IsPostBack)
                    {
                        populateOrgs(ddlView17StateNWCG, ddlView17Org1, ddlView17Org2, ddlView17Org3, ddlView17Org4, ddlView17Org5);
                    }

                    // getData's PersonsNotTakenCourse branch reads cbView17DisplayEmail, whose row
                    // is shown below only for TCNTCODE.
                    originalCheckedIDs = storeChecks(gridView17Courses, "CourseId");
                    populateCourses(gridView17Courses);
                    restoreChecks(originalCheckedIDs, gridView17Courses, "CourseId");

                    // Show Display Email Checkbox
                    if (ReportCode == TCNTCODE)
                        trView17DisplayEmail.Visible = true;
                    else
                        trView17DisplayEmail.Visible = false;

                    ddlView17StateNWCG.Focus();
                    break;

                case "18":
                    // Training Course Certificates Report
                    mvFilter.SetActiveView(View18);

                    // View 18 has only the course grid, rebuilt on every request with checks keyed
                    // on CourseId.
                    originalCheckedIDs = storeChecks(gridView18Courses, "CourseId");
                    populateCourses(gridView18Courses);
                    restoreChecks(originalCheckedIDs, gridView18Courses, "CourseId");

                    gridView18Courses.Focus();
                    break;

                case "19":
                    // Course Announcement
                    mvFilter.SetActiveView(View19);
                    // View 19 has no lists or grids to fill, so only the view and the focus are
                    // set.
                    cbView19InactiveUsers.Focus();
                    break;

                case "20":
                    // Outside Agency's with Students
                    mvFilter.SetActiveView(View20);

                    // Agency checks are carried over by AgencyId around populateAgencies.
                    originalCheckedIDs = storeChecks(gridView20Agencies, "AgencyId");
                    populateAgencies(gridView20Agencies);
                    restoreChecks(originalCheckedIDs, gridView20Agencies, "AgencyId");
                    gridView20Agencies.Focus(); 
                    break;

                default:
                    // Any ViewID outside "1" to "20" shows DefaultView and fills nothing.
                    mvFilter.SetActiveView(DefaultView);
                    break;
            }
        }

        #region Report Helper Methods
        
        /// <summary>
        /// Sets the title of the report displayed in the crystal report viewer browser tab. 
        /// </summary>
        /// <param name="reportCode">The current report being generated.</param>
        private void setReportTitle(string reportCode)
        {
            // The report code's XML is fetched and parsed here. Its Description node supplies one
            // title used twice, for the browser tab and for the master page's heading label.
            XmlDocument xmlDoc = getReportXmlDocument(reportCode);
            string reportTitle = getReportTitle(xmlDoc);
            Page.Title = reportTitle;

            // Update name displayed at top of page
            Label lblPageTitle = (Label)Master.FindControl("lblPageTitle");
            // The label is looked up by ID on the master page. If no control with that ID exists,
            // FindControl returns null and this assignment throws.
            lblPageTitle.Text = reportTitle;
        }

        /// <summary>
        /// Gets report title from the Description node of the report's xml document.
        /// </summary>
        /// <param name="xmlDoc">Report xml document.</param>
        /// <returns>Report title.</returns>
        private string getReportTitle(XmlDocument xmlDoc)
        {
            // SelectSingleNode with //Description returns the first Description element anywhere
            // in the document. InnerXml returns that element's content as markup, so a title
            // containing an ampersand comes back escaped as &amp;. A document without the node
            // yields null here, and reading InnerXml then throws NullReferenceException.
            string description = xmlDoc.SelectSingleNode("//Description").InnerXml;
            return description;
        }

        /// <summary>
        /// Gets report name from the ReportName node of the report's xml document.
        /// </summary>
        /// <param name="xmlDoc">The report's xml document.</param>
        /// <returns>Report's filename.</returns>
        public string getReportName(XmlDocument xmlDoc)
        {
            // This uses the same lookup as getReportTitle, on the first ReportName element. The
            // value is the file name that getReportPath places under the Reports folder.
            string reportName = xmlDoc.SelectSingleNode("//ReportName").InnerXml;
            return reportName;
        }

        /// <summary>
        /// Gets report's class name from the ClassName node of the report's xml document.
        /// </summary>
        /// <param name="xmlDoc">The report's xml document.</param>
        /// <returns>Report's class name.</returns>
        private string getReportClass(XmlDocument xmlDoc)
        {
            // The ClassName text is passed to getData, which uses it both as ReportData.ClassName
            // and as the switch key that decides how the result tables are renamed and reshaped.
            string reportClass = xmlDoc.SelectSingleNode("//ClassName").InnerXml;
            return reportClass;
        }

        /// <summary>
        /// Gets the report's path.
        /// </summary>
        /// <param name="request">The current request.</param>
        /// <param name="reportName">The report's filename.</param>
        /// <returns>path to the report</returns>
        public string getReportPath(HttpRequest request, string reportName)
        {
            // The path is built by plain string joining, with no check that the file exists. A
            // name of Roster.rpt yields the application's physical root followed by
            // \Reports\Roster.rpt.
            return request.PhysicalApplicationPath + "\\Reports\\" + reportName;
        }


        /// <summary>
        /// Method to get the requested report's XML file.
        /// </summary>
        /// <param name="reportCode">The requested report's code.</param>
        /// <returns>XmlDocument with the report's information.</returns>
        public XmlDocument getReportXmlDocument(string reportCode)
        {
            // Report is given the code before Fetch, and GetXML is read only after Fetch. Its text
            // is parsed into a fresh XmlDocument, and text that is not well-formed XML makes
            // LoadXml throw XmlException.
            Report LoadedReport = new Report();
            LoadedReport.ReportCode = reportCode;
            LoadedReport.Fetch();
            string xml = LoadedReport.GetXML;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xml);
            return xmlDoc;
        }

        /// <summary>
        /// Loads the report with its data, stores it in the session and redirects to wfr/wfReportsDisplay.aspx.
        /// </summary>
        /// <param name="strReportCode">desired report's code.</param>
        private void LoadReport(string strReportCode)
        {
            // The report file name and the data class name both come from one XML document,
            // fetched once per call.
            XmlDocument xmlDoc = getReportXmlDocument(strReportCode);
            string reportName = getReportName(xmlDoc);
            string reportClass = getReportClass(xmlDoc);

            // The document is created through ReportFactory with this page passed in. It is then
            // loaded from the .rpt file under Reports and bound to the DataSet that getData
            // builds.
            ReportDocument myReport = ReportFactory.CreateReportForCrystalReportViewer<ReportDocument>(this);

            // Load Report
            myReport.Load(getReportPath(Request, reportName));

            // Set Data
            myReport.SetDataSource(getData(reportClass));

            // The loaded, data-bound ReportDocument is placed in session state under ReportDoc
            // before the redirect, since the redirect ends this request.
            Session["ReportDoc"] = myReport;
            // Response.Redirect with a single argument ends the current response. Nothing after
            // this call runs in the request, so LoadReport does not return normally to its caller.
            Response.Redirect("~/wfr/wfReportsDisplay.aspx");
        }

        /// <summary>
        /// Create a CSV file for the desired output, regardless of the report type.
        /// 
        /// PQ - Person Qualifies Report
        /// </summary>
        /// <param name="strReportCode">desired report's code</param>
        private void LoadCSVReport(string strReportCode)
        {
            // The XML supplies the class name that getData needs. The report file name is read
            // here in the same way as in LoadReport.
            XmlDocument xmlDoc = getReportXmlDocument(strReportCode);
            string reportName = getReportName(xmlDoc);
            string reportClass = getReportClass(xmlDoc);

            // Both start empty, so a report code other than PQCODE reaches the byte conversion
            // with no content and an empty file name.
            string fileNameOut = "";
            string contents = "";

            switch (strReportCode)
            {
                // PQCODE's data comes from getData with the class named in its XML and is turned
                // into CSV text by writePersonsQualifiedCSVFile.
                case PQCODE:
                    fileNameOut = "PersonsQualified.csv";
                    contents = writePersonsQualifiedCSVFile(getData(reportClass));
                    break;
            }

            // The array is twice the character count because each char takes two bytes. BlockCopy
            // copies the string's UTF-16 code units as they sit in memory, with no byte-order
            // mark. On little-endian hardware "A,B" becomes the six bytes 41 00 2C 00 42 00.
            byte[] bytes = new byte[contents.Length * sizeof(char)];
            System.Buffer.BlockCopy(contents.ToCharArray(), 0, bytes, 0, bytes.Length);

            // The file name and raw bytes are passed on through session state under fileName and
            // fileContents, and Response.Redirect then ends this request.
            Session["fileName"] = fileNameOut;
            Session["fileContents"] = bytes;
            Response.Redirect("~/wfDownloadFile.aspx");
        }
        #endregion

        #region Report Document Prep Methods
        /// <summary>
        /// Create all the checkboxes and check the ones desired.
        /// </summary>
        public void checkPMRCheckboxes()
        {
            // Each field is replaced with a brand-new CheckBox that is not added to the page, so
            // the field no longer refers to the control the user saw. Later reads of these fields
            // see only the values set below.
            cbView2DisplayEmail = new CheckBox();

            cbview2personInfoCheck = new CheckBox();
            cbview2qualificationsCheck = new CheckBox();
            cbview2targetPositionsCheck = new CheckBox();
            cbview2taskBooksCheck = new CheckBox();
            cbview2trainingCheck = new CheckBox();
            cbview2experienceCheck = new CheckBox();
            cbview2courseEquivalenciesCheck = new CheckBox();
            cbview2displayAttachmentsCheck = new CheckBox();

            // Email is off and all eight section flags are on. getData's PersonsMasterRecord
            // branch reads exactly these fields, so calling this first yields every section
            // without email, whatever was posted.
            cbView2DisplayEmail.Checked = false;

            cbview2personInfoCheck.Checked = true;
            cbview2qualificationsCheck.Checked = true;
            cbview2targetPositionsCheck.Checked = true;
            cbview2taskBooksCheck.Checked = true;
            cbview2trainingCheck.Checked = true;
            cbview2experienceCheck.Checked = true;
            cbview2courseEquivalenciesCheck.Checked = true;
            cbview2displayAttachmentsCheck.Checked = true;
        }

        /// <summary>
        /// Method to Load and Populate the Dataset.
        /// Gets the report's ReportData.
        /// </summary>
        /// <param name="strClassName">The report's class name that sets which fetch call the report will need to make to obtain the necessary data.</param>
        /// <returns>DataSet with the information required for the report.</returns>
        public DataSet getData(String strClassName)
        {
            // Instantiate New ReportData
            ReportData rptData = new ReportData();

            // Set ClassName
            rptData.ClassName = strClassName;

            // Set Report Parameters
            if (ReportParam != null)
                rptData.ReportParamHT = ReportParam;

            // Perform Fetch
            rptData.Fetch();

            // Set DataSet to retrieved results from Fetch
            DataSet dsReportData = rptData.GetResults;

            // ReportData receives the class name and, when it is not null, ReportParam before
            // Fetch; GetResults then supplies the DataSet. Tables arrive in a fixed order for each
            // class, and the cases below rename them by position to the names the report expects
            // before trimming or extending them. A class name with no case returns the DataSet
            // untouched. A result with fewer tables than a case indexes throws
            // IndexOutOfRangeException.
            switch (strClassName)
            {
                case "PersonsMasterRecord":
                    // Eight tables come back. The ninth is built from Training (index 4) and
                    // CourseEquivalencies (index 6), appended by Tables.Add so that it lands at
                    // index 8, and only then named EquivalentsAppendix.
                    dsReportData.Tables[0].TableName = "PersonInfo";
                    dsReportData.Tables[1].TableName = "Qualifications";
                    dsReportData.Tables[2].TableName = "TargetPositions";
                    dsReportData.Tables[3].TableName = "TaskBooks";
                    dsReportData.Tables[4].TableName = "Training";
                    dsReportData.Tables[5].TableName = "Experience";
                    dsReportData.Tables[6].TableName = "CourseEquivalencies";
                    dsReportData.Tables[7].TableName = "PersonFiles";
                    dsReportData.Tables.Add(addCourseEquivalentMasterReport(dsReportData.Tables[4], dsReportData.Tables[6]));
                    dsReportData.Tables[8].TableName = "EquivalentsAppendix";

                    // FilePath values are added to PersonFiles before any of the section helpers
                    // run.
                    addFileMappings(dsReportData.Tables[7]);

                    addUserContact(dsReportData.Tables[0]);

                    // Each add...Tables helper receives the whole DataSet and one flag. The flags
                    // come from view 2's checkboxes, or from the defaults checkPMRCheckboxes set
                    // if it has replaced them.
                    addEmailTables(dsReportData, dsReportData.Tables[0], cbView2DisplayEmail.Checked);
                    addPersonInfoTables(dsReportData, cbview2personInfoCheck.Checked);
                    addQualificationsTables(dsReportData, cbview2qualificationsCheck.Checked);
                    addTargetPositionTables(dsReportData, cbview2targetPositionsCheck.Checked);
                    addTaskBooksTables(dsReportData, cbview2taskBooksCheck.Checked);
                    addTrainingTables(dsReportData, cbview2trainingCheck.Checked);
                    addExperienceTables(dsReportData, cbview2experienceCheck.Checked);
                    addCourseEquivalenciesTables(dsReportData, cbview2courseEquivalenciesCheck.Checked);
                    addAttachmentsTables(dsReportData, cbview2displayAttachmentsCheck.Checked);

                    break;
                case "PersonsCertificationsReport":
                    // This class uses the first six of the master record's table names, with no
                    // extra tables and no helpers.
                    dsReportData.Tables[0].TableName = "PersonInfo";
                    dsReportData.Tables[1].TableName = "Qualifications";
                    dsReportData.Tables[2].TableName = "TargetPositions";
                    dsReportData.Tables[3].TableName = "TaskBooks";
                    dsReportData.Tables[4].TableName = "Training";
                    dsReportData.Tables[5].TableName = "Experience";
                    break;
                case "IncidentQualificationCard":
                    dsReportData.Tables[0].TableName = "PersonInfo";
                    dsReportData.Tables[1].TableName = "Targets";
                    dsReportData.Tables[2].TableName = "Skills";
                    dsReportData.Tables[3].TableName = "Training";
                    dsReportData.Tables[4].TableName = "Qualifications";
                    // Lower-level entries are trimmed from Skills, Training and Qualifications
                    // first. The requested-level trim applies only to Training and Qualifications,
                    // and only when view 2's level drop-down has a non-empty value.
                    trimLowerLevelQuals(dsReportData.Tables[2]);
                    trimLowerLevelQuals(dsReportData.Tables[3]);
                    trimLowerLevelQuals(dsReportData.Tables[4]);
                    if (ddlQualificationLevel.SelectedValue != "")
                    {
                        trimQualificationLevels(dsReportData.Tables[3]);                        
                        trimQualificationLevels(dsReportData.Tables[4]);
                    }

                    // Table 5 keeps the name the data layer gave it and is used only as the second
                    // input to trimRefresherQuals.
                    trimRefresherQuals(dsReportData.Tables[4], dsReportData.Tables[5]);
                    break;
                case "PersonsByIncident":
                    dsReportData.Tables[0].TableName = "Incident";
                    dsReportData.Tables[1].TableName = "Person";
                    break;
                // Three class names share one rename, so each returns its rows in a single table
                // named Courses.
                case "Courses":
                case "ScheduledTraining":
                case "ScheduledTrainingList":
                    dsReportData.Tables[0].TableName = "Courses";
                    break;
                case "CourseEquivalencyReport":
                    dsReportData.Tables[0].TableName = "CourseEquivalency";
                    break;
                case "Incidents":
                    dsReportData.Tables[0].TableName = "Incidents";
                    break;
                case "IncidentHazardType":
                    dsReportData.Tables[0].TableName = "IncidentHazardType";
                    break;
                case "JobCurrencyReport":
                    dsReportData.Tables[0].TableName = "Jobs";
                    dsReportData.Tables[1].TableName = "MaintainingJobs";
                    break;
                case "Orgs":
                    dsReportData.Tables[0].TableName = "NWCGCodes";
                    break;
                case "Stations":
                    dsReportData.Tables[0].TableName = "Stations";
                    break;
                case "JobPrerequisiteReport":
                    dsReportData.Tables[0].TableName = "Jobs";
                    dsReportData.Tables[1].TableName = "Training";
                    dsReportData.Tables[2].TableName = "PrereqJobs";
                    break;
                case "TrainingLocations":
                    dsReportData.Tables[0].TableName = "TrainingLocations";
                    break;
                case "PersonsCheckQualifications":
                    dsReportData.Tables[0].TableName = "PersonInfo";
                    dsReportData.Tables[1].TableName = "ExpiredFitness";
                    dsReportData.Tables[2].TableName = "ExpiredCurrency";
                    dsReportData.Tables[3].TableName = "ExpiredTaskBooks";
                    dsReportData.Tables[4].TableName = "InadequateFitness";
                    break;
                case "PersonsNeedingReview":
                    dsReportData.Tables[0].TableName = "Persons";
                    dsReportData.Tables[1].TableName = "ReviewDate";
                    break;
                case "PersonnelList":
                    dsReportData.Tables[0].TableName = "Persons";
                    // PersonnelList and PersonnelFullyQualified both finish with addPersonCount on
                    // Persons and setPersonnelTitles on the whole DataSet.
                    addPersonCount(dsReportData.Tables[0]);
                    setPersonnelTitles(dsReportData);
                    break;
                case "PersonsQualified":
                case "PersonsQualifiedSummary":
                    // Table 4 is not renamed. Together with FitnessOverride at index 5, it feeds
                    // addUnqualifiedReasons for each of the three person tables.
                    dsReportData.Tables[0].TableName = "Jobs";
                    dsReportData.Tables[1].TableName = "PersonsQualified";
                    dsReportData.Tables[2].TableName = "PersonsTraining";
                    dsReportData.Tables[3].TableName = "PersonsSkill";
                    dsReportData.Tables[5].TableName = "FitnessOverride";
                    // The view 6 ROSS filter runs before reasons are added and before
                    // trimPersonsQualified, so those later steps work on the already filtered
                    // person tables.
                    if (cbView6RossPersons.Checked)
                    {
                        trimNonRossPersons(dsReportData.Tables[1]);
                        trimNonRossPersons(dsReportData.Tables[2]);
                        trimNonRossPersons(dsReportData.Tables[3]);
                    }
                    addUnqualifiedReasons(dsReportData.Tables[1], dsReportData.Tables[4], dsReportData.Tables[5]);
                    addUnqualifiedReasons(dsReportData.Tables[2], dsReportData.Tables[4], dsReportData.Tables[5]);
                    addUnqualifiedReasons(dsReportData.Tables[3], dsReportData.Tables[4], dsReportData.Tables[5]);
                    trimPersonsQualified(dsReportData.Tables[0], dsReportData.Tables[1], dsReportData.Tables[2], dsReportData.Tables[3]);

                    // Email tables are added only when the page's report code is PQCODE, even
                    // though this case also serves PersonsQualifiedSummary. Under any other code
                    // the three person tables get no email tables.
                    if (ReportCode == PQCODE)
                    {
                        addEmailTables(dsReportData, dsReportData.Tables[1], cbView6DisplayEmail.Checked);
                        addEmailTables(dsReportData, dsReportData.Tables[2], cbView6DisplayEmail.Checked);
                        addEmailTables(dsReportData, dsReportData.Tables[3], cbView6DisplayEmail.Checked);
                    }
                    break;
                case "QualificationsExpireBy":
                    dsReportData.Tables[0].TableName = "Jobs";
                    dsReportData.Tables[1].TableName = "Persons";
                    dsReportData.Tables[2].TableName = "ExpireDate";
                    if (cbView6RossPersons.Checked)
                    {
                        trimNonRossPersons(dsReportData.Tables[1]);
                    }
                    // The job totals table is built after the ROSS filter, from Jobs and the
                    // Persons table as filtered.
                    addJobsWithTotalCountTable(dsReportData.Tables[0], dsReportData.Tables[1]);
                    addEmailTables(dsReportData, dsReportData.Tables[1], cbView6DisplayEmail.Checked);
                    break;
                case "PersonsTargetPositions":
                    dsReportData.Tables[0].TableName = "Positions";
                    dsReportData.Tables[1].TableName = "Persons";
                    if (cbView6RossPersons.Checked)
                    {
                        trimNonRossPersons(dsReportData.Tables[1]);
                    }
                    // Target positions are trimmed against the Persons table after any ROSS
                    // filtering.
                    trimTargetPositions(dsReportData.Tables[0], dsReportData.Tables[1]);
                    break;
                case "PersonsTargetPrerequisites":
                    dsReportData.Tables[0].TableName = "TargetPositions";
                    dsReportData.Tables[1].TableName = "TrainingRequired";
                    dsReportData.Tables[2].TableName = "CompletedTraining";
                    dsReportData.Tables[3].TableName = "ExperienceRequired";
                    dsReportData.Tables[4].TableName = "SatisfactoryExperience";
                    dsReportData.Tables[5].TableName = "CompletedTaskBooks";
                    dsReportData.Tables[6].TableName = "EquivalentCourses";
                    // EquivalentCourses at index 6 is used to trim TrainingRequired.
                    // SatisfactoryExperience and CompletedTaskBooks go through the same
                    // trimSatisfactoryExperience method.
                    trimRequiredEquivalentCourses(dsReportData.Tables[1], dsReportData.Tables[6]);
                    trimExperience(dsReportData.Tables[3]);
                    trimSatisfactoryExperience(dsReportData.Tables[4]);
                    trimSatisfactoryExperience(dsReportData.Tables[5]);
                    break;
                case "PersonsTaskBooksReport":
                    dsReportData.Tables[0].TableName = "Jobs";
                    dsReportData.Tables[1].TableName = "Persons";
                    if (cbView6RossPersons.Checked)
                    {
                        trimNonRossPersons(dsReportData.Tables[1]);
                    }
                    // Table 2 is not renamed here and is used only as the second input to
                    // editTaskBookTargets. Trimming jobs that have no persons comes after the
                    // person edits.
                    editTaskBookTargets(dsReportData.Tables[1], dsReportData.Tables[2]);
                    trimJobsWithNoPersons(dsReportData.Tables[0], dsReportData.Tables[1]);
                    break;
                case "PersonsTaskBooksToExpireBy":
                    dsReportData.Tables[0].TableName = "Jobs";
                    dsReportData.Tables[1].TableName = "Persons";
                    dsReportData.Tables[2].TableName = "ExpireDate";
                    if (cbView6RossPersons.Checked)
                    {
                        trimNonRossPersons(dsReportData.Tables[1]);
                    }
                    // ExpireDate occupies index 2 in this class, so editTaskBookTargets receives
                    // table 3 instead of table 2.
                    editTaskBookTargets(dsReportData.Tables[1], dsReportData.Tables[3]);
                    addJobsWithTotalCountTable(dsReportData.Tables[0], dsReportData.Tables[1]);
                    addEmailTables(dsReportData, dsReportData.Tables[1], cbView6DisplayEmail.Checked);
                    break;
                case "OpenTaskBooksReport":
                    dsReportData.Tables[0].TableName = "Jobs";
                    dsReportData.Tables[1].TableName = "Persons";
                    if (cbView6RossPersons.Checked)
                    {
                        trimNonRossPersons(dsReportData.Tables[1]);
                    }
                    editTaskBookTargets(dsReportData.Tables[1], dsReportData.Tables[2]);
                    addJobsWithTotalCountTable(dsReportData.Tables[0], dsReportData.Tables[1]);
                    addEmailTables(dsReportData, dsReportData.Tables[1], cbView6DisplayEmail.Checked);
                    break;
                case "TrainingCoursesCompleted":
                    dsReportData.Tables[0].TableName = "Courses";
                    dsReportData.Tables[1].TableName = "Persons";
                    addTotalPersonCompletedCourseCount(dsReportData, dsReportData.Tables[0], dsReportData.Tables[1]);
                    // The date table is built from the raw text of view 7's start and end boxes,
                    // which is not parsed here.
                    addDateTable(dsReportData, txtView7StartDate.Text, txtView7EndDate.Text);
                    break;
                case "TrainingNominationForm":
                    dsReportData.Tables[0].TableName = "Persons";
                    // Only Persons is renamed. Tables 1 and 2 are passed with it to
                    // addTrainingCourses and addQualifications, and checkInstructor and
                    // addTrainingOfficerInformation also work on Persons.
                    checkInstructor(dsReportData.Tables[0]);
                    addTrainingCourses(dsReportData.Tables[0], dsReportData.Tables[1]);
                    addQualifications(dsReportData.Tables[0], dsReportData.Tables[2]);
                    addTrainingOfficerInformation(dsReportData.Tables[0]);
                    break;
                case "PersonsFitExp":
                    dsReportData.Tables[0].TableName = "ExpiredFitness";
                    dsReportData.Tables[1].TableName = "ExpireDate";
                    // Each email flag comes from the checkbox of the view the report runs from:
                    // view 1 here, view 9 for TrainingCourseRoster, view 6 for the qualification
                    // and task book cases, views 13, 16 and 17 for their reports, and view 2 for
                    // the master and update reports.
                    addEmailTables(dsReportData, dsReportData.Tables[0], cbView1DisplayEmail.Checked);
                    break;
                case "TrainingCourseRoster":
                    dsReportData.Tables[0].TableName = "Courses";
                    dsReportData.Tables[1].TableName = "Persons";
                    addEmailTables(dsReportData, dsReportData.Tables[1], cbView9DisplayEmail.Checked);
                    break;
                case "UserOLAReport":
                    dsReportData.Tables[0].TableName = "Users";
                    dsReportData.Tables[1].TableName = "Olas";
                    break;
                case "TrainingCoursesNeededPosition":
                    dsReportData.Tables[0].TableName = "Jobs";
                    dsReportData.Tables[1].TableName = "Courses";
                    dsReportData.Tables[2].TableName = "Persons";
                    dsReportData.Tables[3].TableName = "CompletedTraining";
                    dsReportData.Tables[4].TableName = "CompletedEquivalentTraining";
                    // Columns.Add with only a name creates a string column. It is added to Persons
                    // before filterPersonsNeedingTraining receives that table.
                    dsReportData.Tables[2].Columns.Add("CourseEquivalentCompleted");
                    filterPersonsNeedingTraining(dsReportData.Tables[2], dsReportData.Tables[3], dsReportData.Tables[4]);
                    addPersonsNeedingCourse(dsReportData.Tables[1], dsReportData.Tables[2]);
                    break;
                case "WorkforceNeedsAnalysisAreas":
                    dsReportData.Tables[0].TableName = "Orgs";
                    dsReportData.Tables[1].TableName = "Jobs";
                    break;
                case "TrainingCandidates":
                    // PersonsPlanned - Persons who have are planned to take that course, who do not already have that course completed
                    // PersonsTarget - Persons who have that course as a target position
                    // CourseEquivalents - Completed Equivalent Courses
                    setPlannedPriorities(dsReportData.Tables[1], dsReportData.Tables[2]);
                    // Removing a table shifts later ones down, so the indices below are new
                    // positions. With incoming tables 0 to 5: once table 2 is removed, old 3 and 4
                    // sit at 2 and 3 and go to trimCandidatesCompletedCourse. Removing the new 3
                    // (old 4) then moves old 5 to index 3. The final Courses, PersonsPlanned,
                    // PersonsTarget and CourseEquivalents are old tables 0, 1, 3 and 5, which is
                    // why renaming waits until both removals are done.
                    dsReportData.Tables.Remove(dsReportData.Tables[2]);
                    trimCandidatesCompletedCourse(dsReportData.Tables[2], dsReportData.Tables[3]);
                    dsReportData.Tables.Remove(dsReportData.Tables[3]);
                    dsReportData.Tables[0].TableName = "Courses";
                    dsReportData.Tables[1].TableName = "PersonsPlanned";
                    dsReportData.Tables[2].TableName = "PersonsTarget";
                    dsReportData.Tables[3].TableName = "CourseEquivalents";
                    // trimTargets and trimCandidateCourses run after the renames, on the tables
                    // now at indices 1 to 3.
                    trimTargets(dsReportData.Tables[2]);
                    trimCandidateCourses(dsReportData.Tables[1], dsReportData.Tables[2], dsReportData.Tables[3]);
                    break;
                case "InstructorHistoryReport":
                    dsReportData.Tables[0].TableName = "Courses";
                    dsReportData.Tables[1].TableName = "Instructors";
                    setInstructorDetails(dsReportData.Tables[1], dsReportData.Tables[2]);
                    trimHistory(dsReportData.Tables[1]);
                    // The sort is on InstructorName ascending, so Instructors must have that
                    // column once setInstructorDetails and trimHistory have run.
                    DataView view = new DataView(dsReportData.Tables[1]);
                    view.Sort = "InstructorName ASC";
                    // The view still refers to the trimmed Instructors table after that table
                    // leaves the DataSet. The first RemoveAt(1) drops Instructors, and the second
                    // drops the table that shifted into index 1, the old index 2 used by
                    // setInstructorDetails. ToTable then appends a sorted copy that keeps the name
                    // Instructors; it sits at index 1 when the result had exactly three tables.
                    dsReportData.Tables.RemoveAt(1);
                    dsReportData.Tables.RemoveAt(1);
                    dsReportData.Tables.Add(view.ToTable());
                    break;
                case "WorkforceNeedsReport":
                    dsReportData.Tables[0].TableName = "Org";
                    dsReportData.Tables[1].TableName = "TrainingNeeds";
                    dsReportData.Tables[2].TableName = "QualifiedPersons";
                    dsReportData.Tables[3].TableName = "TraineePersons";
                    dsReportData.Tables[4].TableName = "PriorityPersons";
                    // Only TrainingNeeds is trimmed, and Org receives the user contact details.
                    trimWorkforceNeeds(dsReportData.Tables[1]);
                    addUserContact(dsReportData.Tables[0]);
                    break;
                case "TrainingRefreshersNeeded":
                    // CoursePerson is dropped from table 1 before the renames. Columns.Remove
                    // throws ArgumentException if that column is absent.
                    dsReportData.Tables[1].Columns.Remove("CoursePerson");
                    dsReportData.Tables[0].TableName = "Courses";
                    dsReportData.Tables[1].TableName = "Persons";
                    dsReportData.Tables[2].TableName = "CoursesPersons";
                    dsReportData.Tables[3].TableName = "CourseEquivalentPersons";
                    dsReportData.Tables[4].TableName = "RefresherDate";
                    if (cbView13RossPersons.Checked)
                    {
                        trimNonRossPersons(dsReportData.Tables[1]);
                    }
                    // trimPersons uses the course and equivalency person tables, and
                    // addPersonCourseCount then counts on the trimmed Persons table.
                    trimPersons(dsReportData.Tables[1], dsReportData.Tables[2], dsReportData.Tables[3]);
                    addPersonCourseCount(dsReportData.Tables[0], dsReportData.Tables[1]);

                    addEmailTables(dsReportData, dsReportData.Tables[1], cbView13DisplayEmail.Checked);

                    break;
                case "RossPersonnelProviderDispatch":
                    dsReportData.Tables[0].TableName = "Person";
                    break;
                case "TeamCrewReport":
                    dsReportData.Tables[0].TableName = "TeamCrew";
                    dsReportData.Tables[1].TableName = "Persons";
                    break;
                case "InstructorCourseHistoryReport":
                    dsReportData.Tables[0].TableName = "Instructors";
                    dsReportData.Tables[1].TableName = "Courses";
                    break;
                case "TrainingCourseRosterHistory":
                    dsReportData.Tables[0].TableName = "ScheduledCourses";
                    dsReportData.Tables[1].TableName = "Instructors";
                    dsReportData.Tables[2].TableName = "Persons";
                    // Scheduled-course counts come from Persons at index 2; Instructors at index 1
                    // is only renamed.
                    addPersonScheduledCourseCount(dsReportData.Tables[0], dsReportData.Tables[2]);
                    addEmailTables(dsReportData, dsReportData.Tables[2], cbView16DisplayEmail.Checked);
                    addUserContact(dsReportData.Tables[0]);
                    break;
                case "PersonnelFullyQualified":
                    dsReportData.Tables[0].TableName = "Persons";
                    dsReportData.Tables[1].TableName = "Qualifications";
                    dsReportData.Tables[2].TableName = "RefresherQuals";
                    // Refresher quals are trimmed before the person count and titles are added.
                    trimRefresherQuals(dsReportData.Tables[1], dsReportData.Tables[2]);
                    addPersonCount(dsReportData.Tables[0]);
                    setPersonnelTitles(dsReportData);
                    break;
                case "TrainingCourseCertificates":
                    dsReportData.Tables[0].TableName = "Persons";
                    // Only the Persons table exists for certificates, and setCertificateDuplicates
                    // works on it in place.
                    setCertificateDuplicates(dsReportData.Tables[0]);
                    break;
                case "RequiredTrainingMissingReport":
                    dsReportData.Tables[0].TableName = "Qualifications";
                    dsReportData.Tables[1].TableName = "TrainingRequired";
                    dsReportData.Tables[2].TableName = "CompletedTraining";
                    dsReportData.Tables[3].TableName = "EquivalentCourses";
                    // The equivalent-course trim is the same one PersonsTargetPrerequisites uses,
                    // with EquivalentCourses here at index 3. addCompletedTraining then receives
                    // the required, completed and equivalent tables.
                    trimRequiredEquivalentCourses(dsReportData.Tables[1], dsReportData.Tables[3]);
                    addCompletedTraining(dsReportData.Tables[1], dsReportData.Tables[2], dsReportData.Tables[3]);
                    break;
                case "TrainingCourseAnnouncement":
                    dsReportData.Tables[0].TableName = "Courses";
                    // Announcement fields are combined on the single Courses table.
                    combineTrainingAnnouncementFields(dsReportData.Tables[0]);
                    break;
                case "PersonUpdateInformation":
                    dsReportData.Tables[0].TableName = "PersonInfo";
                    dsReportData.Tables[1].TableName = "Training";
                    dsReportData.Tables[2].TableName = "CourseEquivalencies";
                    addUserContact(dsReportData.Tables[0]);
                    // Course equivalents are attached to Training after the contact details are
                    // added to PersonInfo.
                    addCourseEquivalents(dsReportData.Tables[1], dsReportData.Tables[2]);
                    addEmailTables(dsReportData, dsReportData.Tables[0], cbView2DisplayEmail.Checked);
                    break;
                case "PersonsNotTakenCourse":
                    dsReportData.Tables[0].TableName = "Courses";
                    dsReportData.Tables[1].TableName = "PersonCourses";
                    // The course count helper receives the whole DataSet along with PersonCourses,
                    // before any email tables are added.
                    addTotalPersonCourseCount(dsReportData, dsReportData.Tables[1]);
                    addEmailTables(dsReportData, dsReportData.Tables[1], cbView17DisplayEmail.Checked);
                    break;
                case "OutsideAgencyStudentsReport":
                    dsReportData.Tables[0].TableName = "Courses";
                    dsReportData.Tables[1].TableName = "AgencyCourses";
                    dsReportData.Tables[2].TableName = "Students";
                    // Only Courses receives contact details. AgencyCourses and Students are
                    // renamed only.
                    addUserContact(dsReportData.Tables[0]);
                    break;
            }

            // Renamed tables and any helper tables all travel in this one DataSet, which
            // LoadReport binds to the Crystal report and LoadCSVReport passes to the CSV writer.
            return dsReportData;
        }
        #endregion


        #region Summary of File Mapping Function
        /// <summary>
        /// Adds a FilePath column to the person files table, built from the file's folder and parent folder.
        /// </summary>
        /// <param name="dtPersonFiles">The person files table.</param>
        public void addFileMappings(DataTable dtPersonFiles)
        {
            /*
             *              path = Folder.FolderName
             *              if (Folder.ParentFolderID)
             *                  parentFolder = FolderName_of_ParentFolderID
             *                  path = parentFolder\path 
             */
            dtPersonFiles.Columns.Add("FilePath", typeof(System.String));
            // The folder list is loaded once per call and keyed on FolderID, so each file's folder
            // and its parent are found with Rows.Find rather than a scan.
            AttachmentFolders folders = new AttachmentFolders();
            DataTable dtFolders = folders.GetDataView().ToTable();
            dtFolders.PrimaryKey = new DataColumn[] { dtFolders.Columns["FolderID"] };
            string path;
            foreach (DataRow row in dtPersonFiles.Rows)
            {
                // A file with no folder keeps its bare FileName. DBNull.ToString() gives an empty
                // string, so a database null FolderID counts as no folder.
                path = row["FileName"].ToString();
                if (row["FolderID"] != null && !row["FolderID"].ToString().Equals(""))
                {
                    // Rows.Find returns null when no folder has that ID, and reading FolderName
                    // from that null row then throws.
                    DataRow folderRow = dtFolders.Rows.Find(row["FolderID"]);
                    // Path.Combine puts the folder name in front with the platform separator, and
                    // only the folder and its direct parent are added. For example, FileName
                    // cert.pdf in folder Quals whose parent is Person gives Person\Quals\cert.pdf.
                    path = Path.Combine(folderRow["FolderName"].ToString(), path);
                    if (folderRow["ParentFolderID"] != null && !folderRow["ParentFolderID"].ToString().Equals(""))
                    {
                        DataRow parentFolderRow = dtFolders.Rows.Find(folderRow["ParentFolderID"]);
                        path = Path.Combine(parentFolderRow["FolderName"].ToString(), path);
                    }
                }
                // FilePath is written on every row, including rows that have no folder.
                row["FilePath"] = path;
            }
        }
        #endregion
    }
}
