/*
 * Shows one scheduled course at a time in a form view, with a grid below it listing the
 * instructors scheduled for that course. The base FormGridPage drives both views through the
 * override properties, which name the data sources, key and sort columns, editors and paging
 * controls. On the first request Page_Load reads a course index, sort, direction and filter from
 * session state and opens either a blank insert form or the chosen course in read-only mode.
 * SetProperties1 copies the form's controls into a course editor, and SetProperties copies grid
 * rows into instructor editors tied to the current course key. Two static page methods let browser
 * script prepare and send email after a view-rights check on the requested path.
 */
namespace TorveLia {

    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Data;

    /// <summary>
    /// Members whose names end in 1 configure the course form view; the members without the suffix
    /// configure the instructor grid.
    /// </summary>
    public class wfScheduleCourse: FormGridPage {

        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected System.Web.UI.WebControls.FormView FormView1;
        protected System.Web.UI.WebControls.Panel pnlInstructors;
        protected System.Web.UI.WebControls.GridView GridView1;
        protected System.Web.UI.WebControls.LinkButton lnkAdd;
        protected System.Web.UI.WebControls.Image imgNew;
        protected System.Web.UI.WebControls.Panel pnlPaging;
        protected System.Web.UI.WebControls.LinkButton lnkPrevious;
        protected System.Web.UI.WebControls.DropDownList ddlPage;
        protected System.Web.UI.WebControls.Label lblPages;
        protected System.Web.UI.WebControls.LinkButton lnkNext;
        protected System.Web.UI.WebControls.Panel pnlPageSize;
        protected System.Web.UI.WebControls.Label lblPageSize;
        protected System.Web.UI.WebControls.DropDownList ddlPageSize;
        protected System.Web.UI.WebControls.LinkButton lnkReturn;
        protected System.Web.UI.WebControls.LinkButton lnkStudents;
        protected System.Web.UI.WebControls.ObjectDataSource srcCourses;
        protected System.Web.UI.WebControls.ObjectDataSource srcLocations;
        protected System.Web.UI.WebControls.ObjectDataSource srcAgencies;
        protected System.Web.UI.WebControls.ObjectDataSource srcInstructors;
        protected System.Web.UI.WebControls.ObjectDataSource srcInstructorLevels;
        protected System.Web.UI.WebControls.ValidationSummary vs1;

    #region FormView1 members
        protected override string MyListSource1 {
            get { return "ScheduledCourses"; }
        }

        protected override ItemEditor MyItemEditor1 {
            // Each read of this property returns a new, empty editor object.
            get { return new ScheduledCourse(); }
        }

        protected override System.Web.UI.WebControls.FormView MyFormView {
            get { return this.FormView1; }
        }

        protected override string MyKeyColumn1 {
            // Besides naming the key, Page_Load uses this column as the sort expression when the
            // page opens for adding a course.
            get { return "ScheduledCourseID"; }
        }

        protected override string MySortColumn1 {
            get { return "StartDate"; }
        }

        protected override System.Web.UI.WebControls.Panel MyPagingPanel {
            get { return this.pnlPaging; }
        }

        protected override System.Web.UI.WebControls.LinkButton MyPrevious {
            get { return this.lnkPrevious; }
        }

        protected override System.Web.UI.WebControls.LinkButton MyNext {
            get { return this.lnkNext; }
        }

        protected override System.Web.UI.WebControls.DropDownList MyPageList {
            get { return this.ddlPage; }
        }

        protected override System.Web.UI.WebControls.DropDownList MyPageSize {
            get { return this.ddlPageSize; }
        }

        protected override System.Web.UI.WebControls.Label MyPages  {
            get { return this.lblPages; }
        }
    #endregion FormView1 members

    #region GridView1 members
        protected override string MyListSource {
            // Returns an empty name; the instructor rows come from GetGridListSource, which limits
            // them to the current course.
            get { return ""; }
        }

        protected override ItemEditor MyItemEditor {
            // As with the form's editor, each read of this property builds a new instructor
            // editor.
            get { return new ScheduledInstructor(); }
        }

        protected override System.Web.UI.WebControls.GridView MyGridView {
            get { return this.GridView1; }
        }
        
        protected override string MyKeyColumn {
            get { return "ScheduledInstructorID"; }
        }

        protected override string MySortColumn {
            get { return "InstructorLevelID"; }
        }
    #endregion GridView1 members

