/*
 * Runs a tabbed page with four cleanup tools: rewriting names into last-name-first form for
 * certifiers, issuers and instructors; merging a record into a chosen replacement and then
 * deleting it; moving every dependency of one item onto a target item in the same category; and
 * archiving or reassigning people within a six-level organisation hierarchy. Each tab has its own
 * grid, its own pager controls and a refresh method that re-binds from a fresh DataView. The merge
 * and dependency tabs run on the TwoGridPage base class through the overridden My… properties,
 * RefreshGrid and RefreshGrid2. After any change, a handler sets the other tabs' category lists
 * back to index 0 and calls their selection handlers again, so those tabs are rebuilt from current
 * data.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

namespace TorveLia
{
    public class wfCleanup : TwoGridPage
    {
        #region Form Components
        //
        // This section declares the page controls so you can refer to them in your code.
        //
        // WARNING - DO NOT MOVE OR REMOVE THIS SECTION.
        //
        protected AjaxControlToolkit.TabContainer tc;
        protected AjaxControlToolkit.TabPanel tpReverse;
        protected UpdatePanel UpdatePanelRev;
        protected DropDownList ddlReverseCategory;
        protected GridView gvRevA;
        protected GridView gvRevB;
        protected Panel pnlPagingR;
        protected LinkButton lnkPreviousR;
        protected DropDownList ddlPageR;
        protected Label lblPagesR;
        protected LinkButton lnkNextR;
        protected Panel pnlPageSizeR;
        protected Label lblPageSizeR;
        protected DropDownList ddlPageSizeR;
        protected Button btnReverse;
        protected AjaxControlToolkit.TabPanel tpMerge;
        protected UpdatePanel UpdatePanelMrg;
        protected DropDownList ddlMergeCategory;
        protected GridView GridView1;
        protected Panel pnlPaging;
        protected LinkButton lnkPrevious;
        protected DropDownList ddlPage;
        protected Label lblPages;
        protected LinkButton lnkNext;
        protected Panel pnlPageSize;
        protected Label lblPageSize;
        protected DropDownList ddlPageSize;
        protected AjaxControlToolkit.TabPanel tpDependencies;
        protected UpdatePanel UpdatePanelDpn;
        protected DropDownList ddlDpndCtgry;
        protected DropDownList ddlDpndItem;
        protected AjaxControlToolkit.ListSearchExtender lseDpndItem;
        protected GridView GridView2;
        protected Panel pnlPaging2;
        protected LinkButton lnkPrevious2;
        protected DropDownList ddlPage2;
        protected Label lblPages2;
        protected LinkButton lnkNext2;
        protected Panel pnlPageSize2;
        protected Label lblPageSize2;
        protected DropDownList ddlPageSize2;
        protected Panel pnlTarget2;
        protected DropDownList ddlTarget;
        protected AjaxControlToolkit.ListSearchExtender lseTarget;
        protected Button btnShift;
        protected AjaxControlToolkit.TabPanel tpOrgs;
        protected UpdatePanel UpdatePanelOrg;
        protected DropDownList ddlNWCGFilter;
        protected AjaxControlToolkit.ListSearchExtender lseFilter0;
        protected DropDownList ddlOrgFilter1;
        protected AjaxControlToolkit.ListSearchExtender lseFilter1;
        protected DropDownList ddlOrgFilter2;
        protected AjaxControlToolkit.ListSearchExtender lseFilter2;
        protected DropDownList ddlOrgFilter3;
        protected AjaxControlToolkit.ListSearchExtender lseFilter3;
        protected DropDownList ddlOrgFilter4;
        protected AjaxControlToolkit.ListSearchExtender lseFilter4;
        protected DropDownList ddlOrgFilter5;
        protected AjaxControlToolkit.ListSearchExtender lseFilter5;
        protected GridView GridView3;
        protected Panel pnlPagingO;
        protected LinkButton lnkPreviousO;
        protected DropDownList ddlPageO;
        protected Label lblPagesO;
        protected LinkButton lnkNextO;
        protected Panel pnlPageSize0;
        protected Label lblPageSize0;
        protected DropDownList ddlPageSize0;
        protected Button btnSelectAll;
        protected Button btnClearAll;
        protected Button btnArchive;
        protected DropDownList ddlNWCGTarget;
        protected AjaxControlToolkit.ListSearchExtender lseTarget0;
        protected DropDownList ddlOrgLevel1Target;
        protected AjaxControlToolkit.ListSearchExtender lseTarget1;
        protected DropDownList ddlOrgLevel2Target;
        protected AjaxControlToolkit.ListSearchExtender lseTarget2;
        protected DropDownList ddlOrgLevel3Target;
        protected AjaxControlToolkit.ListSearchExtender lseTarget3;
        protected DropDownList ddlOrgLevel4Target;
        protected AjaxControlToolkit.ListSearchExtender lseTarget4;
        protected DropDownList ddlOrgLevel5Target;
        protected AjaxControlToolkit.ListSearchExtender lseTarget5;
        protected Button btnReassign;
        /// <summary>
        /// The data source has no fixed type. RefreshGrid sets its TypeName to the cleanup list
        /// class for the merge category now selected.
        /// </summary>
        protected ObjectDataSource srcCleanup;
        protected ValidationSummary vs1;

        #endregion

        /// <summary>
        /// The lists are built only on the first request, because postbacks restore them from view
        /// state. Only the NWCG level of the org filters and org targets is filled here. The
        /// selection handlers fill each deeper level when the level above it is chosen.
        /// </summary>
        protected override void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                RemoveAllLists();
                InitializeOrgFilters();
                InitializeOrgTargets();
            }
        }

        /// <summary>
        /// Certifiers and Issuers share gvRevA, which has a single name column. Instructors use
        /// gvRevB, which has separate name parts. The grid that is not used is bound to null so
        /// that only one grid shows. Any other selection, such as a placeholder, empties both grids
        /// and hides the shared pager. PageIndex is reset to 0 so the new category does not open on
        /// a page index left over from the previous one.
        /// </summary>
        protected void ddlReverseCategory_Selected(object sender, EventArgs e)
        {
            if (ddlReverseCategory.Text == "Certifiers" || ddlReverseCategory.Text == "Issuers")
            {
                gvRevA.PageIndex = 0;
                RefreshgvRevA();
                gvRevB.DataSource = null;
                gvRevB.DataBind();
                btnReverse.Enabled = true;
            }
            else if (ddlReverseCategory.Text == "Instructors")
            {
                gvRevB.PageIndex = 0;
                RefreshgvRevB();
                gvRevA.DataSource = null;
                gvRevA.DataBind();
                btnReverse.Enabled = true;
            }
            else
            {
                gvRevA.DataSource = null;
                gvRevA.DataBind();
                gvRevB.DataSource = null;
                gvRevB.DataBind();
                pnlPagingR.Visible = false;
                btnReverse.Enabled = false;
            }
        }

        /// <summary>
        /// Fills the suggested reversed name only for names that have no comma yet. The last
        /// space-separated word is moved to the front and followed by a comma. For example, "John Q
        /// Smith" has its last space at index 6, which gives "Smith, John Q". If there is no space
        /// after position 0, the last period is used instead, so "J.Smith" becomes "Smith, J". If
        /// neither separator applies, the text box keeps whatever the template bound to it.
        /// </summary>
        protected virtual void gvRevA_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                string name = ((Label)e.Row.FindControl("lblName")).Text;
                int index = name.IndexOf(",");
                if (index == -1)
                {
                    TextBox txt = (TextBox)e.Row.FindControl("txtReversed");
                    index = name.LastIndexOf(" ");
                    if (index > 0)
                    {
                        txt.Text = name.Substring(index + 1) + ", " + name.Substring(0, index);
                    }
                    else
                    {
                        index = name.LastIndexOf(".");
                        if (index > 0)
                        {
                            txt.Text = name.Substring(index + 1) + ", " + name.Substring(0, index);
                        }
                    }
                }
            }
        }
   
        /// <summary>
        /// Only instructors with an empty first name get a suggestion. These are rows where the
        /// whole name was stored in the last-name field. The field is split at its last space, so
        /// "Mary Ann Jones" gives first name "Mary Ann" and last name "Jones". A period is the
        /// fallback separator. The middle-initial box is never pre-filled.
        /// </summary>
        protected virtual void gvRevB_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                if (((Label)e.Row.FindControl("lblFirstName")).Text == "")
                {
                    string name = ((Label)e.Row.FindControl("lblLastName")).Text;
                    TextBox txtLast = (TextBox)e.Row.FindControl("txtNewLast");
                    TextBox txtFirst = (TextBox)e.Row.FindControl("txtNewFirst");
                    int index = name.LastIndexOf(" ");
                    if (index > 0)
                    {
                        txtLast.Text = name.Substring(index + 1);
                        txtFirst.Text = name.Substring(0, index);
                    }
                    else
                    {
                        index = name.LastIndexOf(".");
                        if (index > 0)
                        {
                            txtLast.Text = name.Substring(index + 1);
                            txtFirst.Text = name.Substring(0, index);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// One pager serves both reversal grids, and the category decides which grid it moves. The
        /// drop-down index equals the page index because SetupPagingR fills the entries "1" to
        /// PageCount in order.
        /// </summary>
        protected virtual void ddlPageR_Selected(object sender, EventArgs e)
        {
            if (ddlReverseCategory.Text == "Instructors")
            {
                gvRevB.PageIndex = ddlPageR.SelectedIndex;
                RefreshgvRevB();
            }
            else
            {
                gvRevA.PageIndex = ddlPageR.SelectedIndex;
                RefreshgvRevA();
            }
        }

        /// <summary>
        /// Changing the page size re-binds the grid. GridView then recomputes PageCount, and
        /// SetupPagingR rebuilds the page list to match.
        /// </summary>
        protected virtual void ddlPageSizeR_Selected(object sender, EventArgs e)
        {
            if (ddlReverseCategory.Text == "Instructors")
            {
                gvRevB.PageSize = Convert.ToInt32(ddlPageSizeR.SelectedValue);
                RefreshgvRevB();
            }
            else
            {
                gvRevA.PageSize = Convert.ToInt32(ddlPageSizeR.SelectedValue);
                RefreshgvRevA();
            }
        }

        /// <summary>
        /// SetupPagingR hides the link on the first page, so the decrement does not go below zero
        /// through normal use of the page.
        /// </summary>
        protected virtual void lnkPreviousR_Click(object sender, EventArgs e)
        {
            if (ddlReverseCategory.Text == "Instructors")
            {
                gvRevB.PageIndex--;
                RefreshgvRevB();
            }
            else
            {
                gvRevA.PageIndex--;
                RefreshgvRevA();
            }
        }

        /// <summary>
        /// SetupPagingR hides the link on the last page, which keeps the increment within
        /// PageCount.
        /// </summary>
        protected virtual void lnkNextR_Click(object sender, EventArgs e)
        {
            if (ddlReverseCategory.Text == "Instructors")
            {
                gvRevB.PageIndex++;
                RefreshgvRevB();
            }
            else
            {
                gvRevA.PageIndex++;
                RefreshgvRevA();
            }
        }

        /// <summary>
        /// Saves every checked row on the current grid page. Each failure adds a message ending in
        /// "&lt;br /&gt;" and the loop keeps going, so one alert reports every problem. Row i of
        /// Rows and entry i of DataKeys refer to the same record because both cover only the
        /// current page. A return code of -1 from Update counts as a failure. The else branch
        /// covers Issuers and also any other category that is not Instructors or Certifiers.
        /// </summary>
        protected void btnReverse_Click(object sender, EventArgs e)
        {
            string msg = "";
            if (ddlReverseCategory.Text == "Instructors")
            {
                Instructors inst = new Instructors();
                for (int i = 0; i < gvRevB.Rows.Count; i++)
                {
                    GridViewRow gvr = gvRevB.Rows[i];
                    CheckBox chk = (CheckBox)gvr.FindControl("chkSelected");
                    if (chk.Checked)
                    {
                        string last = ((TextBox)gvr.FindControl("txtNewLast")).Text;
                        // A checked row with a blank last name is reported and skipped. Nothing is
                        // written for that row.
                        if (string.IsNullOrEmpty(last))
                        {
                            msg = msg + "Last Name is required<br />"; 
                        }
                        else
                        {
                            Instructor ins = new Instructor();
                            string key = gvRevB.DataKeys[i].Value.ToString();
                            ins.ItemID = key;
                            ins.LastName = last;
                            ins.FirstName = ((TextBox)gvr.FindControl("txtNewFirst")).Text;
                            ins.MiddleInitial = ((TextBox)gvr.FindControl("txtNewMiddle")).Text;
                            // The new Instructor object starts empty, so the agency, phone, fax
                            // and email values are copied from the existing record through the
                            // Instructors lookup. Without them, Update would send empty values for
                            // these fields along with the new name.
                            ins.AgencyID = inst.AgencyID(key);
                            ins.WorkPhone = inst.WorkPhone(key);
                            ins.CellPhone = inst.CellPhone(key);
                            ins.Fax = inst.Fax(key);
                            ins.Email = inst.Email(key);
                            ins.Update();
                            int rc = ins.ReturnCode;
                            string msg2 = ins.ErrorMessage;
                            if (rc == -1)
                            {
                                msg = msg + msg2 + "<br />";
                            }
                        }
                    }
                }
                // The grid is refreshed only after the loop has finished. Refreshing earlier would
                // rebuild Rows and DataKeys while the loop is still indexing them.
                RefreshgvRevB();
                if (msg != "") CreateNotificationAlert(msg);
            }
            else if (ddlReverseCategory.Text == "Certifiers")
            {
                Certifiers certs = new Certifiers();
                for (int i = 0; i < gvRevA.Rows.Count; i++)
                {
                    GridViewRow gvr = gvRevA.Rows[i];
                    CheckBox chk = (CheckBox)gvr.FindControl("chkSelected");
                    if (chk.Checked)
                    {
                        string name = ((TextBox)gvr.FindControl("txtReversed")).Text;
                        if (string.IsNullOrEmpty(name))
                        {
                            msg = msg + "New Name is required<br />"; 
                        }
                        else
                        {
                            Certifier cert = new Certifier();
                            string key = gvRevA.DataKeys[i].Value.ToString();
                            cert.ItemID = key;
                            cert.CertifierName = name;
                            // The inactive date and comments are copied from the current certifier
                            // record so that Update sends them along with the new name.
                            cert.InactiveDate = certs.InactiveDate(key);
                            cert.Comments = certs.Comments(key);
                            cert.Update();
                            int rc = cert.ReturnCode;
                            string msg2 = cert.ErrorMessage;
                            if (rc == -1)
                            {
                                msg = msg + msg2 + "<br />";
                            }
                        }
                    }
                }
                RefreshgvRevA();
                if (msg != "") CreateNotificationAlert(msg);
            }
            else
            {
                Issuers issuers = new Issuers();
                for (int i = 0; i < gvRevA.Rows.Count; i++)
                {
                    GridViewRow gvr = gvRevA.Rows[i];
                    CheckBox chk = (CheckBox)gvr.FindControl("chkSelected");
                    if (chk.Checked)
                    {
                        string name = ((TextBox)gvr.FindControl("txtReversed")).Text;
                        if (string.IsNullOrEmpty(name))
                        {
                            msg = msg + "New Name is required<br />";
                        }
                        else
                        {
                            Issuer iss = new Issuer();
                            string key = gvRevA.DataKeys[i].Value.ToString();
                            iss.ItemID = key;
                            iss.IssuerName = ((TextBox)gvr.FindControl("txtReversed")).Text;
                            // The inactive date and comments are copied from the current issuer
                            // record so that Update sends them along with the new name.
                            iss.InactiveDate = issuers.InactiveDate(key);
                            iss.Comments = issuers.Comments(key);
                            iss.Update();
                            int rc = iss.ReturnCode;
                            string msg2 = iss.ErrorMessage;
                            if (rc == -1)
                            {
                                msg = msg + msg2 + "<br />";
                            }
                        }
                    }
                }
                RefreshgvRevA();
                if (msg != "") CreateNotificationAlert(msg);
            }
            // The merge and dependency tabs show names that may just have changed, so both are
            // reset to their first category and rebuilt.
            ddlMergeCategory.SelectedIndex = 0;
            ddlMergeCategory_Selected(sender, e);
            ddlDpndCtgry.SelectedIndex = 0;
            ddlDpndCtgry_Selected(sender, e);
        }

        /// <summary>
        /// Certifiers read CertifierCleanupList and Issuers read IssuerCleanupList. Any other
        /// category leaves ls null. After binding, SetupPagingR rebuilds the shared pager from the
        /// grid's new PageCount.
        /// </summary>
        protected void RefreshgvRevA()
        {
            ListSource ls = null;
            if (ddlReverseCategory.Text == "Certifiers")
            {
                ls = new CertifierCleanupList();
            }
            else if (ddlReverseCategory.Text == "Issuers")
            {
                ls = new IssuerCleanupList();
            }
            DataView dv = ls.GetDataView();
            gvRevA.DataSource = dv;
            gvRevA.DataBind();
            SetupPagingR(gvRevA);
        }

        /// <summary>
        /// Instructors are read from the Instructors list itself and not from a cleanup list. The
        /// grid keeps its current PageIndex, which lets the pager handlers move between pages.
        /// </summary>
        protected void RefreshgvRevB()
        {
            ListSource ls = new Instructors();
            DataView dv = ls.GetDataView();
            gvRevB.DataSource = dv;
            gvRevB.DataBind();
            SetupPagingR(gvRevB);
        }

        /// <summary>
        /// Rebuilds the shared reversal pager from the grid that was just bound. For example, with
        /// PageCount 4 and PageIndex 3 the list holds "1" to "4", entry 3 is selected, the label
        /// reads " of 4", Previous is shown and Next is hidden. With one page or none, the whole
        /// panel is hidden.
        /// </summary>
        protected virtual void SetupPagingR(GridView gv)
        {
            if (gv.PageCount > 1)
            {
                pnlPagingR.Visible = true;
                ddlPageR.Items.Clear();
                for (int i = 0; i < gv.PageCount; i++)
                {
                    ddlPageR.Items.Add((i + 1).ToString());
                }
                ddlPageR.SelectedIndex = gv.PageIndex;
                lblPagesR.Text = " of " + gv.PageCount;
                if (gv.PageIndex == 0)
                {
                    lnkPreviousR.Visible = false;
                }
                else
                {
                    lnkPreviousR.Visible = true;
                }
                if (gv.PageIndex == gv.PageCount - 1)
                {
                    lnkNextR.Visible = false;
                }
                else
                {
                    lnkNextR.Visible = true;
                }
            }
            else
            {
                pnlPagingR.Visible = false;
            }
        }

        /// <summary>
        /// The base class drives the merge grid through these overrides. The list source and sort
        /// column are empty strings because RefreshGrid is overridden below and picks its list
        /// source from the merge category.
        /// </summary>
        protected override string MyListSource
        {
            get { return ""; }
        }

        /// <summary>
        /// Each get returns a new CleanupEditor, so values set on one editor do not carry over to
        /// the next. GridView1_RowUpdating reads this property once and keeps the editor in a local
        /// variable.
        /// </summary>
        protected override ItemEditor MyItemEditor
        {
            get { return new CleanupEditor(); }
        }

        protected override GridView MyGridView
        {
            get { return GridView1; }
        }

        /// <summary>
        /// The key column is "CleanupID". GridView1_RowUpdating reads the record id through
        /// DataKeys, which is built from this column.
        /// </summary>
        protected override string MyKeyColumn
        {
            get { return "CleanupID"; }
        }

        protected override string MySortColumn
        {
            get { return ""; }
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
            get { return ddlPageSize; }
        }

        protected override Label MyPages
        {
            get { return lblPages; }
        }

        /// <summary>
        /// If the base class reports a pending operation, the base class handles it and the grid is
        /// not rebuilt. Otherwise the grid goes back to page 0 and is refreshed. Other tabs also
        /// call this handler directly after they change data.
        /// </summary>
        protected void ddlMergeCategory_Selected(object sender, EventArgs e)
        {
            if (IsPendingOperation())
            {
                HandlePendingOperations();
            }
            else
            {
                MyGridView.PageIndex = 0;
                RefreshGrid();
            }
        }

        /// <summary>
        /// After the base class puts a row into edit mode, focus moves to the replacement drop-down
        /// in that row. This requires MyGridView.EditIndex to point at an existing row.
        /// </summary>
        protected override void SetupEditRow()
        {
            base.SetupEditRow();
            DropDownList ddl = (DropDownList)MyGridView.Rows[MyGridView.EditIndex].FindControl("ddlReplacement");
            ddl.Focus();
        }

        /// <summary>
        /// A merge takes two steps. First, Update is called with the category and the replacement
        /// id set by SetProperties. Only if that succeeds is the original record deleted. A return
        /// code of -1 at either step shows an alert and leaves the row in edit mode. Only when both
        /// steps succeed does the grid leave edit mode and refresh. The reversal and dependency
        /// tabs are reset whether or not the merge succeeded.
        /// </summary>
        protected override void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            ItemEditor ied = MyItemEditor;
            string myID = MyGridView.DataKeys[e.RowIndex].Value.ToString();
            ied.ItemID = myID;
            GridViewRow myRow = MyGridView.Rows[e.RowIndex];
            SetProperties(ied, myRow);
            ied.Update();
            int rc = ied.ReturnCode;
            string msg = ied.ErrorMessage;
            if (rc != -1)
            {
                ied.Delete(myID);
                rc = ied.ReturnCode;
                msg = ied.ErrorMessage;
                if (rc != -1)
                {
                    MyGridView.EditIndex = -1;
                    RefreshGrid();
                }
                else
                {
                    CreateNotificationAlert(msg);
                }
            }
            else
            {
                CreateNotificationAlert(msg);
            }
            ddlReverseCategory.SelectedIndex = 0;
            ddlReverseCategory_Selected(sender, e);
            ddlDpndCtgry.SelectedIndex = 0;
            ddlDpndCtgry_Selected(sender, e);
        }

        /// <summary>
        /// The category is passed as the drop-down's Text. The replacement id comes from the
        /// ddlReplacement list in the row being edited, so it must be the CleanupEditor the base
        /// class expects.
        /// </summary>
        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
            CleanupEditor ce = (CleanupEditor)ited;
            ce.Category = ddlMergeCategory.Text;
            ce.NewID = ((DropDownList)gvr.FindControl("ddlReplacement")).SelectedValue;
        }

        /// <summary>
        /// Maps the merge category to a cleanup list class. srcCleanup.TypeName is set to the same
        /// class by its full name, so anything bound to srcCleanup reads from the category now
        /// shown. An unknown category leaves dv null, which binds an empty grid. The base class
        /// SetupPaging then rebuilds the merge pager.
        /// </summary>
        protected override void RefreshGrid()
        {
            ListSource ls = null;
            if (ddlMergeCategory.SelectedValue == "Agencies")
            {
                ls = new AgencyCleanupList();
                srcCleanup.TypeName = "TorveLia.AgencyCleanupList";
            }
            else if (ddlMergeCategory.SelectedValue == "Certifiers")
            {
                ls = new CertifierCleanupList();
                srcCleanup.TypeName = "TorveLia.CertifierCleanupList";
            }
            else if (ddlMergeCategory.SelectedValue == "Incidents")
            {
                ls = new IncidentCleanupList();
                srcCleanup.TypeName = "TorveLia.IncidentCleanupList";
            }
            else if (ddlMergeCategory.SelectedValue == "Instructors")
            {
                ls = new InstructorCleanupList();
                srcCleanup.TypeName = "TorveLia.InstructorCleanupList";
            }
            else if (ddlMergeCategory.SelectedValue == "Issuers")
            {
                ls = new IssuerCleanupList();
                srcCleanup.TypeName = "TorveLia.IssuerCleanupList";
            }
            else if (ddlMergeCategory.SelectedValue == "Stations")
            {
                ls = new StationCleanupList();
                srcCleanup.TypeName = "TorveLia.StationCleanupList";
            }
            else if (ddlMergeCategory.SelectedValue == "TrainingLocations")
            {
                ls = new LocationCleanupList();
                srcCleanup.TypeName = "TorveLia.LocationCleanupList";
            }
            DataView dv = null;
            if (ls != null)
            {
                dv = ls.GetDataView();
            }
            MyGridView.DataSource = dv;
            MyGridView.DataBind();
            SetupPaging();
        }

        /// <summary>
        /// These overrides point the base class's second grid at GridView2 for the dependency tab.
        /// The list source and key column are empty, and rows are sorted by the "Type" column.
        /// RefreshGrid2 is overridden below and supplies its own data.
        /// </summary>
        protected override string MyListSource2
        {
            get { return ""; }
        }

        protected override ItemEditor MyItemEditor2
        {
            get { return new CleanupEditor(); }
        }

        protected override GridView MyGridView2
        {
            get { return GridView2; }
        }

        protected override string MyKeyColumn2
        {
            get { return ""; }
        }

        protected override string MySortColumn2
        {
            get { return "Type"; }
        }

        /// <summary>
        /// Resets the dependency tab for a new category. Both item lists are cleared, and the
        /// target panel, the Shift button and the pager are hidden. Then the item list and the
        /// target list are bound to the same DataView for that category, so any item can only be
        /// shifted onto another item of the same kind. Org categories load org names for the level
        /// given by CurrentLevel. An unknown category hides the item list.
        /// </summary>
        protected void ddlDpndCtgry_Selected(object sender, EventArgs e)
        {
            ddlDpndItem.Visible = true;
            ddlDpndItem.Items.Clear();
            ddlTarget.Visible = true;
            ddlTarget.Items.Clear();
            pnlTarget2.Visible = false;
            btnShift.Enabled = false;
            pnlPaging2.Visible = false;
            pnlPageSize2.Visible = false;
            ListItem item;
            if (ddlDpndCtgry.SelectedValue == "StateNWCG" || ddlDpndCtgry.SelectedValue.StartsWith("OrgLevel"))
            {
                OrgNames on = new OrgNames();
                DataView dvon = on.GetOrgNamesDataView(CurrentLevel);
                SetupDependencyControls(dvon, "OrgID", "Abbreviation");
            }
            else if (ddlDpndCtgry.SelectedValue == "Agencies")
            {
                Agencies ag = new Agencies();
                SetupDependencyControls(ag.GetDataView(), "AgencyID", "AgencyName");
            }
            else if (ddlDpndCtgry.SelectedValue == "AttachmentFolder")
            {
                AttachmentFolders af = new AttachmentFolders();
                SetupDependencyControls(af.GetDataView(), "FolderID", "FolderName");
            }
            else if (ddlDpndCtgry.SelectedValue == "Certifiers")
            {
                Certifiers ce = new Certifiers();
                SetupDependencyControls(ce.GetDataView(), "CertifierID", "CertifierName");
            }
            else if (ddlDpndCtgry.SelectedValue == "Courses")
            {
                Courses cs = new Courses();
                SetupDependencyControls(cs.GetDataView(), "CourseID", "CourseHazardTitle");
            }
            else if (ddlDpndCtgry.SelectedValue == "Dispatch")
            {
                DispatchOrgs dp = new DispatchOrgs();
                SetupDependencyControls(dp.GetDataView(), "CodeID", "CodeAbbrev");
            }
            else if (ddlDpndCtgry.SelectedValue == "EmploymentStatus")
            {
                EmploymentStatuses es = new EmploymentStatuses();
                SetupDependencyControls(es.GetDataView(), "CodeID", "CodeAbbrev"); 
            }
            else if (ddlDpndCtgry.SelectedValue == "Incidents")
            {
                Incidents inc = new Incidents();
                DataView dvinc = inc.GetDataView();
                // Incident rows are sorted by their combined name, date and number text, so both
                // lists show incidents in that order.
                dvinc.Sort = "NameDateNumber ASC";
                SetupDependencyControls(dvinc, "IncidentID", "NameDateNumber");
            }
            else if (ddlDpndCtgry.SelectedValue == "Instructors")
            {
                Instructors its = new Instructors();
                SetupDependencyControls(its.GetDataView(), "InstructorID", "FullName");
            }
            else if (ddlDpndCtgry.SelectedValue == "Issuers")
            {
                Issuers iss = new Issuers();
                SetupDependencyControls(iss.GetDataView(), "IssuerID", "IssuerName");
            }
            else if (ddlDpndCtgry.SelectedValue == "JetPort")
            {
                JetPorts jp = new JetPorts();
                SetupDependencyControls(jp.GetDataView(), "CodeID", "CodeAbbrev");
            }
            else if (ddlDpndCtgry.SelectedValue == "Jobs")
            {
                Jobs jbs = new Jobs();
                SetupDependencyControls(jbs.GetDataView(), "JobID", "JobHazardTitle");
            }
            else if (ddlDpndCtgry.SelectedValue == "Provider")
            {
                Providers spp = new Providers();
                SetupDependencyControls(spp.GetDataView(), "CodeID", "CodeAbbrev");
            }
            else if (ddlDpndCtgry.SelectedValue == "Stations")
            {
                Stations stn = new Stations();
                SetupDependencyControls(stn.GetDataView(), "StationID", "StationName");
            }
            else if (ddlDpndCtgry.SelectedValue == "TeamCrew")
            {
                TeamsCrews tc2 = new TeamsCrews();
                SetupDependencyControls(tc2.GetDataView(), "CodeID", "CodeAbbrev");
            }
            else if (ddlDpndCtgry.SelectedValue == "TrainingLocations")
            {
                TrainingLocations tl = new TrainingLocations();
                SetupDependencyControls(tl.GetDataView(), "LocationID", "FacilityName");
            }
            else
            {
                ddlDpndItem.DataSource = null;
                ddlDpndItem.Visible = false;
                ddlTarget.DataSource = null;
            }
            // The placeholders are added before DataBind so that they sit ahead of the bound rows.
            // RefreshGrid2 treats "[Select Item]" as "nothing chosen". btnShift_Click treats the
            // empty value of "[Select Target]" the same way.
            ddlDpndItem.Items.Add("[Select Item]");
            ddlDpndItem.DataBind();
            item = new ListItem("[Select Target]", "");
            ddlTarget.Items.Add(item);
            // Only TeamCrew targets get an extra "Unassign" entry, with value "0". That value is
            // not empty, so btnShift_Click accepts it as a target.
            if (ddlDpndCtgry.SelectedValue == "TeamCrew")
            {
                item = new ListItem("Unassign", "0");
                ddlTarget.Items.Add(item);
            }
            ddlTarget.DataBind();
            RefreshGrid2();
            pnlTarget2.Visible = false;
            btnShift.Enabled = false;
        }

        /// <summary>
        /// The code treats list positions 1 to 6 as the org categories. The PreRender handlers and
        /// btnShift_Click use that same range. Those positions map to the levels "0" to "5":
        /// position 1 gives "0" and position 6 gives "5". A category selected at position 0 would
        /// give "-1".
        /// </summary>
        private string CurrentLevel
        {
            get 
            {
                return (ddlDpndCtgry.SelectedIndex - 1).ToString(); 
            }
        }

        /// <summary>
        /// Points both lists at one view with the same value and text fields. This keeps the source
        /// item and the target choices identical.
        /// </summary>
        private void SetupDependencyControls(DataView dv, string vfld, string tfld)
        {
            ddlDpndItem.DataSource = dv;
            ddlDpndItem.DataValueField = vfld;
            ddlDpndItem.DataTextField = tfld;
            ddlTarget.DataSource = dv;
            ddlTarget.DataValueField = vfld;
            ddlTarget.DataTextField = tfld;
        }

        /// <summary>
        /// A new item starts its dependency list on the first page.
        /// </summary>
        protected void ddlDpndItem_Selected(object sender, EventArgs e)
        {
            MyGridView2.PageIndex = 0;
            RefreshGrid2();
        }

        /// <summary>
        /// ListItem attributes are not kept in view state, so the org tool tips are added again
        /// before every render. Only org categories (positions 1 to 6) get them, and the org names
        /// are queried again for the current level.
        /// </summary>
        protected void ddlDpndItem_PreRender(object sender, EventArgs e)
        {
            if (ddlDpndCtgry.SelectedIndex > 0 && ddlDpndCtgry.SelectedIndex < 7)
            {
                OrgNames on = new OrgNames();
                DataView dvon = on.GetOrgNamesDataView(CurrentLevel);
                AddOrgToolTips(ddlDpndItem, dvon);
            }
        }

        protected void ddlTarget_PreRender(object sender, EventArgs e)
        {
            if (ddlDpndCtgry.SelectedIndex > 0 && ddlDpndCtgry.SelectedIndex < 7)
            {
                OrgNames on = new OrgNames();
                DataView dvon = on.GetOrgNamesDataView(CurrentLevel);
                AddOrgToolTips(ddlTarget, dvon);
            }
        }

        /// <summary>
        /// Item i+1 receives row i's full org name, which skips the single placeholder at index 0.
        /// For example, row 0 labels item 1. This only lines up when there is exactly one leading
        /// placeholder and the list holds at least dv.Count + 1 items.
        /// </summary>
        private void AddOrgToolTips(DropDownList ddl, DataView dv)
        {
            for (int i = 0; i < dv.Count; i++)
            {
                ddl.Items[i + 1].Attributes.Add("title", dv[i]["FullOrgName"].ToString());
            }
        }

        /// <summary>
        /// For the Dispatch category, a dependency row whose ClearinghouseID is not empty has its
        /// item label shaded salmon. The comparison uses the selected item's text.
        /// </summary>
        protected override void GridView2_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow && ddlDpndCtgry.SelectedItem.ToString() == "Dispatch")
            {
                DataRowView drv = (DataRowView)e.Row.DataItem;
                if (drv["ClearinghouseID"].ToString() != "")
                {
                    Label lbl = (Label)e.Row.FindControl("lblItem");
                    lbl.BackColor = System.Drawing.Color.Salmon;
                }
            }
        }

        /// <summary>
        /// The dependency page list holds "1" to PageCount in order, so the selected index is the
        /// page index.
        /// </summary>
        protected virtual void ddlPage2_Selected(object sender, EventArgs e)
        {
            GridView2.PageIndex = ddlPage2.SelectedIndex;
            RefreshGrid2();
        }

        /// <summary>
        /// A new page size changes PageCount. RefreshGrid2 rebuilds the page list after re-binding.
        /// </summary>
        protected virtual void ddlPageSize2_Selected(object sender, EventArgs e)
        {
            GridView2.PageSize = Convert.ToInt32(ddlPageSize2.SelectedValue);
            RefreshGrid2();
        }

        /// <summary>
        /// SetupPaging2 hides Previous on the first page, which keeps the index from going below
        /// zero.
        /// </summary>
        protected virtual void lnkPrevious2_Click(object sender, EventArgs e)
        {
            GridView2.PageIndex--;
            RefreshGrid2();
        }

        /// <summary>
        /// SetupPaging2 hides Next on the last page, which keeps the index within PageCount.
        /// </summary>
        protected virtual void lnkNext2_Click(object sender, EventArgs e)
        {
            GridView2.PageIndex++;
            RefreshGrid2();
        }

        /// <summary>
        /// Moves every dependency of the selected item onto the selected target in one editor
        /// Update. Positions above 6 send the category value as it is. Org positions send "Orgs"
        /// with the level from CurrentLevel. A return code of -1 shows an alert. On success the
        /// dependency grid is refreshed, and it should then show nothing for the item.
        /// </summary>
        protected void btnShift_Click(object sender, EventArgs e)
        {
            if (ddlTarget.SelectedValue == "")
            {
                CreateNotificationAlert("Target is required");
            }
            else
            {
                CleanupEditor ced = new CleanupEditor();
                ced.ItemID = ddlDpndItem.SelectedValue;
                if (ddlDpndCtgry.SelectedIndex > 6)
                {
                    ced.Category = ddlDpndCtgry.SelectedValue;
                }
                else
                {
                    ced.Category = "Orgs";
                    ced.Level = CurrentLevel;
                }
                ced.NewID = ddlTarget.SelectedValue;
                ced.Update();
                int rc = ced.ReturnCode;
                string msg = ced.ErrorMessage;
                if (rc != -1)
                {
                    RefreshGrid2();
                }
                else
                {
                    CreateNotificationAlert(msg);
                }
                // The other tabs and the org filters are reset whether or not the shift succeeded,
                // because they may list the items that were moved.
                ddlReverseCategory.SelectedIndex = 0;
                ddlReverseCategory_Selected(sender, e);
                ddlMergeCategory.SelectedIndex = 0;
                ddlMergeCategory_Selected(sender, e);
                ResetOrgFilters();
            }
        }

        /// <summary>
        /// Left empty: btnShift_Click sets up its editor itself and does not read values from a
        /// grid row.
        /// </summary>
        protected override void SetProperties2(ItemEditor ited, GridViewRow gvr)
        {
        }

        /// <summary>
        /// Starts by clearing the data source and hiding the target panel, the Shift button and the
        /// pager, so every path that returns early leaves an empty grid. It only queries when a
        /// real item is chosen. For org categories, the field name is the category value followed
        /// by "ID". For example, "OrgLevel3" gives "OrgLevel3ID". The controls are shown again only
        /// when the dependency list has rows.
        /// </summary>
        protected override void RefreshGrid2()
        {
            MyGridView2.DataSource = null;
            pnlTarget2.Visible = false;
            btnShift.Enabled = false;
            pnlPaging2.Visible = false;
            pnlPageSize2.Visible = false;
            if (ddlDpndItem.SelectedValue != "" && ddlDpndItem.SelectedValue != "[Select Item]")
            {
                DependencyList dl = new DependencyList();
                if (ddlDpndCtgry.SelectedValue == "StateNWCG" ||
                    ddlDpndCtgry.SelectedValue.StartsWith("OrgLevel"))
                {
                    dl.Category = "Orgs";
                    dl.Fieldname = ddlDpndCtgry.SelectedValue + "ID";
                }
                else
                {
                    dl.Category = ddlDpndCtgry.SelectedValue;
                }
                dl.ItemID = ddlDpndItem.SelectedValue;
                DataView dv = dl.GetDataView();
                if (dv.Count > 0 && dl.GetDataTable().Rows.Count > 0)
                {
                    MyGridView2.DataSource = dv;
                    pnlTarget2.Visible = true;
                    btnShift.Enabled = true;
                    pnlPaging2.Visible = true;
                    pnlPageSize2.Visible = true;
                }
            }
            MyGridView2.DataBind();
            // Paging is set up after the bind, from the page count of this bind.
            SetupPaging2();
        }

        /// <summary>
        /// Uses the same pager logic as SetupPagingR, applied to GridView2. With PageCount 3 and
        /// PageIndex 0, for example, the list holds "1" to "3", Previous is hidden and Next is
        /// shown.
        /// </summary>
        protected virtual void SetupPaging2()
        {
            if (GridView2.PageCount > 1)
            {
                pnlPaging2.Visible = true;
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
        /// These six overrides give the base class the NWCG and level 1 to 5 filter lists for the
        /// org tab. The base class's filtering logic calls ApplyOrgFilter and ClearFilteredValues.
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
        /// Rows whose key is "-1" are hidden. They still take up places on the page, so a page can
        /// show fewer than PageSize rows.
        /// </summary>
        protected virtual void GridView3_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
                if (GridView3.DataKeys[e.Row.RowIndex].Value.ToString() == "-1") e.Row.Visible = false;
        }

        /// <summary>
        /// If the first item's value is empty, it is treated as a placeholder and row i labels item
        /// i+1. Otherwise row i labels item i. The target cascade calls this before inserting its
        /// blank entry, so in that case row i lines up with item i.
        /// </summary>
        protected override void AddFilterToolTips(DropDownList ddl, DataView dv)
        {
            if (ddl.Items[0].Value == "")
            {
                for (int i = 0; i < dv.Count; i++)
                {
                    ddl.Items[i + 1].Attributes.Add("title", dv[i]["FullOrgName"].ToString());
                }
            }
            else
            {
                for (int i = 0; i < dv.Count; i++)
                {
                    ddl.Items[i].Attributes.Add("title", dv[i]["FullOrgName"].ToString());
                }
            }
        }

        /// <summary>
        /// The NWCG filter comes from a cached list keyed by "OlaFilters0" and the session user,
        /// with every deeper level empty. The "[Select NWCG]" entry is inserted after DataBind so
        /// the bind cannot remove it.
        /// </summary>
        protected void InitializeOrgFilters()
        {
            OlaFilters0 ol = GetCacheOlaFilterList("OlaFilters0", SessionUserID, "", "", "", "", "", "");
            DataView dv = ol.GetDataView();
            ddlNWCGFilter.DataSource = dv;
            ddlNWCGFilter.DataBind();
            ListItem item = new ListItem("[Select NWCG]", "");
            ddlNWCGFilter.Items.Insert(0, item);
        }

        /// <summary>
        /// Rebuilds the NWCG filter, then clears and disables level 1. ClearLevel2 resets the
        /// deeper filter levels, so no stale filter selection remains after a shift.
        /// </summary>
        protected void ResetOrgFilters()
        {
            InitializeOrgFilters();
            MyOrgFilter1.Items.Clear();
            MyOrgFilter1.Enabled = false;
            ClearLevel2();
        }

        protected override void FinishFiltering()
        {
        }

        /// <summary>
        /// Each filter change reloads the people grid from page 0. Archive is enabled only when a
        /// level-5 filter value is set and the NWCG filter list contains an item whose text is
        /// "ARCHIV". Reassign is enabled only when a level-5 target has also been chosen.
        /// </summary>
        protected override void ApplyOrgFilter()
        {
            GridView3.PageIndex = 0;
            RefreshGrid3();
            if (!string.IsNullOrEmpty(ddlOrgFilter5.SelectedValue))
            {
                ListItem liArchiv = ddlNWCGFilter.Items.FindByText("ARCHIV");
                if (liArchiv != null)
                {
                    btnArchive.Enabled = true;
                }
            }
            if (!string.IsNullOrEmpty(ddlOrgLevel5Target.SelectedValue))
            {
                btnReassign.Enabled = true;
            }
        }

        /// <summary>
        /// Empties the people grid, hides its pager and disables both action buttons. Archive or
        /// Reassign then cannot act while the filter is incomplete.
        /// </summary>
        protected override void ClearFilteredValues()
        {
            GridView3.DataSource = null;
            GridView3.DataBind();
            pnlPagingO.Visible = false;
            btnArchive.Enabled = false;
            btnReassign.Enabled = false;
        }

        /// <summary>
        /// Targets use the "OlaOptions0" cache key and GetOptionView, which is a separate list from
        /// the NWCG filter's. The blank "[Select NWCG]" entry is inserted after binding.
        /// </summary>
        private void InitializeOrgTargets()
        {
            OlaFilters0 ol = GetCacheOlaFilterList("OlaOptions0", SessionUserID, "", "", "", "", "", "");
            DataView dv = ol.GetOptionView();
            ddlNWCGTarget.DataSource = ol.GetOptionView();
            ddlNWCGTarget.DataBind();
            ListItem item = new ListItem("[Select NWCG]", "");
            ddlNWCGTarget.Items.Insert(0, item);
        }

        /// <summary>
        /// Each level of the target cascade follows the same steps. It fills the next level from a
        /// cached option list keyed by every choice made above it. It adds tool tips, inserts a
        /// blank entry and selects it, enables that level, clears all deeper levels, and moves
        /// focus to it.
        /// </summary>
        protected void ddlNWCGTarget_ItemSelected(object sender, EventArgs e)
        {
            string f0 = ddlNWCGTarget.SelectedValue;
            string f1 = ddlOrgLevel1Target.SelectedValue;
            OlaFilters1 ol = (OlaFilters1)GetCacheOlaFilterList("OlaOptions1", SessionUserID, f0, "", "", "", "", "");
            DataView dv = ol.GetOptionView();
            ddlOrgLevel1Target.DataSource = dv;
            ddlOrgLevel1Target.DataBind();
            // The tool tips are added before the blank entry is inserted, so row i labels item i.
            AddFilterToolTips(ddlOrgLevel1Target, dv);
            ddlOrgLevel1Target.Items.Insert(0, "");
            ddlOrgLevel1Target.SelectedIndex = 0;
            ddlOrgLevel1Target.Enabled = true;
            ClearLevel2Target();
            ddlOrgLevel1Target.Focus();
        }

        /// <summary>
        /// Once a real level-1 choice is made, the leading blank is removed so it cannot be chosen
        /// again. If the level-1 value is "2", level 2 is set to "3" and its handler is called at
        /// once to continue the cascade, and then level 2 is disabled. In that case the option list
        /// must contain "3", because setting a SelectedValue that is not in the list throws.
        /// </summary>
        protected void ddlOrgLevel1Target_ItemSelected(object sender, EventArgs e)
        {
            if (ddlOrgLevel1Target.Items[0].ToString() == "") ddlOrgLevel1Target.Items.RemoveAt(0);
            string f0 = ddlNWCGTarget.SelectedValue;
            string f1 = ddlOrgLevel1Target.SelectedValue;
            OlaFilters2 ol = (OlaFilters2)GetCacheOlaFilterList("OlaOptions2", SessionUserID, f0, f1, "", "", "", "");
            DataView dv = ol.GetOptionView();
            ddlOrgLevel2Target.DataSource = dv;
            ddlOrgLevel2Target.DataBind();
            AddFilterToolTips(ddlOrgLevel2Target, dv);
            if (f1 == "2")
            {
                ddlOrgLevel2Target.SelectedValue = "3";
                ddlOrgLevel2Target_ItemSelected(sender, e);
                ddlOrgLevel2Target.Enabled = false;
            }
            else
            {
                ddlOrgLevel2Target.Items.Insert(0, "");
                ddlOrgLevel2Target.SelectedIndex = 0;
                ddlOrgLevel2Target.Enabled = true;
                ClearLevel3Target();
            }
            ddlOrgLevel2Target.Focus();
        }

        /// <summary>
        /// Follows the level-1 pattern one level down. The blank is removed, and level 3 is filled
        /// using the NWCG, level-1 and level-2 choices. A level-2 value of "3" sets level 3 to "4",
        /// runs its handler and disables it. Otherwise level 3 gets a blank entry and the levels
        /// below it are cleared.
        /// </summary>
        protected void ddlOrgLevel2Target_ItemSelected(object sender, EventArgs e)
        {
            if (ddlOrgLevel2Target.Items[0].ToString() == "") ddlOrgLevel2Target.Items.RemoveAt(0);
            string f0 = ddlNWCGTarget.SelectedValue;
            string f1 = ddlOrgLevel1Target.SelectedValue;
            string f2 = ddlOrgLevel2Target.SelectedValue;
            OlaFilters3 ol = (OlaFilters3)GetCacheOlaFilterList("OlaOptions3", SessionUserID, f0, f1, f2, "", "", "");
            DataView dv = ol.GetOptionView();
            ddlOrgLevel3Target.DataSource = dv;
            ddlOrgLevel3Target.DataBind();
            AddFilterToolTips(ddlOrgLevel3Target, dv);
            if (f2 == "3")
            {
                ddlOrgLevel3Target.SelectedValue = "4";
                ddlOrgLevel3Target_ItemSelected(sender, e);
                ddlOrgLevel3Target.Enabled = false;
            }
            else
            {
                ddlOrgLevel3Target.Items.Insert(0, "");
                ddlOrgLevel3Target.SelectedIndex = 0;
                ddlOrgLevel3Target.Enabled = true;
                ClearLevel4Target();
            }
            ddlOrgLevel3Target.Focus();
        }

        /// <summary>
        /// Follows the same pattern. A level-3 value of "4" sets level 4 to "5", runs its handler
        /// and locks level 4. Otherwise level 4 starts blank and level 5 is cleared.
        /// </summary>
        protected void ddlOrgLevel3Target_ItemSelected(object sender, EventArgs e)
        {
            if (ddlOrgLevel3Target.Items[0].ToString() == "") ddlOrgLevel3Target.Items.RemoveAt(0);
            string f0 = ddlNWCGTarget.SelectedValue;
            string f1 = ddlOrgLevel1Target.SelectedValue;
            string f2 = ddlOrgLevel2Target.SelectedValue;
            string f3 = ddlOrgLevel3Target.SelectedValue;
            OlaFilters4 ol = (OlaFilters4)GetCacheOlaFilterList("OlaOptions4", SessionUserID, f0, f1, f2, f3, "", "");
            DataView dv = ol.GetOptionView();
            ddlOrgLevel4Target.DataSource = dv;
            ddlOrgLevel4Target.DataBind();
            AddFilterToolTips(ddlOrgLevel4Target, dv);
            if (f3 == "4")
            {
                ddlOrgLevel4Target.SelectedValue = "5";
                ddlOrgLevel4Target_ItemSelected(sender, e);
                ddlOrgLevel4Target.Enabled = false;
            }
            else
            {
                ddlOrgLevel4Target.Items.Insert(0, "");
                ddlOrgLevel4Target.SelectedIndex = 0;
                ddlOrgLevel4Target.Enabled = true;
                ClearLevel5Target();
            }
            ddlOrgLevel4Target.Focus();
        }

        /// <summary>
        /// Follows the same pattern for the last step. A level-4 value of "5" sets level 5 to "6"
        /// and runs its handler, which may enable Reassign. Otherwise level 5 starts blank and
        /// Reassign stays disabled until level 5 is chosen.
        /// </summary>
        protected void ddlOrgLevel4Target_ItemSelected(object sender, EventArgs e)
        {
            if (ddlOrgLevel4Target.Items[0].ToString() == "") ddlOrgLevel4Target.Items.RemoveAt(0);
            string f0 = ddlNWCGTarget.SelectedValue;
            string f1 = ddlOrgLevel1Target.SelectedValue;
            string f2 = ddlOrgLevel2Target.SelectedValue;
            string f3 = ddlOrgLevel3Target.SelectedValue;
            string f4 = ddlOrgLevel4Target.SelectedValue;
            OlaFilters5 ol = (OlaFilters5)GetCacheOlaFilterList("OlaOptions5", SessionUserID, f0, f1, f2, f3, f4, "");
            DataView dv = ol.GetOptionView();
            ddlOrgLevel5Target.DataSource = dv;
            ddlOrgLevel5Target.DataBind();
            AddFilterToolTips(ddlOrgLevel5Target, dv);
            if (f4 == "5")
            {
                ddlOrgLevel5Target.SelectedValue = "6";
                ddlOrgLevel5Target_ItemSelected(sender, e);
                ddlOrgLevel5Target.Enabled = false;
            }
            else
            {
                ddlOrgLevel5Target.Items.Insert(0, "");
                ddlOrgLevel5Target.SelectedIndex = 0;
                ddlOrgLevel5Target.Enabled = true;
                btnReassign.Enabled = false;
            }
            ddlOrgLevel5Target.Focus();
        }

        /// <summary>
        /// Removes the blank once a level-5 target is chosen. Reassign is enabled here only when
        /// the level-5 filter also has a value. ApplyOrgFilter covers the case where the filter is
        /// completed after the target.
        /// </summary>
        protected void ddlOrgLevel5Target_ItemSelected(object sender, EventArgs e)
        {
            if (ddlOrgLevel5Target.Items[0].ToString() == "") 
            {
                ddlOrgLevel5Target.Items.RemoveAt(0);
            }
            if (!string.IsNullOrEmpty(ddlOrgFilter5.SelectedValue))
            {
                btnReassign.Enabled = true;
            }
        }

        /// <summary>
        /// Each ClearLevel method empties and disables its own level and then calls the next deeper
        /// one. All of them end in ClearLevel5Target, so clearing any level also disables Reassign.
        /// </summary>
        protected void ClearLevel2Target()
        {
            ddlOrgLevel2Target.Items.Clear();
            ddlOrgLevel2Target.Enabled = false;
            ClearLevel3Target();
        }

        protected void ClearLevel3Target()
        {
            ddlOrgLevel3Target.Items.Clear();
            ddlOrgLevel3Target.Enabled = false;
            ClearLevel4Target();
        }

        protected void ClearLevel4Target()
        {
            ddlOrgLevel4Target.Items.Clear();
            ddlOrgLevel4Target.Enabled = false;
            ClearLevel5Target();
        }

        protected void ClearLevel5Target()
        {
            ddlOrgLevel5Target.Items.Clear();
            ddlOrgLevel5Target.Enabled = false;
            btnReassign.Enabled = false;
        }

        /// <summary>
        /// The people page list holds "1" to PageCount in order, so the selected index is the page
        /// index.
        /// </summary>
        protected virtual void ddlPageO_Selected(object sender, EventArgs e)
        {
            GridView3.PageIndex = ddlPageO.SelectedIndex;
            RefreshGrid3();
        }

        /// <summary>
        /// A new page size changes PageCount. SetupPagingO rebuilds the list after RefreshGrid3
        /// re-binds.
        /// </summary>
        protected virtual void ddlPageSize0_Selected(object sender, EventArgs e)
        {
            GridView3.PageSize = Convert.ToInt32(ddlPageSize0.SelectedValue);
            RefreshGrid3();
        }

        /// <summary>
        /// Previous is hidden on the first page by SetupPagingO.
        /// </summary>
        protected virtual void lnkPreviousO_Click(object sender, EventArgs e)
        {
            GridView3.PageIndex--;
            RefreshGrid3();
        }

        /// <summary>
        /// Next is hidden on the last page by SetupPagingO.
        /// </summary>
        protected virtual void lnkNextO_Click(object sender, EventArgs e)
        {
            GridView3.PageIndex++;
            RefreshGrid3();
        }

        /// <summary>
        /// Archives each checked person on the current page and passes the session user id. In this
        /// tab, a return code of 1 means success, and any other code adds the error message. The
        /// grid is refreshed after the loop, and one alert then reports every failure.
        /// </summary>
        protected void btnArchive_Click(object sender, EventArgs e)
        {
            string msg = "";
            foreach (GridViewRow gvr in GridView3.Rows)
            {
                CheckBox chk = (CheckBox)gvr.FindControl("chkSelected");
                if (chk.Checked)
                {
                    PersonOrgs pos = new PersonOrgs();
                    pos.ItemID = GridView3.DataKeys[gvr.RowIndex].Value.ToString();
                    pos.UserID = this.SessionUserID;
                    pos.Archive();
                    int rc = pos.ReturnCode;
                    string msg2 = pos.ErrorMessage;
                    if (rc != 1) msg = msg + msg2 + "<br />";
                }
            }
            RefreshGrid3();
            if (msg != "") CreateNotificationAlert(msg);
        }

        /// <summary>
        /// Writes all six target levels to each checked person. A level that is empty or disabled
        /// returns an empty SelectedValue. As with Archive, only a return code of 1 counts as
        /// success, and the grid is refreshed once after the loop.
        /// </summary>
        protected void btnReassign_Click(object sender, EventArgs e)
        {
            string msg = "";
            foreach (GridViewRow gvr in GridView3.Rows)
            {
                CheckBox chk = (CheckBox)gvr.FindControl("chkSelected");
                if (chk.Checked)
                {
                    PersonOrgs pos = new PersonOrgs();
                    pos.ItemID = GridView3.DataKeys[gvr.RowIndex].Value.ToString();
                    pos.StateNWCGID = ddlNWCGTarget.SelectedValue;
                    pos.OrgLevel1ID = ddlOrgLevel1Target.SelectedValue;
                    pos.OrgLevel2ID = ddlOrgLevel2Target.SelectedValue;
                    pos.OrgLevel3ID = ddlOrgLevel3Target.SelectedValue;
                    pos.OrgLevel4ID = ddlOrgLevel4Target.SelectedValue;
                    pos.OrgLevel5ID = ddlOrgLevel5Target.SelectedValue;
                    pos.Update();
                    int rc = pos.ReturnCode;
                    string msg2 = pos.ErrorMessage;
                    if (rc != 1) msg = msg + msg2 + "<br />";
                }
            }
            RefreshGrid3();
            if (msg != "") CreateNotificationAlert(msg);
        }

        /// <summary>
        /// Rebuilds the people grid from the current filter values and sorts it by full name. The
        /// sort is applied to each new DataView, so the order holds on every page.
        /// </summary>
        protected virtual void RefreshGrid3()
        {
            ListSource ls = GetGridListSource3();
            DataView dv = ls.GetGridDataView();
            dv.Sort = "FullName ASC";
            GridView3.DataSource = dv;
            GridView3.DataBind();
            SetupPagingO();
        }

        /// <summary>
        /// The filter lists that have no selection pass an empty string for their level. The
        /// returned IqsPersons filters people by whatever filter levels are set.
        /// </summary>
        protected ListSource GetGridListSource3()
        {
            IqsPersons ip = new IqsPersons();
            ip.StateNWCGID = ddlNWCGFilter.SelectedValue;
            ip.OrgLevel1ID = ddlOrgFilter1.SelectedValue;
            ip.OrgLevel2ID = ddlOrgFilter2.SelectedValue;
            ip.OrgLevel3ID = ddlOrgFilter3.SelectedValue;
            ip.OrgLevel4ID = ddlOrgFilter4.SelectedValue;
            ip.OrgLevel5ID = ddlOrgFilter5.SelectedValue;
            return ip;
        }

        /// <summary>
        /// Uses the same pager logic as the other tabs, applied to GridView3. For example, with
        /// PageCount 2 and PageIndex 1, the list holds "1" and "2", Previous is shown and Next is
        /// hidden. With a single page, the panel is hidden.
        /// </summary>
        protected virtual void SetupPagingO()
        {
            if (GridView3.PageCount > 1)
            {
                pnlPagingO.Visible = true;
                ddlPageO.Items.Clear();
                for (int i = 0; i < GridView3.PageCount; i++)
                {
                    ddlPageO.Items.Add((i + 1).ToString());
                }
                ddlPageO.SelectedIndex = GridView3.PageIndex;
                lblPagesO.Text = " of " + GridView3.PageCount;
                if (GridView3.PageIndex == 0)
                {
                    lnkPreviousO.Visible = false;
                }
                else
                {
                    lnkPreviousO.Visible = true;
                }
                if (GridView3.PageIndex == GridView3.PageCount - 1)
                {
                    lnkNextO.Visible = false;
                }
                else
                {
                    lnkNextO.Visible = true;
                }
            }
            else
            {
                pnlPagingO.Visible = false;
            }
        }
    }
}
