/*
 * Lets a user build the student roster for one scheduled course, chosen in ddlScheduledCourse from
 * the list the scheduled-courses page describes through session values. Five grids read the same
 * course and org-filter dropdowns. Grid 1 shows LikelyStudents rows with Selected = True, and
 * unchecking rows there removes them. Grid 2 shows LikelyStudents rows with Selected = False, grid
 * 3 shows PossibleStudents, grid 4 shows the roster of the course picked in ddlCopyRoster, and
 * grid 5 shows a searchable IqsPersons list; checking rows in grids 2 to 5 adds them. After each
 * change the affected grids are rebound and ShowDetails recounts the course, while static page
 * methods let client script update records and prepare or send email after a permission check.
 */
using AjaxControlToolkit;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.Mail;
using System.Web.UI.WebControls;

namespace TorveLia
{
    public partial class wfSelectStudents : TwoGridPage
    {
        // CALLED BY OTHER PAGES
        //  Session["ScheduledCourseIndex"]

        private static string URL = "/wfn/wf53SelectStudents.aspx";

        #region Pages PROPERTIES   

        /// <summary>
        /// The overrides in this region hand the base class this page's filter dropdowns, grids,
        /// paging controls and fixed column names. Grid 1 and grid 2 are the two grids the base
        /// class is told about; grids 3 to 5 are driven only by code in this file.
        /// </summary>
        protected override DropDownList MyNWCGFilter
        {
            get { return ddlNWCGFilter; }
        }

        protected override DropDownList MyOrgFilter1
        {
            get { return ddlOrgFilter1; }
        }

        protected override DropDownList MyOrgFilter2
        {
            get { return ddlOrgFilter2; }
        }

        protected override DropDownList MyOrgFilter3
        {
            get { return ddlOrgFilter3; }
        }

        protected override DropDownList MyOrgFilter4
        {
            get { return ddlOrgFilter4; }
        }

        protected override DropDownList MyOrgFilter5
        {
            get { return ddlOrgFilter5; }
        }

        /// <summary>
        /// Grid 1 and grid 2 both name LikelyStudents as their source. They are told apart only by
        /// the RowFilter each refresh applies: "Selected = True" for grid 1 and "Selected = False"
        /// for grid 2.
        /// </summary>
        protected override string MyListSource
        {
            get { return "LikelyStudents"; }
        }

        /// <summary>
        /// Grid 1 has no item editor. Its rows are changed only by btnSelect_Click, which creates
        /// its own Training or OutsideStudent objects.
        /// </summary>
        protected override ItemEditor MyItemEditor
        {
            get { return null; }
        }

        protected override GridView MyGridView
        {
            get { return GridView1; }
        }

        protected override string MyKeyColumn
        {
            get { return "TrainingID"; }
        }

        protected override string MySortColumn
        {
            get { return "FullName"; }
        }

        protected override Panel MyPagingPanel
        {
            get { return pnlPaging; }
        }

        protected override LinkButton MyPrevious
        {
            get { return lnkPrevious; }
        }

        protected override LinkButton MyNext
        {
            get { return lnkNext; }
        }

        protected override DropDownList MyPageList
        {
            get { return ddlPage; }
        }

        protected override DropDownList MyPageSize
        {
            get { return  ddlPageSize; }
        }

        protected override Label MyPages
        {
            get { return lblPages; }
        }

        protected override string MyListSource2
        {
            get { return "LikelyStudents"; }
        }

        /// <summary>
        /// A new Training is returned on every read, so DeleteRow2 works on a fresh editor each
        /// time and reads ReturnCode and ErrorMessage from that same instance.
        /// </summary>
        protected override ItemEditor MyItemEditor2
        {
            get { return new Training(); }
        }

        protected override GridView MyGridView2
        {
            get { return GridView2; }
        }

        protected override string MyKeyColumn2
        {
            get { return "TrainingID"; }
        }

        protected override string MySortColumn2
        {
            get { return "FullName"; }
        }

        /// <summary>
        /// Null means grid 2 has no insert button; rows reach grid 2 only through the data source.
        /// </summary>
        protected override LinkButton MyInsertButton2
        {
            get { return null; }
        }

        #endregion

        #region PAGE EVENT HANDLERS
        /// <summary>
        /// Setup runs only on the first request. Postbacks keep dropdown selections and grid state,
        /// and the event handlers below refresh whatever they change.
        /// </summary>
        protected override void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Session["ScheduledCourseIndex"] is the entry key set by the calling page.
                // Without it there is no course to work on, so the user is sent back to that list.
                if (Session["ScheduledCourseIndex"] == null)
                {
                    Response.Redirect("~/wfn/wf51ScheduledCourses.aspx");
                }

