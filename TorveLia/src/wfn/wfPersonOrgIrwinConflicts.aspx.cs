/*
 * Shows one person's own record beside the conflicting parent resources that the integration
 * control service reports for that person's resource ID, and lets a user compare the two and pick
 * a resolution. On first load, Page_Load reads PersonID from the query string. RefreshUnresolved
 * then fills the person's labels, builds a DataTable of conflicts through conflictsTable, binds,
 * sorts and filters the grid, sets up paging and selects the first row. Selecting a row copies
 * that row's hidden fields into the "_Right" labels, marks mismatched or doubly empty fields in
 * red and narrows the resolution choices by ResourceSOR. The static SendResolutions web method
 * applies the chosen resolution through the control service and IRWINRepository. The view button
 * renders the selected conflict's capabilities and experiences as an HTML table.
 */
using TorveLia.IRWIN.Models;
using TorveLia.IRWIN.Services;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Services;
using System.Web;
using System.Drawing;

namespace TorveLia.wfn
{
    public partial class wfPersonOrgIrwinConflicts : OneGridPage
    {
        /// <summary>
        /// Static path handed to CanEdit in SendResolutions, so the permission check there is keyed
        /// on this page's path even though that method has no page instance of its own.
        /// </summary>
        private static string URL = "/wfn/wfPersonOrgIrwinConflicts.aspx";
        /// <summary>
        /// Re-read from the query string on every request. When PersonID is absent it stays null,
        /// and Convert.ToInt32 in RefreshUnresolved then yields 0.
        /// </summary>
        private string MyPersonID;
        /// <summary>
        /// Created in Page_Load on every request and used by btnViewQualEx_Click to turn epoch
        /// values into dates, so it exists before any click handler runs.
        /// </summary>
        private TimeService timeService;

        protected override string MyListSource
        {
            get { return "PersonConflicts"; }
        }

        /// <summary>
        /// The page edits nothing through an item editor, which is why SetProperties below is
        /// empty.
        /// </summary>
        protected override ItemEditor MyItemEditor
        {
            get { return null; }
        }

        protected override GridView MyGridView
        {
            get { return grdUnresolved; }
        }

        /// <summary>
        /// GlobalID is one of the columns conflictsTable fills, taken from the parent resource.
        /// </summary>
        protected override string MyKeyColumn
        {
            get { return "GlobalID"; }
        }

        /// <summary>
        /// OperationalName is not a service field: conflictsTable composes it as "Last, First
        /// Middle".
        /// </summary>
        protected override string MySortColumn
        {
            get { return "OperationalName"; }
        }

        /// <summary>
        /// The paging controls returned here are the same ones SetupUnresolvedPaging shows, hides
        /// and fills, so the base class and this page act on one set of controls.
        /// </summary>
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
        /// Runs on every request, including postbacks, so timeService and MyPersonID are always set
        /// before any event handler runs.
        /// </summary>
        protected override void Page_Load(object sender, EventArgs e)
        {
            timeService = new TimeService();
            MyPersonID = Request.QueryString["PersonID"];
            // Only a non-empty id overwrites the hidden field, so a request without PersonID keeps
            // the hidden value that GetUnresolvedSource later reads.
            if (MyPersonID != null && MyPersonID != "")
                hfPersonID.Value = MyPersonID;

            // Only the first load resets the lists and rebuilds page 0. Postbacks depend on the
            // paging, sorting and button handlers to call RefreshUnresolved themselves.
            if (!this.Page.IsPostBack)
            {
                RemoveAllLists();
                grdUnresolved.PageIndex = 0;
                RefreshUnresolved();
            }
        }

        /// <summary>
        /// Unbinding with a null source empties the grid, and paging is hidden because there is
        /// nothing left to page through.
        /// </summary>
        protected override void ClearFilteredValues()
        {
            grdUnresolved.DataSource = null;
            grdUnresolved.DataBind();
            pnlPaging.Visible = false;
        }

        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
        }

        //Conflicts

        protected void grdUnresolved_RowCreated(Object sender, GridViewRowEventArgs e)
        {
        }

        /// <summary>
        /// Details are cleared before the page changes so the comparison panel never shows a row
        /// from the old page. RefreshUnresolved then selects the first row of the new page.
        /// </summary>
        protected void grdUnresolved_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            ClearUnresolvedDetails();