        /// <summary>
        /// Only the first request does any work here; on postbacks neither this code nor
        /// base.Page_Load runs. When the index is not -1, the sort and direction session values
        /// must be set, or ToString throws. The index must also parse as an integer: "3" opens the
        /// fourth course in the sorted, filtered order.
        /// </summary>
        protected override void Page_Load(Object sender, EventArgs e) {

            if (!this.Page.IsPostBack) {
                // Response.Redirect with one argument ends the response, so the code after it does
                // not run without a session index.
                if (Session["ScheduledCourseIndex"] == null)
                    Response.Redirect("~/wfn/wf51ScheduledCourses.aspx");
                else {

                    // Course index >= 0 if navigating within list of scheduled courses.
                    // Course index = - 1 if accessing page from Add ScheduledCourse.
                    string crsIx = Session["ScheduledCourseIndex"].ToString();
                    // A new course has no key yet, so the instructor panel is hidden until an
                    // insert succeeds.
                    if (crsIx == "-1") {
                        this.MyFormView.DefaultMode = FormViewMode.Insert;
                        this.SortExpression1 = this.MyKeyColumn1;
                        this.SortDirection1 = " ASC";
                        this.FilterExpression1 = null;
                        this.pnlInstructors.Visible = false;
                    } else {
                        this.SortExpression1 = Session["ScheduledCourseSort"].ToString();
                        this.SortDirection1 = Session["ScheduledCourseDir"].ToString();
                        // Without a stored filter, FilterExpression1 keeps whatever value it
                        // already holds.
                        if (Session["ScheduledCourseFilter"] != null) {
                            this.FilterExpression1 = Session["ScheduledCourseFilter"].ToString();
                        }
                        this.MyFormView.PageIndex = Int32.Parse(crsIx);
                        this.MyFormView.ChangeMode(FormViewMode.ReadOnly);
                        this.pnlInstructors.Visible = true;
                    }
                    // This runs after the mode, sort, filter and page index are set, so the base
                    // load binds with them.
                    base.Page_Load(sender, e);

                }
            }

        } // Page_Load

        /// <summary>
        /// Fills in the course's hours when a course is picked and moves the focus to the start
        /// date. The "#.#" format keeps at most one decimal digit and drops a zero fraction, so a
        /// numeric 12.0 shows as 12.
        /// </summary>
        protected void ddlCourse_Selected(object sender, EventArgs e) {

            DropDownList ddcc;
            string crsID;
            Courses crsOBJ;
            TextBox txt;

            ddcc = (DropDownList)this.MyFormView.FindControl("ddlCourse");
            crsID = ddcc.SelectedValue;
            crsOBJ = new Courses();
            txt = (TextBox)this.MyFormView.FindControl("txtHours");
            txt.Text = String.Format("{0:#.#}", crsOBJ.Hours(crsID));
            txt = (TextBox)this.MyFormView.FindControl("txtStartDate");
            txt.Focus();
        } // ddlCourse_Selected

        /// <summary>
        /// Copies each form field as text into the course editor. The editor also receives the
        /// cached course, location and agency lists along with the selected IDs. Each named control
        /// must exist in the current template, or the cast result is null and the assignment
        /// throws.
        /// </summary>
        protected override void SetProperties1(ItemEditor ited, FormViewRow fvr) {

            ScheduledCourse crs = (ScheduledCourse)ited;
            crs.CourseID = ((DropDownList)fvr.FindControl("ddlCourse")).SelectedValue;
            crs.SessionNumber = ((TextBox)fvr.FindControl("txtSessionNumber")).Text;
            crs.CoursesObj = (Courses)GetCacheList("Courses");
            crs.StartDate = ((TextBox)fvr.FindControl("txtStartDate")).Text;
            crs.EndDate  = ((TextBox)fvr.FindControl("txtEndDate")).Text;
            crs.LocationID = ((DropDownList)fvr.FindControl("ddlLocation")).SelectedValue;
            crs.LocationsObj = (TrainingLocations)GetCacheList("TrainingLocations");
            crs.Size = ((TextBox)fvr.FindControl("txtSize")).Text;
            crs.AgencyID = ((DropDownList)fvr.FindControl("ddlAgency")).SelectedValue;
            crs.AgenciesObj = (Agencies)GetCacheList("Agencies");
            crs.StartTime = ((TextBox)fvr.FindControl("txtStartTime")).Text;
            crs.EndTime = ((TextBox)fvr.FindControl("txtEndTime")).Text;
            crs.Hours = ((TextBox)fvr.FindControl("txtHours")).Text;
            crs.Tuition = ((TextBox)fvr.FindControl("txtTuition")).Text;
            crs.Priority = ((TextBox)fvr.FindControl("txtPriority")).Text;
            crs.Comments = ((TextBox)fvr.FindControl("txtComments")).Text;
            crs.NominationDueDate = ((TextBox)fvr.FindControl("txtNominationDueDate")).Text;
            crs.TotalTrainingCosts = ((TextBox)fvr.FindControl("txtTotalTrainingCosts")).Text;

        } // SetProperties1

