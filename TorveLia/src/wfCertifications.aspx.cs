/*
 * Serves a page that shows one person's qualifications, training, experience, target positions
 * with their prerequisites, and task books on five tabs. Each tab's grid is bound to a list source
 * keyed by ddlPerson's selected value. On first load Page_Load resolves the person ID, binds
 * ddlPerson to that person, copies warning periods into hidden fields and binds every grid;
 * postback handlers rebind the grids that an edit may affect. Edits and deletes go through static
 * web methods called from client script, each of which gets the page instance from
 * HttpContext.Current.Handler and checks CanEdit against a tab URL before writing. Render
 * registers every person and incident ID for event validation, so values chosen on the client post
 * back without error.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using TorveLia.CommonObj;
using TorveLia.IRWIN.Services;

namespace TorveLia
{
    public partial class wfCertifications : TwoGridPage
    {

        #region URL Consts
        //a list of all active persons
        private DataTable allPersonsTable;
        //the currently shown person
        private string MyPersonID;
        /// <summary>
        /// Filled lazily by LoadAllIncidents and read only by RegisteredAllIncidents. Like
        /// allPersonsTable and MyPersonID, it is an instance field, so it starts empty on every
        /// request because ASP.NET builds a new page object each time.
        /// </summary>
        private DataTable allIncidentsTable;

        /// <summary>
        /// Each tab URL is passed to CanEdit by that tab's web methods, and UpdatePrereq uses
        /// TARGETURL as well. The T value is the tab index that Page_Load reads from the query
        /// string, so the qualifications tab is index 0 and the task book tab is index 4.
        /// </summary>
        private static string QUALSURL = "/wfn/wfCertifications.aspx?T=0";
        private static string TRAININGURL = "/wfn/wfCertifications.aspx?T=1";
        private static string EXPERIENCEURL = "/wfn/wfCertifications.aspx?T=2";
        private static string TARGETURL = "/wfn/wfCertifications.aspx?T=3";
        private static string TASKBOOKURL = "/wfn/wfCertifications.aspx?T=4";
        #endregion

        #region page abstracts
        //qualifications grid
        protected override string MyListSource { get { return ""; } }
        /// <summary>
        /// Every paging member below returns null and SetupPaging is overridden empty, so the base
        /// page gets no pager controls for GridView1. MyKeyColumn is the data key of each
        /// qualification row, and MySortColumn is the grid's default sort.
        /// </summary>
        protected override ItemEditor MyItemEditor { get { return new Qualification(); } }
        protected override GridView MyGridView { get { return GridView1; } }
        protected override string MyKeyColumn { get { return "QualificationID"; } }
        protected override string MySortColumn { get { return "JobHazardTitle"; } }
        protected override Panel MyPagingPanel { get { return null; } }
        protected override LinkButton MyPrevious { get { return null; } }
        protected override LinkButton MyNext { get { return null; } }
        protected override DropDownList MyPageList { get { return null; } }
        protected override DropDownList MyPageSize { get { return null; } }
        protected override Label MyPages { get { return null; } }

        //training grid
        protected override string MyListSource2 { get { return ""; } }
        /// <summary>
        /// These are the matching settings for the training grid GridView2, whose insert link is
        /// lnkAdd2. The base RowInserting and RowUpdating handlers for this grid are wrapped
        /// further down so that qualifications are refreshed after them.
        /// </summary>
        protected override ItemEditor MyItemEditor2 { get { return new Training(); } }
        protected override GridView MyGridView2 { get { return GridView2; } }
        protected override string MyKeyColumn2 { get { return "TrainingID"; } }
        protected override string MySortColumn2 { get { return "CourseHazardTitle"; } }
        protected override LinkButton MyInsertButton2 { get { return lnkAdd2; } }
        #endregion

        #region page event handlers

        protected void LoadPersons(object sender, EventArgs e)
        {
            if (MyPersonID == null)
                MyPersonID = Request.QueryString["I"];
            if (MyPersonID == null)
            {
                LoadAllPersons();
                // A null table or a list with zero rows falls through to SessionUserID, so Rows[0]
                // is only read when a row exists.
                if (allPersonsTable != null && allPersonsTable.Rows.Count > 0)
                {
                    MyPersonID = allPersonsTable.Rows[0]["PersonID"].ToString();
                }
                else
                {
                    MyPersonID = SessionUserID;
                }
            }

            OnePersonDetails PersonDetails = new OnePersonDetails();
            PersonDetails.MasterKey = MyPersonID;
            DataView PersonView = PersonDetails.GetDataView();
            ddlPerson.DataSource = PersonView;
            ddlPerson.DataBind();

        }
        /// <summary>
        /// Builds the person list once per request. The null check lets the calls from LoadPersons
        /// and from Render share one table. The list source is keyed by SessionUserID, so which
        /// persons it holds depends on the signed-in user.
        /// </summary>
        private void LoadAllPersons()
        {
            if (allPersonsTable == null)
            {
                PersonsDetails cPersonsList = new PersonsDetails();
                cPersonsList.MasterKey = SessionUserID;
                DataView dvPersons = cPersonsList.GetDataView();
                dvPersons.Sort = "FullNameTag ASC";
                allPersonsTable = dvPersons.Table;
            }
        }
        /// <summary>
        /// Uses the same once-per-request caching as LoadAllPersons. Only Render calls it, to
        /// supply the IDs for RegisteredAllIncidents.
        /// </summary>
        private void LoadAllIncidents()
        {
            if (allIncidentsTable == null)
            {
                Incidents cIncidents = new Incidents();
                DataView dvInc = cIncidents.GetDataView();
                dvInc.Sort = "NumberNameDate ASC";
                allIncidentsTable = dvInc.Table;
            }
        }

        /// <summary>
        /// The sender is cast to ListBox, so this handler works only when it is wired to a ListBox;
        /// any other control throws InvalidCastException. It binds the sorted job list.
        /// </summary>
        protected void LoadCertPeriods(object sender, EventArgs e)
        {
            ListBox lstBox = (ListBox)sender;
            Jobs jobList = new Jobs();
            DataView dv = (DataView)jobList.SortedDataView();
            lstBox.DataSource = dv;
            lstBox.DataBind();
        }
        /// <summary>
        /// Same as LoadCertPeriods, but it binds the sorted course list.
        /// </summary>
        protected void LoadCourseData(object sender, EventArgs e)
        {
            ListBox lstBox = (ListBox)sender;
            Courses courseList = new Courses();
            DataView dvCourses = (DataView)courseList.SortedDataView();
            lstBox.DataSource = dvCourses;
            lstBox.DataBind();
        }
        /// <summary>
        /// The sorted view is copied into a new table with ToTable. That table's DefaultView is
        /// then passed to ColorInactiveItems, so the styling reads the same rows the drop-down was
        /// bound to.
        /// </summary>
        protected void LoadJobs(object sender, EventArgs e)
        {
            DropDownList ddl = (DropDownList)sender;
            Jobs jobList = new Jobs();
            DataView dv = (DataView)jobList.SortedDataView();
            DataTable dt = dv.ToTable();

            ddl.DataSource = dt;
            ddl.DataBind();

            //LoadJobs called by several controls
            //not recalled during postback... and then needs to be set...

            ColorInactiveItems(ddl, dt.DefaultView);
        }
        /// <summary>
        /// Unlike LoadJobs, this binds and styles the sorted view directly, without copying it to a
        /// table.
        /// </summary>
        protected void LoadCourses(object sender, EventArgs e)
        {
            DropDownList ddl = (DropDownList)sender;
            Courses courseList = new Courses();
            DataView dv = (DataView)courseList.SortedDataView();
            ddl.DataSource = dv;
            ddl.DataBind();

            //LoadCourses called by several controls
            //not recalled during postback... and then needs to be set...

            ColorInactiveItems(ddl, dv);
        }
        /// <summary>
        /// Certifiers, issuers and instructors follow one pattern: bind the list source's view,
        /// then pass that same view to FlagInactiveItems so each item can be marked from its own
        /// row.
        /// </summary>
        protected void LoadCertifiers(object sender, EventArgs e)
        {
            DropDownList ddl = (DropDownList)sender;

            Certifiers listSource = new Certifiers();

            DataView dv = (DataView)listSource.GetDataView();
            ddl.DataSource = dv;
            ddl.DataBind();

            FlagInactiveItems(ddl, dv);
        }
        protected void LoadIssuers(object sender, EventArgs e)
        {
            DropDownList ddl = (DropDownList)sender;

            Issuers listSource = new Issuers();

            DataView dv = (DataView)listSource.GetDataView();
            ddl.DataSource = dv;
            ddl.DataBind();

            FlagInactiveItems(ddl, dv);
        }
        protected void LoadInstructors(object sender, EventArgs e)
        {
            DropDownList ddl = (DropDownList)sender;

            Instructors listSource = new Instructors();

            DataView dv = (DataView)listSource.GetDataView();
            ddl.DataSource = dv;
            ddl.DataBind();

            FlagInactiveItems(ddl, dv);
        }
        /// <summary>
        /// Locations and agencies are bound in the order the list source returns them, with no sort
        /// and no inactive-item marking.
        /// </summary>
        protected void LoadLocations(object sender, EventArgs e)
        {
            DropDownList ddl = (DropDownList)sender;

            TrainingLocations listSource = new TrainingLocations();

            ddl.DataSource = listSource.GetDataView();
            ddl.DataBind();
        }
        protected void LoadAgencies(object sender, EventArgs e)
        {
            DropDownList ddl = (DropDownList)sender;

            Agencies listSource = new Agencies();

            ddl.DataSource = listSource.GetDataView();
            ddl.DataBind();
        }
        /// <summary>
        /// Sorting on StartDate DESC puts the most recent incidents first in the drop-down.
        /// </summary>
        protected void LoadIncidents(object sender, EventArgs e)
        {
            DropDownList ddl = (DropDownList)sender;
            Incidents incidentList = new Incidents();
            DataView dv = (DataView)incidentList.GetDataView();
            dv.Sort = "StartDate DESC";
            ddl.DataSource = dv;
            ddl.DataBind();
        }
        /// <summary>
        /// Only DataSource is assigned and DataBind is never called, so the server renders no items
        /// from it. LoadStandardLevels follows the same pattern.
        /// </summary>
        protected void LoadQualTypes(object sender, EventArgs e)
        {
            DropDownList ddl = (DropDownList)sender;

            QualTypes qualTypeList = new QualTypes();

            //not bound - bound client side
            ddl.DataSource = qualTypeList.GetDataView();
        }
        /// <summary>
        /// Experience and evaluation types are bound as returned, with no sort and no inactive-item
        /// styling.
        /// </summary>
        protected void LoadExperienceTypes(object sender, EventArgs e)
        {
            DropDownList ddl = (DropDownList)sender;

            ExperienceTypes exprTypesList = new ExperienceTypes();

            ddl.DataSource = exprTypesList.GetDataView();
            ddl.DataBind();
        }
        protected void LoadEvaluationTypes(object sender, EventArgs e)
        {
            DropDownList ddl = (DropDownList)sender;

            EvaluationTypes evalTypesList = new EvaluationTypes();

            ddl.DataSource = evalTypesList.GetDataView();
            ddl.DataBind();
        }
        protected void LoadStandardLevels(object sender, EventArgs e)
        {
            DropDownList ddl = (DropDownList)sender;

            StandardLevels stdLevelsList = new StandardLevels();

            //not bound - bound client side
            ddl.DataSource = stdLevelsList.GetDataView();
        }
        #endregion
        /// <summary>
        /// Called from Render, which is the only phase where ASP.NET accepts
        /// RegisterForEventValidation. Each IncidentID is registered for ddlIncident3, so an
        /// incident picked on the client is accepted when the page posts back. Nothing is
        /// registered when the table is null or empty.
        /// </summary>
        private void RegisteredAllIncidents()
        {
            if (allIncidentsTable != null && allIncidentsTable.Rows.Count > 0)
            {
                foreach (DataRow dr in allIncidentsTable.Rows)
                {
                    Page.ClientScript.RegisterForEventValidation(ddlIncident3.UniqueID, dr["IncidentID"].ToString());
                }
            }
        }
        /// <summary>
        /// The server binds ddlPerson to a single person, so every PersonID in the list is
        /// registered for it here. Without this, posting back a different person chosen on the
        /// client would fail event validation.
        /// </summary>
        private void RegisteredAllPersons()
        {
            if (allPersonsTable != null && allPersonsTable.Rows.Count > 0)
            {
                foreach (DataRow dr in allPersonsTable.Rows)
                {
                    Page.ClientScript.RegisterForEventValidation(ddlPerson.UniqueID, dr["PersonID"].ToString());
                }
            }
        }
        /// <summary>
        /// Both lists are loaded and registered before base.Render writes the page, so the
        /// registrations happen during the render phase. If LoadPersons already built the person
        /// list earlier in this request, the cached table is reused.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            LoadAllPersons();
            RegisteredAllPersons();

            LoadAllIncidents();
            RegisteredAllIncidents();

            base.Render(writer);
        }
        /// <summary>
        /// All setup runs only on the first request; postbacks rely on view state and on the event
        /// handlers to rebind grids. LoadPersons must run first because it sets MyPersonID, which
        /// the hidden fields copy, and binds ddlPerson, whose SelectedValue LoadPersonData and
        /// every grid source read.
        /// </summary>
        protected override void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                //not posted back
                LoadPersons(sender, e);

                // The hidden fields carry IDs and warning periods to client script and post back
                // with the form. The row-binding code later reads the warning periods from them
                // with int.Parse, so each must hold a whole number.
                hfUserID.Value = SessionUserID;
                hfPersonID.Value = MyPersonID;
                hfCurrentUser.Value = SessionUserFullName;

                IqsProperties iqsProp = new IqsProperties();
                hfQWarningPeriod.Value = iqsProp.QualWarningPeriod;
                hfRTWarningPeriod.Value = iqsProp.RTWarningPeriod;
                hfAnnualRTWarningPeriod.Value = iqsProp.AnnualRTWarningPeriod;
                hfTBDuration.Value = iqsProp.TaskBookDurationPeriod;
                hfTBWarningPeriod.Value = iqsProp.TaskBookWarningPeriod;

                // A numeric T selects the tab; for example, T=2 opens the third tab. A missing or
                // non-numeric value opens the first tab.
                string strActiveTabIndex = Request.QueryString["T"];
                int iActiveTabIndex;
                if (int.TryParse(strActiveTabIndex, out iActiveTabIndex))
                {
                    tc1.ActiveTabIndex = int.Parse(strActiveTabIndex);
                }
                else
                {
                    tc1.ActiveTabIndex = 0;
                }

                //must be postbacked for clientscript to work
                LoadPersonData();

                // R decides which return link is shown: UR shows lnkReturnUR, NA shows
                // lnkReturnNA, and any other value or none shows neither.
                if (Request.QueryString["R"] == "UR")
                {
                    lnkReturnUR.Visible = true;
                }
                else if (Request.QueryString["R"] == "NA")
                {
                    lnkReturnNA.Visible = true;
                }

                // Each header extender is pointed at its panel through the panel's ClientID, which
                // is the ID the rendered element carries in the browser.
                mpeQHeader.ParentPanel = mpxQual.ClientID;
                mpeTHeader.ParentPanel = mpxTraining.ClientID;
                mpeEHeader.ParentPanel = mpxExperience.ClientID;
                mpeTPHeader.ParentPanel = mpxTarget.ClientID;
                mpeTPPHeader.ParentPanel = mpxPrereq.ClientID;
                mpeTBHeader.ParentPanel = mpxTaskbook.ClientID;
                mpTBDHeader.ParentPanel = mpxTBDialog.ClientID;

                // EnforcePermissions runs last and only on first load, after the grids have been
                // bound.
                EnforcePermissions();
            }
        }
        /// <summary>
        /// Without edit rights, the first column of each of the six grids and all five add links
        /// are hidden. The report link is checked separately: lnkViewQualCard is hidden unless the
        /// session role has View permission on the qualification card report page, which is the URL
        /// viewIncidentQualCard redirects to.
        /// </summary>
        private void EnforcePermissions()
        {
            if (CanEdit()==false)
            {
                GridView1.Columns[0].Visible = false;
                GridView2.Columns[0].Visible = false;
                gvExperiences.Columns[0].Visible = false;
                gvTaskBooks.Columns[0].Visible = false;
                gvPrereqExperiences.Columns[0].Visible = false;
                gvPrereqTraining.Columns[0].Visible = false;
                lnkAdd.Visible = false;
                lnkAdd2.Visible = false;
                lnkAdd3.Visible = false;
                lnkAdd4.Visible = false;
                lnkAdd5.Visible = false;
            }
            //second time permission checked on load
            PagePermissions perm1 = new PagePermissions();
            if (perm1.CheckPermission(this, "wfr/wfReportsMain.aspx?RFID=2&RC=IQC", this.SessionRoleName, PagePermissions.Permission.View) == false)
            {
                lnkViewQualCard.Visible = false;
            }
        }

        /// <summary>
        /// The hidden field is read first because the client keeps hfPersonID up to date when a new
        /// person is picked. With MyPersonID already set, LoadPersons skips its query-string and
        /// fallback steps and rebinds ddlPerson to that person; LoadPersonData then refreshes every
        /// tab. The startup script reruns autoCompletePerson on the client after the partial
        /// postback.
        /// </summary>
        protected void ddlPerson_Selected(object sender, EventArgs e)
        {
            MyPersonID = hfPersonID.Value;  //user may have chosen new person - use copy being maintained client side
            LoadPersons(sender, e);
            LoadPersonData();
            ScriptManager.RegisterStartupScript(this, this.GetType(), "callJSFunction", "autoCompletePerson();", true);
        }
        /// <summary>
        /// Fills the header fields from OnePersonDetails for MyPersonID, colours the fitness
        /// expiration date, then rebinds all tabs. The grids read ddlPerson's SelectedValue rather
        /// than MyPersonID, so ddlPerson must already hold this same person.
        /// </summary>
        private void LoadPersonData()
        {
            OnePersonDetails cPersonDetails = new OnePersonDetails();
            cPersonDetails.MasterKey = MyPersonID;
            this.txtFitnessLevel.Text = cPersonDetails.FitnessAbbr;
            this.txtFitnessLevel.ToolTip = cPersonDetails.FitnessLevel;
            this.txtFitnessExpirationDate.Text = cPersonDetails.FitnessExpireString;

            DateTime outDate;
            // A date that parses is coloured using the FitnessWarningPeriod setting, which must
            // parse as an integer or int.Parse throws.
            if (DateTime.TryParse(txtFitnessExpirationDate.Text, out outDate))
            {
                IqsProperties iqsProp = new IqsProperties();
                int iWarningPd = int.Parse(iqsProp.FitnessWarningPeriod);
                txtFitnessExpirationDate.BackColor = ExpDateColor(txtFitnessExpirationDate.Text, iWarningPd);
            }
            else
            {
                // An empty or unparsable expiration is coloured the way ExpDateColor colours a
                // date one year from today with a warning period of 1.
                txtFitnessExpirationDate.BackColor = ExpDateColor(DateTime.Now.AddYears(1).ToShortDateString(), 1);
            }
            this.txtOrgPath.Text = cPersonDetails.ShortOrgPath;
            this.txtOrgPath.ToolTip = cPersonDetails.OrgPath;
            this.chkIsRossPerson.Checked = cPersonDetails.IsRossPerson;
            this.txtQualsUpdated.Text = cPersonDetails.QualsUpdatedString;
            this.txtEmailAddress.Text = cPersonDetails.EmailAddress;

            RefreshAllTabs();

        }

        /// <summary>
        /// Binds all five person grids and resets the prerequisite area. Clearing the target
        /// selection and hiding tblPrereqs keeps a previously selected target's prerequisite rows
        /// from staying on screen after the person changes.
        /// </summary>
        private void RefreshAllTabs()
        {
            RefreshGrid();
            RefreshGrid2();
            RefreshGrid3();
            RefreshGrid4();
            gvTargets.SelectedIndex = -1;
            pnlPrereqsMessage.Visible = true;
            tblPrereqs.Visible = false;
            RefreshGrid5();
        }

        /// <summary>
        /// Opens the person and organisation page for whichever person ddlPerson currently holds.
        /// </summary>
        protected void lnkPerson_Click(object sender, EventArgs e)
        {
            string personid = ddlPerson.SelectedValue;
            Response.Redirect("~/wfn/wfPersonOrg.aspx?I=" + personid);
        }

        #region qualifications tab
        /// <summary>
        /// Adjusts each qualification row after the base binding. A user limited by
        /// CanQualLowerLevel loses the edit and delete links on rows whose JobID is not in
        /// SessionQLAJobs. The drv null check skips that test when a row has no data item.
        /// </summary>
        protected override void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            base.GridView1_RowDataBound(sender, e);
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                DataRowView drv = (DataRowView)e.Row.DataItem;
                if (CanQualLowerLevel() && drv != null)
                {
                    if (!SessionQLAJobs.Contains(drv["JobID"].ToString()))
                    {
                        LinkButton editLink = (LinkButton)e.Row.FindControl("lnkEdit");
                        editLink.Visible = false;
                        LinkButton delLink = (LinkButton)e.Row.FindControl("lnkDelete");
                        delLink.Visible = false;
                    }
                }

                showModifiedBy(drv, e.Row);
                // hfQWarningPeriod is set on first load and posts back with its value, so it can
                // be parsed on every bind; a non-integer value throws here.
                if (hfQWarningPeriod != null)
                {
                    int iWarningPd = int.Parse(hfQWarningPeriod.Value);
                    showExpDateColor(e.Row, iWarningPd);
                }

                //flag rows with missing data
                Label lblPriority = (Label)e.Row.FindControl("lblPriority");
                // When both the priority text and its tooltip have content, the label is
                // highlighted in salmon. Otherwise the tooltip is replaced with the plain caption
                // "Position Priority".
                if (!String.IsNullOrEmpty(lblPriority.Text) && !String.IsNullOrEmpty(lblPriority.ToolTip))
                {
                    lblPriority.BackColor = System.Drawing.Color.Salmon;
                }
                else
                {
                    lblPriority.ToolTip = "Position Priority";
                }

                //if Ross Qual, flag if NonRossToolTip has data
                CheckBox chkRossQual = (CheckBox)e.Row.FindControl("chkRossQual");
                Panel pnlRossQual = (Panel)e.Row.FindControl("pnlRossQual");
                // The panel is highlighted only when the row is a Ross qual and its tooltip has
                // text. In every other case the tooltip is cleared, so the row shows no hover
                // text.
                if (chkRossQual != null)
                {
                    if (chkRossQual.Checked && !String.IsNullOrEmpty(pnlRossQual.ToolTip))
                    {
                        pnlRossQual.BackColor = System.Drawing.Color.Salmon;
                    }
                    else
                    {
                        pnlRossQual.ToolTip = "";
                    }
                }
            }
        }

        /// <summary>
        /// Saves a qualification, then syncs it with IRWIN, and returns a JSON string to client
        /// script. A ReturnCode of -1 means the save failed, and ErrorMessage is returned as plain
        /// text rather than JSON. Without edit rights the method throws, and it returns null when
        /// there is no current HTTP context.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string UpdateQual(string uid, string pid,
            string qualid, string qtypid, string jobid, string efdat, string expdat,
            string certid, string lvlid, string pry, string ros, string cmt) 
        {
            if (HttpContext.Current != null)
            {
                // A static page method has no page instance of its own. Casting the current
                // handler gives it the session helpers CanEdit and SessionUserID, and the saved
                // UserID comes from the session.
                wfCertifications myPage = (wfCertifications)HttpContext.Current.Handler;

                if (myPage.CanEdit(QUALSURL))
                {
                    Qualification person = new Qualification();
                    person.ItemID = qualid;
                    person.UserID = myPage.SessionUserID;
                    person.PersonID = pid;
                    person.JobID = jobid;
                    person.QualTypeID = qtypid;
                    person.EffectiveDate = efdat;
                    person.ExpirationDate = expdat;
                    person.CertifierID = certid;
                    person.DispatchLevelID = lvlid;
                    person.PositionPriority = pry;
                    person.IsRossQual = ros;
                    person.Comments = cmt;
                    person.Update();

                    // ReturnCode serves both as the status and, for a new record, as its ID. For
                    // example, saving with qualid "0" and getting 57 back makes every later lookup
                    // use "57". The value -1 is the only failure tested.
                    int result = person.ReturnCode;
                    String message = person.ErrorMessage;

                    if (result != -1)
                    {
                        if (qualid == "0")
                        {
                            qualid = result.ToString();
                        }

                        // PersonQuals is keyed by the person, so the IRWIN checks and the
                        // NonRedCard and NonRoss values in the reply are looked up for this
                        // person's qualification, after the save.
                        PersonQuals personQual = new PersonQuals();
                        personQual.MasterKey = pid;

                        // Only qualifications that IsQualIRWINActive reports as active reach the
                        // control service. For all others, the else branch further down runs
                        // instead.
                        if (personQual.IsQualIRWINActive(qualid))
                        {
                            IControlService controlService = new IRWINControlServiceFactory(Convert.ToInt32(myPage.Session["UserID"]),
                                new ApplicationTokenProvider(), null, null, null, null).CreateControlService();

                            try
                            {
                                // There are three outcomes. If ShouldQualBeRemovedFromIRWIN says
                                // so, the qualification is removed from IRWIN and reported as
                                // Success when the delete works. A Ross qual with NonRedCard text
                                // is also removed, but is reported as Failure even when the delete
                                // works. Any other qualification is updated in IRWIN.
                                if (personQual.ShouldQualBeRemovedFromIRWIN(qualid))
                                {
                                    bool result1 = controlService.DeleteQualificationsFromIRWIN(Convert.ToInt32(qualid));

                                    if (result1)
                                    {
                                        String updateMessage = "The qualification was updated and successfully removed from IRWIN.";
                                        message = "{\"status\": \"Success\"," +
                                            "\"NonRedCard\" : \"" + personQual.NonRedCard(qualid) + "\", " +
                                            "\"NonRoss\" : \"" + personQual.NonRoss(qualid) + "\", " +
                                            "\"message\" : \"" + updateMessage + "\" }";
                                    }
                                    else
                                    {
                                        message = "{\"status\": \"Failure\"," +
                                            "\"NonRedCard\" : \"" + personQual.NonRedCard(qualid) + "\", " +
                                            "\"NonRoss\" : \"" + personQual.NonRoss(qualid) + "\"," +
                                            "\"message\": \"The update was not successful.\" }";
                                    }
                                }
                                else if (personQual.IsRossQual(qualid).ToLower() == "true" && !String.IsNullOrWhiteSpace(personQual.NonRedCard(qualid)))
                                {
                                    bool result1 = controlService.DeleteQualificationsFromIRWIN(Convert.ToInt32(qualid));

                                    if (result1)
                                    {
                                        String updateMessage = "The qualification was saved in IQS, but removed from IRWIN due to invalid refresher training or fitness.";
                                        message = "{\"status\": \"Failure\"," +
                                            "\"NonRedCard\" : \"" + personQual.NonRedCard(qualid) + "\", " +
                                            "\"NonRoss\" : \"" + personQual.NonRoss(qualid) + "\", " +
                                            "\"message\" : \"" + updateMessage + "\" }";
                                    }
                                    else
                                    {
                                        message = "{\"status\": \"Failure\"," +
                                            "\"NonRedCard\" : \"" + personQual.NonRedCard(qualid) + "\", " +
                                            "\"NonRoss\" : \"" + personQual.NonRoss(qualid) + "\"," +
                                            "\"message\": \"The update was not successful.\" }";
                                    }
                                }
                                else
                                {
                                    // The update result is read as follows. Null means failure. An
                                    // empty string means success with a null message. "success" in
                                    // any letter case means success with a fixed message. Any
                                    // other text is a failure, with that text appended to the
                                    // standard sentence; for example, "Invalid position" gives
                                    // "The update was not successful. Invalid position".
                                    String result1 = controlService.UpdateQualificationsForIRWIN(Convert.ToInt32(qualid));

                                    if (result1 != null)
                                    {
                                        if (result1 == String.Empty)
                                        {
                                            message = "{\"status\": \"Success\",\"message\": null }";
                                        }
                                        else
                                        {
                                            String message1 = result1;

                                            if (result1.ToLower() == "success")
                                            {
                                                message1 = "The qualification was successfully updated in IRWIN.";
                                                message = "{\"status\": \"Success\"," +
                                                "\"NonRedCard\" : \"" + personQual.NonRedCard(qualid) + "\", " +
                                                "\"NonRoss\" : \"" + personQual.NonRoss(qualid) + "\", " +
                                                "\"message\" : \"" + message1 + "\" }";
                                            }
                                            else
                                            {
                                                message = "{\"status\": \"Failure\"," +
                                                "\"NonRedCard\" : \"" + personQual.NonRedCard(qualid) + "\", " +
                                                "\"NonRoss\" : \"" + personQual.NonRoss(qualid) + "\"," +
                                                "\"message\": \"The update was not successful. " + result1 + "\" }";
                                            }
                                        }
                                    }
                                    else
                                    {
                                        message = "{\"status\": \"Failure\"," +
                                            "\"NonRedCard\" : \"" + personQual.NonRedCard(qualid) + "\", " +
                                            "\"NonRoss\" : \"" + personQual.NonRoss(qualid) + "\"," +
                                            "\"message\": \"The update was not successful.\" }";
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // The IQS save has already happened when this runs. So an
                                // exception from the control service still reports status Success,
                                // adds integration set to failed, and passes the exception text as
                                // the message.
                                message = "{\"status\": \"Success\", \"integration\":\"failed\", " +
                                    "\"NonRedCard\" : \"" + personQual.NonRedCard(qualid) + "\", " +
                                    "\"NonRoss\" : \"" + personQual.NonRoss(qualid) + "\", " +
                                    "\"message\" : \"" + ex.Message + "\" }";
                            }
                        }
                        else
                        {
                            // For a qualification not active in IRWIN, a Ross flag of "false" in
                            // any letter case deletes any pending IRWIN request for this
                            // qualification ID. A null ros skips that step, and the reply is
                            // always plain Success.
                            if (ros != null && ros.ToLower() == "false")
                            {
                                IRWINRepository iRepo = new IRWINRepository();
                                iRepo.DeletePendingRequest(null, null, Convert.ToInt32(qualid), null);
                            }

                            message = "{\"status\": \"Success\" }";
                        }
                    }

                    return message;
                }

                // Reached only when CanEdit fails. A page method's exception reaches the calling
                // script as a failed call rather than a returned string.
                throw new Exception("You do not have permission to edit this person's qualifications.");
            }

            return null;
        }

        /// <summary>
        /// Left empty. Saving on this page is done by the static web methods, so nothing is copied
        /// from the grid row here.
        /// </summary>
        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
        }
        private void SetQualProperties(Qualification ed)
        {
            ed.NonRedCard = txtPriority1.ToolTip;
            ed.IsRossQual = chkRossQual1.Checked.ToString();
            ed.NonRoss = chkRossQual1.ToolTip;
        }
        /// <summary>
        /// Removes the qualification from IRWIN before deleting it locally, and the local delete
        /// runs whatever the IRWIN call returns. ReturnCode 1 means success. Any other code returns
        /// ErrorMessage with a note that the record may already be deleted on the integration
        /// system.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string DeleteQual(string qualid, string pid)
        {
            if (HttpContext.Current != null)
            {
                wfCertifications myPage = (wfCertifications)HttpContext.Current.Handler;

                if (myPage.CanEdit(QUALSURL))
                {
                    IControlService controlService = new IRWINControlServiceFactory(Convert.ToInt32(myPage.Session["UserID"]),
                        new ApplicationTokenProvider(), null, null, null, null).CreateControlService();
                    controlService.DeleteQualificationsFromIRWIN(Convert.ToInt32(qualid));

                    Qualification person = new Qualification();
                    person.Delete(qualid, pid);

                    int result = person.ReturnCode;
                    String message = person.ErrorMessage;

                    if (result == 1)
                    {
                        return "Success";
                    }
                    else
                    {
                        message = message + " This qualification may be deleted on integration system.";
                        return message;
                    }
                }

                throw new Exception("You do not have permissions to delete this person's qualification.");
            }

            return null;
        }

        /// <summary>
        /// Rebinds only the qualifications grid and returns the prerequisite area to its message
        /// state. Every refresh button on this page does this reset, so prerequisite rows appear
        /// only right after a target is selected.
        /// </summary>
        protected void btnRefresh1_Click(object sender, EventArgs e)
        {
            RefreshGrid();
            pnlPrereqsMessage.Visible = true;
            tblPrereqs.Visible = false;
        }
        /// <summary>
        /// The qualifications grid follows ddlPerson's selected value, not MyPersonID.
        /// </summary>
        protected override ListSource GetGridListSource()
        {
            DetailListSource cPersonQuals = new PersonQuals();
            cPersonQuals.MasterKey = ddlPerson.SelectedValue;
            return cPersonQuals;
        }
        /// <summary>
        /// Kept empty to match the null paging members at the top of the class.
        /// </summary>
        protected override void SetupPaging()
        {
        }
        protected void lnkReturnUR_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/wft/wf61RossManagement.aspx?T=UR");
        }
        /// <summary>
        /// When IsPendingOperation reports pending work, HandlePendingOperations runs and no
        /// redirect happens. Otherwise, the selected person and a view flag are stored in session
        /// for the report page before redirecting.
        /// </summary>
        protected void viewIncidentQualCard(object sender, EventArgs e)
        {
            if (IsPendingOperation()) HandlePendingOperations();
            else
            {
                Session["PersonId"] = ddlPerson.SelectedValue;
                Session["ViewReport"] = true;
                Response.Redirect("~/wfr/wfReportsMain.aspx?RFID=2&RC=IQC");
            }
        }
        #endregion

        #region training tab

        /// <summary>
        /// After the base binding, each data row gets the modified-by marker and the training date
        /// colours.
        /// </summary>
        protected override void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            base.GridView2_RowDataBound(sender, e);
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                showModifiedBy((DataRowView)e.Row.DataItem, e.Row);
                showTrainingDateColors(e.Row);
            }
        }
        /// <summary>
        /// After the base insert or update, qualifications are rebound and the person's
        /// quals-updated date is stamped, as the training web methods also do.
        /// </summary>
        protected override void GridView2_RowInserting(object sender, EventArgs e)
        {
            base.GridView2_RowInserting(sender, e);
            UpdateQualifications();
        }
        protected override void GridView2_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            base.GridView2_RowUpdating(sender, e);
            UpdateQualifications();
        }

        /// <summary>
        /// Saves a training record, checked against TRAININGURL. On any ReturnCode other than -1 it
        /// calls UpdateQualsUpdated for the person and returns "Success"; otherwise it returns
        /// ErrorMessage.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string UpdateTraining(string uid, string pid,
            string trid, string crsid, string pry, string plndat, string cmpdat,
            string scr, string insid, string locid, string hrs, string agyid, string cmt)
        {
            if (HttpContext.Current != null)
            {
                wfCertifications myPage = (wfCertifications)HttpContext.Current.Handler;

                if (myPage.CanEdit(TRAININGURL))
                {
                    Training person = new Training();
                    person.ItemID = trid;
                    person.UserID = myPage.SessionUserID;
                    person.PersonID = pid;
                    person.CourseID = crsid;
                    person.Priority = pry;
                    person.PlannedDate = plndat;
                    person.CompletedDate = cmpdat;
                    person.Score = scr;
                    person.InstructorID = insid;
                    person.LocationID = locid;
                    person.Hours = hrs;
                    person.AgencyID = agyid;
                    person.Comments = cmt;
                    person.Update();

                    int result = person.ReturnCode;
                    string message = person.ErrorMessage;
                    if (result != -1)
                    {
                        //Qualification may need to be changed
                        Qualification person2 = new Qualification();
                        person2.UpdateQualsUpdated(pid.ToString(), true);
                        return "Success";
                    }
                    else
                    {
                        return message;
                    }
                }

                throw new Exception("You do not have permission to edit this person's training.");
            }
            return null;
        }

        protected override void SetProperties2(ItemEditor ited, GridViewRow gvr)
        {
        }

        /// <summary>
        /// Unlike UpdateTraining, success here means ReturnCode 1 only. Any other code, including
        /// 0, returns ErrorMessage and leaves the quals-updated date unchanged.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string DeleteTraining(string trnid, string pid)
        {
            if (HttpContext.Current != null)
            {
                wfCertifications myPage = (wfCertifications)HttpContext.Current.Handler;

                if (myPage.CanEdit(TRAININGURL))
                {
                    Training person = new Training();
                    person.Delete(trnid);

                    int result = person.ReturnCode;
                    String message = person.ErrorMessage;

                    if (result == 1)
                    {
                        Qualification person2 = new Qualification();
                        person2.UpdateQualsUpdated(pid, true);
                        return "Success";
                    }
                    else
                    {
                        return message;
                    }
                }

                throw new Exception("You do not have permission to delete this person's training.");
            }

            return null;
        }

        /// <summary>
        /// Rebinds qualifications along with training, matching the quals-updated step that follows
        /// training saves.
        /// </summary>
        protected void btnRefresh2_Click(object sender, EventArgs e)
        {
            RefreshGrid();
            RefreshGrid2();
            pnlPrereqsMessage.Visible = true;
            tblPrereqs.Visible = false;
        }
        protected override DetailListSource GetGridListSource2()
        {
            DetailListSource cPersonTrainings = new PersonTrainings();
            cPersonTrainings.MasterKey = ddlPerson.SelectedValue;
            return cPersonTrainings;
        }
        #endregion

        #region experience tab

        #region gridview support
        /// <summary>
        /// Only for the header row, an image is added to the column whose sort expression matches
        /// SortExpression3. When GetSortColumnIndex finds no match it returns -1, and no image is
        /// added.
        /// </summary>
        protected void gvExperiences_RowCreated(object sender, GridViewRowEventArgs e)
        {
            //add sort indicators
            if (e.Row.RowType == DataControlRowType.Header)
            {
                int sortColumn = GetSortColumnIndex(gvExperiences, SortExpression3);
                if (sortColumn != -1)
                {
                    AddSortImage(sortColumn, e.Row, SortDirection3);
                }
            }
        }
        /// <summary>
        /// Rows whose data key is "-1" stay bound but are not rendered. Every data row gets the
        /// modified-by marker.
        /// </summary>
        protected void gvExperiences_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                if (gvExperiences.DataKeys[e.Row.RowIndex].Value.ToString() == "-1")
                {
                    e.Row.Visible = false;
                }
                showModifiedBy((DataRowView)e.Row.DataItem, e.Row);
            }
        }

        /// <summary>
        /// Updates the stored sort first; RefreshGrid3 then applies it to the view's Sort before
        /// binding.
        /// </summary>
        protected void gvExperiences_Sorting(object sender, GridViewSortEventArgs e)
        {
            UpdateSortSettings3(e.SortExpression);
            RefreshGrid3();
        }
        /// <summary>
        /// Clicking the current sort column flips its direction, and clicking any other column
        /// makes it the sort in ascending order. For example, starting from JobHazardTitle ASC,
        /// clicking JobHazardTitle gives DESC, while clicking another column gives that column ASC.
        /// </summary>
        protected void UpdateSortSettings3(String newExp)
        {
            if (SortExpression3 == newExp)
            {
                if (SortDirection3 == " ASC")
                {
                    SortDirection3 = " DESC";
                }
                else
                {
                    SortDirection3 = " ASC";
                }
            }
            else
            {
                SortExpression3 = newExp;
                SortDirection3 = " ASC";
            }
        }
        /// <summary>
        /// Stored in view state so the sort survives postbacks, with JobHazardTitle as the default.
        /// The direction values start with a space, so SortExpression3 + SortDirection3 forms a
        /// valid sort string such as "JobHazardTitle DESC".
        /// </summary>
        protected String SortExpression3
        {
            get
            {
                if (ViewState["SortExpr3"] == null) ViewState["SortExpr3"] = "JobHazardTitle";
                return ViewState["SortExpr3"].ToString();
            }
            set { ViewState["SortExpr3"] = value; }
        }
        protected String SortDirection3
        {
            get
            {
                if (ViewState["SortDirection3"] == null) ViewState["SortDirection3"] = " ASC";
                return ViewState["SortDirection3"].ToString();
            }
            set { ViewState["SortDirection3"] = value; }
        }
        #endregion
        /// <summary>
        /// After a successful save, MaintainQuals runs and any text it returns is appended directly
        /// after "Success". Every successful reply therefore begins with Success, while a failed
        /// save returns ErrorMessage alone.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string UpdateExperience(string uid, string pid,
            string expid, string typid, string jobid, string incid, string edat,
            string ops, string evalid, string qlty, string cmt)
        {
            if (HttpContext.Current != null)
            {
                wfCertifications myPage = (wfCertifications)HttpContext.Current.Handler;

                if (myPage.CanEdit(EXPERIENCEURL))
                {
                    Experience person = new Experience();
                    person.ItemID = expid;
                    person.UserID = myPage.SessionUserID;
                    person.PersonID = pid;
                    person.ExperienceTypeID = typid;
                    person.JobID = jobid;
                    person.IncidentID = incid;
                    person.ExperienceDate = edat;
                    person.OperationalPeriods = ops;
                    person.EvaluationID = evalid;
                    person.Quality = qlty;
                    person.Comments = cmt;
                    person.Update();

                    int result = person.ReturnCode;
                    String message = person.ErrorMessage;

                    if (result != -1)
                    {
                        message = person.MaintainQuals();
                        if (message != null)
                        {
                            return "Success" + message;
                        }
                        return "Success";
                    }
                    else
                    {
                        return message;
                    }
                }

                throw new Exception("You do not have permission to edit this person's experience.");
            }
            return null;
        }

        /// <summary>
        /// Deletes by experience ID alone. ReturnCode 1 means success; any other code returns
        /// ErrorMessage.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string DeleteExperience(string expid)
        {
            if (HttpContext.Current != null)
            {
                wfCertifications myPage = (wfCertifications)HttpContext.Current.Handler;

                if (myPage.CanEdit(EXPERIENCEURL))
                {
                    Experience person = new Experience();
                    person.Delete(expid);

                    int result = person.ReturnCode;
                    String message = person.ErrorMessage;

                    if (result == 1)
                    {
                        return "Success";
                    }
                    else
                    {
                        return message;
                    }
                }

                throw new Exception("You do not have permission to delete this person's experience.");
            }

            return null;
        }

        /// <summary>
        /// Rebinds qualifications along with experiences, matching the MaintainQuals step in
        /// UpdateExperience.
        /// </summary>
        protected void btnRefresh3_Click(object sender, EventArgs e)
        {
            RefreshGrid();
            RefreshGrid3();
            pnlPrereqsMessage.Visible = true;
            tblPrereqs.Visible = false;
        }
        /// <summary>
        /// GetGridDataView returns this person's experience rows, which are sorted by the
        /// view-state sort before binding.
        /// </summary>
        protected void RefreshGrid3()
        {
            DetailListSource person = GetGridListSource3();
            DataView dv = person.GetGridDataView();
            dv.Sort = SortExpression3 + SortDirection3;
            gvExperiences.DataSource = dv;
            gvExperiences.DataBind();
        }
        protected DetailListSource GetGridListSource3()
        {
            DetailListSource cPersonExperiences = new PersonExperiences();
            cPersonExperiences.MasterKey = ddlPerson.SelectedValue;
            return cPersonExperiences;
        }
        #endregion

        #region Target Position tab

        #region gridview support
        protected void gvTargets_RowCreated(object sender, GridViewRowEventArgs e)
        {
            //add sort indicators
            if (e.Row.RowType == DataControlRowType.Header)
            {
                int sortColumn = GetSortColumnIndex(gvTargets, SortExpression4);
                if (sortColumn != -1)
                {
                    AddSortImage(sortColumn, e.Row, SortDirection4);
                }
            }
        }
        /// <summary>
        /// Besides hiding "-1" rows, this hides each row's edit and delete links on every bind when
        /// the user cannot edit. gvTargets is not among the grids whose first column
        /// EnforcePermissions hides.
        /// </summary>
        protected void gvTargets_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                if (gvTargets.DataKeys[e.Row.RowIndex].Value.ToString() == "-1")
                {
                    e.Row.Visible = false;
                }
                if (!CanEdit())
                {
                    LinkButton editLink =(LinkButton)e.Row.FindControl("lnkEdit");
                    LinkButton delLink = (LinkButton)e.Row.FindControl("lnkDelete");
                    editLink.Visible = false;
                    delLink.Visible = false;
                }
                showModifiedBy((DataRowView)e.Row.DataItem, e.Row);
            }
        }

        protected void gvTargets_Sorting(object sender, GridViewSortEventArgs e)
        {
            UpdateSortSettings4(e.SortExpression);
            RefreshGrid4();
        }
        /// <summary>
        /// Uses the same toggle rule as UpdateSortSettings3 but with separate view-state keys, so
        /// each grid keeps its own sort.
        /// </summary>
        protected void UpdateSortSettings4(String newExp)
        {
            if (SortExpression4 == newExp)
            {
                if (SortDirection4 == " ASC")
                    SortDirection4 = " DESC";
                else
                    SortDirection4 = " ASC";
            }
            else
            {
                SortExpression4 = newExp;
                SortDirection4 = " ASC";
            }
        }
        protected String SortExpression4
        {
            get
            {
                if (ViewState["SortExpr4"] == null) ViewState["SortExpr4"] = "JobHazardTitle";
                return ViewState["SortExpr4"].ToString();
            }
            set { ViewState["SortExpr4"] = value; }
        }
        protected String SortDirection4
        {
            get
            {
                if (ViewState["SortDirection4"] == null) ViewState["SortDirection4"] = " ASC";
                return ViewState["SortDirection4"].ToString();
            }
            set { ViewState["SortDirection4"] = value; }
        }
        #endregion
        /// <summary>
        /// Saves a target position; any ReturnCode except -1 counts as Success. The dat argument is
        /// stored as TargetCreatedDate.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string UpdateTarget(string uid, string pid,
            string tgtid, string jobid, string dat, string pry, string cmt)
        {
            if (HttpContext.Current != null)
            {
                wfCertifications myPage = (wfCertifications)HttpContext.Current.Handler;

                if (myPage.CanEdit(TARGETURL))
                {

                    TargetJob person = new TargetJob();
                    person.ItemID = tgtid;
                    person.UserID = myPage.SessionUserID;
                    person.PersonID = pid;
                    person.JobID = jobid;
                    person.TargetCreatedDate = dat;
                    person.TargetPriority = pry;
                    person.Comments = cmt;
                    person.Update();

                    int result = person.ReturnCode;
                    String message = person.ErrorMessage;

                    if (result != -1)
                    {
                        return "Success";
                    }
                    else
                    {
                        return message;
                    }
                }

                throw new Exception("You do not have permission to edit this person's target position.");
            }
            return null;
        }

        /// <summary>
        /// Deletes by target ID alone. ReturnCode 1 means success; any other code returns
        /// ErrorMessage.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string DeleteTarget(string tgtid)
        {
            if (HttpContext.Current != null)
            {
                wfCertifications myPage = (wfCertifications)HttpContext.Current.Handler;

                if (myPage.CanEdit(TARGETURL))
                {
                    TargetJob person = new TargetJob();
                    person.Delete(tgtid);

                    int result = person.ReturnCode;
                    String message = person.ErrorMessage;

                    if (result == 1)
                    {
                        return "Success";
                    }
                    else
                    {
                        return message;
                    }
                }

                throw new Exception("You do not have permission to delete this person's target position.");
            }

            return null;
        }

        /// <summary>
        /// Clears the target selection and hides the prerequisite table, so no prerequisite data
        /// from before the refresh stays on screen.
        /// </summary>
        protected void btnRefresh4_Click(object sender, EventArgs e)
        {
            RefreshGrid4();
            gvTargets.SelectedIndex = -1;
            pnlPrereqsMessage.Visible = true;
            tblPrereqs.Visible = false;
        }
        protected void RefreshGrid4()
        {
            DetailListSource person = GetGridListSource4();
            DataView dv = person.GetGridDataView();
            dv.Sort = SortExpression4 + SortDirection4;
            gvTargets.DataSource = dv;
            gvTargets.DataBind();
        }
        protected DetailListSource GetGridListSource4()
        {
            DetailListSource cPersonTargets = new PersonTargets();
            cPersonTargets.MasterKey = ddlPerson.SelectedValue;
            return cPersonTargets;
        }
        /// <summary>
        /// Stores the selected row's key in hfSelectedTargetID, which both prerequisite grids and
        /// ShowFitnessPrereq use as their key, then shows tblPrereqs. The key is read before
        /// RefreshGrid4 rebinds, so it comes from the row the user clicked.
        /// </summary>
        protected virtual void gvTargets_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (gvTargets.SelectedIndex > -1)
            {
                //initialize the tab for prereqs
                hfSelectedTargetID.Value = gvTargets.DataKeys[gvTargets.SelectedIndex].Value.ToString();
                RefreshGrid4();
                ShowFitnessPrereq();
                RefreshGridPrereqTraining();
                RefreshGridPrereqExperiences();
                pnlPrereqsMessage.Visible = false;
                tblPrereqs.Visible = true;
            }
        }
        /// <summary>
        /// Ticks chkFitness when the person's fitness sequence meets the target job's. A job
        /// sequence that is null, empty or "4" always ticks it. Otherwise, a person sequence that
        /// is null, empty or "4", or an expired fitness, clears it. Otherwise, a person number less
        /// than or equal to the job number ticks it: person "2" with job "3" is ticked, person "3"
        /// with job "2" is not.
        /// </summary>
        private void ShowFitnessPrereq()
        {
            string personid = ddlPerson.SelectedValue;
            OnePersonDetails pItem = new OnePersonDetails();
            pItem.MasterKey = personid;

            string pfSeq = pItem.FitnessSequence;
            bool isExpired = pItem.IsFitnessExpired;
            PersonTargets target = new PersonTargets();
            target.MasterKey = personid;
            // PersonTargets maps the selected target to a job ID for this person, and that job
            // supplies both the required sequence and the label text.
            string jobid = target.JobID(hfSelectedTargetID.Value);
            Jobs jItem = new Jobs();
            string jfSeq = jItem.FitnessSequence(jobid);

            if (jfSeq == null || jfSeq == "" || jfSeq == "4")
            {
                chkFitness.Checked = true;
            }
            else if ((pfSeq == null || pfSeq == "" || pfSeq == "4") ||
                (isExpired == true))
            {
                chkFitness.Checked = false;
            }
            else if (int.Parse(pfSeq) <= int.Parse(jfSeq))
            {
                chkFitness.Checked = true;
            }
            else
            {
                chkFitness.Checked = false;
            }
            lblPrereqFitness.Text = jItem.FitnessLevel(jobid);
        }
        /// <summary>
        /// A prerequisite course that already has a planned date loses its edit link, so only
        /// courses without one can be planned from this grid.
        /// </summary>
        protected void gvPrereqTraining_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblPlannedDate = (Label)e.Row.FindControl("lblPlannedDate");
                if (!String.IsNullOrEmpty(lblPlannedDate.Text))
                {
                    LinkButton editLink = (LinkButton)e.Row.FindControl("lnkEdit");
                    editLink.Visible = false;
                }

                showTrainingDateColors(e.Row);
            }
        }
        /// <summary>
        /// Setting PageIndex alone does not redraw the grid; RefreshGridPrereqTraining rebinds it
        /// so the new page shows.
        /// </summary>
        protected void gvPrereqTraining_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvPrereqTraining.PageIndex = e.NewPageIndex;
            RefreshGridPrereqTraining();
        }

        protected void gvPrereqTraining_Sorting(object sender, GridViewSortEventArgs e)
        {
            UpdateSortSettings4a(e.SortExpression);
            RefreshGridPrereqTraining();
        }
        protected void UpdateSortSettings4a(String newExp)
        {
            if (SortExpression4a == newExp)
            {
                if (SortDirection4a == " ASC")
                {
                    SortDirection4a = " DESC";
                }
                else
                {
                    SortDirection4a = " ASC";
                }
            }
            else
            {
                SortExpression4a = newExp;
                SortDirection4a = " ASC";
            }
        }
        /// <summary>
        /// Defaults to CourseHazardEquivTitle and uses its own view-state keys, separate from the
        /// target grid's sort.
        /// </summary>
        protected String SortExpression4a
        {
            get
            {
                if (ViewState["SortExpr4a"] == null) ViewState["SortExpr4a"] = "CourseHazardEquivTitle";
                return ViewState["SortExpr4a"].ToString();
            }
            set { ViewState["SortExpr4a"] = value; }
        }
        protected String SortDirection4a
        {
            get
            {
                if (ViewState["SortDirection4a"] == null) ViewState["SortDirection4a"] = " ASC";
                return ViewState["SortDirection4a"].ToString();
            }
            set { ViewState["SortDirection4a"] = value; }
        }
        /// <summary>
        /// Plans a prerequisite course by saving a training record, checked against TARGETURL
        /// rather than TRAININGURL. Priority and comments are assigned only when they are not the
        /// empty string, so blank inputs leave Training's own values in place; a null argument is
        /// not equal to "" and is assigned.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string UpdatePrereq(string uid, string pid,
            string trid, string crsid, string plndat, string pry, string cmt)
        {
            if (HttpContext.Current != null)
            {
                wfCertifications myPage = (wfCertifications)HttpContext.Current.Handler;

                if (myPage.CanEdit(TARGETURL))
                {
                    Training person = new Training();
                    person.ItemID = trid;
                    person.UserID = myPage.SessionUserID;
                    person.PersonID = pid;
                    person.CourseID = crsid;
                    person.PlannedDate = plndat;
                    if (pry != "")
                        person.Priority = pry;
                    if (cmt != "")
                        person.Comments = cmt;
                    person.Update();

                    int result = person.ReturnCode;
                    string message = person.ErrorMessage;

                    if (result != -1)
                    {
                        return "Success";
                    }
                    else
                    {
                        return message;
                    }
                }
                throw new Exception("You do not have permission to edit this person's target position prerequisites.");
            }
            return null;
        }

        /// <summary>
        /// Rebinds the training tab as well, because a planned prerequisite is stored as a training
        /// record.
        /// </summary>
        protected virtual void btnRefresh4a_Click(object sender, EventArgs e)
        {
            RefreshGridPrereqTraining();
            RefreshGrid2();
        }
        /// <summary>
        /// Keyed by hfSelectedTargetID, so it shows the courses for the target chosen in
        /// gvTargets_SelectedIndexChanged. It uses GetDataView, not the GetGridDataView used by the
        /// person grids.
        /// </summary>
        private void RefreshGridPrereqTraining()
        {
            DetailListSource cTargetTrainings = new TargetTrainings();
            cTargetTrainings.MasterKey = hfSelectedTargetID.Value;
            DataView dv = cTargetTrainings.GetDataView();
            dv.Sort = SortExpression4a + SortDirection4a;
            gvPrereqTraining.DataSource = dv;
            gvPrereqTraining.DataBind();
        }

        protected void gvPrereqExperiences_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvPrereqExperiences.PageIndex = e.NewPageIndex;
            RefreshGridPrereqExperiences();
        }

        protected void gvPrereqExperiences_Sorting(object sender, GridViewSortEventArgs e)
        {
            UpdateSortSettings4b(e.SortExpression);
            RefreshGridPrereqExperiences();
        }
        /// <summary>
        /// Uses the same toggle rule as the other sort helpers, applied to the prerequisite
        /// experience grid.
        /// </summary>
        protected void UpdateSortSettings4b(String newExp)
        {
            if (SortExpression4b == newExp)
            {
                if (SortDirection4b == " ASC")
                {
                    SortDirection4b = " DESC";
                }
                else
                {
                    SortDirection4b = " ASC";
                }
            }
            else
            {
                SortExpression4b = newExp;
                SortDirection4b = " ASC";
            }
        }
        /// <summary>
        /// Defaults to GroupJobHazardTypeTitle and is stored under the 4b view-state keys.
        /// </summary>
        protected String SortExpression4b
        {
            get
            {
                if (ViewState["SortExpr4b"] == null) ViewState["SortExpr4b"] = "GroupJobHazardTypeTitle";
                return ViewState["SortExpr4b"].ToString();
            }
            set { ViewState["SortExpr4b"] = value; }
        }
        protected String SortDirection4b
        {
            get
            {
                if (ViewState["SortDirection4b"] == null) ViewState["SortDirection4b"] = " ASC";
                return ViewState["SortDirection4b"].ToString();
            }
            set { ViewState["SortDirection4b"] = value; }
        }
        /// <summary>
        /// Like the training prerequisites, this grid is keyed by the selected target ID rather
        /// than the person.
        /// </summary>
        private void RefreshGridPrereqExperiences()
        {
            DetailListSource cTargetExperiences = new TargetExperiences();
            cTargetExperiences.MasterKey = hfSelectedTargetID.Value;
            DataView dv = cTargetExperiences.GetDataView();
            dv.Sort = SortExpression4b + SortDirection4b;
            gvPrereqExperiences.DataSource = dv;
            gvPrereqExperiences.DataBind();

        }
        #endregion

        #region task book tab
        #region gridview support
        protected void gvTaskBooks_RowCreated(object sender, GridViewRowEventArgs e)
        {
            //add sort indicators
            if (e.Row.RowType == DataControlRowType.Header)
            {
                int sortColumn = GetSortColumnIndex(gvTaskBooks, SortExpression5);
                if (sortColumn != -1)
                    AddSortImage(sortColumn, e.Row, SortDirection5);
            }
        }
        /// <summary>
        /// Hides "-1" rows and, for a user limited by CanQualLowerLevel, removes edit and delete on
        /// jobs outside SessionQLAJobs. Expiration colouring uses the task book warning period and
        /// applies only while the certification date is empty, so a certified task book keeps its
        /// default colour.
        /// </summary>
        protected void gvTaskBooks_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                if (gvTaskBooks.DataKeys[e.Row.RowIndex].Value.ToString() == "-1")
                {
                    e.Row.Visible = false;
                }

                if (CanQualLowerLevel() && e.Row.DataItem != null)
                {
                    DataRowView drv = (DataRowView)e.Row.DataItem;
                    if (!SessionQLAJobs.Contains(drv["JobID"].ToString()))
                    {
                        LinkButton editLink = (LinkButton)e.Row.FindControl("lnkEdit");
                        editLink.Visible = false;
                        LinkButton delLink = (LinkButton)e.Row.FindControl("lnkDelete");
                        delLink.Visible = false;
                    }
                }

                showModifiedBy((DataRowView)e.Row.DataItem, e.Row);

                Label lblCertificationDate = (Label)e.Row.FindControl("lblCertificationDate");
                if (String.IsNullOrEmpty(lblCertificationDate.Text))
                {
                    // hfTBWarningPeriod is set on first load; a value that is not a whole number
                    // throws here.
                    int iWarningPd = int.Parse(hfTBWarningPeriod.Value);
                    showExpDateColor(e.Row, iWarningPd);
                }
            }

        }

        protected void gvTaskBooks_Sorting(object sender, GridViewSortEventArgs e)
        {
            UpdateSortSettings5(e.SortExpression);
            RefreshGrid5();
        }
        protected void UpdateSortSettings5(String newExp)
        {
            if (SortExpression5 == newExp)
            {
                if (SortDirection5 == " ASC")
                {
                    SortDirection5 = " DESC";
                }
                else
                {
                    SortDirection5 = " ASC";
                }
            }
            else
            {
                SortExpression5 = newExp;
                SortDirection5 = " ASC";
            }
        }
        protected String SortExpression5
        {
            get
            {
                if (ViewState["SortExpr5"] == null) ViewState["SortExpr5"] = "JobHazardTitle";
                return ViewState["SortExpr5"].ToString();
            }
            set { ViewState["SortExpr5"] = value; }
        }
        protected String SortDirection5
        {
            get
            {
                if (ViewState["SortDirection5"] == null) ViewState["SortDirection5"] = " ASC";
                return ViewState["SortDirection5"].ToString();
            }
            set { ViewState["SortDirection5"] = value; }
        }
        #endregion
        /// <summary>
        /// Builds a TaskBook from the form values but calls neither Update nor Delete, so nothing
        /// is saved. It returns only the computed TaskBookQualStatus and TaskBookTargetStatus as a
        /// JSON object with the keys qualStatus and targetStatus.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string PrepareTaskbook(string uid, string pid,
            string tbid, string jobid,
            string ini, string exp, string iss, string dlvl, string prio, string bross,
            string cmp, string cert, string ctn, string cmt)
        {

            if (HttpContext.Current != null)
            {

                wfCertifications myPage = (wfCertifications)HttpContext.Current.Handler;

                if (myPage.CanEdit(TASKBOOKURL))
                {
                    TaskBook person = new TaskBook();
                    person.ItemID = tbid;
                    person.UserID = myPage.SessionUserID;
                    person.PersonID = pid;
                    person.JobID = jobid;
                    person.InitiatedDate = ini;
                    person.ExpirationDate = exp;
                    person.IssuerID = iss;
                    person.DispatchLevelID = dlvl;
                    person.PositionPriority = prio;
                    person.IsRossQual = bross;
                    person.CompletedDate = cmp;
                    person.CertifierID = cert;
                    person.CertificationDate = ctn;
                    person.Comments = cmt;

                    return "{ \"qualStatus\" : \"" + person.TaskBookQualStatus +
                           "\", \"targetStatus\" : \"" + person.TaskBookTargetStatus + "\" }";
                }

                throw new Exception("You do not have permissions to edit this person's task book.");
            }
            return null;
        }

        /// <summary>
        /// Saves the task book through an IRWIN control service built for the session user, passing
        /// true only when bross is "true" in any letter case. chk sets TargetChecked before the
        /// save. ReturnCode -1 returns ErrorMessage; otherwise the reply is "QualChanged" when
        /// bQualChanged is set, or "Success".
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string UpdateTaskbook(string uid, string pid,
            string tbid, string jobid, string ini, string exp, string iss, string dlvl,
                                             string prio, string bross, string cmp, string cert, string ctn,
            string cmt, bool chk)
        {

            wfCertifications myPage = (wfCertifications)HttpContext.Current.Handler;

            if (myPage.CanEdit(TASKBOOKURL))
            {
                TaskBook person = new TaskBook();
                person.ItemID = tbid;
                person.UserID = myPage.SessionUserID;
                person.PersonID = pid;
                person.JobID = jobid;
                person.InitiatedDate = ini;
                person.ExpirationDate = exp;
                person.IssuerID = iss;
                person.DispatchLevelID = dlvl;
                person.PositionPriority = prio;
                person.IsRossQual = bross;
                person.CompletedDate = cmp;
                person.CertifierID = cert;
                person.CertificationDate = ctn;
                person.Comments = cmt;
                person.TargetChecked = chk;
                if (bross.ToLower() == "true")
                {
                    person.Update(new IRWINControlServiceFactory(Convert.ToInt32(myPage.Session["UserID"]),
                        new ApplicationTokenProvider(), null, null, null, null).CreateControlService(), true);
                }
                else
                {
                    person.Update(new IRWINControlServiceFactory(Convert.ToInt32(myPage.Session["UserID"]),
                        new ApplicationTokenProvider(), null, null, null, null).CreateControlService(), false);
                }
                int result = person.ReturnCode;
                String message = person.ErrorMessage;

                if (result != -1)
                {
                    if (person.bQualChanged)
                    {
                        return "QualChanged";
                    }
                    else
                    {
                        return "Success";
                    }
                }
                else
                {
                    return message;
                }
            }
            else
            {
                throw new Exception("You do not have permission to edit this person's qualifications.");
            }

        }
        /// <summary>
        /// Marks the TaskBook as Deleting and returns the same status JSON as PrepareTaskbook,
        /// without deleting anything.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string PrepareDeleteTaskbook(string pid, string tbid, string jobid)
        {
            if (HttpContext.Current != null)
            {
                wfCertifications myPage = (wfCertifications)HttpContext.Current.Handler;

                if (myPage.CanEdit(TASKBOOKURL))
                {
                    TaskBook person = new TaskBook();
                    person.ItemID = tbid;
                    person.PersonID = pid;
                    person.JobID = jobid;
                    person.Deleting = true;

                    return "{ \"qualStatus\" : \"" + person.TaskBookQualStatus +
                           "\", \"targetStatus\" : \"" + person.TaskBookTargetStatus + "\" }";
                }

                throw new Exception("You do not have permission to delete this person's task book.");
            }

            return null;
        }
        /// <summary>
        /// Checks permission before anything else, then deletes by tbid with TargetChecked taken
        /// from chk. It reports "QualChanged", "Success" or ErrorMessage the same way as
        /// UpdateTaskbook, except that success here means ReturnCode 1 only.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string DeleteTaskbook(string pid, string tbid, string jobid, bool chk)
        {
            wfCertifications myPage = (wfCertifications)HttpContext.Current.Handler;

            if (!myPage.CanEdit(TASKBOOKURL))
            {
                throw new Exception("You do not have permission to delete this person's task book.");
            }

            TaskBook person = new TaskBook();
            person.ItemID = tbid;
            person.PersonID = pid;
            person.JobID = jobid;
            person.TargetChecked = chk;
            person.Delete(tbid);

            int result = person.ReturnCode;
            String message = person.ErrorMessage;

            if (result == 1)
            {
                if (person.bQualChanged)
                {
                    return "QualChanged";
                }
                else
                {
                    return "Success";
                }
            }
            else
            {
                return message;
            }
        }

        /// <summary>
        /// Rebinds qualifications and targets along with task books, and resets the prerequisite
        /// area as the other refresh buttons do.
        /// </summary>
        protected void btnRefresh5_Click(object sender, EventArgs e)
        {
            RefreshGrid();
            RefreshGrid4();
            RefreshGrid5();
            pnlPrereqsMessage.Visible = true;
            tblPrereqs.Visible = false;
        }
        protected void RefreshGrid5()
        {
            DetailListSource person = GetGridListSource5();
            DataView dv = person.GetGridDataView();
            dv.Sort = SortExpression5 + SortDirection5;
            gvTaskBooks.DataSource = dv;
            gvTaskBooks.DataBind();
        }
        private DetailListSource GetGridListSource5()
        {
            DetailListSource cPersonTaskBooks = new PersonTaskBooks();
            cPersonTaskBooks.MasterKey = ddlPerson.SelectedValue;
            return cPersonTaskBooks;
        }
        #endregion

        #region support for pushback from pages we call
        /// <summary>
        /// Runs after training inserts and updates made through the grid: it rebinds
        /// qualifications, then stamps the quals-updated date for the selected person.
        /// </summary>
        private void UpdateQualifications()
        {
            RefreshGrid();
            UpdateQualsUpdatedDate();
        }
        private void UpdateTraining()
        {
            RefreshGrid2();
        }
        /// <summary>
        /// Keyed by ddlPerson's selected value, the same person the grids show.
        /// </summary>
        private void UpdateQualsUpdatedDate()
        {
            Qualification cPerson = new Qualification();
            cPerson.UpdateQualsUpdated(ddlPerson.SelectedValue, true);
        }

        protected void lnkReturnNA_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/wfn/wf57NeedsAnalysis.aspx?R=C");
        }
        #endregion

        #region gridview utils & formatting

        /// <summary>
        /// Shows the modified marker only to auditors, and only when the latest change was made by
        /// someone other than the session user. UpdatedDate takes priority over CreatedDate, and a
        /// creator of "0" is never shown. For example, an update by another user with no
        /// UpdatedByName gives the tooltip "Modified by unknown or deleted user on " followed by
        /// the date.
        /// </summary>
        private void showModifiedBy(DataRowView drv, GridViewRow gvr)
        {
            String person = "";
            String date = "";
            if (drv["UpdatedDate"] != System.DBNull.Value)
            {
                if (drv["UpdatedBy"].ToString() != SessionUserID)
                {
                    if (drv["UpdatedByName"] != System.DBNull.Value)
                    {
                        person = drv["UpdatedByName"].ToString();
                    }
                    else
                    {
                        person = "unknown or deleted user";
                    }
                    date = drv["UpdatedDate"].ToString();
                }
            }
            else if (drv["CreatedDate"] != System.DBNull.Value)
            {
                if (drv["CreatedBy"].ToString() != SessionUserID &&
                    drv["CreatedBy"].ToString() != "0")
                {
                    if (drv["CreatedByName"] != System.DBNull.Value)
                    {
                        person = drv["CreatedByName"].ToString();
                    }
                    else
                    {
                        person = "unknown or deleted user";
                    }
                    date = drv["CreatedDate"].ToString();
                }
            }
            // The icon is hidden with a display style rather than Visible, so the element is still
            // rendered on the page.
            Image imgModified = (Image)gvr.FindControl("imgModified");

            if (SessionAuditor && person != "")
            {
                imgModified.Style.Add("display", "inline");
                imgModified.ToolTip = "Modified by " + person;
                imgModified.ToolTip += " on " + date;
                imgModified.AlternateText = imgModified.ToolTip;
            }
            else
            {
                imgModified.Style.Add("display", "none");
            }
        }
        /// <summary>
        /// An empty expiration label keeps its default colour; otherwise ExpDateColor sets it from
        /// the label text and the warning period given.
        /// </summary>
        private void showExpDateColor(GridViewRow gvr, int warnpd)
        {
            Label lblExpirationDate = (Label)gvr.FindControl("lblExpirationDate");
            if (!String.IsNullOrEmpty(lblExpirationDate.Text))
            {
                lblExpirationDate.BackColor = ExpDateColor(lblExpirationDate.Text, warnpd);
            }
        }
        /// <summary>
        /// Rows with no course ID are left uncoloured. An incomplete course whose planned date is
        /// today or earlier turns yellow. For refresher courses, the expiry is the completed date
        /// plus the refresher period in months. Periods under 20 months use the annual warning
        /// period, and longer ones use the regular warning period. For example, a 12-month
        /// refresher completed a year ago expires today and is coloured using
        /// hfAnnualRTWarningPeriod.
        /// </summary>
        private void showTrainingDateColors(GridViewRow gvr)
        {
            //label format for refresher training is actually the completed date label
            string courseid = ((HiddenField)gvr.FindControl("hfCourseID")).Value;
            if (courseid == "") return; //don't know

            Label lblCompletedDate = (Label)gvr.FindControl("lblCompletedDate");
            if (lblCompletedDate != null && lblCompletedDate.Text == "")
            {
                //planned training
                Label lblPlannedDate = (Label)gvr.FindControl("lblPlannedDate");
                DateTime outDate;
                if (DateTime.TryParse(lblPlannedDate.Text, out outDate))
                {
                    // Compare returns zero or more when today is on or after the planned date, so
                    // a course planned for today is already marked.
                    if (DateTime.Compare(DateTime.Now.Date, outDate) >= 0)
                    {
                        //mark overdue
                        lblPlannedDate.BackColor = System.Drawing.Color.Yellow;
                    }
                }
            }
            Courses cItem = new Courses();
            // IsRefresher returns text, which is compared exactly with "True". RefresherPeriod
            // must parse as an integer or int.Parse throws.
            if (cItem.IsRefresher(courseid) == "True")
            {
                //refresher requirement
                int refpd = int.Parse(cItem.RefresherPeriod(courseid));
                int warnpd;
                if (refpd < 20)
                {
                    //annual training
                    warnpd = int.Parse(hfAnnualRTWarningPeriod.Value);
                }
                else
                {
                    warnpd = int.Parse(hfRTWarningPeriod.Value);
                }

                if (lblCompletedDate != null)
                {
                    DateTime prvDate;
                    if (DateTime.TryParse(lblCompletedDate.Text, out prvDate))
                    {
                        DateTime expDate = prvDate.AddMonths(refpd);
                        lblCompletedDate.BackColor = ExpDateColor(expDate.ToShortDateString(), warnpd);
                    }
                }
            }
        }
        #endregion

    }
}