            grdUnresolved.PageIndex = e.NewPageIndex;
            RefreshUnresolved();
        }

        /// <summary>
        /// ShowFirstResultDetails also calls this handler directly with null arguments, so it must
        /// read only grdUnresolved.SelectedRow and never sender or e.
        /// </summary>
        protected void grdUnresolved_SelectedIndexChanged(object sender, EventArgs e)
        {
            ClearUnresolvedDetails();
            GridViewRow gvr = grdUnresolved.SelectedRow;
            // A label is written only when its hidden value is non-empty. Otherwise it keeps the
            // single space set by ClearUnresolvedDetails, which trims to "" in the comparisons
            // below.
            if (((HiddenField)gvr.FindControl("HiddenNameFirst")).Value != "") lblNameFirst_Right.Text = ((HiddenField)gvr.FindControl("HiddenNameFirst")).Value.Trim();
            if (((HiddenField)gvr.FindControl("HiddenNameLast")).Value != "") lblNameLast_Right.Text = ((HiddenField)gvr.FindControl("HiddenNameLast")).Value.Trim();
            if (((HiddenField)gvr.FindControl("HiddenNameMiddle")).Value != "") lblNameMiddle_Right.Text = ((HiddenField)gvr.FindControl("HiddenNameMiddle")).Value.Trim();
            if (((HiddenField)gvr.FindControl("HiddenBirthMonthDay")).Value != "") lblBirthMonthDay_Right.Text = ((HiddenField)gvr.FindControl("HiddenBirthMonthDay")).Value.Trim();
            if (((HiddenField)gvr.FindControl("HiddenHomeDispatchUnit")).Value != "") lblHomeDispatchUnit_Right.Text = ((HiddenField)gvr.FindControl("HiddenHomeDispatchUnit")).Value.Trim();
            if (((HiddenField)gvr.FindControl("HiddenProviderUnit")).Value != "") lblProviderUnit_Right.Text = ((HiddenField)gvr.FindControl("HiddenProviderUnit")).Value.Trim();
            if (((HiddenField)gvr.FindControl("HiddenHomeUnit")).Value != "") lblHomeUnit_Right.Text = ((HiddenField)gvr.FindControl("HiddenHomeUnit")).Value;
            // The parent RID is kept both in a visible label and in a hidden field that is
            // rendered into the page. btnViewQualEx_Click later parses the label text as a Guid.
            if (((HiddenField)gvr.FindControl("HiddenParentIrwinRID")).Value != "")
            {
                lblParentIrwinRID_Right.Text = ((HiddenField)gvr.FindControl("HiddenParentIrwinRID")).Value.Trim();
                hiddenConflictIRWINRID.Value = ((HiddenField)gvr.FindControl("HiddenParentIrwinRID")).Value.Trim();
            }
            if (((HiddenField)gvr.FindControl("HiddenResourceSOR")).Value != "")
            {
                lblResourceSOR_Right.Text = ((HiddenField)gvr.FindControl("HiddenResourceSOR")).Value.Trim();
                hiddenConflictResourceSOR.Value = ((HiddenField)gvr.FindControl("HiddenResourceSOR")).Value.Trim();

                // A ResourceSOR of "none", in any case, enables the option at index 1. Any other
                // non-empty SOR disables that option and clears a selection of "2". This matches
                // SendResolutions, which accepts action 2 only when resourceSOR is "none". An
                // empty SOR runs neither branch, so the option keeps its current state.
                if (((HiddenField)gvr.FindControl("HiddenResourceSOR")).Value.ToLower() == "none")
                {
                    rblAddToIRWIN.Items[1].Enabled = true;
                }
                else
                {
                    if (rblAddToIRWIN.SelectedValue != null && rblAddToIRWIN.SelectedValue == "2")
                    {
                        rblAddToIRWIN.SelectedIndex = -1;
                    }
                    rblAddToIRWIN.Items[1].Enabled = false;
                }
            }
            // Contact info comes from a Label in the row rather than a hidden field, and it is
            // copied even when empty.
            lblManagerContactInfo_Right.Text = ((Label)gvr.FindControl("lblManagerContactInfo")).Text;

            // Each pair is compared trimmed and case-insensitively. "Smith " against "smith"
            // counts as a match and stays uncolored, while "Smith" against "Smyth" turns both
            // labels red.
            if (lblNameFirst_Right.Text.ToLower().Trim() != lblFirstName.Text.ToLower().Trim())
            {
                lblNameFirst_Right.ForeColor = System.Drawing.Color.Red;
                lblFirstName.ForeColor = System.Drawing.Color.Red;
            }
            if (lblNameLast_Right.Text.ToLower().Trim() != lblLastName.Text.ToLower().Trim())
            {
                lblNameLast_Right.ForeColor = System.Drawing.Color.Red;
                lblLastName.ForeColor = System.Drawing.Color.Red;
            }
            if (lblNameMiddle_Right.Text.ToLower().Trim() != lblMiddleName.Text.ToLower().Trim())
            {
                lblNameMiddle_Right.ForeColor = System.Drawing.Color.Red;
                lblMiddleName.ForeColor = System.Drawing.Color.Red;
            }
            if (lblBirthMonthDay_Right.Text.ToLower().Trim() != lblBirthMonthDay.Text.ToLower().Trim())
            {
                lblBirthMonthDay_Right.ForeColor = System.Drawing.Color.Red;
                lblBirthMonthDay.ForeColor = System.Drawing.Color.Red;
            }
            if (lblHomeDispatchUnit_Right.Text.ToLower().Trim() != lblDispatchUnit.Text.ToLower().Trim())
            {
                lblHomeDispatchUnit_Right.ForeColor = System.Drawing.Color.Red;
                lblDispatchUnit.ForeColor = System.Drawing.Color.Red;
            }
            if (lblProviderUnit_Right.Text.ToLower().Trim() != lblProviderUnit.Text.ToLower().Trim())
            {
                lblProviderUnit_Right.ForeColor = System.Drawing.Color.Red;
                lblProviderUnit.ForeColor = System.Drawing.Color.Red;
            }
            if (lblHomeUnit_Right.Text.ToLower().Trim() != lblHomeUnit.Text.ToLower().Trim())
            {
                lblHomeUnit_Right.ForeColor = System.Drawing.Color.Red;
                lblHomeUnit.ForeColor = System.Drawing.Color.Red;
            }

            // When both sides are blank, the caption label turns red instead, flagging a field
            // missing in both records. A " " placeholder counts as blank here because it is
            // trimmed.
            if (lblNameFirst_Right.Text.Trim() == "" && lblFirstName.Text.Trim() == "") labelFirstName.ForeColor = System.Drawing.Color.Red;
            if (lblNameLast_Right.Text.Trim() == "" && lblLastName.Text.Trim() == "") labelLastName.ForeColor = System.Drawing.Color.Red;
            if (lblNameMiddle_Right.Text.Trim() == "" && lblMiddleName.Text.Trim() == "") labelMiddleName.ForeColor = System.Drawing.Color.Red;
            if (lblBirthMonthDay_Right.Text.Trim() == "" && lblBirthMonthDay.Text.Trim() == "") labelBirthMonthDay.ForeColor = System.Drawing.Color.Red;
            if (lblHomeDispatchUnit_Right.Text.Trim() == "" && lblDispatchUnit.Text.Trim() == "") labelDispatchUnit.ForeColor = System.Drawing.Color.Red;
            if (lblProviderUnit_Right.Text.Trim() == "" && lblProviderUnit.Text.Trim() == "") labelProviderUnit.ForeColor = System.Drawing.Color.Red;
            if (lblHomeUnit_Right.Text.Trim() == "" && lblHomeUnit.Text.Trim() == "") labelHomeUnit.ForeColor = System.Drawing.Color.Red;
            
            // "0" shows "No", and any other non-empty value, such as "1", shows "Yes". An empty
            // hidden value leaves the placeholder in place.
            string value = ((HiddenField)gvr.FindControl("HiddenIsValid")).Value.Trim();
            if (((HiddenField)gvr.FindControl("HiddenIsValid")).Value != "") lblIsValid_Right.Text = (value == "0") ? "No" : "Yes";

            string value1 = ((HiddenField)gvr.FindControl("HiddenIsQuarantined")).Value.Trim();
            if (((HiddenField)gvr.FindControl("HiddenIsQuarantined")).Value != "") lblIsQuarantined_Right.Text = (value1 == "0") ? "No" : "Yes";

            // The view button is usable only once a row is selected, and any capability output
            // from an earlier row is cleared.
            btnViewQualEx.Enabled = true;
            lblCapExpInfo.Text = "";
        }
        /// <summary>
        /// Reads the per-row hfPersonID inside the selected row, not the page-level hidden field of
        /// the same name. It assumes a row is selected, since Rows[-1] would throw.
        /// </summary>
        protected void lnkPerson_Click(object sender, EventArgs e)
        {
            GridViewRow gvr = grdUnresolved.Rows[grdUnresolved.SelectedIndex];
            string personID = ((HiddenField)gvr.FindControl("hfPersonID")).Value;
            Response.Redirect("~/wfn/wfPersonOrg.aspx?I=" + personID);
        }

        /// <summary>
        /// Static page method, so it has no page state. It returns null on success and reports any
        /// failure as a thrown exception. addToIRWIN 0 deletes and records a lost conflict; 1
        /// validates; 2 with SOR "none" deletes, records the conflict's RID as an add and then
        /// updates. When there is no HttpContext, nothing runs and it returns null.
        /// </summary>
        [WebMethod]
        public static string SendResolutions(string pid, string addToIRWIN, string resourceSOR, string conflictPersonIRWINRID)
        {
            if (HttpContext.Current != null)
            {
                // CanEdit is an instance member, so the current handler is cast to this page type
                // to reach it.
                wfPersonOrgIrwinConflicts page = (wfPersonOrgIrwinConflicts)HttpContext.Current.Handler;

                if (page.CanEdit(URL))
                {
                    try
                    {
                        // The service is built for the session's UserID. A missing session value
                        // converts to 0 rather than throwing.
                        var controlService =
                            new IRWINControlServiceFactory(Convert.ToInt32(HttpContext.Current.Session["UserID"]), new ApplicationTokenProvider()).CreateControlService();

                        // A non-numeric addToIRWIN throws FormatException here, which the catch
                        // below rethrows with the same message.
                        if (Convert.ToInt32(addToIRWIN) == 0)
                        {
                            var personId = Convert.ToInt32(pid);
                            var responsePerson = controlService.ValidatePersonResourceForIRWIN(Convert.ToInt32(pid), 0, 1,
                            "Delete");

                            IRWINRepository repository = new IRWINRepository();
                            // A null RID is recorded together with the LostConflict action, since
                            // no conflicting record is adopted in this branch.
                            repository.UpdateIRWINPersonUpdateDate(personId, null, IRWINAction.LostConflict);

                        }
                        else if (Convert.ToInt32(addToIRWIN) == 1)
                        {
                            var responseResource = controlService.ValidatePersonResourceForIRWIN(Convert.ToInt32(pid), 1, 0, "Validate", null, null, false);
                            
                        }
                        else if ((Convert.ToInt32(addToIRWIN) == 2 && resourceSOR.ToLower() == "none"))
                        {
                            int personId = Convert.ToInt32(pid);
                            var responsePerson = controlService.ValidatePersonResourceForIRWIN(personId, 0, 1,
                           "Delete");

                            IRWINRepository repository = new IRWINRepository();
                            // Guid.Parse throws on an empty or malformed RID. That happens after
                            // the delete call above has already run, because of the order of these
                            // steps.
                            repository.UpdateIRWINPersonUpdateDate(personId, Guid.Parse(conflictPersonIRWINRID), IRWINAction.Add);
                            
                            // The update runs last, after the repository holds the adopted RID and
                            // the Add action.
                            var responseAddPerson = controlService.UpdatePersonResourceForIRWIN(personId);
                        }
                        else
                        {
                            // Any other value, such as 3, or 2 with a SOR other than "none", ends
                            // up here.
                            throw new Exception("Please select resolution option.");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only the message survives the rethrow. The original exception type and
                        // stack are not passed on to the caller.
                        throw new Exception(ex.Message);
                    }
                }
                else
                {
                    throw new Exception("You do not have permission to edit this person's conflicts data.");
                }
            }

            return null;
        }


        /// <summary>
        /// The button is disabled first so it cannot be clicked again until a new row selection
        /// re-enables it. In the cleared state the RID label holds " ", which would not parse as a
        /// Guid.
        /// </summary>
        protected void btnViewQualEx_Click(object sender, EventArgs e)
        {
            btnViewQualEx.Enabled = false;
            IRWINUpdateResource irwinUpdateResource = new IRWINUpdateResource();
            var controlService = new IRWINControlServiceFactory(Convert.ToInt32(HttpContext.Current.Session["UserID"]), new ApplicationTokenProvider()).CreateControlService();
            // The service receives an empty IRWINUpdateResource and returns the populated result,
            // or null when no resource is found, which is handled in the last branch.
            irwinUpdateResource = controlService.GetResourceCapabilitiesExperiences(irwinUpdateResource, new Guid(lblParentIrwinRID_Right.Text));
            string capExp = "";
            if (irwinUpdateResource != null)
            {
                if (irwinUpdateResource.Capabilities != null)
                {
                    capExp += "Capabilities:";
                    // lblCapExpInfo renders its Text as raw HTML, so the table tags are markup.
                    // Every service value is HtmlEncoded before it is inserted.
                    capExp += "<table border=1 cellspacing=0>";
                    capExp += "<tr>";
                    capExp += "<th>Capacity</th>";
                    capExp += "<th>Position Code</th>";
                    capExp += "<th>Incident Type Endorsement</th>";
                    capExp += "<th>Type</th>";
                    capExp += "</tr>";
                    // Each capability is assumed to carry a non-null CapabilityType, since its
                    // PositionCode and Type are read directly.
                    foreach (var cap in irwinUpdateResource.Capabilities)
                    {
                        capExp += "<tr>";
                        capExp += "<td>" + HttpUtility.HtmlEncode(cap.Capacity) + "</td>";
                        capExp += "<td>" + HttpUtility.HtmlEncode(cap.CapabilityType.PositionCode) + "</td>";
                        capExp += "<td>" + HttpUtility.HtmlEncode(cap.IncidentTypeEndorsement) + "</td>";
                        capExp += "<td>" + HttpUtility.HtmlEncode(cap.CapabilityType.Type) + "</td>";
                        capExp += "</tr>";
                    }
                    capExp += "</table>";
                }
                else
                    capExp += "No Integration Capability.<br>";

                if (irwinUpdateResource.Experiences != null)
                {
                    capExp += "Experiences:";
                    capExp += "<table border=1 cellspacing=0>";
                    capExp += "<tr>";
                    capExp += "<th>Capacity</th>";
                    capExp += "<th>Incident Type Category</th>";
                    capExp += "<th>Incident Name</th>";
                    capExp += "<th>Experience Date Period</th>";
                    capExp += "</tr>";
                    foreach (var exp in irwinUpdateResource.Experiences)
                    {
                        // A missing epoch date becomes an empty string, so a record with only a
                        // from date shows "from - " and one with neither date shows " - ".
                        string xpFromDt = "";
                        if (exp.ExperienceFromDate.HasValue)
                            xpFromDt = timeService.ConvertEpochTimeToDateTime(exp.ExperienceFromDate.Value).ToShortDateString();
                        string xpToDt = "";
                        if (exp.ExperienceToDate.HasValue)
                            xpToDt = timeService.ConvertEpochTimeToDateTime(exp.ExperienceToDate.Value).ToShortDateString();

                        capExp += "<tr>";
                        capExp += "<td>" + HttpUtility.HtmlEncode(exp.Capacity) + "</td>";
                        capExp += "<td>" + HttpUtility.HtmlEncode(exp.Incident.IncidentTypeCategory) + "</td>";
                        capExp += "<td>" + HttpUtility.HtmlEncode(exp.Incident.IncidentName) + "</td>";
                        capExp += "<td>" + HttpUtility.HtmlEncode(xpFromDt + " - " + xpToDt) + "</td>";
                        capExp += "</tr>";
                    }
                    capExp += "</table>";
                }
                else
                    capExp += "No Integration Experience.";
            }
            else
                capExp += "No Integration Resource found.";
            // Only one assignment writes to the label, after all branches have appended their HTML
            // or their "No ..." message.
            lblCapExpInfo.Text = capExp;
        }

        /// <summary>
        /// The dropdown text is 1-based but its index is 0-based, so choosing "3" selects index 2
        /// and grid page 2.
        /// </summary>
        protected override void ddlPage_Selected(object sender, EventArgs e)
        {
            grdUnresolved.PageIndex = ddlPage.SelectedIndex;
            RefreshUnresolved();
        }

        /// <summary>
        /// Only the size changes here. RefreshUnresolved rebinds and rebuilds the page list for the
        /// new page count.
        /// </summary>
        protected override void ddlPageSize_Selected(object sender, EventArgs e)
        {
            grdUnresolved.PageSize = Convert.ToInt32(ddlPageSize.SelectedValue);
            RefreshUnresolved();
        }

        /// <summary>
        /// SetupUnresolvedPaging hides this link on the first page, which keeps the decrement from
        /// going below 0.
        /// </summary>
        protected override void lnkPrevious_Click(object sender, EventArgs e)
        {
            grdUnresolved.PageIndex--;
            RefreshUnresolved();
        }

        /// <summary>
        /// SetupUnresolvedPaging hides this link on the last page, which keeps the increment within
        /// PageCount.
        /// </summary>
        protected override void lnkNext_Click(object sender, EventArgs e)
        {
            grdUnresolved.PageIndex++;
            RefreshUnresolved();
        }

        protected void grdUnresolved_Sorting(object sender, GridViewSortEventArgs e)
        {
            // UpdateSortSettings belongs to the base class. RefreshUnresolved applies the
            // resulting SortExpression and SortDirection to the view.
            UpdateSortSettings(e.SortExpression);
            RefreshUnresolved();
        }

        /// <summary>
        /// Rebuilds the list from page 0 with the details cleared, as on a first load.
        /// </summary>
        protected void btnUnresolved_Click(object sender, EventArgs e)
        {
            ClearUnresolvedDetails();
            grdUnresolved.PageIndex = 0;
            RefreshUnresolved();
        }

        /// <summary>
        /// The lookups take the string id, while PersonId takes the converted int. A null RID means
        /// the person has no integration record, so only the plain success header is shown.
        /// </summary>
        protected void RefreshUnresolved()
        {
            var person = new PersonConflicts();
            person.PersonId = Convert.ToInt32(MyPersonID);

            string tempIRWINRID = person.IRWINRID(MyPersonID);
            
            if (tempIRWINRID != null)
            {
                lblFirstName.Text = person.FirstName(MyPersonID).Trim();
                lblLastName.Text = person.LastName(MyPersonID).Trim();
                lblMiddleName.Text = person.MiddleName(MyPersonID).Trim();
                lblBirthMonthDay.Text = person.BirthMonthDay(MyPersonID).Trim();
                lblDispatchUnit.Text = person.DispatchUnit(MyPersonID).Trim();
                lblProviderUnit.Text = person.ProviderUnit(MyPersonID).Trim();
                lblHomeUnit.Text = person.HomeUnit(MyPersonID).Trim();
                // lblHdr renders its text as HTML, so the paragraph tags are markup.
                lblHdr.Text = "<p>The Integration operation was successful with below conflicts.<p>";
                pnlIrwin.Visible = true;
                // The Guid constructor throws on a malformed RID string before any conflicts are
                // fetched.
                Guid tempGuid = new Guid(tempIRWINRID);

                DataView dv = GePersonconflictsData(tempGuid);

                // The count is checked before RowFilter is applied, so a filter can still leave
                // zero rows. ShowFirstResultDetails handles that case by hiding the resolution
                // dialog.
                if (dv.Count > 0)
                {
                    dv.Sort = SortExpression + SortDirection;
                    dv.RowFilter = FilterExpression;
                    grdUnresolved.DataSource = dv;
                    grdUnresolved.DataBind();
                    // Paging runs after DataBind because PageCount is known only once the grid is
                    // bound.
                    SetupUnresolvedPaging();
                    ShowFirstResultDetails();
                }
                else
                {
                    lblHdr.Text = "<p>The Integration operation was successful.<p>";
                    pnlIrwin.Visible = false;
                }
            }
            else
            {
                lblHdr.Text = "<p>The Integration operation was successful.<p>";
                pnlIrwin.Visible = false;
            }
        }

        /// <summary>
        /// Reads the id from the hidden field rather than the query string, so it still works on
        /// postbacks. An empty field makes Convert.ToInt32 throw FormatException.
        /// </summary>
        protected ListSource GetUnresolvedSource()
        {
            PersonConflicts person = new PersonConflicts();
            person.PersonId = Convert.ToInt32(hfPersonID.Value);
            return person;
        }

        protected DataView GePersonconflictsData(Guid resourceId)
        {
            //get the table contains live data from Integration
            DataView dv = conflictsTable(resourceId).DefaultView;

            return dv;
        }

        /// <summary>
        /// With PageCount 3 and PageIndex 0, this adds "1", "2" and "3", selects "1", shows " of
        /// 3", hides Previous and shows Next. A single page hides the whole panel.
        /// </summary>
        protected virtual void SetupUnresolvedPaging()
        {
            if (grdUnresolved.PageCount > 1)
            {
                pnlPaging.Visible = true;

                ddlPage.Items.Clear();
                for (int i = 0; i < grdUnresolved.PageCount; i++)
                    ddlPage.Items.Add((i + 1).ToString());

                ddlPage.SelectedIndex = grdUnresolved.PageIndex;
                lblPages.Text = " of " + grdUnresolved.PageCount;

                if (grdUnresolved.PageIndex == 0)
                    lnkPrevious.Visible = false;
                else
                    lnkPrevious.Visible = true;
                if (grdUnresolved.PageIndex == (grdUnresolved.PageCount - 1))
                    lnkNext.Visible = false;
                else
                    lnkNext.Visible = true;
            }
            else
            {
                pnlPaging.Visible = false;
            }
        }

        /// <summary>
        /// Applies the same sort and filter as the grid to the base list source's view, then copies
        /// the result into a new table.
        /// </summary>
        protected DataTable GetReqCsvResults()
        {
            ListSource lists = GetUnresolvedSource();
            DataView dv = lists.GetGridDataView();
            dv.Sort = SortExpression + SortDirection;
            dv.RowFilter = FilterExpression;
            return dv.ToTable();
        }

        /// <summary>
        /// Writes 14 header names and then, for each row, the 14 orderedFields in the same order,
        /// so the header and the data columns line up. Each field, the last one included, is
        /// followed by a comma, so every line ends with a trailing delimiter. A missing column in
        /// dt throws on lookup.
        /// </summary>
        protected byte[] CreateReqCsvFile(DataTable dt)
        {
            string delim = ",";
            string data = "Date/Time" + delim + "Area" + delim + "Type" + delim + "Outcome" + delim + "User" + delim
                  + "Person" + delim + "PersonId" + delim
                  + "Orgs" + delim + "Qualification" + delim + "QualificationId"
                  + delim + "IsQuarantined" + delim + "IsValid" + delim + "ConflictParentIRWINRID" + delim + "IsError";
            data += Environment.NewLine;

            string[] orderedFields = new string[] { "RequestDate", "RequestArea", "RequestType", "Outcome",
                "UserName", "PersonName", "PId", "Orgs", "JobInfo", "QualificationID", "IsQuarantined", "IsValid", "ConflictParentIRWINRID", "IsError"};
            foreach (DataRow dr in dt.Rows)
            {
                foreach (string column in orderedFields)
                {
                    // Only values containing a comma are quoted, with inner quotes doubled: Smith,
                    // "Jo" becomes "Smith, ""Jo""". A value with quotes but no comma is left as it
                    // is. The escaped text is written back into dt itself.
                    if (dr[column].ToString().Contains(","))
                    {
                        if (dr[column].ToString().Contains("\""))
                        {
                            dr[column] = dr[column].ToString().Replace("\"", "\"\"");
                        }
                        dr[column] = "\"" + dr[column].ToString() + "\"";
                    }

                    data += dr[column] + delim;
                }
                data += Environment.NewLine;
            }
            // A footer line with the current date, program and database versions and the system id
            // follows the last data row.
            IqsProperties iqs = new IqsProperties();
            data += DateTime.Now.ToShortDateString() + delim + "PrgVer: " + iqs.ProgramVersion + delim + "DBVer: "
                + iqs.DatabaseVersion + delim + " System: " + iqs.SystemID + delim;

            UTF8Encoding encoding = new UTF8Encoding();

            // GetBytes returns the UTF-8 bytes with no byte-order mark.
            return encoding.GetBytes(data);
        }

        /// <summary>
        /// Setting SelectedIndex in code does not raise SelectedIndexChanged, so the handler is
        /// called directly to fill the comparison panel for row 0.
        /// </summary>
        private void ShowFirstResultDetails()
        {
            if (grdUnresolved.Rows.Count > 0)
            {
                grdUnresolved.SelectedIndex = 0;
                grdUnresolved_SelectedIndexChanged(null, null);
            }
            else
            {
                grdUnresolved.SelectedIndex = -1;
                // With no rows, the selection is cleared and the resolution dialog is hidden.
                pnlResolutionDialog.Visible = false;
            }
        }

        protected void ClearUnresolvedDetails()
        {
            // The placeholder is a single space rather than "". Every comparison in the selection
            // handler trims it to "", so an absent value counts as blank.
            lblNameFirst_Right.Text = " ";
            lblNameLast_Right.Text = " ";
            lblNameMiddle_Right.Text = " ";
            lblBirthMonthDay_Right.Text = " ";
            lblHomeDispatchUnit_Right.Text = " ";
            lblProviderUnit_Right.Text = " ";
            lblHomeUnit_Right.Text = " ";
            lblParentIrwinRID_Right.Text = " ";
            lblResourceSOR_Right.Text = " ";
            lblManagerContactInfo_Right.Text = " ";
            lblIsValid_Right.Text = " ";
            lblIsQuarantined_Right.Text = " ";
            // Color.Empty removes the red set by a previous selection, so mismatch coloring never
            // carries over from one row to the next.
            lblNameFirst_Right.ForeColor = lblFirstName.ForeColor = labelFirstName.ForeColor = System.Drawing.Color.Empty;
            lblNameLast_Right.ForeColor = lblLastName.ForeColor = labelLastName.ForeColor = System.Drawing.Color.Empty;
            lblNameMiddle_Right.ForeColor = lblMiddleName.ForeColor = labelMiddleName.ForeColor = System.Drawing.Color.Empty;
            lblBirthMonthDay_Right.ForeColor = lblBirthMonthDay.ForeColor = labelBirthMonthDay.ForeColor = System.Drawing.Color.Empty;
            lblHomeDispatchUnit_Right.ForeColor = lblDispatchUnit.ForeColor = labelDispatchUnit.ForeColor = System.Drawing.Color.Empty;
            lblProviderUnit_Right.ForeColor = lblProviderUnit.ForeColor = labelProviderUnit.ForeColor = System.Drawing.Color.Empty;
            lblHomeUnit_Right.ForeColor = lblHomeUnit.ForeColor = labelHomeUnit.ForeColor = System.Drawing.Color.Empty;
            btnViewQualEx.Enabled = false;
            lblCapExpInfo.Text = "";
        }

        /// <summary>
        /// Builds one row per conflict, taking every value from the parent resource except the two
        /// RIDs, which come from the conflict itself. With no conflicts, it returns a table with no
        /// columns and no rows, which RefreshUnresolved sees as Count 0.
        /// </summary>
        public DataTable conflictsTable(Guid resourceId)
        {
            DataTable rdt = new DataTable();
            var controlService = new IRWINControlServiceFactory(Convert.ToInt32(Session["UserID"]), new ApplicationTokenProvider()).CreateControlService();

            List<TorveLia.IRWIN.Models.IRWINResourceConflict> irwinRsrcConflicts = controlService.GetResourceConflicts(resourceId);

            // Columns are added only inside this branch, so an empty result has no schema at all.
            if (irwinRsrcConflicts.Count > 0)
            {
                //response create resource table
                rdt.Columns.Add("ChildIrwinRID", typeof(string));
                rdt.Columns.Add("ParentIrwinRID", typeof(string));
                rdt.Columns.Add("ApparatusNumber", typeof(string));
                rdt.Columns.Add("BirthMonthDay", typeof(string));
                rdt.Columns.Add("CreatedBySystem", typeof(string));
                rdt.Columns.Add("CreatedOnDateTime", typeof(string));
                rdt.Columns.Add("CurrentDispatchUnit", typeof(string));
                rdt.Columns.Add("EmploymentCategoryCode", typeof(string));
                rdt.Columns.Add("FitnessLevel", typeof(string));
                rdt.Columns.Add("GeneralStatus", typeof(string));
                rdt.Columns.Add("HomeDispatchUnit", typeof(string));
                rdt.Columns.Add("HomeUnit", typeof(string));
                rdt.Columns.Add("IsLocationTrackingEnabled", typeof(string));
                rdt.Columns.Add("IsNationalResource", typeof(string));
                rdt.Columns.Add("IsQuarantined", typeof(string));
                rdt.Columns.Add("IsValid", typeof(string));
                rdt.Columns.Add("JetPort", typeof(string));
                rdt.Columns.Add("ResourceKind", typeof(string));
                rdt.Columns.Add("LicensePlateNumber", typeof(string));
                rdt.Columns.Add("ResourceSOR", typeof(string));
                rdt.Columns.Add("ManagerContactInfo", typeof(string));
                rdt.Columns.Add("ModifiedBySystem", typeof(string));
                rdt.Columns.Add("ModifiedOnDateTime", typeof(string));
                rdt.Columns.Add("NameFirst", typeof(string));
                rdt.Columns.Add("NameLast", typeof(string));
                rdt.Columns.Add("NameMiddle", typeof(string));
                rdt.Columns.Add("OperationalName", typeof(string));
                rdt.Columns.Add("OperationalStatus", typeof(string));
                rdt.Columns.Add("OwnerVendor", typeof(string));
                rdt.Columns.Add("PrimaryEmail", typeof(string));
                rdt.Columns.Add("PrimaryPhone", typeof(string));
                rdt.Columns.Add("ProviderUnit", typeof(string));
                rdt.Columns.Add("ResourceClearinghouseID", typeof(string));
                rdt.Columns.Add("TailNumber", typeof(string));
                rdt.Columns.Add("VIN", typeof(string));
                rdt.Columns.Add("SerialNumber", typeof(string));
                rdt.Columns.Add("GlobalID", typeof(string));
                rdt.Columns.Add("LocationTimestamp", typeof(string));
                rdt.Columns.Add("HIN", typeof(string));
                rdt.Columns.Add("GroupName", typeof(string));
                rdt.Columns.Add("CallSign", typeof(string));
                rdt.Columns.Add("SecondaryPhone", typeof(string));

                //add response records
                for (int i = 0; i < irwinRsrcConflicts.Count; i++)
                {
                    DataRow row = rdt.NewRow();
                    TorveLia.IRWIN.Models.IRWINResourceConflict rsrc = irwinRsrcConflicts[i];
                    row["ChildIrwinRID"] = rsrc.ChildIrwinRID;
                    row["ParentIrwinRID"] = rsrc.ParentIrwinRID;
                    row["ApparatusNumber"] = rsrc.ParentResource.ApparatusNumber;
                    row["BirthMonthDay"] = rsrc.ParentResource.BirthMonthDay;
                    row["CreatedBySystem"] = rsrc.ParentResource.CreatedBySystem;
                    row["CreatedOnDateTime"] = rsrc.ParentResource.CreatedOnDateTime;
                    row["CurrentDispatchUnit"] = rsrc.ParentResource.CurrentDispatchUnit;
                    row["EmploymentCategoryCode"] = rsrc.ParentResource.EmploymentCategoryCode;
                    row["FitnessLevel"] = rsrc.ParentResource.FitnessLevel;
                    row["GeneralStatus"] = rsrc.ParentResource.GeneralStatus;
                    row["HomeDispatchUnit"] = rsrc.ParentResource.HomeDispatchUnit;
                    row["HomeUnit"] = rsrc.ParentResource.HomeUnit;
                    row["IsLocationTrackingEnabled"] = rsrc.ParentResource.IsLocationTrackingEnabled;
                    row["IsNationalResource"] = rsrc.ParentResource.IsNationalResource;
                    row["IsQuarantined"] = rsrc.ParentResource.IsQuarantined;
                    row["IsValid"] = rsrc.ParentResource.IsValid;
                    row["JetPort"] = rsrc.ParentResource.JetPort;
                    row["ResourceKind"] = rsrc.ParentResource.ResourceKind;
                    row["LicensePlateNumber"] = rsrc.ParentResource.LicensePlateNumber;
                    row["ResourceSOR"] = rsrc.ParentResource.ResourceSOR;
                    row["ManagerContactInfo"] = rsrc.ParentResource.ManagerContactInfo;
                    row["ModifiedBySystem"] = rsrc.ParentResource.ModifiedBySystem;
                    row["ModifiedOnDateTime"] = rsrc.ParentResource.ModifiedOnDateTime;
                    row["NameFirst"] = rsrc.ParentResource.NameFirst;
                    row["NameLast"] = rsrc.ParentResource.NameLast;
                    row["NameMiddle"] = rsrc.ParentResource.NameMiddle;
                    // Composed as "Last, First Middle". For NameLast "A", NameFirst "B" and an
                    // empty NameMiddle, this gives "A, B " with a trailing space.
                    row["OperationalName"] = rsrc.ParentResource.NameLast + ", " + rsrc.ParentResource.NameFirst + " " + rsrc.ParentResource.NameMiddle;
                    row["OperationalStatus"] = rsrc.ParentResource.OperationalStatus;
                    row["OwnerVendor"] = rsrc.ParentResource.OwnerVendor;
                    row["PrimaryEmail"] = rsrc.ParentResource.PrimaryEmail;
                    row["PrimaryPhone"] = rsrc.ParentResource.PrimaryPhone;
                    row["ProviderUnit"] = rsrc.ParentResource.ProviderUnit;
                    row["ResourceClearinghouseID"] = rsrc.ParentResource.ResourceClearinghouseID;
                    row["TailNumber"] = rsrc.ParentResource.TailNumber;
                    row["VIN"] = rsrc.ParentResource.VIN;
                    row["SerialNumber"] = rsrc.ParentResource.SerialNumber;
                    row["GlobalID"] = rsrc.ParentResource.GlobalID;
                    row["LocationTimestamp"] = rsrc.ParentResource.LocationTimestamp;
                    row["HIN"] = rsrc.ParentResource.HIN;
                    row["GroupName"] = rsrc.ParentResource.GroupName;
                    row["CallSign"] = rsrc.ParentResource.CallSign;
                    row["SecondaryPhone"] = rsrc.ParentResource.SecondaryPhone;
                    rdt.Rows.Add(row);
                }
            }
            return rdt;
        }
        /// <summary>
        /// For partial postbacks, the client receives this prefixed text instead of the default
        /// error message.
        /// </summary>
        protected void ScriptManager_AsyncPostBackError(Object sender, AsyncPostBackErrorEventArgs e)
        {
            ScriptManager1.AsyncPostBackErrorMessage = "An error occurred: " + e.Exception.Message;
        }
    }
}