        protected void FormView1_ItemCommand(object sender, FormViewCommandEventArgs e) {

            // The panel is hidden only when no other operation is pending.
            if (e.CommandName == "New" && !this.IsPendingOperation())
                this.pnlInstructors.Visible = false;

            if (e.CommandName == "Return")
                Response.Redirect("~/wfn/wf51ScheduledCourses.aspx");

        } // FormView1_ItemCommand

        protected override void FormView1_ItemDeleting(object sender, FormViewDeleteEventArgs e) {

            // The base handler runs first, so the key checked next is the one the form holds after
            // the delete. A null key means no course is left to show.
            base.FormView1_ItemDeleting(sender, e);
            if (this.MyFormView.DataKey.Value == null)
                Response.Redirect("~/wfn/wf51ScheduledCourses.aspx");
            else
                // Refresh first page of list in case we deleted last item on last page
                this.RefreshGrid();

        } // FormView1_ItemDeleting

        protected override void FormView1_ItemInserting(object sender, FormViewInsertEventArgs e) {

            base.FormView1_ItemInserting(sender, e);
            // A refused insert leaves the form in Insert mode with its message shown; the course
            // has no key yet, so the instructor grid is not set up.
            if (this.FormView1.CurrentMode == FormViewMode.Insert)
                return;
            // PageCount - 1 is the index of the last course page.
            this.FormView1.PageIndex = this.FormView1.PageCount - 1;  // To view new item
            this.RefreshForm();
            // After the form refresh, the grid footer is prepared and its coordinator checkbox
            // gets the focus, ready for adding instructors.
            this.SetupFooterRow();
            this.pnlInstructors.Visible = true;
        } // FormView1_ItemInserting

        protected override void FormView1_ModeChanging(object sender, FormViewModeEventArgs e) {

            base.FormView1_ModeChanging(sender, e);
            // This reads the mode the form is in after the base handler ran, and the course
            // dropdown takes the focus only in edit or insert.
            if (this.FormView1.CurrentMode == FormViewMode.Edit || this.FormView1.CurrentMode == FormViewMode.Insert) {
                FormViewRow fvr = this.FormView1.Row;
                DropDownList ddlcrs = (DropDownList)fvr.FindControl("ddlCourse");
                ddlcrs.Focus();
            }
        } // FormView1_ModeChanging

    #region GridView1 event handlers
        /// <summary>
        /// Only rows containing an instructor dropdown get extra work. For those rows, the cached
        /// instructors' data view is passed to FlagInactiveItems.
        /// </summary>
        protected override void GridView1_RowDataBound(Object sender, GridViewRowEventArgs e) {

            base.GridView1_RowDataBound(sender, e);
            DropDownList ddl = (DropDownList)e.Row.FindControl("ddlInstructor");
            // Selects items to highlight on footer and inserted rows
            if (ddl != null) {
                DataView dv = ((Instructors)this.GetCacheList("Instructors")).GetDataView();
                FlagInactiveItems(ddl, dv);
            }
        } // GridView1_RowDataBound

        /// <summary>
        /// NamingContainer gives the grid row that holds the dropdown, whether it is the footer or
        /// an edit row. That row's agency, phone, fax and email labels are then filled from the
        /// cached instructor list by the selected ID.
        /// </summary>
        protected void ddlInstructor_Selected(object sender, EventArgs e) {

            DropDownList ddl;
            GridViewRow gvr;
            string insID;
            Instructors insOBJ;
            Label lbl;

            ddl = (DropDownList)sender;
            gvr = (GridViewRow)ddl.NamingContainer;
            insID = ddl.SelectedValue;
            insOBJ = (Instructors)this.GetCacheList("Instructors");
            lbl = (Label)gvr.FindControl("lblAgency");
            lbl.Text = insOBJ.Agency(insID);
            lbl = (Label)gvr.FindControl("lblWorkPhone");
            lbl.Text = insOBJ.WorkPhone(insID);
            lbl = (Label)gvr.FindControl("lblCellPhone");
            lbl.Text = insOBJ.CellPhone(insID);
            lbl = (Label)gvr.FindControl("lblFax");
            lbl.Text = insOBJ.Fax(insID);
            lbl = (Label)gvr.FindControl("lblEmail");
            lbl.Text = insOBJ.Email(insID);
        } // ddlInstructor_Selected

        protected override void SetupFooterRow() {
            // The base setup runs first, then the coordinator checkbox in the footer gets the
            // focus.
            base.SetupFooterRow();
            CheckBox chk = (CheckBox)this.GridView1.FooterRow.FindControl("chkIsCoordinator");
            chk.Focus();
        } // SetupFooterRow

        protected override void SetupEditRow() {
            base.SetupEditRow();
            // EditIndex must point at an existing row; -1 would make this indexer throw.
            GridViewRow gvr = this.GridView1.Rows[this.GridView1.EditIndex];
            CheckBox chk = (CheckBox)gvr.FindControl("chkIsCoordinator");
            chk.Focus();
        } // SetupEditRow