                else
                {
                    // Stores the session user in a hidden field so client script can pass it back,
                    // for example as the uid argument of UpdateTraining.
                    hfUserID.Value = SessionUserID;

                    // The course dropdown is filled from a fresh ScheduledCourses view. The view
                    // uses the same hide date, sort and row filter the calling page stored, so
                    // list positions line up with the index that page saved.
                    // ScheduledCourseHideDate, ScheduledCourseSort and ScheduledCourseDir are read
                    // with ToString and must be present.
                    ScheduledCourses ps = new ScheduledCourses();
                    ps.HideBeforeDate = Session["ScheduledCourseHideDate"].ToString();
                    DataView dvPS = ps.GetDataView();
                    // The sort string is the column and the direction joined, for example
                    // "StartDate" + " DESC".
                    dvPS.Sort = Session["ScheduledCourseSort"].ToString() + Session["ScheduledCourseDir"].ToString();
                    

                    // The filter is the only one of these session values that is optional. When it
                    // is missing the view keeps every row.
                    if (Session["ScheduledCourseFilter"] != null)
                    {
                        dvPS.RowFilter = Session["ScheduledCourseFilter"].ToString();
                    }
                    
                    ddlScheduledCourse.DataSource = dvPS;
                    ddlScheduledCourse.DataBind();

                    // An index of -1 means the caller passed a course id in ScheduledCourseId
                    // instead of a list position. The course is then selected by value.
                    int sci = int.Parse(Session["ScheduledCourseIndex"].ToString());
                    if (sci == -1)
                    {
                        ddlScheduledCourse.SelectedValue = Session["ScheduledCourseId"].ToString();
                    }
                    else
                    {
                        ddlScheduledCourse.SelectedIndex = sci;
                    }

                    ShowDetails();                    
                    SetupOrgFilters();
                    // The copy-roster dropdown gets the same rows, and the entry after the current
                    // course is preselected so grid 4 opens with that course's roster. For
                    // example, sci = 3 with 10 items selects index 4. With sci = -1 the check
                    // becomes Count > 0 and selects index 0. When the current course is the last
                    // item, nothing is preselected and grid 4 is not loaded here.
                    ddlCopyRoster.DataSource = dvPS; 
                    ddlCopyRoster.DataBind();
                    if (ddlCopyRoster.Items.Count > sci + 1)
                    {
                        ddlCopyRoster.SelectedIndex = sci + 1;
                        RefreshGrid4();
                    }

                }
                // Points the header extender at the training panel's client id, which exists only
                // once the panel is rendered. Focus then goes to the course dropdown so the user
                // can pick a course straight away.
                mpeHeader.ParentPanel = mpxTraining.ClientID;
                ddlScheduledCourse.Focus();
            }
        }

        #endregion

        #region OVERRIDES

        /// <summary>
        /// Changing the course invalidates every grid. The lists are dropped, the header labels are
        /// redone for the new course, and ApplyOrgFilter rebinds all five grids from page one.
        /// </summary>
        protected void ddlCourse_Selected(object sender, EventArgs e)
        {
            RemoveAllLists();
            ShowDetails();
            ApplyOrgFilter();
            
            ddlNWCGFilter.Focus();            
        }

        /// <summary>
        /// Fills the header labels for the selected course from a new ScheduledCourses object built
        /// with the same hide date as the dropdown. lblCount shows the enrolled count against the
        /// maximum, and hfCourseID and lblCourse hold the course id and title.
        /// </summary>
        private void ShowDetails()
        {
            ScheduledCourses ps = new ScheduledCourses();
            ps.HideBeforeDate = Session["ScheduledCourseHideDate"].ToString();
            string scid = ddlScheduledCourse.SelectedValue;
            
            // An empty count is shown as 0 and an empty size as "??". For example, count "" and
            // size "20" give "0 students, 20 max".
            string count = ps.StudentCount(scid);
            if (string.IsNullOrEmpty(count))
                count = "0";
            string size = ps.Size(scid);
            if (string.IsNullOrEmpty(size))
                size = "??";
            lblCount.Text = String.Format("{0} students, {1} max", count, size);

            // get Course ID and title
            hfCourseID.Value = ps.CourseID(scid);
            lblCourse.Text = ps.CourseHazardTitle(scid);
        }

        /// <summary>
        /// Runs whenever the course or an org filter changes. Each page index is reset to 0 before
        /// the rebind, because a narrower result can have fewer pages than the index the grid was
        /// on.
        /// </summary>
        protected override void ApplyOrgFilter()
        {
            GridView1.PageIndex = 0;
            RefreshGrid();

            GridView2.PageIndex = 0;
            RefreshGrid2();

            GridView3.PageIndex = 0;
            RefreshGrid3();

            GridView4.PageIndex = 0;            
            RefreshGrid4();

            GridView5.PageIndex = 0;
            RefreshGrid5();

        }

        /// <summary>
        /// Empties all five grids and disables their select buttons, so nothing can be applied
        /// against rows that are no longer loaded. The paging panels for grids 1, 4 and 5 are
        /// hidden here.
        /// </summary>
        protected override void ClearFilteredValues()
        {
            GridView1.DataSource = null;
            GridView1.DataBind();
            pnlPaging.Visible = false;
            btnSelect.Enabled = false;
            
            GridView2.DataSource = null;
            GridView2.DataBind();
            btnSelect2.Enabled = false;
            
            GridView3.DataSource = null;
            GridView3.DataBind();
            btnSelect3.Enabled = false;
            
            GridView4.DataSource = null;
            GridView4.DataBind();
            pnlPaging4.Visible = false;
            btnSelect4.Enabled = false;

            GridView5.DataSource = null;
            GridView5.DataBind();
            pnlPaging5.Visible = false;
            btnSelect5.Enabled = false;
        }

        /// <summary>
        /// A data key of -1 marks a row that is hidden and disables the select button. Every other
        /// row enables it, so the button ends in the state of the last data row bound. For example,
        /// keys 5 then -1 leave it disabled, and keys -1 then 5 leave it enabled.
        /// </summary>
        protected override void GridView1_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                if (GridView1.DataKeys[e.Row.RowIndex].Value.ToString() == "-1")
                {
                    e.Row.Visible = false;
                    btnSelect.Enabled = false;
                }
                else
                {
                    btnSelect.Enabled = true;
                }
            }
        }

        /// <summary>
        /// In grid 1 every row shown is already on the roster. An unchecked row is the pending
        /// change here, the reverse of grids 2 to 5, where a checked row is pending.
        /// </summary>
        protected override bool IsPendingOperation()
        {
            foreach (GridViewRow gvr in GridView1.Rows)
            {
                CheckBox chk = (CheckBox)gvr.FindControl("chkSelected");

                if (!chk.Checked)
                {
                    return true;
                }
            }
            return false;
        }

        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
        }

        /// <summary>
        /// Removes each unchecked grid-1 row from the course. A training row is updated with fields
        /// rebuilt from the row, and an outside student, marked by a training id of -2, is deleted
        /// by person id.
        /// </summary>
        protected void btnSelect_Click(object sender, System.EventArgs e)
        {
            foreach (GridViewRow gvr in GridView1.Rows)
            {
                CheckBox chk = (CheckBox)gvr.FindControl("chkSelected");
                
                if (!chk.Checked)
                {
                    string tid = ((HiddenField)gvr.FindControl("hfTrainingID")).Value;
                    // The value -2 stands in for the training id on rows that are outside students
                    // rather than training records.
                    if (tid != "-2")
                    {
                        Training ted = new Training();    
                        SelectProperties(ted, gvr);
                        ted.Update();
                    }
                    else
                    {
                        // SelectOutsideStudentProperties copies the person id into ItemID, and
                        // that value is what Delete receives.
                        OutsideStudent otd = new OutsideStudent();
                        SelectOutsideStudentProperties(otd, gvr);
                        otd.Delete(otd.ItemID);
                    }
                }
            }
            // After removals, grid 1 loses the rows, grid 2 may gain them as unselected, grid 4
            // and grid 5 statuses can change, and the header count drops. Grid 3 is not rebound
            // here.
            RefreshGrid();
            RefreshGrid2();
            RefreshGrid4();
            RefreshGrid5();
            ShowDetails();

        }

        /// <summary>
        /// Builds the update for a row being taken off the roster. Unlike SelectProperties2, it
        /// sets no ScheduledCourseID, and it takes PlannedDate and Priority from the row's labels
        /// rather than from the course. Comments comes from the label's tooltip.
        /// </summary>
        protected void SelectProperties(Training ed, GridViewRow gvr)
        {
            ed.ItemID = ((HiddenField)gvr.FindControl("hfTrainingID")).Value;
            ed.UserID = SessionUserID;

            // get needed data from scheduled course
            string scid = ddlScheduledCourse.SelectedValue;
            // Course data is read through the cached ScheduledCourses list, not through a new
            // instance built with the hide date as ShowDetails does.
            ScheduledCourses pss = (ScheduledCourses)GetCacheList("ScheduledCourses");
            
            ed.CourseID = pss.CourseID(scid);
            ed.PersonID = ((HiddenField)gvr.FindControl("hfPersonID")).Value;
            ed.PlannedDate = ((Label)gvr.FindControl("lblPlannedDate")).Text; 
            ed.Priority = ((Label)gvr.FindControl("lblPriority")).Text;
            ed.Comments = ((Label)gvr.FindControl("lblComments")).ToolTip.ToString();
        }

        /// <summary>
        /// Takes the generic ItemEditor and casts it, so the caller must pass an OutsideStudent.
        /// ItemID is the person id, not a training id.
        /// </summary>
        protected void SelectOutsideStudentProperties(ItemEditor ited, GridViewRow gvr)
        {
            OutsideStudent ed = (OutsideStudent)ited;

            ed.ItemID = ((HiddenField)gvr.FindControl("hfPersonID")).Value;
            ed.UserID = SessionUserID;

            // get needed data from scheduled course
            string scid = ddlScheduledCourse.SelectedValue;
            ScheduledCourses pss = (ScheduledCourses)GetCacheList("ScheduledCourses");

            ed.PlannedDate = pss.StartDate(scid);
            ed.ScheduledCourseID = scid;
            // UpdateType tells OutsideStudent which kind of change this is. Here it pairs with the
            // course's start date and id set just above.
            ed.UpdateType = "PlannedDate";
        }
        /// <summary>
        /// Rebinds grid 1. GetGridListSource must be called before FilterExpression is read,
        /// because it is the call that sets FilterExpression to "Selected = True".
        /// </summary>
        protected override void RefreshGrid()
        {
            ListSource ls = GetGridListSource();
            DataView dv = ls.GetGridDataView();
            dv.Sort = SortExpression + SortDirection;
            dv.RowFilter = FilterExpression;
            MyGridView.DataSource = dv;
            MyGridView.DataBind();
            SetupPaging();
        }

        /// <summary>
        /// Returns a LikelyStudents source keyed on the selected course and limited by the state
        /// and five org-level dropdowns. As a side effect it sets FilterExpression, so any caller,
        /// including GridView5_RowDataBound, leaves grid 1's filter at "Selected = True".
        /// </summary>
        protected override ListSource GetGridListSource()
        {
            LikelyStudents ld = new LikelyStudents();
            ld.MasterKey = ddlScheduledCourse.SelectedValue;
            ld.StateNWCGID = ddlNWCGFilter.SelectedValue;
            ld.OrgLevel1ID = ddlOrgFilter1.SelectedValue;
            ld.OrgLevel2ID = ddlOrgFilter2.SelectedValue;
            ld.OrgLevel3ID = ddlOrgFilter3.SelectedValue;
            ld.OrgLevel4ID = ddlOrgFilter4.SelectedValue;
            ld.OrgLevel5ID = ddlOrgFilter5.SelectedValue;

            FilterExpression = "Selected = True";

            return ld;
        }
        #endregion

        #region SECOND GRIDVIEW
        /// <summary>
        /// Does for grid 2 what GridView1_RowDataBound does for grid 1: rows keyed -1 are hidden,
        /// and the last data row bound decides whether btnSelect2 is enabled.
        /// </summary>
        protected override void GridView2_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                if (GridView2.DataKeys[e.Row.RowIndex].Value.ToString() == "-1")
                {
                    e.Row.Visible = false;
                    btnSelect2.Enabled = false;
                }
                else
                {
                    btnSelect2.Enabled = true;
                }

            }
        }

        /// <summary>
        /// Each paging control of grid 2 refuses to move while rows are checked. It defers to
        /// HandlePendingOperations and puts the page dropdown back to the current page, so the
        /// checks are not lost on a rebind.
        /// </summary>
        protected virtual void ddlPage2_Selected(object sender, System.EventArgs e)
        {
            if (IsPendingOperation2())
            {
                HandlePendingOperations();
                ddlPage2.SelectedIndex = GridView2.PageIndex;
            }
            else
            {
                GridView2.PageIndex = ddlPage2.SelectedIndex;
                RefreshGrid2();
            }
        }

        /// <summary>
        /// The page-size list is reset to the grid's current size when the change is refused. When
        /// it is accepted, the selected value must parse as an integer.
        /// </summary>
        protected virtual void ddlPageSize2_Selected(object sender, System.EventArgs e)
        {
            if (IsPendingOperation2())
            {
                HandlePendingOperations();
                ddlPageSize2.SelectedValue = GridView2.PageSize.ToString();
            }
            else
            {
                GridView2.PageSize = Convert.ToInt32(ddlPageSize2.SelectedValue);
                RefreshGrid2();
            }
        }

        /// <summary>
        /// The Previous and Next links are hidden on the first and last page by SetupPaging2, which
        /// keeps PageIndex inside 0 to PageCount - 1.
        /// </summary>
        protected virtual void lnkPrevious2_Click(object sender, System.EventArgs e)
        {
            if (IsPendingOperation2())
            {
                HandlePendingOperations();
            }
            else
            {
                GridView2.PageIndex = GridView2.PageIndex - 1;
                RefreshGrid2();
            }
        }

        protected virtual void lnkNext2_Click(object sender, System.EventArgs e)
        {
            if (IsPendingOperation2())
            {
                HandlePendingOperations();
            }
            else
            {
                GridView2.PageIndex = GridView2.PageIndex + 1;
                RefreshGrid2();
            }
        }

        /// <summary>
        /// Any checked row in grid 2 counts as an unapplied selection.
        /// </summary>
        protected bool IsPendingOperation2()
        {
            foreach (GridViewRow gvr in GridView2.Rows)
            {
                CheckBox chk = (CheckBox)gvr.FindControl("chkSelected");
                if (chk.Checked)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds each checked grid-2 row to the selected course. A training row is updated with the
        /// course's data, and an outside student, marked by a training id of -2, gets its planned
        /// date changed through OutsideStudent.Update.
        /// </summary>
        protected void btnSelect2_Click(object sender, System.EventArgs e)
        {
            foreach (GridViewRow gvr in GridView2.Rows)
            {
                CheckBox chk = (CheckBox)gvr.FindControl("chkSelected");

                if (chk.Checked)
                {
                    string tid = ((HiddenField)gvr.FindControl("hfTrainingID")).Value;
                    // Training rows update an existing record by training id, so no insert happens
                    // here.
                    if (tid != "-2")
                    {
                        Training ed = new Training();
                        SelectProperties2(ed, gvr);
                        ed.Update();
                    }
                    else
                    {
                        // Outside students are keyed by person id, so
                        // SelectOutsideStudentProperties2 moves hfPersonID into ItemID.
                        OutsideStudent otd = new OutsideStudent();
                        SelectOutsideStudentProperties2(otd, gvr);
                        otd.Update();
                    }

                }
            }
            // Added rows leave grid 2 and appear in grid 1, grid 3 and grid 5 may show them
            // differently, and the header count rises. Grid 4 is not rebound here.
            RefreshGrid();
            RefreshGrid2();
            RefreshGrid3();
            RefreshGrid5();
            ShowDetails();
        }

        /// <summary>
        /// Fills a full Training record for placing a person on the selected course. Course id,
        /// start date and location come from the cached course list, and priority, comments,
        /// instructor, hours, agency and score come from the row's own controls.
        /// </summary>
        protected void SelectProperties2(ItemEditor ited, GridViewRow gvr)
        {
            Training ed = (Training)ited;
            ed.ItemID = ((HiddenField)gvr.FindControl("hfTrainingID")).Value;
            ed.UserID = SessionUserID;
            string scid = ddlScheduledCourse.SelectedValue;
            ScheduledCourses pss = (ScheduledCourses)GetCacheList("ScheduledCourses");
            ed.CourseID = pss.CourseID(scid);
            ed.ScheduledCourseID = scid;
            ed.PersonID = ((HiddenField)gvr.FindControl("hfPersonID")).Value;
            // The planned date is overwritten with the course start date, which is what assigns
            // the training to this offering.
            ed.PlannedDate = pss.StartDate(scid);
            ed.Priority = ((Label)gvr.FindControl("lblPriority")).Text;
            ed.LocationID = pss.LocationID(scid);
            ed.Comments = ((Label)gvr.FindControl("lblComments")).ToolTip.ToString();
            ed.InstructorID = ((HiddenField)gvr.FindControl("hfInstructorID")).Value;
            ed.Hours = ((HiddenField)gvr.FindControl("hfHours")).Value;
            ed.AgencyID = ((HiddenField)gvr.FindControl("hfAgencyID")).Value;
            ed.Score = ((HiddenField)gvr.FindControl("hfScore")).Value;
        }
        /// <summary>
        /// Same field set as SelectOutsideStudentProperties, which grid 1 uses for deletes; here
        /// the result is saved with Update instead.
        /// </summary>
        protected void SelectOutsideStudentProperties2(ItemEditor ited, GridViewRow gvr)
        {
            OutsideStudent ed = (OutsideStudent)ited;
            ed.ItemID = ((HiddenField)gvr.FindControl("hfPersonID")).Value;
            ed.UserID = SessionUserID;
            string scid = ddlScheduledCourse.SelectedValue;
            ScheduledCourses pss = (ScheduledCourses)GetCacheList("ScheduledCourses");
            ed.PlannedDate = pss.StartDate(scid);
            ed.ScheduledCourseID = scid;
            ed.UpdateType = "PlannedDate";
        }

        /// <summary>
        /// The grid's DataKeyNames must include both TrainingID and PersonID, because both are read
        /// by name. When the delete fails, the error is shown as a notification and the grid is
        /// left as it was.
        /// </summary>
        protected override void GridView2_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {         
            
            // TrainingID decides the path in DeleteRow2. PersonID is used only when TrainingID is
            // -2.
            string dataKey = MyGridView2.DataKeys[e.RowIndex]["TrainingID"].ToString();

            string studentID = null;
            string errorMsg = null;
            studentID = MyGridView2.DataKeys[e.RowIndex]["PersonID"].ToString();
            errorMsg = DeleteRow2(dataKey, studentID);
            if (errorMsg != null)
            {
                CreateNotificationAlert(errorMsg);
            }
        }

        protected override void SetProperties2(ItemEditor ited, GridViewRow gvr)
        {         
        }

        /// <summary>
        /// Deletes one grid-2 row and returns null on success or the editor's error message
        /// otherwise. A training row is deleted by training id through MyItemEditor2; an outside
        /// student is deleted by person id.
        /// </summary>
        protected string DeleteRow2(string strID, string studentID)
        {
        
            int rc = 0;
            string msg = null;
            if (strID != "-2")
            {
                ItemEditor ed = MyItemEditor2;
                ed.Delete(strID);
                rc = ed.ReturnCode;
                msg = ed.ErrorMessage;
            }
            else
            {
                OutsideStudent oed = new OutsideStudent();
                oed.Delete(studentID);
                rc = oed.ReturnCode;
                msg = oed.ErrorMessage;
            }
            // Success here is a return code of exactly 1, stricter than the != -1 test the update
            // methods use. Only then are grids 2 and 3 rebound.
            if (rc == 1)
            {
                this.RefreshGrid2();
                this.RefreshGrid3();
                return null;
            }
            else
                return msg;
        }

        /// <summary>
        /// Rebinds grid 2 with the same LikelyStudents source as grid 1, showing only rows not yet
        /// selected. The sort uses the base class's grid-2 sort settings.
        /// </summary>
        protected override void RefreshGrid2()
        {
            DetailListSource ls = GetGridListSource2();
            DataView dv = ls.GetGridDataView();
            dv.Sort = SortExpression2 + SortDirection2;
            // A fixed filter is used instead of a property, so grid 2 always shows only rows not
            // yet selected.
            dv.RowFilter = "Selected = False";
            GridView2.DataSource = dv;
            GridView2.DataBind();
            SetupPaging2();
        }

        /// <summary>
        /// Same keys and filters as GetGridListSource, but it does not touch FilterExpression.
        /// </summary>
        protected override DetailListSource GetGridListSource2()
        {
            LikelyStudents ld = new LikelyStudents();
            ld.MasterKey = ddlScheduledCourse.SelectedValue;
            ld.StateNWCGID = ddlNWCGFilter.SelectedValue;
            ld.OrgLevel1ID = ddlOrgFilter1.SelectedValue;
            ld.OrgLevel2ID = ddlOrgFilter2.SelectedValue;
            ld.OrgLevel3ID = ddlOrgFilter3.SelectedValue;
            ld.OrgLevel4ID = ddlOrgFilter4.SelectedValue;
            ld.OrgLevel5ID = ddlOrgFilter5.SelectedValue;
            return ld;
        }

        /// <summary>
        /// Shows the pager only when there is more than one page. For example, PageCount 3 with
        /// PageIndex 2 gives items "1", "2", "3", selects index 2, sets the label to " of 3", shows
        /// Previous and hides Next.
        /// </summary>
        protected virtual void SetupPaging2()
        {

            // Setup Paging 

            if (GridView2.PageCount > 1)
            {
                pnlPaging2.Visible = true; //both sections of paging
                
                // The list is rebuilt on each refresh because PageCount changes with filters and
                // page size. Each item's position equals its page index.
                ddlPage2.Items.Clear();
                for (int i = 0; i < GridView2.PageCount; i++)
                {
                    ddlPage2.Items.Add((i + 1).ToString());
                }
                ddlPage2.SelectedIndex = GridView2.PageIndex;
                lblPages2.Text = " of " + GridView2.PageCount;

                if (GridView2.PageIndex == 0)
                {
                    lnkPrevious2.Visible = false;
                }
                else
                {
                    lnkPrevious2.Visible = true;
                }

                if (GridView2.PageIndex == GridView2.PageCount - 1)
                {
                    lnkNext2.Visible = false;
                }
                else
                {
                    lnkNext2.Visible = true;
                }

            }
            else
            {
                pnlPaging2.Visible = false;
            }
        }

        /// <summary>
        /// Page method called from client script to save one training record after checking edit
        /// rights for this page's URL. Each parameter that is exactly "" leaves its field unset on
        /// the Training object. It returns "Success" unless ReturnCode is -1, in which case it
        /// returns the error message.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string UpdateTraining(string uid, string pid, string scid, string trid, string crsid, string plndat, string pry, string locid, string cmt, string instid, string hrs, string agcyid, string scr)
        {
            if (System.Web.HttpContext.Current != null)
            {
                // The current handler is cast to this page type so instance members such as
                // CanEdit and SessionUserID can be used from a static method.
                wfSelectStudents page = (wfSelectStudents)System.Web.HttpContext.Current.Handler;
                if (page.CanEdit(URL))
                {
                    Training ed = new Training();
                    ed.ScheduledCourseID = scid;
                    ed.ItemID = trid;
                    ed.UserID = page.SessionUserID;
                    ed.PersonID = pid;
                    ed.CourseID = crsid;
                    // These four fields are always assigned, even when empty; only the fields
                    // below are skipped when blank.
                    ed.PlannedDate = plndat;

                    //these are only updated if not empty
                    if (pry != "")
                        ed.Priority = pry;
                    if (locid != "")
                        ed.LocationID = locid;
                    if (cmt != "")
                        ed.Comments = cmt;
                    if (instid != "")
                        ed.InstructorID = instid;
                    if (hrs != "")
                        ed.Hours = hrs;
                    if (agcyid != "")
                        ed.AgencyID = agcyid;
                    if (scr != "")
                        ed.Score = scr;

                    ed.Update();
                    int rc = ed.ReturnCode;
                    string msg = ed.ErrorMessage;
                    // Only -1 counts as failure here, so any other return code is reported as
                    // success.
                    if (rc != -1)
                        return "Success";
                    else
                        return msg;
                }
                else
                {
                    // Without edit rights the call throws, and the client receives an error
                    // instead of a message string.
                    throw new Exception("You do not have permission to update the roster.");
                }
            }
            else
            {
                // Without an HTTP context there is no request to check, and null is returned.
                return null;
            }
        }

        /// <summary>
        /// Works like UpdateTraining but for outside students, keyed by person id. Here every field
        /// after the id is optional: each one that is exactly "" is left unset, so only the fields
        /// the client fills in are sent to Update.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string UpdateOutsideStudentTraining(string pid, string scid, string plndat, string pry, string locid, string cmt, string jobTitle,string email, string phone)
        {
            if (System.Web.HttpContext.Current != null)
            {
                wfSelectStudents page = (wfSelectStudents)System.Web.HttpContext.Current.Handler;
                if (page.CanEdit(URL))
                {
                    OutsideStudent ed = new OutsideStudent();
                    ed.ScheduledCourseID = scid;
                    ed.ItemID = pid;

                    //these are only updated if not empty
                    if (plndat != "")
                        ed.PlannedDate = plndat;
                    if (pry != "")
                        ed.Priority = pry;
                    if (locid != "")
                        ed.LocationID = locid;
                    if (cmt != "")
                        ed.Comments = cmt;
                    if (jobTitle != "")
                        ed.JobTitle = jobTitle;
                    if (email != "")
                        ed.Email = email;
                    if (phone != "")
                        ed.Phone = phone;

                    // Success is judged the same way as UpdateTraining: any return code but -1
                    // gives "Success".
                    ed.Update();
                    int rc = ed.ReturnCode;
                    string msg = ed.ErrorMessage;
                    if (rc != -1)
                        return "Success";
                    else
                        return msg;
                }
                else
                {
                    throw new Exception("You do not have permission to update the roster.");
                }
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region BUTTON EVENT HANDLERS

        /// <summary>
        /// Rebinds grids 1, 2 and 4 and the header, picking up changes made elsewhere, for example
        /// by the page methods. Grids 3 and 5 keep their current data.
        /// </summary>
        protected void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshGrid();
            RefreshGrid2();
            RefreshGrid4();
            ShowDetails();
        }

        #endregion

        #region THIRD GRIDVIEW

        /// <summary>
        /// Marks the sorted column in grid 3's header. GetSortColumnIndex returns -1 when no column
        /// matches SortExpression3, and then no image is added.
        /// </summary>
        protected virtual void GridView3_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                //shade sorted column
                int index = GetSortColumnIndex(GridView3, SortExpression3);
                if (index != -1)
                    AddSortImage(index, e.Row, SortDirection3);
            }

        }

        /// <summary>
        /// Same rule as the other grids: rows keyed -1 are hidden, and the last data row bound
        /// decides whether btnSelect3 is enabled.
        /// </summary>
        protected void GridView3_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                if (GridView3.DataKeys[e.Row.RowIndex].Value.ToString() == "-1")
                {
                    e.Row.Visible = false;
                    btnSelect3.Enabled = false;
                }
                else
                {
                    btnSelect3.Enabled = true;
                }
            }
        }

        /// <summary>
        /// The sort settings are updated before the rebind, so the new order is used at once.
        /// </summary>
        protected void GridView3_Sorting(Object sender, GridViewSortEventArgs e)
        {
            this.UpdateSortSettings3(e.SortExpression); //so next time we'll showing the previous (reverse) sorting
            this.RefreshGrid3();
        }

        /// <summary>
        /// Clicking the column already sorted flips its direction; a new column starts ascending.
        /// For example, FullName ASC clicked on FullName becomes DESC, and then OrgPath becomes
        /// OrgPath ASC. The direction strings start with a space so they can be joined straight to
        /// the column name.
        /// </summary>
        protected void UpdateSortSettings3(string newExp)
        {
            if (this.SortExpression3 == newExp)
                if (this.SortDirection3 == " ASC")
                    this.SortDirection3 = " DESC";
                else
                    this.SortDirection3 = " ASC";
            else
            {
                this.SortExpression3 = newExp;
                this.SortDirection3 = " ASC";
            }
        }

        /// <summary>
        /// The default is stored in ViewState on first read. Later reads, and the toggle in
        /// UpdateSortSettings3, work on that stored value.
        /// </summary>
        protected string SortExpression3
        {
            get
            {
                if (ViewState["SortExpr3"] == null)
                {
                    ViewState["SortExpr3"] = "FullName";
                }
                return ViewState["SortExpr3"].ToString();
            }
            set { ViewState["SortExpr3"] = value; }
        }

        protected string SortDirection3
        {
            get
            {
                if (ViewState["SortDirection3"] == null)
                {
                    ViewState["SortDirection3"] = " ASC";
                }
                return ViewState["SortDirection3"].ToString();
            }
            set { ViewState["SortDirection3"] = value; }
        }

        protected virtual void ddlPage3_Selected(object sender, System.EventArgs e)
        {
            if (IsPendingOperation3())
            {
                HandlePendingOperations();
                ddlPage3.SelectedIndex = GridView3.PageIndex;
            }
            else
            {
                GridView3.PageIndex = ddlPage3.SelectedIndex;
                RefreshGrid3();
            }
        }

        protected virtual void ddlPageSize3_Selected(object sender, System.EventArgs e)
        {
            if (IsPendingOperation3())
            {
                HandlePendingOperations();
                ddlPageSize3.SelectedValue = GridView3.PageSize.ToString();
            }
            else
            {
                GridView3.PageSize = Convert.ToInt32(ddlPageSize3.SelectedValue);
                RefreshGrid3();
            }
        }

        /// <summary>
        /// Unlike the grid-2 links, the grid-3 Previous and Next links also reset the page dropdown
        /// when they refuse to move.
        /// </summary>
        protected virtual void lnkPrevious3_Click(object sender, System.EventArgs e)
        {
            if (IsPendingOperation3())
            {
                HandlePendingOperations();
                ddlPage3.SelectedIndex = GridView3.PageIndex;
            }
            else
            {
                GridView3.PageIndex--;
                RefreshGrid3();
            }
        }

        protected virtual void lnkNext3_Click(object sender, System.EventArgs e)
        {
            if (IsPendingOperation3())
            {
                HandlePendingOperations();
                ddlPage3.SelectedIndex = GridView3.PageIndex;
            }
            else
            {
                GridView3.PageIndex++;
                RefreshGrid3();
            }
        }

        private bool IsPendingOperation3()
        {
            foreach (GridViewRow gvr in GridView3.Rows)
            {
                CheckBox chk = (CheckBox)gvr.FindControl("chkSelected");
                if (chk.Checked)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Inserts a new training record for each checked grid-3 row. list holds the person ids
        /// already handled in this click, so a person on several rows is inserted once.
        /// </summary>
        protected void btnSelect3_Click(object sender, System.EventArgs e)
        {
            List<string> list = new List<String>();
            string errorMsg = "";
            foreach (GridViewRow gvr in GridView3.Rows)
            {
                CheckBox cb;

                cb = (CheckBox)gvr.FindControl("chkSelected");
                if (cb.Checked)
                {
                    Training ed = new Training();    
                    SelectProperties3(ed, gvr);
                    // The duplicate check is made before the insert, so a second row for the same
                    // person is skipped even when the first insert failed.
                    if (!list.Contains(ed.PersonID))
                    {
                        // Each failed insert adds its message and a line break to errorMsg.
                        string msg = InsertRow3(ed);
                        if (msg != null) errorMsg += msg + "<br />";
                        list.Add(ed.PersonID);
                    }
                }
            }
            RefreshGrid();
            RefreshGrid3();
            RefreshGrid4();
            RefreshGrid5();
            

            ShowDetails();
        }

        protected void SelectProperties3(Training ed, GridViewRow gvr)
        {
            ed.UserID = SessionUserID;
            string scid = ddlScheduledCourse.SelectedValue; 
            ScheduledCourses pss = (ScheduledCourses)GetCacheList("ScheduledCourses");
            ed.CourseID = pss.CourseID(scid);
            ed.ScheduledCourseID = scid;
            ed.PersonID = ((HiddenField)gvr.FindControl("hfPersonID")).Value;
            ed.PlannedDate = pss.StartDate(scid);
            ed.Priority = ((Label)gvr.FindControl("lblPriority")).Text;
            ed.LocationID = pss.LocationID(scid);
        }

        /// <summary>
        /// Inserts the record. Unless the return code is -1, it also adds a row to grid 1's source,
        /// using the return code as the new row's key. It returns null on success or the error
        /// message otherwise.
        /// </summary>
        protected string InsertRow3(Training ed)
        {

            ed.Insert();
            int rc = ed.ReturnCode;
            string msg = ed.ErrorMessage;
            if (rc != -1)
            {
                // GetGridListSource also sets FilterExpression to "Selected = True" as a side
                // effect.
                ListSource ls = GetGridListSource();
                ls.InsertDataRow(rc.ToString(), ed);
                return null;
            }
            else
            {
                return msg;
            }
        }

        /// <summary>
        /// Rebinds grid 3 with no row filter; only the sort from ViewState is applied.
        /// </summary>
        protected void RefreshGrid3()
        {
            DetailListSource ls = GetGridListSource3();
            DataView dv = ls.GetGridDataView();

            dv.Sort = SortExpression3 + SortDirection3;

            GridView3.DataSource = dv;
            GridView3.DataBind();
            SetupPaging3();
        }

        /// <summary>
        /// PossibleStudents is keyed on the selected course and uses the same state and org-level
        /// filters as the other grids.
        /// </summary>
        protected DetailListSource GetGridListSource3()
        {
            PossibleStudents ld = new PossibleStudents();
            ld.MasterKey = ddlScheduledCourse.SelectedValue;
            ld.StateNWCGID = ddlNWCGFilter.SelectedValue;
            ld.OrgLevel1ID = ddlOrgFilter1.SelectedValue;
            ld.OrgLevel2ID = ddlOrgFilter2.SelectedValue;
            ld.OrgLevel3ID = ddlOrgFilter3.SelectedValue;
            ld.OrgLevel4ID = ddlOrgFilter4.SelectedValue;
            ld.OrgLevel5ID = ddlOrgFilter5.SelectedValue;
            return ld;
        }

        /// <summary>
        /// Same pager logic as SetupPaging2, applied to grid 3's controls.
        /// </summary>
        protected virtual void SetupPaging3()
        {

            // Setup Paging 

            if (GridView3.PageCount > 1)
            {
                pnlPaging3.Visible = true; //both sections of paging
                
                ddlPage3.Items.Clear();
                for (int i = 0; i < GridView3.PageCount; i++)
                {
                    ddlPage3.Items.Add((i + 1).ToString());
                }
                ddlPage3.SelectedIndex = GridView3.PageIndex;
                lblPages3.Text = " of " + GridView3.PageCount;

                if (GridView3.PageIndex == 0)
                {
                    lnkPrevious3.Visible = false;
                }
                else
                {
                    lnkPrevious3.Visible = true;
                }

                if (GridView3.PageIndex == GridView3.PageCount - 1)
                {
                    lnkNext3.Visible = false;
                }
                else
                {
                    lnkNext3.Visible = true;
                }

            }
            else
            {
                pnlPaging3.Visible = false;
            }
        }
        #endregion

        #region FOURTH GRIDVIEW

        /// <summary>
        /// Picking a different source course only reloads grid 4; its page index is not reset here.
        /// </summary>
        protected void ddlCopyRoster_Selected(object sender, System.EventArgs e)
        {
            RefreshGrid4();
        }

        protected virtual void GridView4_RowCreated(object sender, GridViewRowEventArgs e)
        {
        }

        /// <summary>
        /// Same rule as the other grids: rows keyed -1 are hidden, and the last data row bound
        /// decides whether btnSelect4 is enabled.
        /// </summary>
        protected void GridView4_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                if (GridView4.DataKeys[e.Row.RowIndex].Value.ToString() == "-1")
                {
                    e.Row.Visible = false;
                    btnSelect4.Enabled = false;
                }
                else
                {
                    btnSelect4.Enabled = true;
                }
            }
        }

        protected void GridView4_Sorting(Object sender, GridViewSortEventArgs e)
        {
            this.UpdateSortSettings4(e.SortExpression); //so next time we'll showing the previous (reverse) sorting
            this.RefreshGrid4();
        }

        /// <summary>
        /// Same toggle as UpdateSortSettings3, kept in grid 4's own ViewState keys.
        /// </summary>
        protected void UpdateSortSettings4(string newExp)
        {
            if (this.SortExpression4 == newExp)
                if (this.SortDirection4 == " ASC")
                    this.SortDirection4 = " DESC";
                else
                    this.SortDirection4 = " ASC";
            else
            {
                this.SortExpression4 = newExp;
                this.SortDirection4 = " ASC";
            }
        }

        protected string SortExpression4
        {
            get
            {
                if (ViewState["SortExpr4"] == null)
                {
                    ViewState["SortExpr4"] = "FullName";
                }
                return ViewState["SortExpr4"].ToString();
            }
            set { ViewState["SortExpr4"] = value; }
        }

        protected string SortDirection4
        {
            get
            {
                if (ViewState["SortDirection4"] == null)
                {
                    ViewState["SortDirection4"] = " ASC";
                }
                return ViewState["SortDirection4"].ToString();
            }
            set { ViewState["SortDirection4"] = value; }
        }

        /// <summary>
        /// Grid 4 paging follows the same refuse-while-checked rule as grids 2 and 3.
        /// </summary>
        protected virtual void ddlPage4_Selected(object sender, System.EventArgs e)
        {
            if (IsPendingOperation4())
            {
                HandlePendingOperations();
                ddlPage4.SelectedIndex = GridView4.PageIndex;
            }
            else
            {
                GridView4.PageIndex = ddlPage4.SelectedIndex;
                RefreshGrid4();
            }
        }

        protected virtual void ddlPageSize4_Selected(object sender, System.EventArgs e)
        {
            if (IsPendingOperation4())
            {
                HandlePendingOperations();
                ddlPageSize4.SelectedValue = GridView4.PageSize.ToString();
            }
            else
            {
                GridView4.PageSize = Convert.ToInt32(ddlPageSize4.SelectedValue);
                RefreshGrid4();
            }
        }

        /// <summary>
        /// When the move is refused, the page dropdown is left as it is here, as with grid 2.
        /// </summary>
        protected virtual void lnkPrevious4_Click(object sender, System.EventArgs e)
        {
            if (IsPendingOperation4())
            {
                HandlePendingOperations();
            }
            else
            {
                GridView4.PageIndex--;
                RefreshGrid4();
            }
        }

        protected virtual void lnkNext4_Click(object sender, System.EventArgs e)
        {
            if (IsPendingOperation4())
            {
                HandlePendingOperations();
            }
            else
            {
                GridView4.PageIndex++;
                RefreshGrid4();
            }
        }

        /// <summary>
        /// Any checked row in grid 4 counts as an unapplied selection.
        /// </summary>
        private bool IsPendingOperation4()
        {
            foreach (GridViewRow gvr in GridView4.Rows)
            {
                CheckBox chk = (CheckBox)gvr.FindControl("chkSelected");
                if (chk.Checked)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies checked people from the source course's roster into the selected course. Training
        /// rows are inserted as new records for the selected course. Outside students, whose data
        /// key is -2, go through CopyOutsideStudent. Failures are added to errorMsg with a line
        /// break.
        /// </summary>
        protected void btnSelect4_Click(object sender, System.EventArgs e)
        {
            String errorMsg = "";
            foreach (GridViewRow gvr in GridView4.Rows)
            {
                CheckBox cb;

                cb = (CheckBox)gvr.FindControl("chkSelected");
                if (cb.Checked)
                {
                    // The data key is the row's training id, and -2 marks an outside student, as
                    // in grids 1 and 2.
                    if(GridView4.DataKeys[gvr.RowIndex].Value.ToString() != "-2"){
                        Training ed = new Training();
                        SelectProperties4(ed, gvr);
                        // no check of existing since new course 
                        ed.Insert();
                        // A return code of -1 is the only failure signal checked after the insert.
                        if (ed.ReturnCode == -1)
                        {
                            errorMsg += ed.ErrorMessage + "<br />";
                        }
                    }
                    else {
                        // The outside-student object gets the target course's id, start date and
                        // location. CopyOutsideStudent is then given the person id and the source
                        // course, from ddlCopyRoster.
                        OutsideStudent ed = new OutsideStudent();
                        SelectOutsideStudentProperties4(ed,gvr);
                        string studentID = ((HiddenField)gvr.FindControl("hfPersonID")).Value;
                        string scid = ddlCopyRoster.SelectedValue;
                        
                        ed.CopyOutsideStudent(studentID, scid);
                        if(ed.ReturnCode == -1)
                        {
                            errorMsg += ed.ErrorMessage + "<br />";
                        }
                    }
                    
                }
            }
            // Copied people show up in grid 1, grid 3 and grid 5 may change, and grid 4 is
            // reloaded. Grid 2 is not rebound here.
            RefreshGrid();
            RefreshGrid3();
            RefreshGrid4();
            RefreshGrid5();
            


            ShowDetails();
        }

        /// <summary>
        /// Builds a minimal new Training: course, scheduled course, start date and location come
        /// from the cached course list, and the person comes from the row. No training id is set,
        /// so the record is created by Insert.
        /// </summary>
        private void SelectProperties4(Training ed, GridViewRow gvr)
        {
            ed.UserID = SessionUserID;
            string scid = ddlScheduledCourse.SelectedValue; 
            ScheduledCourses pss = (ScheduledCourses)GetCacheList("ScheduledCourses");
            ed.CourseID = pss.CourseID(scid);
            ed.ScheduledCourseID = scid;
            ed.PersonID = ((HiddenField)gvr.FindControl("hfPersonID")).Value;
            ed.PlannedDate = pss.StartDate(scid);
            ed.LocationID = pss.LocationID(scid);
        }
        private void SelectOutsideStudentProperties4(OutsideStudent ed, GridViewRow gvr)
        {
            // An item id of 0 is what addOutsideStudent also sets for a new outside student.
            ed.ItemID = "0";
            string scid = ddlScheduledCourse.SelectedValue;
            ScheduledCourses pss = (ScheduledCourses)GetCacheList("ScheduledCourses");

            ed.ScheduledCourseID = scid;
            ed.PlannedDate = pss.StartDate(scid);
            ed.LocationID = pss.LocationID(scid);
        }

        /// <summary>
        /// Grid 4 depends on a source course being selected. With no selection, SelectedIndex is
        /// -1, for example when the list is empty, and the grid is bound to nothing so old rows
        /// disappear.
        /// </summary>
        protected void RefreshGrid4()
        {
            if (ddlCopyRoster.SelectedIndex > -1)
            {
                ListSource ls = GetGridListSource4();
                DataView dv = ls.GetGridDataView();
                dv.Sort = SortExpression4 + SortDirection4;
                GridView4.DataSource = dv;
            }
            else
            {
                GridView4.DataSource = null;
            }
            GridView4.DataBind();
            SetupPaging4();
        }

        protected ListSource GetGridListSource4()
        {
            ClassRosterForOLA ld = new ClassRosterForOLA();
            // The master key is the source course from ddlCopyRoster, not the course being edited.
            ld.MasterKey = ddlCopyRoster.SelectedValue;
            ld.StateNWCGID = ddlNWCGFilter.SelectedValue;
            ld.OrgLevel1ID = ddlOrgFilter1.SelectedValue;
            ld.OrgLevel2ID = ddlOrgFilter2.SelectedValue;
            ld.OrgLevel3ID = ddlOrgFilter3.SelectedValue;
            ld.OrgLevel4ID = ddlOrgFilter4.SelectedValue;
            ld.OrgLevel5ID = ddlOrgFilter5.SelectedValue;
            return ld;
        }

        /// <summary>
        /// Same pager logic as SetupPaging2, applied to grid 4's controls.
        /// </summary>
        protected virtual void SetupPaging4()
        {

            // Setup Paging 

            if (GridView4.PageCount > 1)
            {
                pnlPaging4.Visible = true; //both sections of paging
               
                ddlPage4.Items.Clear();
                for (int i = 0; i < GridView4.PageCount; i++)
                {
                    ddlPage4.Items.Add((i + 1).ToString());
                }
                ddlPage4.SelectedIndex = GridView4.PageIndex;
                lblPages4.Text = " of " + GridView4.PageCount;

                if (GridView4.PageIndex == 0)
                {
                    lnkPrevious4.Visible = false;
                }
                else
                {
                    lnkPrevious4.Visible = true;
                }

                if (GridView4.PageIndex == GridView4.PageCount - 1)
                {
                    lnkNext4.Visible = false;
                }
                else
                {
                    lnkNext4.Visible = true;
                }

            }
            else
            {
                pnlPaging4.Visible = false;
            }
        }

        #endregion

        #region FIFTH GREIDVIEW
        /// <summary>
        /// Empty handler, so any RowCreated event wired to it for grid 5 does nothing.
        /// </summary>
        protected virtual void GridView5_RowCreated(object sender, GridViewRowEventArgs e)
        {
        }

        /// <summary>
        /// Besides hiding rows keyed -1, this looks up each person's status for the selected
        /// course. A non-empty status disables that row's checkbox and shows the status, so people
        /// already on the course cannot be added again from grid 5.
        /// </summary>
        protected void GridView5_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                if (GridView5.DataKeys[e.Row.RowIndex].Value.ToString() == "-1")
                {
                    e.Row.Visible = false;
                    btnSelect5.Enabled = false;
                }
                else
                {
                    btnSelect5.Enabled = true;
                }

                //evaluate to see if a person already registered for the class, if so check box is disabled 
                string personId = ((HiddenField)e.Row.FindControl("hfPersonID")).Value;
                // A new LikelyStudents source is created for every data row bound. Creating it
                // also sets FilterExpression to "Selected = True".
                LikelyStudents students = (LikelyStudents)GetGridListSource();
                string status = students.Status(personId);
                // An empty string from Status means no status, and the row stays selectable.
                if (status != "")
                {
                    CheckBox chk = (CheckBox)e.Row.FindControl("chkSelected");
                    chk.Enabled = false;
                    Label lblStatus = (Label)e.Row.FindControl("lblStatus");
                    lblStatus.Text = status;
                }
            }
        }

        /// <summary>
        /// An empty search box clears grid 5's filter. Otherwise the text, after
        /// ReplaceSpecialCharacters, is matched anywhere in FullName, OrgPath or TeamCrew. For
        /// example, "Smith" gives "(FullName LIKE '%Smith%') OR (OrgPath LIKE '%Smith%') OR
        /// (TeamCrew LIKE '%Smith%') ". The page index is not reset before the rebind.
        /// </summary>
        protected void txtSearch_Go(Object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(txtSearch.Text))
            {
                FilterExpression5 = null;
            }
            else
            {
                //get rid of filter search characters for query
                string search2 = this.ReplaceSpecialCharacters(txtSearch.Text);
                FilterExpression5 = string.Format("(FullName LIKE '%{0}%') OR (OrgPath LIKE '%{0}%') OR (TeamCrew LIKE '%{0}%') ", search2);
            }
            this.RefreshGrid5();
        }

        /// <summary>
        /// Kept in ViewState so the search survives paging and sorting postbacks. Null means no
        /// filter, and RefreshGrid5 passes that straight to the view's RowFilter.
        /// </summary>
        protected string FilterExpression5
        {
            get
            {
                if (ViewState["FilterExpr5"] != null)
                {
                    return ViewState["FilterExpr5"].ToString();
                }
                else
                {
                    return null;
                }
            }
            set { ViewState["FilterExpr5"] = value; }
        }

        protected void GridView5_Sorting(Object sender, GridViewSortEventArgs e)
        {
            this.UpdateSortSettings5(e.SortExpression); //so next time we'll showing the previous (reverse) sorting
            this.RefreshGrid5();
        }

        /// <summary>
        /// Same toggle as UpdateSortSettings3, kept in grid 5's own ViewState keys.
        /// </summary>
        protected void UpdateSortSettings5(string newExp)
        {
            if (this.SortExpression5 == newExp)
                if (this.SortDirection5 == " ASC")
                    this.SortDirection5 = " DESC";
                else
                    this.SortDirection5 = " ASC";
            else
            {
                this.SortExpression5 = newExp;
                this.SortDirection5 = " ASC";
            }
        }

        protected string SortExpression5
        {
            get
            {
                if (ViewState["SortExpr5"] == null)
                {
                    ViewState["SortExpr5"] = "FullName";
                }
                return ViewState["SortExpr5"].ToString();
            }
            set { ViewState["SortExpr5"] = value; }
        }

        protected string SortDirection5
        {
            get
            {
                if (ViewState["SortDirection5"] == null)
                {
                    ViewState["SortDirection5"] = " ASC";
                }
                return ViewState["SortDirection5"].ToString();
            }
            set { ViewState["SortDirection5"] = value; }
        }

        /// <summary>
        /// Grid 5 paging follows the same refuse-while-checked rule as the other grids.
        /// </summary>
        protected virtual void ddlPage5_Selected(object sender, System.EventArgs e)
        {
            if (IsPendingOperation5())
            {
                HandlePendingOperations();
                ddlPage5.SelectedIndex = GridView5.PageIndex;
            }
            else
            {
                GridView5.PageIndex = ddlPage5.SelectedIndex;
                RefreshGrid5();
            }
        }

        protected virtual void ddlPageSize5_Selected(object sender, System.EventArgs e)
        {
            if (IsPendingOperation5())
            {
                HandlePendingOperations();
                ddlPageSize5.SelectedValue = GridView5.PageSize.ToString();
            }
            else
            {
                GridView5.PageSize = Convert.ToInt32(ddlPageSize5.SelectedValue);
                RefreshGrid5();
            }
        }

        protected virtual void lnkPrevious5_Click(object sender, System.EventArgs e)
        {
            if (IsPendingOperation5())
            {
                HandlePendingOperations();
            }
            else
            {
                GridView5.PageIndex--;
                RefreshGrid5();
            }
        }

        protected virtual void lnkNext5_Click(object sender, System.EventArgs e)
        {
            if (IsPendingOperation5())
            {
                HandlePendingOperations();
            }
            else
            {
                GridView5.PageIndex++;
                RefreshGrid5();
            }
        }

        /// <summary>
        /// Any checked row in grid 5 counts as an unapplied selection.
        /// </summary>
        private bool IsPendingOperation5()
        {
            foreach (GridViewRow gvr in GridView5.Rows)
            {
                CheckBox chk = (CheckBox)gvr.FindControl("chkSelected");
                if (chk.Checked)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Inserts a new training record for the selected course for each checked grid-5 row.
        /// Unlike btnSelect3, it does not skip repeated person ids. Failures add to errorMsg.
        /// </summary>
        protected void btnSelect5_Click(object sender, System.EventArgs e)
        {
            String errorMsg = "";
            foreach (GridViewRow gvr in GridView5.Rows)
            {
                CheckBox cb;

                cb = (CheckBox)gvr.FindControl("chkSelected");
                if (cb.Checked)
                {
                    Training ed = new Training();
                    SelectProperties5(ed, gvr);
                    // People already on the course have disabled checkboxes from RowDataBound, so
                    // they are not among the checked rows processed here.
                    ed.Insert();
                    if (ed.ReturnCode == -1)
                    {
                        errorMsg += ed.ErrorMessage + "<br />";
                    }
                }
            }
            // New records appear in grid 1, change grid 3, and update the statuses in grid 5.
            // Grids 2 and 4 are not rebound here.
            RefreshGrid();
            RefreshGrid3();
            RefreshGrid5();
            ShowDetails();
        }

        /// <summary>
        /// Same fields as SelectProperties4: course data from the cached list and the person from
        /// the row.
        /// </summary>
        protected void SelectProperties5(Training ed, GridViewRow gvr)
        {
            ed.UserID = SessionUserID;
            string scid = ddlScheduledCourse.SelectedValue;
            ScheduledCourses pss = (ScheduledCourses)GetCacheList("ScheduledCourses");
            ed.CourseID = pss.CourseID(scid);
            ed.ScheduledCourseID = scid;
            ed.PersonID = ((HiddenField)gvr.FindControl("hfPersonID")).Value;
            ed.PlannedDate = pss.StartDate(scid);
            ed.LocationID = pss.LocationID(scid);
        }

        /// <summary>
        /// Rebinds grid 5 with its ViewState sort and search filter.
        /// </summary>
        protected void RefreshGrid5()
        {
            ListSource ls = GetGridListSource5();
            DataView dv = ls.GetGridDataView();
            dv.Sort = SortExpression5 + SortDirection5;
            dv.RowFilter = FilterExpression5;
            GridView5.DataSource = dv;
            GridView5.DataBind();
            SetupPaging5();
        }

        /// <summary>
        /// IqsPersons gets the state and org-level filters but no course key, so its rows do not
        /// depend on which course is selected.
        /// </summary>
        protected ListSource GetGridListSource5()
        {
            IqsPersons ilsd = new IqsPersons();
            ilsd.StateNWCGID = ddlNWCGFilter.SelectedValue;
            ilsd.OrgLevel1ID = ddlOrgFilter1.SelectedValue;
            ilsd.OrgLevel2ID = ddlOrgFilter2.SelectedValue;
            ilsd.OrgLevel3ID = ddlOrgFilter3.SelectedValue;
            ilsd.OrgLevel4ID = ddlOrgFilter4.SelectedValue;
            ilsd.OrgLevel5ID = ddlOrgFilter5.SelectedValue;
            return ilsd;
        }

        /// <summary>
        /// Same pager logic as SetupPaging2, applied to grid 5's controls.
        /// </summary>
        protected virtual void SetupPaging5()
        {

            // Setup Paging 

            if (GridView5.PageCount > 1)
            {
                pnlPaging5.Visible = true; //both sections of paging
                
                ddlPage5.Items.Clear();
                for (int i = 0; i < GridView5.PageCount; i++)
                {
                    ddlPage5.Items.Add((i + 1).ToString());
                }
                ddlPage5.SelectedIndex = GridView5.PageIndex;
                lblPages5.Text = " of " + GridView5.PageCount;

                if (GridView5.PageIndex == 0)
                {
                    lnkPrevious5.Visible = false;
                }
                else
                {
                    lnkPrevious5.Visible = true;
                }

                if (GridView5.PageIndex == GridView5.PageCount - 1)
                {
                    lnkNext5.Visible = false;
                }
                else
                {
                    lnkNext5.Visible = true;
                }

            }
            else
            {
                pnlPaging5.Visible = false;
            }
        }

        #endregion

        #region OUTSIDE STUDENTS  
        /// <summary>
        /// Creates an outside student on the selected course from the entry fields. It then rebinds
        /// grids 1, 3 and 5 and the header, and clears the entry fields so the next entry starts
        /// blank.
        /// </summary>
        protected void addOutsideStudent(Object sender, EventArgs e)
        {

            OutsideStudent os = new OutsideStudent();
            // An item id of 0 makes Update treat this as a new outside student rather than an edit
            // of an existing one.
            os.ItemID = "0";
            string scid = ddlScheduledCourse.SelectedValue;
            os.ScheduledCourseID = scid;
            os.LastName = txtOutsideLastName.Text;
            os.FirstName = txtOutsideFirstName.Text;
            os.MiddleName = txtOutsideMiddleName.Text;
            os.Email = txtOutsideEmail.Text;
            os.Phone = txtOutsidePhone.Text;
            os.AgencyID = ddlOutsideAgency.SelectedValue;
            os.Priority = txtOutsidePriority.Text;
            os.Comments = txtOutsideComments.Text;
            os.JobTitle = txtOutsideJobTitle.Text;
            // The return code is not checked, and the inputs are cleared whatever the result.
            os.Update();

            this.RefreshGrid();
            this.RefreshGrid3();
            this.RefreshGrid5();
            ShowDetails();


            this.txtOutsideLastName.Text = this.txtOutsideFirstName.Text = this.txtOutsideMiddleName.Text =
                this.txtOutsideEmail.Text = this.txtOutsidePhone.Text =
                this.txtOutsidePriority.Text = this.txtOutsideComments.Text = this.txtOutsideJobTitle.Text = "";
            // An index of -1 clears the agency selection instead of picking the first agency.
            this.ddlOutsideAgency.SelectedIndex = -1;
        }
        #endregion

        #region NAVIGATION
        /// <summary>
        /// Leaving the page is blocked while grid 1 has unchecked rows, because those removals
        /// would be lost. Only grid 1 is checked, not the selections in the other grids.
        /// </summary>
        protected void lnkReturn_Click(object sender, EventArgs e)
        {
            if (IsPendingOperation())
            {
                HandlePendingOperations();
            }
            else
            {
                Response.Redirect("~/wfn/wf51ScheduledCourses.aspx");
            }
        }

        /// <summary>
        /// Same grid-1 pending check before moving on to the course results page.
        /// </summary>
        protected void lnkPost_Click(object sender, EventArgs e)
        {
            if (IsPendingOperation())
            {
                HandlePendingOperations();
            }
            else
            {
                Response.Redirect("~/wfn/wf55CourseResults.aspx");
            }
        }

        /// <summary>
        /// Hands the selected course to the reports page through ScheduledCourseId and ViewReport
        /// in session, then redirects with the report id and code in the query string. It is
        /// blocked by the same grid-1 pending check.
        /// </summary>
        protected void viewCourseRosterReport(object sender, EventArgs e)
        {
            if (IsPendingOperation())
                HandlePendingOperations();
            else
            {
            Session["ScheduledCourseId"] = this.ddlScheduledCourse.SelectedValue;
            Session["ViewReport"] = true;
                // forward to reports
                Response.Redirect("~/wfr/wfReportsMain.aspx?RFID=9&RC=TCR");
            }
        }

        #endregion


        #region EMAIL
        /// <summary>
        /// Page method that checks view rights for this page's URL and then passes the arguments to
        /// BasePage.SetupEmailPopup. It needs both an HTTP context and a referrer; otherwise it
        /// returns null.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string SetupEmail(string toAddress, string[] bccPersonIds, string heading, string subject, string body)
        {
            if (System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.Request.UrlReferrer != null)
            {
                // The current handler is cast to this page type so the instance check CanView can
                // run from a static method.
                wfSelectStudents page = (wfSelectStudents)System.Web.HttpContext.Current.Handler;
                if (page.CanView(URL))
                {
                    return BasePage.SetupEmailPopup(toAddress, bccPersonIds, heading, subject, body);
                }
                else
                {
                    // Without view rights the call throws, and the client receives an error
                    // instead of a result.
                    throw new Exception("You do not have permission to send email.");
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sends an email through SendEmailMessage after the same context, referrer and view-rights
        /// checks as SetupEmail. When the context or referrer is missing it returns without sending
        /// and without raising an error.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static void SendEmail(string toAddresses, string ccAddresses, string bccAddresses, string subject, string body, Guid emailId)
        {
            if (System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.Request.UrlReferrer != null)
            {
                wfSelectStudents page = (wfSelectStudents)System.Web.HttpContext.Current.Handler;
                if (page.CanView(URL))
                {
                    SendEmailMessage(toAddresses, ccAddresses, bccAddresses, subject, body, emailId);
                }
                else
                {
                    throw new Exception("You do not have permission to send email.");
                }
            }
        }
        #endregion
    }
}