        /// <summary>
        /// Builds an instructor editor from a grid row. The course key comes from the form view, so
        /// a course must be loaded.
        /// </summary>
        protected override void SetProperties(ItemEditor ited, GridViewRow gvr) {

            ScheduledInstructor crsins = (ScheduledInstructor)ited;
            crsins.ScheduledCourseID = this.MyFormView.DataKey.Value.ToString();
            DropDownList ddl = (DropDownList)gvr.FindControl("ddlInstructor");
            // Rows without an instructor dropdown carry the ID in a label instead, so the
            // instructor cannot change there.
            if (ddl != null) {
                crsins.InstructorID = ddl.SelectedValue;
            } else {
                crsins.InstructorID = ((Label)gvr.FindControl("lblInstructorID")).Text;
            }
            // The checkbox state is stored as the text "True" or "False".
            crsins.IsCoordinator = ((CheckBox)gvr.FindControl("chkIsCoordinator")).Checked.ToString();
            crsins.InstructorLevelID = ((DropDownList)gvr.FindControl("ddlInstructorLevel")).SelectedValue;
            // The editor gets a fresh list of this course's scheduled instructors.
            crsins.CoInstructorsObj = (ScheduledInstructors)this.GetGridListSource();

        } // SetProperties

        protected override ListSource GetGridListSource() {
            // Each call builds a new list keyed to the parent course through MasterKey.
            DetailListSource src = new ScheduledInstructors();
            src.MasterKey = this.MyParentKey;
            return src;
        }
    #endregion GridView1 event handlers

    #region LinkButton events

        protected void lnkReturn_Click(object sender, EventArgs e) {
            // A pending grid or form operation is handled first instead of leaving the page; the
            // user must click again to leave.
            if (this.IsPendingOperation())
                this.HandlePendingOperations();
            else
                Response.Redirect("~/wfn/wf51ScheduledCourses.aspx");
        }

        /// <summary>
        /// Same pending-operation rule as the return link, before moving to student selection for
        /// this course.
        /// </summary>
        protected void lnkStudents_Click(object sender, EventArgs e) {
            if (this.IsPendingOperation())
                this.HandlePendingOperations();
            else {
                // The selected scheduled course is stored in session variable
                Session["ScheduledCourseId"] = this.MyFormView.DataKey.Value.ToString();
                // The student page reads the course key from the session value set just above.
                Response.Redirect("~/wfn/wf53SelectStudents.aspx");
            }
        }
    #endregion LinkButton events

    #region Emailing
        #region WebMethods

        /// <summary>
        /// This is a method invoked through Ajax using PageMethods.
        /// Its purpose is to retrieve the person ID's for the bcc list
        /// and call SetupEmailPopup so the email form will be displayed.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string SetupEmail(string toAddress, string[] bccPersonIds, string heading, string subject, string body) {

            // The current handler is cast to this page type, so the call works only when this page
            // handles the request. Without an HTTP context it returns null. When view rights are
            // missing it returns "false: " followed by the checked path.
            System.Web.UI.Page p;
            string referrer;

            if (HttpContext.Current == null)
                return null;

            p = (Page)HttpContext.Current.Handler;
            referrer = CleanUrl(HttpContext.Current.Request.FilePath);
            if (((wfScheduleCourse)p).CanView(referrer))
                return BasePage.SetupEmailPopup(toAddress, bccPersonIds, heading, subject, body);
            else
                return  "false: " + referrer;
        }

        /// <summary>
        /// Keeps the path from "/wfn/" onward, matched in any case, so "/app/WFN/x.aspx" becomes
        /// "/WFN/x.aspx". A path without that segment gives index -1, and Substring throws.
        /// </summary>
        private static string CleanUrl(string url) {
            return url.Substring(url.ToLower().IndexOf("/wfn/"));
        }

        /// <summary>
        /// This is a method invoked through Ajax using PageMethods.
        /// Its purpose is to send the email.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static void SendEmail(string toAddresses, string ccAddresses, string bccAddresses, string subject, string body, System.Guid emailId){
            // Without an HTTP context nothing is sent and no error is raised. When rights are
            // missing, an exception is thrown instead of returning a message as SetupEmail does.
            if (HttpContext.Current != null){
                string referrer = CleanUrl(HttpContext.Current.Request.FilePath);
                if (((wfScheduleCourse)System.Web.HttpContext.Current.Handler).CanView(referrer))
                    BasePage.SendEmailMessage(toAddresses, ccAddresses, bccAddresses, subject, body, emailId);
                else
                    throw new Exception("You do not have permission to send email.");
            }
        }
        #endregion  WebMethods
        #endregion Emailing

    } // class wfScheduleCourse
    
} // namespace TorveLia
