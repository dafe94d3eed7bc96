using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using TorveLia.CommonObj;
using System.Web.Services;
using Newtonsoft.Json;
using TorveLia.IRWIN.Services;

namespace TorveLia
{
    public partial class wfPersonOrg : BasePage
    {
        /// <summary>
        /// Page path handed to CanView, CanEdit and CanDelete by the static web methods, which have
        /// no page instance path of their own to check against; being static, it is shared by every
        /// request.
        /// </summary>
        private static string URL = "/wfn/wfPersonOrg.aspx";
        /// <summary>
        /// Person list for the signed-in user, filled lazily by LoadAllPersons and read by
        /// LoadPersons and by the event-validation registration in Render; as an instance field it
        /// starts null on every request, so each request that needs it queries again.
        /// </summary>
        private DataTable allPersonsTable;
        private string MyPersonID;


        // *** PAGE LOAD AND SUPPORT ROUTINES ***
        // **************************************

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Everything below runs only on the first GET; on postbacks the dropdowns, labels and
            // hidden fields come back from view state and posted form values, so repeating this
            // would overwrite the user's choices.
            if (!Page.IsPostBack)
            {
                RemoveAllLists();
                // LoadLists must run before LoadData: it resolves MyPersonID through LoadPersons,
                // and LoadData assigns SelectedValue on the dropdowns bound here, which need their
                // items in place first.
                LoadLists();
                // Remember the current User ID, User Full Name.
                hfUserID.Value = SessionUserID;
                hfUserFullName.Value = SessionUserFullName;
                //
                IqsProperties iqsProperties = new IqsProperties();
                // Stored as the text "True" or "False"; LoadData compares it with "True" on later
                // postbacks as well when deciding whether the dispatch list may be changed.
                hiddenIsRossActive.Value = iqsProperties.IsRossActive.ToString();
                // Get the fitness cert period from the properties file.
                hfFitnessPeriod.Value = iqsProperties.FitnessCertPeriod;
                // The warning period travels in a hidden field beside the certification period, so
                // both are rendered into the page for the client side.
                hfWarningPeriod.Value = iqsProperties.FitnessWarningPeriod;
                // Set compare validators to ensure dates lay in allowable range.
                cvQualsUpdatedf.ValueToCompare = DateTime.Now.ToShortDateString();
                cvReviewDatef.ValueToCompare = DateTime.Now.ToShortDateString();
                cvAntSepDatef.ValueToCompare = DateTime.Now.AddYears(100).ToShortDateString();
                cvEffectiveDatef.ValueToCompare = DateTime.Now.ToShortDateString();
                cvExpirationDatef.ValueToCompare = DateTime.Now.AddYears(80).ToShortDateString();
                // Find the 'ARCHIVE' value.
                ListItem li = ddlNWCG.Items.FindByText("ARCHIV");
                // FindByText needs the exact item text "ARCHIV"; without such an item the Archive
                // button is disabled and hfArchiveID gets "-1" instead of an item value, so the
                // archived check in LoadData compares StateNWCGID against "-1".
                if (li == null)
                {
                    btnArchive.Enabled = false;
                    hfArchiveID.Value = "-1";
                }
                else
                {
                    hfArchiveID.Value = li.Value;
                }
                // Reset here and recomputed by LoadData, which sets it to "True" when the person's
                // StateNWCGID equals hfArchiveID; ddlNWCG_Selected reads it to keep the level-1
                // choice for archived records.
                hfIsArchived.Value = "False";
                // Remember the maximum PersonID
                GetHighestPersonID();
                // Show header, hide editing panel.
                pnlEdit.Style.Add("display", "none");
                //
                LoadData(MyPersonID);
                // Do the permission enforcement.
                EnforcePermissions();
                // accordion header setup
                mpeAttachmentsHeader.ParentPanel = mpxAttachments.ClientID;
                // The collapsible headers are pointed at their panels by rendered client ID.
                mpeIRWINRCHeader.ParentPanel = mpxIRWINRC.ClientID;
                // Auditor flag as "True" or "False" for the client; showModifiedBy uses the same
                // session flag on the server to decide whether the modified-by icon appears.
                hfAuditor.Value = SessionAuditor.ToString();
            }
        }

        /// <summary>
        /// Load all dropdown list controls. Called one time (first pass).
        /// </summary>
        private void LoadLists()
        {
            // Runs first because it resolves MyPersonID, which Page_Load later passes to LoadData.
            LoadPersons();
            //
            this.ddlDispatch.DataSource = (new DispatchOrgs()).GetDataView();
            this.ddlDispatch.DataBind();
            //
            this.ddlProvider.DataSource = (new Providers()).GetDataView();
            this.ddlProvider.DataBind();
            //
            this.ddlHomeUnit.DataSource = (new HomeUnits()).GetDataView();
            this.ddlHomeUnit.DataBind();
            //
            this.ddlFitnessLevel.DataSource = (new FitnessLevels()).GetDataView();
            this.ddlFitnessLevel.DataBind();
            //
            this.ddlCertifier.DataSource = (new Certifiers()).GetDataView();
            this.ddlCertifier.DataBind();
            //
            this.ddlEmpStatus.DataSource = (new EmploymentStatuses()).GetDataView();
            this.ddlEmpStatus.DataBind();
            //
            OlaFilters0 olaFilters = GetCacheOlaFilterList("OlaOptions0", SessionUserID, "", "", "", "", "", "");
            // The NWCG list comes from the per-user filter list with every parent level blank;
            // Page_Load searches these items for the ARCHIV entry, and the cascade handlers use
            // the selected value to fill levels 1 to 5.
            this.ddlNWCG.DataSource = olaFilters.GetOptionView();
            this.ddlNWCG.DataBind();
            //
            this.ddlStation.DataSource = (new Stations()).GetDataView();
            this.ddlStation.DataBind();
            //
            this.ddlTeamCrew.DataSource = (new TeamsCrews()).GetDataView();
            this.ddlTeamCrew.DataBind();
            //
            JetPorts jetPorts = new JetPorts();
            // One JetPorts object supplies the data source for both the primary and secondary
            // airport lists, which LoadData later sets from PrimaryJetPortID and
            // SecondaryJetPortID.
            this.ddlJetPort1.DataSource = jetPorts.GetDataView();
            this.ddlJetPort1.DataBind();
            this.ddlJetPort2.DataSource = jetPorts.GetDataView();
            this.ddlJetPort2.DataBind();
            //
            DataTable dtAttach = (new AttachmentFolders()).GetDataView().ToTable();
        }

        /// <summary>
        /// Load the main Person dropdown control with all the cached values.
        /// </summary>
        protected void LoadPersons()
        {
            // If either hidden field is null, we can get the info from the query string (if it exists).
            if (MyPersonID == null) MyPersonID = Request.QueryString["I"];
            // With no ID from hfPersonID or the query string, the first row of the user's person
            // list is used; an empty list leaves MyPersonID null, and LoadData then returns
            // without loading anything.
            if (MyPersonID == null)
            {
                LoadAllPersons();
                if (allPersonsTable != null && allPersonsTable.Rows.Count > 0)
                {
                    // Sorting a DataView does not reorder its Table, so Rows[0] here is the first
                    // row in the order the data object returned it, not the first by FullNameTag.
                    MyPersonID = allPersonsTable.Rows[0]["PersonID"].ToString();
                }
            }
            //
            if (MyPersonID != null)
            {
                // The dropdown is bound to this single person only; other people are picked
                // through autocomplete, which is why Render registers further values for event
                // validation.
                OnePersonDetails personRecord = new OnePersonDetails();
                personRecord.MasterKey = MyPersonID;
                //
                DataView dvPerson = personRecord.GetDataView();
                ddlPerson.DataSource = dvPerson;
                ddlPerson.DataBind();
            }
        }

        /// <summary>
        /// Builds allPersonsTable once per request from the PersonsDetails list; later calls in the
        /// same request return at once because the field is already set.
        /// </summary>
        private void LoadAllPersons()
        {
            if (allPersonsTable == null)
            {
                PersonsDetails allPersonsDR = new PersonsDetails();
                // MasterKey is set to the session user's ID, not a person ID, so the list returned
                // depends on who is signed in.
                allPersonsDR.MasterKey = SessionUserID;
                DataView dvPersons = allPersonsDR.GetDataView();
                dvPersons.Sort = "FullNameTag ASC";
                allPersonsTable = dvPersons.Table;
            }
        }

        /// <summary>
        /// Binds ddlPerson to the full person list from the detail-list cache, looked up by
        /// "PersonsDetails" and the session user and sorted by FullNameTag through the view.
        /// </summary>
        private void LoadPersonsList()
        {
            PersonsDetails personsList = (PersonsDetails)GetCacheDetailList("PersonsDetails",
                                                                            SessionUserID);
            DataView dvPersons = personsList.GetDataView();
            dvPersons.Sort = "FullNameTag ASC";
            ddlPerson.DataSource = dvPersons;
            ddlPerson.DataBind();
        }

        /// <summary>
        /// This is an AJAX web method called by jQuery UI autocomplete.
        /// This method will return JSON matching the search term on Last Name.
        /// </summary>
        /// <param name="searchTerm"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageNum"></param>
        /// <returns></returns>
        [WebMethod]
        public static string AutoCompletePerson(string searchTerm, int pageSize, int pageNum)
        {
            // HttpContext.Current is null outside an HTTP request, and in that case the method
            // returns null without checking permissions.
            if (HttpContext.Current != null)
            {
                // The request's handler is cast to this page so the static method can reach
                // instance members such as SessionUserID and CanView; the cast throws
                // InvalidCastException if the handler is of any other type.
                wfPersonOrg page = (wfPersonOrg)HttpContext.Current.Handler;
                if (page.CanView(URL))
                {
                    PersonsDetails list = new PersonsDetails();
                    // Search term, page size and page number go to the data object together with
                    // the session user, and AutoCompleteJSONString turns the resulting rows into
                    // the JSON string returned to the caller.
                    DataTable dt = list.AutoCompleteDataTable(searchTerm, pageSize, pageNum, page.SessionUserID);
                    return AutoCompleteJSONString(dt);
                }
                else
                {
                    throw new System.Exception("You do not have permission to view this person's data.");
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Process the selection made by the ajax AutoComplete control.
        /// The selected ID is found in a hidden field.
        /// Load the dropdown list with just the selected value.
        /// Load the rest of the details for the selected person.
        /// Change to highlight the Person tab.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ddlPerson_Selected(Object sender, System.EventArgs e)
        {
            // The chosen person ID arrives in hfPersonID with this postback; setting MyPersonID
            // first keeps LoadPersons from falling back to the query string or the first listed
            // person.
            MyPersonID = hfPersonID.Value;
            // Put the selected value back in the dropdown.
            LoadPersons();
            // Reloads labels and edit fields for the new person; the startup script registered
            // next calls the client function autoCompletePerson after the page renders.
            LoadData(MyPersonID);
            //
            ScriptManager.RegisterStartupScript(this, this.GetType(), "callJSFunction", "autoCompletePerson();", true);
            //
            return;
        }

        // *** GET DATA FOR SELECTED PERSON ***
        // ************************************
        protected void LoadData(string personid)
        {
            // Exit if the ID is NULL.
            if (personid == null)
            {
                return;
            }
            // hfPersonID carries the current ID to later postbacks and to handlers such as
            // btnRefresh_Clicked, lnkCertifications_Click and lnkMasterRecord_Click, which read it
            // instead of MyPersonID.
            hfPersonID.Value = personid;
            // Get the details for the person.
            OnePersonDetails personRecord = new OnePersonDetails();
            personRecord.MasterKey = personid;
            // Every label and edit value below comes from this one row; reading a column name the
            // row's table lacks throws ArgumentException.
            DataRow dr = personRecord.PersonDataRow;
            bool isIrwinAlert = personRecord.IsIrwinAlert;
            string bmd = dr["BirthMonthDay"].ToString();
            //
            lblName.Text = dr["FullNameTag"].ToString();
            // Last modified shows UpdatedDate when set, otherwise CreatedDate; with both null the
            // label keeps whatever text it already had.
            if (dr["UpdatedDate"] != DBNull.Value)
            {
                lblLastModified.Text = ((DateTime)dr["UpdatedDate"]).ToShortDateString();
            }
            else if (dr["CreatedDate"] != DBNull.Value)
            {
                lblLastModified.Text = ((DateTime)dr["CreatedDate"]).ToShortDateString();
            }
            lblGUID.Text = dr["GUID"].ToString();
            lblId.Text = dr["IQSID"].ToString();
            lblClearinghouseID.Text = dr["ClearingHouseID"].ToString();
            // Boolean columns stringify as "True" or "False" and DBNull as an empty string, so
            // this text comparison treats a null flag as false.
            if (dr["IsRossPerson"].ToString() == "True")
            {
                this.chkRoss.Checked = true;
                this.chkRossEdit.Checked = true;
                this.lblRID.Text = "Integration ID:";
                if (dr["IRWINGlobalID"] != null)
                    this.lblIrwinRID.Text = dr["IRWINGlobalID"].ToString();
            }
            else
            {
                this.chkRoss.Checked = false;
                this.chkRossEdit.Checked = false;
                this.lblRID.Text = "";

                if (dr["IRWINGlobalID"] != null)
                {
                    this.lblRID.Text = "Integration ID:";
                    this.lblIrwinRID.Text = dr["IRWINGlobalID"].ToString();
                }
            }
            // The IRWIN management link is shown when the record is flagged as an error or as
            // quarantined; CSS visibility is used rather than Visible, so the link is always
            // rendered and keeps its place in the layout.
            if (dr["IsErrorPR"].ToString() == "True" || dr["IsQuarantined"].ToString() == "True")
                this.lnkIrwinManagement.Style.Add("visibility", "visible");
            else
                this.lnkIrwinManagement.Style.Add("visibility", "hidden");

            string guid = dr["IRWINGlobalID"].ToString();
            bool flag = false;
            if (dr["IsQuarantined"].ToString() == "True")
                flag = true;
            // The conflict button needs both a non-empty IRWINGlobalID and IsQuarantined "True"; a
            // DBNull global ID stringifies to an empty string and so keeps it hidden.
            if ((guid != null && guid != "") & flag)
                this.lnkConflictBtn.Style.Add("visibility", "visible");
            else
                this.lnkConflictBtn.Style.Add("visibility", "hidden");
            //
            lblDispatch.Text = dr["HomeDispatchCode"].ToString();
            lblDispatch.ToolTip = dr["HomeDispatchName"].ToString();
            lblProvider.Text = dr["ProviderUnitCode"].ToString();
            lblProvider.ToolTip = dr["ProviderUnitName"].ToString();
            lblHomeUnit.Text = dr["HomeUnitCode"].ToString();
            lblHomeUnit.ToolTip = dr["HomeUnitName"].ToString();
            lblQualsUpdated.Text = GetDateString(dr, "QualsUpdatedDate");
            lblReviewDate.Text = GetDateString(dr, "ReviewDate");
            lblJobTitle.Text = dr["JobTitle"].ToString();
            lblEmpStatus.Text = dr["EmploymentStatus"].ToString();
            // These four employment statuses get an " (Integration)" suffix and the cssEmpStatus
            // class; the match is on exact label text, so any other spelling is shown unchanged.
            if (lblEmpStatus.Text == "Permanent Full Time" || lblEmpStatus.Text == "Permanent Part Time"
                || lblEmpStatus.Text == "Seasonal" || lblEmpStatus.Text == "Casual/Emergency Firefighter")
            {
                lblEmpStatus.Text = lblEmpStatus.Text + " (Integration)";
                lblEmpStatus.CssClass = "cssEmpStatus";
            }
            lblAntSepDate.Text = GetDateString(dr, "AntSeparationDate");
            lblFitnessLevel.Text = dr["FitnessLevel"].ToString();
            lblCertifier.Text = dr["CertifierName"].ToString();
            lblEffectiveDate.Text = GetDateString(dr, "EffectiveDate");
            lblExpirationDate.Text = GetDateString(dr, "ExpirationDate");
            lblFitnessComments.Text = dr["FitnessComments"].ToString();
            lblNWCG.Text = dr["NWCGAbbr"].ToString();
            lblOrgLevel1.Text = dr["Org1Abbr"].ToString();
            lblOrgLevel2.Text = dr["Org2Abbr"].ToString();
            lblOrgLevel3.Text = dr["Org3Abbr"].ToString();
            lblOrgLevel4.Text = dr["Org4Abbr"].ToString();
            lblOrgLevel5.Text = dr["Org5Abbr"].ToString();
            lblStation.Text = dr["StationName"].ToString();
            lblStationAddress1.Text = dr["StationAddressLine1"].ToString();
            lblStationAddress2.Text = dr["StationAddressLine2"].ToString();
            lblStationCity.Text = dr["StationCity"].ToString();
            lblStationState.Text = dr["StationState"].ToString();
            lblStationZip.Text = dr["StationZip"].ToString();
            lblHomeAddress.Text = dr["HomeAddressLine"].ToString();
            lblHomeCity.Text = dr["HomeCity"].ToString();
            lblHomeState.Text = dr["HomeState"].ToString();
            lblHomeZip.Text = dr["HomeZip"].ToString();
            lblEmail.Text = dr["Email"].ToString();
            lblWorkPhone1.Text = dr["WorkPhone1"].ToString();
            lblWorkPhone2.Text = dr["WorkPhone2"].ToString();
            lblCellPhone.Text = dr["CellPhone"].ToString();
            lblPager.Text = dr["Pager"].ToString();
            lblFax.Text = dr["Fax"].ToString();
            lblHomePhone.Text = dr["HomePhone"].ToString();
            lblBirthMonthDay.Text = dr["BmdFormatted"].ToString();
            lblSex.Text = dr["Sex"].ToString();
            lblHeight.Text = dr["PersonHeight"].ToString();
            lblWeight.Text = dr["PersonWeight"].ToString();
            lblAllergies.Text = dr["Allergies"].ToString();
            lblMedications.Text = dr["Medications"].ToString();
            lblClothingSize.Text = dr["ClothingSize"].ToString();
            txtEmergencyContactInfo.Text = dr["EmergencyContact"].ToString();
            lblTeamCrew.Text = dr["TeamCrew"].ToString();
            lblJetPort1.Text = dr["JetPort1Abbr"].ToString();
            lblJetPort2.Text = dr["JetPort2Abbr"].ToString();
            lblAvailComments.Text = dr["AvailabilityComment"].ToString();
            
            // Put edit values.
            txtLastName.Text = dr["LastName"].ToString();
            txtFirstName.Text = dr["FirstName"].ToString();
            txtMiddleName.Text = dr["MiddleName"].ToString();
            txtTag.Text = dr["Tag"].ToString();
            txtIQSID.Text = dr["IQSID"].ToString();
            txtClearinghouseID.Text = dr["ClearingHouseID"].ToString();
            ddlDispatch.SelectedValue = dr["HomeDispatchID"].ToString();
            // Dispatch stays editable when there is no ClearingHouseID; with one present it is
            // locked only while the ROSS flag stored in hiddenIsRossActive is "True".
            if (string.IsNullOrEmpty(dr["ClearingHouseID"].ToString()))
            {
                ddlDispatch.Enabled = true;
            }
            else
            {
                if (hiddenIsRossActive.Value == "True")
                {
                    ddlDispatch.Enabled = false;
                }
                else 
                {
                    ddlDispatch.Enabled = true;
                }
            }
            ddlProvider.SelectedValue = dr["ProviderUnitID"].ToString();
            ddlHomeUnit.SelectedValue = dr["HomeUnitID"].ToString();
            txtQualsUpdated.Text = GetDateString(dr, "QualsUpdatedDate");
            txtReviewDate.Text = GetDateString(dr, "ReviewDate");
            txtJobTitle.Text = dr["JobTitle"].ToString();
            ddlEmpStatus.SelectedValue = dr["EmploymentStatusID"].ToString();
            txtAntSepDate.Text = GetDateString(dr, "AntSeparationDate");
            ddlFitnessLevel.SelectedValue = dr["FitnessLevelID"].ToString();
            ddlCertifier.SelectedValue = dr["CertifierID"].ToString();
            txtEffectiveDate.Text = GetDateString(dr, "EffectiveDate");
            txtExpirationDate.Text = GetDateString(dr, "ExpirationDate");
            txtFitnessComments.Text = dr["FitnessComments"].ToString();
            // Setup mode makes ddlNWCG_Selected and the level handlers restore the stored org IDs
            // from the hidden fields below rather than defaults, and makes ddlNWCG_Selected ignore
            // control-raised change events while the mode stays Setup.
            hfOrgMode.Value = "Setup";
            ddlNWCG.SelectedValue = dr["StateNWCGID"].ToString();
            // The person counts as archived when the NWCG ID equals the value of the ARCHIV item
            // saved in Page_Load.
            if (dr["StateNWCGID"].ToString() == hfArchiveID.Value)
            {
                hfIsArchived.Value = "True";
            }
            else
            {
                hfIsArchived.Value = "False";
            }
            // These hidden fields must be filled before the cascade below runs, since each level
            // selects its value from them in Setup mode.
            hfOrgLevel1ID.Value = dr["OrgLevel1ID"].ToString();
            hfOrgLevel2ID.Value = dr["OrgLevel2ID"].ToString();
            hfOrgLevel3ID.Value = dr["OrgLevel3ID"].ToString();
            hfOrgLevel4ID.Value = dr["OrgLevel4ID"].ToString();
            hfOrgLevel5ID.Value = dr["OrgLevel5ID"].ToString();
            // Org filter controls
            ddlNWCG_Selected("Setup", new EventArgs());
            // Contact info. 
            ddlStation.SelectedValue = dr["StationID"].ToString();
            // Station address labels on the edit panel mirror the row here;
            // ddlStation_SelectedIndexChanged refills them from the Stations lookup when the
            // station changes.
            lblStationAddress1Edit.Text = dr["StationAddressLine1"].ToString();
            lblStationAddress2Edit.Text = dr["StationAddressLine2"].ToString();
            lblStationCityEdit.Text = dr["StationCity"].ToString();
            lblStationStateEdit.Text = dr["StationState"].ToString();
            lblStationZipEdit.Text = dr["StationZip"].ToString();
            txtHomeAddress.Text = dr["HomeAddressLine"].ToString();
            txtHomeCity.Text = dr["HomeCity"].ToString();
            txtHomeState.Text = dr["HomeState"].ToString();
            txtHomeZip.Text = dr["HomeZip"].ToString();
            txtEmail.Text = dr["Email"].ToString();
            txtWorkPhone1.Text = dr["WorkPhone1"].ToString();
            txtWorkPhone2.Text = dr["WorkPhone2"].ToString();
            txtCellPhone.Text = dr["CellPhone"].ToString();
            txtPager.Text = dr["Pager"].ToString();
            txtFax.Text = dr["Fax"].ToString();
            txtHomePhone.Text = dr["HomePhone"].ToString();
            txtBirthMonthDay.Text = dr["BmdFormatted"].ToString();
            ddlSex.SelectedValue = dr["Sex"].ToString();
            txtHeight.Text = dr["PersonHeight"].ToString();
            txtWeight.Text = dr["PersonWeight"].ToString();
            txtAllergies.Text = dr["Allergies"].ToString();
            txtMedications.Text = dr["Medications"].ToString();
            txtClothingSize.Text = dr["ClothingSize"].ToString();
            txtEmergencyContactEdit.Text = dr["EmergencyContact"].ToString();
            ddlTeamCrew.SelectedValue = dr["TeamCrewID"].ToString();
            ddlJetPort1.SelectedValue = dr["PrimaryJetPortID"].ToString();
            ddlJetPort2.SelectedValue = dr["SecondaryJetPortID"].ToString();
            txtAvailComments.Text = dr["AvailabilityComment"].ToString();
            // Shows the stored attachment count, e.g. "Attachments (3)"; when the user cannot
            // edit, EnforcePermissions, which Page_Load runs after this, replaces the text with
            // "View Attachments".
            lnkAttachments.Text = "Attachments (" + dr["AttachmentCount"].ToString() + ")";
            showModifiedBy(dr);

            // RefreshAttachments only retitles the attachments popup for this person.
            RefreshAttachments(personid);
        }

        #region jsTree v3.1

        /// <summary>
        /// Used only for when attachments are deleted, edited or added.
        /// It's a way to refresh the lnkAttachments link button with the new count 
        /// without reloading everything.
        /// </summary>
        /// <param name="personId"></param>
        private void LoadAttachmentCount(string personId)
        {
            // Reads the person row again and rewrites only the attachments link with its current
            // AttachmentCount, leaving the other labels untouched.
            OnePersonDetails personRecord = new OnePersonDetails();
            personRecord.MasterKey = personId;
            DataRow dr = personRecord.PersonDataRow;
            lnkAttachments.Text = "Attachments (" + dr["AttachmentCount"].ToString() + ")";
        }

        #endregion

        /// <summary>
        /// Shows the modified-by icon only to auditors, and only when the last change was made by
        /// someone other than the signed-in user. UpdatedDate takes precedence; CreatedDate is used
        /// only when there has been no update, and then creator ID "0" is excluded too. For
        /// example, UpdatedByID "17" with session user "42" and a null UpdatedByName gives a
        /// tooltip of "Modified by unknown or deleted user on" followed by the update date.
        /// </summary>
        private void showModifiedBy(DataRow dr)
        {
            string modifiedBy = "";
            string modifiedDate = "";
            if (dr["UpdatedDate"] != DBNull.Value)
            {
                if (dr["UpdatedByID"].ToString() != SessionUserID)
                {
                    if (dr["UpdatedByName"] != DBNull.Value)
                    {
                        modifiedBy = dr["UpdatedByName"].ToString();
                    }
                    else
                    {
                        modifiedBy = "unknown or deleted user";
                    }
                    modifiedDate = ((DateTime)dr["UpdatedDate"]).ToShortDateString();
                }
            }
            else if (dr["CreatedDate"] != DBNull.Value)
            {
                // A creator ID of "0" is skipped just like the current user, so such records show
                // no icon.
                if (dr["CreatedByID"].ToString() != SessionUserID && dr["CreatedByID"].ToString() != "0")
                {
                    if (dr["CreatedByName"] != DBNull.Value)
                    {
                        modifiedBy = dr["CreatedByName"].ToString();
                    }
                    else
                    {
                        modifiedBy = "unknown or deleted user";
                    }
                    modifiedDate = ((DateTime)dr["CreatedDate"]).ToShortDateString();
                }
            }
            // modifiedBy stays empty when the change was the user's own or no date exists, which
            // hides the icon even for auditors.
            if (SessionAuditor && modifiedBy != "")
            {
                imgModified.Style.Add("display", "inline");
                imgModified.ToolTip = "Modified by " + modifiedBy + " on " + modifiedDate;
                imgModified.AlternateText = imgModified.ToolTip;
            }
            else
            {
                imgModified.Style.Add("display", "none");
            }
        }

        /// <summary>
        /// Returns "" for a null column, since DBNull stringifies as empty; otherwise it casts the
        /// value to DateTime and formats it as a short date in the server culture, so a non-date
        /// value in the column throws InvalidCastException.
        /// </summary>
        private string GetDateString(DataRow dr, string fld)
        {
            if (string.IsNullOrEmpty(dr[fld].ToString()))
            {
                return "";
            }
            else
            {
                return ((DateTime)(dr[fld])).ToShortDateString();
            }
        }

        // ****************
        // EDIT ACTIONS
        // ****************

        /// <summary>
        /// Enforce IQS Roles
        /// </summary>
        private void EnforcePermissions()
        {
            // Without edit rights the edit, add and delete links are hidden and the attachment
            // controls are relabelled for viewing; delete rights are checked only when editing is
            // allowed, because otherwise the delete link is already hidden.
            if (!CanEdit(null))
            {
                lnkEdit.Visible = false;
                lnkAdd.Visible = false;
                lnkDelete.Visible = false;
                lnkAttachments.Text = "View Attachments";
                lnkAttachments.ToolTip = "View Attachments";
                imgAttachments.AlternateText = "View Attachments";
                imgAttachments.ToolTip = "View Attachments";
            }
            else if (!CanDelete(null))
            {
                lnkDelete.Visible = false;
            }
            //
            PagePermissions permissions = new PagePermissions();
            // The master record link is shown only to roles with view permission on the report
            // page that lnkMasterRecord_Click redirects to.
            if (!permissions.CheckPermission(this, 
                "wfr/wfReportsMain.aspx?RFID=2&RC=PMR", 
                SessionRoleName, 
                PagePermissions.Permission.View))
            {
                lnkMasterRecord.Visible = false;
            }
        }

        /// <summary>
        /// This is an AJAX web method.  This function is used to find Persons by name, for use in an
        /// AUTO COMPLETE searching activity.  The backend CS files treat this as an
        /// AdHoc query, and in this case we need to limit the number of records returned.
        /// </summary>
        /// <param name="pid">The partial string to search.</param>
        /// <returns>A JSON string containing All Persons whose name starts 
        ///(at the first of the string) with the input parameter.</returns>
        [WebMethod]
        public static string GetPersonData(string pid)
        {
            // Returns the person record's JSONstring for pid after the view check, with none of
            // the label formatting LoadData applies.
            if (HttpContext.Current != null)
            {
                wfPersonOrg page = (wfPersonOrg)HttpContext.Current.Handler;
                if (page.CanView(URL))
                {
                    OnePersonDetails personRecord = new OnePersonDetails();
                    personRecord.MasterKey = pid;                    
                    string jsonString = personRecord.JSONstring;
                    return jsonString;
                }
                else
                {
                    throw new System.Exception("You do not have permission to view this person's data.");
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// This method is used to set the defaults for org filters when the 
        /// insert button is selected.
        /// </summary>
        protected void SetDefaultOrgs()
        {
            // Pull the appropriate defaults from the session.
            string nwcgid = GetSessionFilterID("0");
            // Uses the session's default NWCG filter when one exists, otherwise the first list
            // entry; assigning SelectedValue a value not among the list items throws
            // ArgumentOutOfRangeException.
            if (nwcgid != null)
            {
                ddlNWCG.SelectedValue = nwcgid;
            }
            else
            {
                // Select the first entry.
                ddlNWCG.SelectedIndex = 0;
            }
            // Insert mode makes every level handler take its default from GetSessionFilterID with
            // the level number, e.g. "3" for level 3, instead of from the hidden fields.
            hfOrgMode.Value = "Insert";
            ddlNWCG_Selected("Insert", null);
        }

        /// <summary>
        /// This event handler is used to re-load the org lists.
        /// This is needed when changes are made in other pages.
        /// Simulate clicking the NWCG unit Level to get the other
        /// levels loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnRefreshOrgs_Clicked(object sender, EventArgs e)
        {
            // Rebuilds all org lists in Setup mode, reselecting the IDs held in hfOrgLevel1ID to
            // hfOrgLevel5ID, so the lists are reloaded while the person's stored choices are kept.
            ddlNWCG_Selected("Setup", null);
        }

        /// <summary>
        /// Rebinds level 1 from the selected NWCG value and chooses its selection from the mode in
        /// sender. Setup restores hfOrgLevel1ID, Insert takes the session default, an archived
        /// record keeps the previous level-1 choice, and a one-item list is auto-selected.
        /// Otherwise a blank first item is added and levels 2 to 5 are cleared. Each selected value
        /// then cascades to the next level's handler.
        /// </summary>
        protected void ddlNWCG_Selected(object sender, EventArgs e)
        {
            // Control-raised events pass the dropdown as sender, and its ToString is the type
            // name, not "Setup"; so while hfOrgMode is Setup, only the code-driven Setup call gets
            // through.
            if (hfOrgMode.Value == "Setup" && sender.ToString() != "Setup")
            {
                return;
            }
            // Save the selected OLA.
            string id0 = ddlNWCG.SelectedValue;
            // Save this value.
            string id1 = ddlOrgLevel1.SelectedValue;
            // Create a OLA Level 1 dataview and load controls.
            OlaFilters1 olaFilters = (OlaFilters1)GetCacheOlaFilterList("OlaOptions1", SessionUserID, id0, "", "", "", "", "");
            // Level-1 options are requested with the session user and the NWCG ID, leaving the
            // deeper parent IDs blank.
            DataView dv = olaFilters.GetOptionView();
            this.ddlOrgLevel1.DataSource = dv;
            this.ddlOrgLevel1.DataBind();
            AddFilterToolTips(ddlOrgLevel1, dv);
            //
            if (sender.ToString() == "Setup")
            {
                // Setup restores the stored level-1 ID and passes "Setup" down, so one call
                // restores all five levels.
                ddlOrgLevel1.SelectedValue = hfOrgLevel1ID.Value;
                ddlOrg1_Selected(sender, e);
                ddlOrgLevel1.Enabled = true;
            }
            else if (sender.ToString() == "Insert")
            {
                // Insert takes the level-1 session default and passes "Insert" on, so every lower
                // level also uses its own session default.
                string defaultID = GetSessionFilterID("1");
                ddlOrgLevel1.SelectedValue = defaultID;
                ddlOrg1_Selected(sender, e);
                ddlOrgLevel1.Enabled = true;
            }
            else if (hfIsArchived.Value == "True")
            {
                // id1 was captured before rebinding, so an archived record keeps the previous
                // level-1 choice across the rebind; no cascade is triggered, and the lower levels
                // stay as they were.
                ddlOrgLevel1.SelectedValue = id1;
                ddlOrgLevel1.Enabled = true;
            }
            else if (ddlOrgLevel1.Items.Count == 1)
            {
                // With one option it is selected and cascaded with sender "Single", so the next
                // level applies the same one-option or blank-first rules.
                ddlOrgLevel1.SelectedIndex = 0;
                ddlOrg1_Selected("Single", e);
                ddlOrgLevel1.Enabled = true;
            }
            else
            {
                // Clear ALL, its lower dependents.
                ddlOrgLevel1.Items.Insert(0, "");
                // The blank item at index 0 forces an explicit choice; each level handler removes
                // such a blank first item before reading the selection.
                ddlOrgLevel1.SelectedIndex = 0;
                ddlOrgLevel1.Enabled = true;
                ClearOrgLevel2();
            }
            // Focus moves to level 1 after every rebuild, whether a user or code started it.
            ddlOrgLevel1.Focus();
        }

        /// <summary>
        /// Removes the blank placeholder from level 1, rebinds level 2 from the NWCG and level-1
        /// IDs, and picks level 2's selection by the same rules as ddlNWCG_Selected. The
        /// differences are that archived records get no special case and that a level-1 value of
        /// "2" forces level 2 to "3" and locks it.
        /// </summary>
        protected void ddlOrg1_Selected(object sender, EventArgs e)
        {
            if (ddlOrgLevel1.Items[0].ToString() == "") ddlOrgLevel1.Items.RemoveAt(0);
            // Put the Level 2 org bar dropdown list back in place.
            // First get the NWCG setting.
            string id0 = ddlNWCG.SelectedValue;
            // Get the current setting.
            string id1 = ddlOrgLevel1.SelectedValue;
            // Create a OLA Level 1 dataview and load controls.
            OlaFilters2 olaFilters = (OlaFilters2)GetCacheOlaFilterList("OlaOptions2",
                                                                        SessionUserID,
                                                                        id0,
                                                                        id1,
                                                                        "",
                                                                        "",
                                                                        "",
                                                                        "");
            DataView dv = olaFilters.GetOptionView();
            this.ddlOrgLevel2.DataSource = dv;
            this.ddlOrgLevel2.DataBind();
            AddFilterToolTips(ddlOrgLevel2, dv);
            // Now decide what action to take:  single entry - select it, default - select it.
            if (id1 == "2")
            {
                // Forced choices chain down the levels: level-1 "2" selects "3" at level 2, which
                // makes level 3 select "4", level 4 select "5" and level 5 select "6", and each
                // forced list is disabled; every forced value must exist in its rebound list.
                ddlOrgLevel2.SelectedValue = "3";
                ddlOrg2_Selected(sender, e);
                ddlOrgLevel2.Enabled = false;
            }
                else if (sender.ToString() == "Setup")
                {
                    // Same Setup restore for level 2, from hfOrgLevel2ID, with "Setup" passed on
                    // to level 3.
                    ddlOrgLevel2.SelectedValue = hfOrgLevel2ID.Value;
                    ddlOrg2_Selected(sender, e);
                    ddlOrgLevel2.Enabled = true;
                }
                else if (sender.ToString() == "Insert")
                {
                    string defaultID = GetSessionFilterID("2");
                    ddlOrgLevel2.SelectedValue = defaultID;
                    ddlOrg2_Selected(sender, e);
                    ddlOrgLevel2.Enabled = true;
                }
                else if (ddlOrgLevel2.Items.Count == 1)
                {
                    // A single level-2 option is selected and cascaded as "Single", whatever mode
                    // reached this level.
                    ddlOrgLevel2.SelectedIndex = 0;
                    ddlOrg2_Selected("Single", e);
                    ddlOrgLevel2.Enabled = true;
                }
                else
                {
                    // Clear ALL, its lower dependents.
                    ddlOrgLevel2.Items.Insert(0, "");
                    ddlOrgLevel2.SelectedIndex = 0;
                    ddlOrgLevel2.Enabled = true;
                    // ClearOrgLevel3 empties and disables levels 3 to 5, so nothing below stays
                    // selected under an unchosen level 2.
                    ClearOrgLevel3();
                }
                // Give up focus to next control.
                ddlOrgLevel2.Focus();
        }

        /// <summary>
        /// Same pattern one level down: rebinds level 3 from the NWCG, level-1 and level-2 IDs and
        /// forces "4" when level 2 is "3".
        /// </summary>
        protected void ddlOrg2_Selected(object sender, EventArgs e)
        {
            if (ddlOrgLevel2.Items[0].ToString() == "") ddlOrgLevel2.Items.RemoveAt(0);
            // Put the Level 3 org bar dropdown list back in place.
            // First get the NWCG setting.
            string id0 = ddlNWCG.SelectedValue;
            // Get the current Level 1 setting.
            string id1 = ddlOrgLevel1.SelectedValue;
            string id2 = ddlOrgLevel2.SelectedValue;
            OlaFilters3 olaFilters = (OlaFilters3)GetCacheOlaFilterList("OlaOptions3",
                                                                        SessionUserID,
                                                                        id0,
                                                                        id1,
                                                                        id2,
                                                                        "",
                                                                        "",
                                                                        "");
            DataView dv = olaFilters.GetOptionView();
            this.ddlOrgLevel3.DataSource = dv;
            this.ddlOrgLevel3.DataBind();
            AddFilterToolTips(ddlOrgLevel3, dv);
            //
            if (id2 == "3")
            {
                // This lock applies whether "3" was forced from above or picked by the user at
                // level 2.
                ddlOrgLevel3.SelectedValue = "4";
                ddlOrg3_Selected(sender, e);
                ddlOrgLevel3.Enabled = false;
            }
                else if (sender.ToString() == "Setup")
                {
                    ddlOrgLevel3.SelectedValue = hfOrgLevel3ID.Value;
                    ddlOrg3_Selected(sender, e);
                    ddlOrgLevel3.Enabled = true;
                }
                else if (sender.ToString() == "Insert")
                {
                    string defaultID = GetSessionFilterID("3");
                    ddlOrgLevel3.SelectedValue = defaultID;
                    ddlOrg3_Selected(sender, e);
                    ddlOrgLevel3.Enabled = true;
                }
                else if (ddlOrgLevel3.Items.Count == 1)
                {
                    ddlOrgLevel3.SelectedIndex = 0;
                    ddlOrg3_Selected("Single", e);
                    ddlOrgLevel3.Enabled = true;
                }
                else
                {
                    // Clear ALL, its lower dependents.
                    ddlOrgLevel3.Items.Insert(0, "");
                    ddlOrgLevel3.SelectedIndex = 0;
                    ddlOrgLevel3.Enabled = true;
                    ClearOrgLevel4();
                }
                // Give up focus to next control.
                ddlOrgLevel3.Focus();
        }

        /// <summary>
        /// Rebinds level 4 from the four IDs above it; a level-3 value of "4" forces "5" and locks
        /// level 4.
        /// </summary>
        protected void ddlOrg3_Selected(object sender, EventArgs e)
        {
            if (ddlOrgLevel3.Items[0].ToString() == "") ddlOrgLevel3.Items.RemoveAt(0);
            // Put the Level 4 org bar dropdown list back in place.
            // First get the NWCG setting.
            string id0 = ddlNWCG.SelectedValue;
            // Get the current Level 1 setting.
            string id1 = ddlOrgLevel1.SelectedValue;
            // Get the current Level 2 setting.
            string id2 = ddlOrgLevel2.SelectedValue;
            string id3 = ddlOrgLevel3.SelectedValue;
            OlaFilters4 olaFilters = (OlaFilters4)GetCacheOlaFilterList("OlaOptions4",
                                                                        SessionUserID,
                                                                        id0,
                                                                        id1,
                                                                        id2,
                                                                        id3,
                                                                        "",
                                                                        "");
            DataView dv = olaFilters.GetOptionView();
            this.ddlOrgLevel4.DataSource = dv;
            this.ddlOrgLevel4.DataBind();
            AddFilterToolTips(ddlOrgLevel4, dv);
            if (id3 == "4")
            {
                ddlOrgLevel4.SelectedValue = "5";
                ddlOrg4_Selected(sender, e);
                ddlOrgLevel4.Enabled = false;
            }
                else if (sender.ToString() == "Setup")
                {
                    ddlOrgLevel4.SelectedValue = hfOrgLevel4ID.Value;
                    ddlOrg4_Selected(sender, e);
                    ddlOrgLevel4.Enabled = true;
                }
                else if (sender.ToString() == "Insert")
                {
                    string defaultID = GetSessionFilterID("4");
                    ddlOrgLevel4.SelectedValue = defaultID;
                    ddlOrg4_Selected(sender, e);
                    ddlOrgLevel4.Enabled = true;
                }
                else if (ddlOrgLevel4.Items.Count == 1)
                {
                    ddlOrgLevel4.SelectedIndex = 0;
                    ddlOrg4_Selected("Single", e);
                    ddlOrgLevel4.Enabled = true;
                }
                else
                {
                    // Clear ALL, its lower dependents.
                    ddlOrgLevel4.Items.Insert(0, "");
                    ddlOrgLevel4.SelectedIndex = 0;
                    ddlOrgLevel4.Enabled = true;
                    ClearOrgLevel5();
                }
                ddlOrgLevel4.Focus();
        }

        /// <summary>
        /// Rebinds level 5 from all five parent IDs; unlike the upper handlers, its blank-first
        /// branch clears nothing, since no level lies below.
        /// </summary>
        protected void ddlOrg4_Selected(object sender, EventArgs e)
        {
            if (ddlOrgLevel4.Items[0].ToString() == "") ddlOrgLevel4.Items.RemoveAt(0);
            // Put the Level 5 org bar dropdown list back in place.
            // First get the NWCG setting.
            string id0 = ddlNWCG.SelectedValue;
            // Get the current Level 1 setting.
            string id1 = ddlOrgLevel1.SelectedValue;
            // Get the current Level 2 setting.
            string id2 = ddlOrgLevel2.SelectedValue;
            string id3 = ddlOrgLevel3.SelectedValue;
            string id4 = ddlOrgLevel4.SelectedValue;
            OlaFilters5 olaFilters = (OlaFilters5)GetCacheOlaFilterList("OlaOptions5",
                                                                        SessionUserID,
                                                                        id0,
                                                                        id1,
                                                                        id2,
                                                                        id3,
                                                                        id4,
                                                                        "");
            DataView dv = olaFilters.GetOptionView();
            this.ddlOrgLevel5.DataSource = dv;
            this.ddlOrgLevel5.DataBind();
            AddFilterToolTips(ddlOrgLevel5, dv);
            //
            if (id4 == "5")
            {
                // A level-4 value of "5" forces "6", which ends the forced chain at level 5.
                ddlOrgLevel5.SelectedValue = "6";
                ddlOrg5_Selected(sender, e);
                ddlOrgLevel5.Enabled = false;
            }
                else if (sender.ToString() == "Setup")
                {
                    ddlOrgLevel5.SelectedValue = hfOrgLevel5ID.Value;
                    ddlOrg5_Selected(sender, e);
                    ddlOrgLevel5.Enabled = true;
                }
                else if (sender.ToString() == "Insert")
                {
                    string defaultID = GetSessionFilterID("5");
                    ddlOrgLevel5.SelectedValue = defaultID;
                    ddlOrg5_Selected(sender, e);
                    ddlOrgLevel5.Enabled = true;
                }
                else if (ddlOrgLevel5.Items.Count == 1)
                {
                    ddlOrgLevel5.SelectedIndex = 0;
                    ddlOrg5_Selected("Single", e);
                    ddlOrgLevel5.Enabled = true;
                }
                else
                {
                    // Clear ALL, its lower dependents.
                    ddlOrgLevel5.Items.Insert(0, "");
                    ddlOrgLevel5.SelectedIndex = 0;
                    ddlOrgLevel5.Enabled = true;
                }
                ddlOrgLevel5.Focus();
        }

        /// <summary>
        /// Last step of every cascade path that selects a level-5 value: after dropping any blank
        /// placeholder, it recomputes whether Archive may be used for the chosen org path.
        /// </summary>
        protected void ddlOrg5_Selected(object sender, EventArgs e)
        {
            if (ddlOrgLevel5.Items[0].ToString() == "") ddlOrgLevel5.Items.RemoveAt(0);
            SetArchiveButton();
        }

        /// <summary>
        /// Each Clear method empties and disables its own level and then the ones below it, so
        /// ClearOrgLevel2 resets levels 2 to 5.
        /// </summary>
        protected void ClearOrgLevel2()
        {
            ddlOrgLevel2.Items.Clear();
            ddlOrgLevel2.Enabled = false;
            ClearOrgLevel3();
        }

        protected void ClearOrgLevel3()
        {
            ddlOrgLevel3.Items.Clear();
            ddlOrgLevel3.Enabled = false;
            ClearOrgLevel4();
        }

        protected void ClearOrgLevel4()
        {
            ddlOrgLevel4.Items.Clear();
            ddlOrgLevel4.Enabled = false;
            ClearOrgLevel5();
        }

        protected void ClearOrgLevel5()
        {
            ddlOrgLevel5.Items.Clear();
            ddlOrgLevel5.Enabled = false;
        }

        /// <summary>
        /// Manage the Archive button when this page is loading.  If the SessionRole is 
        /// "Manager" then the filters and the person's current OLA would indicate 
        /// whether this functionality is enabled or not.  If the Session Role is
        /// not "Manager", then activate this only if the Session OLAs have "Archive.
        /// </summary>
        private void SetArchiveButton()
        {
            // Role names are compared in upper case, so "Manager" in any casing enables Archive
            // whatever org path is selected.
            if (SessionRoleName.ToUpper() == "MANAGER")
            {
                this.btnArchive.Enabled = true;
            }
            else
            {
                string id1 = ddlOrgLevel1.SelectedValue;
                string id2 = ddlOrgLevel2.SelectedValue;
                string id3 = ddlOrgLevel3.SelectedValue;
                string id4 = ddlOrgLevel4.SelectedValue;
                string id5 = ddlOrgLevel5.SelectedValue;
                //
                UserOlas userOlas = new UserOlas();
                userOlas.MasterKey = SessionUserID;
                // Other roles get Archive only when UserOlas for the session user approves the
                // five selected level IDs; an empty list gives SelectedValue as an empty string,
                // and that is what is passed.
                if (userOlas.CanArchive(id1, id2, id3, id4, id5))
                {
                    this.btnArchive.Enabled = true;
                }
                else
                {
                    this.btnArchive.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Fills the read-only station address labels from the Stations lookup for the chosen ID,
        /// or blanks them all when the chosen value is empty.
        /// </summary>
        protected void ddlStation_SelectedIndexChanged(Object sender, EventArgs e)
        {
            string stationid = ddlStation.SelectedValue;
            Stations station = new Stations();
            if (!String.IsNullOrEmpty(stationid))
            {
                lblStationAddress1Edit.Text = station.AddressLine1(stationid);
                lblStationAddress2Edit.Text = station.AddressLine2(stationid);
                lblStationCityEdit.Text = station.City(stationid);
                lblStationStateEdit.Text = station.State(stationid);
                lblStationZipEdit.Text = station.PostalCode(stationid);
            }
            else
            {
                lblStationAddress1Edit.Text = "";
                lblStationAddress2Edit.Text = "";
                lblStationCityEdit.Text = "";
                lblStationStateEdit.Text = "";
                lblStationZipEdit.Text = "";
            }
        }

        #region "CRUD Methods"

        /// <summary>
        /// This is an AJAX call that updates a specific person record in the database.
        /// </summary>
        /// <param name="uid">User ID of the person doing the update.</param>
        /// <param name="pid">This is the record ID in the Person table to be updated.</param>
        /// <returns>JSON string with the success or failure of the operation.</returns>
        [WebMethod]
        public static string UpdatePerson(string uid,
                                          string pid,
                                          string lname,
                                          string fname,
                                          string mname,
                                          string tag,
                                          string iqsid,
                                          string bross,
                                          string dispid,
                                          string provid,
                                          string huid,
                                          string qualsdate,
                                          string reviewdate,
                                          string jobtitle,
                                          string empid,
                                          string sepdate,
                                          string fitid,
                                          string certid,
                                          string effdate,
                                          string expdate,
                                          string fitcomments,
                                          string nwcgid,
                                          string org1,
                                          string org2,
                                          string org3,
                                          string org4,
                                          string org5,
                                          string stationid,
                                          string hmaddr,
                                          string hmcity,
                                          string hmstate,
                                          string hmzip,
                                          string email,
                                          string wkphn1,
                                          string wkphn2,
                                          string cellphn,
                                          string pager,
                                          string fax,
                                          string hmphn,
                                          string bmdFormatted,
                                          string bmd,
                                          string sex,
                                          string hgt,
                                          string wgt,
                                          string allerg,
                                          string meds,
                                          string clsize,
                                          string emgcyctct,
                                          string teamid,
                                          string port1id,
                                          string port2id,
                                          string cmmnt)
        {
            // Saves the posted fields through PersonDetails, then pushes the update to IRWIN if
            // the saved person is active there. A pid of "0" means a new record, and the return
            // code then becomes the new ID. The reply is hand-built JSON in one of three forms:
            // success with personid, guid, IRWINRID and IsQuarantined; success with integration
            // "failed" when the IRWIN push threw; or failure with the data layer's message when
            // the return code is -1.
            if (HttpContext.Current != null)
            {
                wfPersonOrg page = (wfPersonOrg)HttpContext.Current.Handler;
                // Without edit permission an exception is thrown, which reaches the AJAX caller as
                // a failed call.
                if (page.CanEdit(URL))
                {
                    PersonDetails person = new PersonDetails();
                    // The saving user is taken from the server session.
                    person.UserID = page.SessionUserID;
                    person.ItemID = pid;
                    person.LastName = lname;
                    person.FirstName = fname;
                    person.MiddleName = mname;
                    person.Tag = tag;
                    person.IqsID = iqsid;
                    person.IsRossPerson = bross;
                    person.DispatchID = dispid;
                    person.ProviderID = provid;
                    person.HomeUnitID = huid;
                    person.QualsUpdated = qualsdate;
                    person.ReviewDate = reviewdate;
                    person.JobTitle = jobtitle;
                    person.EmploymentStatusID = empid;
                    person.AntSeparationDate = sepdate;
                    person.FitnessLevelID = fitid;
                    person.CertifierID = certid;
                    person.EffectiveDate = effdate;
                    person.ExpirationDate = expdate;
                    person.FitnessComments = fitcomments;
                    person.StateNWCGID = nwcgid;
                    person.OrgLevel1ID = org1;
                    person.OrgLevel2ID = org2;
                    person.OrgLevel3ID = org3;
                    person.OrgLevel4ID = org4;
                    person.OrgLevel5ID = org5;
                    person.StationID = stationid;
                    person.HomeAddressLine1 = hmaddr;
                    person.HomeCity = hmcity;
                    person.HomeState = hmstate;
                    person.HomeZip = hmzip;
                    person.Email = email;
                    // Phone numbers pass through StringUtility.trimPhoneNumber before saving;
                    // every other field is handed on as posted.
                    person.WorkPhone1 = StringUtility.trimPhoneNumber(wkphn1);
                    person.WorkPhone2 = StringUtility.trimPhoneNumber(wkphn2);
                    person.CellPhone = StringUtility.trimPhoneNumber(cellphn);
                    person.Pager = StringUtility.trimPhoneNumber(pager);
                    person.Fax = StringUtility.trimPhoneNumber(fax);
                    person.HomePhone = StringUtility.trimPhoneNumber(hmphn);
                    person.BmdFormatted = bmdFormatted;
                    person.BirthMonthDay = bmd;
                    person.Sex = sex;
                    person.PersonHeight = hgt;
                    person.PersonWeight = wgt;
                    person.Allergies = allerg;
                    person.Medications = meds;
                    person.ClothingSize = clsize;
                    person.EmergencyContact = emgcyctct;
                    person.TeamCrewID = teamid;
                    person.JetPort1ID = port1id;
                    person.JetPort2ID = port2id;
                    person.AvailabilityComment = cmmnt;
                    // Update reports through ReturnCode and ErrorMessage rather than by throwing:
                    // -1 means failure and any other value counts as success.
                    person.Update();
                    int rc = person.ReturnCode;
                    string msg = person.ErrorMessage;
                    if (rc != -1)
                    {
                        var message = String.Empty;
                        // For an insert the new ID comes back as the return code, e.g. pid "0"
                        // with rc 4521 becomes "4521", so the IRWIN push and the reply refer to
                        // the saved record.
                        if (pid == "0")
                        {
                            pid = rc.ToString();
                        }
                        //check to see if the record is shared in IRWIN otherwise the update to IRWIN will crash
                        var personRecord = new OnePersonDetails() { MasterKey = pid };
                        Guid? irwinRID = null;
                        // An empty or null IRWINGlobalID leaves irwinRID null; Guid.Parse throws
                        // FormatException for a value that is not a GUID.
                        if (personRecord.IRWINGlobalID != null && personRecord.IRWINGlobalID != "")
                        {
                            irwinRID = Guid.Parse(personRecord.IRWINGlobalID);
                        }

                        // IsActiveInIrwin decides whether the IRWIN push is attempted at all;
                        // otherwise the record is saved locally only and the reply's message stays
                        // empty.
                        if (personRecord.IsActiveInIrwin())
                        {
                            // The IRWIN control service is created for the user ID held in
                            // Session["UserID"], converted to int.
                            var controlService = new IRWINControlServiceFactory(System.Convert.ToInt32(page.Session["UserID"]), new ApplicationTokenProvider(), null, null, null, null).CreateControlService();
                            try
                            {
                                // A non-null returned ID becomes IRWINRID in the reply and sets
                                // the success message; a null one leaves the message empty and,
                                // since irwinRID is overwritten, sends IRWINRID as an empty
                                // string.
                                var updatedIrwinId = controlService.UpdatePersonResourceForIRWIN(System.Convert.ToInt32(pid));
                                irwinRID = updatedIrwinId;
                                //there must be a customized message generated in front-end to satisfy the integration team's wishes
                                if (updatedIrwinId != null)
                                {
                                    message = "The person was successfully updated in IRWIN.";
                                }
                            }
                            catch (Exception ex)
                            {
                                // The local save has already happened, so the reply still reports
                                // success but marks integration as failed and carries the
                                // exception message.
                                msg = ex.Message;

                                return "{\"success\": true, \"integration\":\"failed\", \"message\": \"" + msg + "\", \"personid\":\"" + pid + "\", \"guid\":\"" + new OnePersonDetails() { MasterKey = pid }.GUID + "\"}";
                            }
                        }

                        // Each OnePersonDetails here reloads the record by pid to read its GUID
                        // and quarantine state after the save and any IRWIN push.
                        return "{\"success\": true, \"status\":\"Success\",\"message\": \"" + message + "\", \"personid\":\"" + pid + "\", \"guid\":\"" + new OnePersonDetails() { MasterKey = pid }.GUID + "\", \"IRWINRID\":\"" + irwinRID + "\", \"IsQuarantined\":\"" + new OnePersonDetails() { MasterKey = pid }.IsQuarantined.ToString() + "\"}";
                    }
                    else
                    {
                        return "{\"success\": false, \"status\":\"Fail\", \"message\": \"" + msg + "\"}";
                    }
                }
                else
                {
                    throw new System.Exception("You do not have permission to edit this person's data.");
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Asks the IRWIN control service whether the person is on assignment and replies with
        /// isOnAssignment as "True" or "False"; a blank pid answers "False" without calling the
        /// service. Requires edit permission.
        /// </summary>
        [WebMethod]
        public static string IsPersonOnAssignment(string pid)
        {
            if (HttpContext.Current != null)
            {
                wfPersonOrg page = (wfPersonOrg)HttpContext.Current.Handler;
                if (page.CanEdit(URL))
                {
                    if (!String.IsNullOrWhiteSpace(pid))
                    {
                        var controlService = new IRWINControlServiceFactory(
                                     Convert.ToInt32(page.Session["UserID"]), new ApplicationTokenProvider(), null, null, null, null).CreateControlService();
                        // Convert.ToInt32 throws FormatException for a non-numeric pid.
                        var isOnAssignment = controlService.IsPersonOnAssignment(Convert.ToInt32(pid));

                        return "{\"isOnAssignment\": \"" + isOnAssignment.ToString() + "\"}";
                    }
                    else
                    {
                        return "{\"isOnAssignment\": \"False\"}";
                    }
                }
                else
                {
                    throw new System.Exception("You do not have permission to edit this person's data.");
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Refuses with a Fail status while the person is on assignment; otherwise it runs the
        /// IRWIN delete validation and then deletes locally, where return code 1 is the only
        /// success.
        /// </summary>
        [WebMethod]
        public static string DeletePerson(string pid)
        {
            if (HttpContext.Current != null)
            {
                wfPersonOrg page = (wfPersonOrg)HttpContext.Current.Handler;

                if (page.CanDelete(URL))
                {
                    var controlService = new IRWINControlServiceFactory(Convert.ToInt32(page.Session["UserID"]), new ApplicationTokenProvider(), null, null, null, null).CreateControlService();
                    // The assignment check comes first, so nothing changes in IRWIN or locally for
                    // a person still on assignment.
                    if (controlService.IsPersonOnAssignment(Convert.ToInt32(pid)))
                    {
                        var assignmentMsg = "This person cannot be deleted due to being on assignment. Please try again after they have returned from assignment.";
                        return "{\"status\":\"Fail\", \"message\": \"" + assignmentMsg + "\"}";
                    }

                    //CONFLICT QUARANTINE DELETE
                    controlService.ValidatePersonResourceForIRWIN(Convert.ToInt32(pid), 0, null, "Delete", null, null, false);

                    // The local delete runs after the IRWIN validation call, so if that call
                    // throws, nothing is deleted here.
                    PersonDetails person = new PersonDetails();
                    person.Delete(pid);
                    int rc = person.ReturnCode;
                    string msg = person.ErrorMessage;
                    if (rc == 1)
                    {
                        return "{\"status\":\"Success\"}";
                    }
                    else
                    {
                        // The failure reply appends a note about the integration system to the
                        // data layer's message.
                        msg += " This person and his/her qualification may be deleted on integration system.";
                        return "{\"status\":\"Fail\", \"message\": \"" + msg + "\"}";
                    }
                }
                else
                {
                    throw new System.Exception("You do not have permission to delete this person.");
                }
            }
            else
            {
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Within the Popup is a button control.  Hitting the button triggers an
        /// event that (1) refreshes the title of the modal popup for a new (different)
        /// person, and (2) reloads the attachments for the person.
        /// </summary>
        protected void btnRefreshAttachments_Clicked(Object sender, EventArgs e)
        {
            // Uses hfPersonID because MyPersonID is not restored on postbacks.
            RefreshAttachments(hfPersonID.Value);
        }

        /// <summary>
        /// Refresh the title of the popup dialog.
        /// </summary>
        /// <param name="personID"></param>
        protected void RefreshAttachments(string personID)
        {
            // Retitles the attachments popup with the person's FullNameTag and calls RefreshTitle
            // so the header shows the new text.
            OnePersonDetails personRecord = new OnePersonDetails();
            personRecord.MasterKey = personID;
            this.mpeAttachmentsHeader.PopupTitle = "Supporting Documentation: " + personRecord.FullNameTag;
            this.mpeAttachmentsHeader.RefreshTitle();
        }

        protected void ReloadAttachments(string personID)
        {
        }

        /// <summary>
        /// Builds the jsTree data for a person's attachments. Every folder becomes a nested node
        /// with id "F_" plus its folder ID. Each file is then placed at the top level when it has
        /// no folder, or else inside its folder, and the counts of that folder and its ancestors
        /// are raised. AddFolderCount then appends the counts to folder names, and the whole list
        /// is serialized with Json.NET.
        /// </summary>
        [WebMethod]
        public static string LoadAttachments(string personId)
        {
            if (HttpContext.Current != null)
            {
                wfPersonOrg page = (wfPersonOrg)HttpContext.Current.Handler;
                if (page.CanView(URL))
                {
                    AttachmentFolders attachmentFolders = new AttachmentFolders();
                    DataTable dtAttachmentFolders = attachmentFolders.GetDataView().ToTable();

                    // GetFolders builds AttachmentFolder objects from the folder table, and
                    // CreateAttachmentJSON walks each one's ChildFolders recursively.
                    List<AttachmentFolder> folders = AttachmentFolder.GetFolders(dtAttachmentFolders);

                    List<AttachmentJSON> allAttachments = new List<AttachmentJSON>();
                    foreach (AttachmentFolder folder in folders)
                    {
                        allAttachments.Add(CreateAttachmentJSON(folder));
                    }

                    PersonFiles personAttachments = new PersonFiles();
                    personAttachments.MasterKey = personId;
                    DataView dvAttachments = personAttachments.GetGridDataView();
                    // Rows are read from the view's Table, so any sort or filter set on the view
                    // does not apply here.
                    foreach (DataRow dr in dvAttachments.Table.Rows)
                    {
                        // Rows with a null or "-1" PersonFileID are skipped as having no file.
                        if (dr["PersonFileID"] != DBNull.Value && !dr["PersonFileID"].ToString().Equals("-1")) //if file exists
                        {
                            string fileFolder = null;
                            if (dr["FolderID"] != DBNull.Value)
                            {
                                fileFolder = dr["FolderID"].ToString();
                            }
                            // A file node gets an href to the download page with its PersonFileID
                            // in a_attr and a count of 1; folder nodes never get an a_attr entry,
                            // which is how AddFileToAttachmentFolder tells the two apart.
                            AttachmentJSON eachAttachment = new AttachmentJSON()
                            {
                                text = dr["FileName"].ToString(),
                                mimeType = dr["MimeType"].ToString(),
                                id = dr["PersonFileID"].ToString(),
                                folder = fileFolder,
                                icon = "../images/edit.gif",
                                a_attr =
                                {
                                    {
                                        "href",
                                        "../wfDownloadFile.aspx?PersonFileID=" + dr["PersonFileID"].ToString()
                                    }
                                },
                                count = 1
                            };
                            // Files without a folder sit at the top level beside the folder nodes.
                            if (fileFolder == null)
                            {
                                allAttachments.Add(eachAttachment);
                            }
                            else
                            {
                                // allAttachments is passed twice, once as the list to search and
                                // once as the full tree used to find parent folders; a file whose
                                // FolderID matches no folder node is not added anywhere.
                                AddFileToAttachmentFolder(allAttachments, eachAttachment, allAttachments);
                            }
                        }
                    }

                    // Must run after every file has been placed, because it reads the final
                    // counts.
                    AddFolderCount(allAttachments);

                    return JsonConvert.SerializeObject(allAttachments);
                }
                else
                {
                    throw new System.Exception("You do not have permission to view this person's data."); 
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Renames a file and optionally moves it; a blank folderId or "#" leaves FolderID unset on
        /// the object passed to Update. Returns the data layer's return code as text and requires
        /// edit permission.
        /// </summary>
        [WebMethod]
        public static string UpdateFile(string fileId, string newFileName, string folderId)
        {
            if (HttpContext.Current != null)
            {
                wfPersonOrg page = (wfPersonOrg)HttpContext.Current.Handler;
                if (page.CanEdit(URL))
                {
                    TorveLia.PersonFile file = new TorveLia.PersonFile();
                    file.ItemID = fileId;
                    file.FileName = newFileName;
                    if (!String.IsNullOrWhiteSpace(folderId) && folderId != "#")
                    {
                        file.FolderID = folderId;
                    }
                    file.Update();
                    return file.ReturnCode.ToString();
                }
                else
                {
                    throw new System.Exception("You do not have permission to edit this person's data.");

                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Deletes one attachment by ID after the delete permission check and returns the data
        /// layer's return code as text.
        /// </summary>
        [WebMethod]
        public static string DeleteFile(string fileId)
        {
            if (HttpContext.Current != null)
            {
                wfPersonOrg page = (wfPersonOrg)HttpContext.Current.Handler;
                if (page.CanDelete(URL))
                {
                    TorveLia.PersonFile file = new TorveLia.PersonFile();
                    file.ItemID = fileId;
                    file.Delete(fileId);
                    return file.ReturnCode.ToString();
                }
                else
                {
                    throw new System.Exception("You do not have permission to delete this person's data.");
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Converts a folder, and recursively its child folders, into nodes whose id is "F_" plus
        /// the folder ID, e.g. folder 7 becomes "F_7", so a folder and a file with the same number
        /// get different ids. The folder property holds the parent ID without the prefix, and
        /// children always starts as a list so files can be added later.
        /// </summary>
        private static AttachmentJSON CreateAttachmentJSON(AttachmentFolder folder)
        {
            AttachmentJSON attachmentFolder = new AttachmentJSON()
            {
                text = folder.FolderName,
                id = "F_" + folder.FolderID.ToString(),
                folderId = folder.FolderID.ToString()
            };
            if (folder.ParentFolderID.HasValue)
            {
                attachmentFolder.folder = folder.ParentFolderID.ToString();
            }
            attachmentFolder.children = new List<AttachmentJSON>();
            foreach (AttachmentFolder childFolder in folder.ChildFolders)
            {
                attachmentFolder.children.Add(CreateAttachmentJSON(childFolder));
            }

            return attachmentFolder;
        }

        /// <summary>
        /// Depth-first search for the node whose id is "F_" plus the file's folder, with the a_attr
        /// check skipping file nodes. On a match it adds the file, raises that folder's count and,
        /// through AdjustParentFolderCounts, each ancestor's count, then stops scanning that level.
        /// </summary>
        private static void AddFileToAttachmentFolder(List<AttachmentJSON> folders, AttachmentJSON file, List<AttachmentJSON> fullListOfFolders)
        {
            foreach (AttachmentJSON folderObject in folders)
            {
                if (folderObject.a_attr.Count == 0 && folderObject.id.Equals("F_" + file.folder))
                {
                    folderObject.children.Add(file);
                    folderObject.count++;
                    if (folderObject.folder != null)
                    {
                        AdjustParentFolderCounts(fullListOfFolders, folderObject);
                    }
                    break;
                }
                else if (folderObject.children != null)
                {
                    AddFileToAttachmentFolder(folderObject.children, file, fullListOfFolders);
                }
            }
        }

        /// <summary>
        /// Walks up the parent IDs, finding each parent anywhere in the full tree with FindFolder
        /// and adding one to its count. Example: a file placed in F_9, whose parent is F_4 and
        /// grandparent F_1, raises F_9 in the caller, then F_4 and F_1 here.
        /// </summary>
        private static void AdjustParentFolderCounts(List<AttachmentJSON> fullListOfFolders, AttachmentJSON folder)
        {
            if (folder.folder != null)
            {
                AttachmentJSON parentFolder = FindFolder(fullListOfFolders, folder.folder);
                if (parentFolder != null)
                {
                    parentFolder.count++;
                    if (parentFolder.folder != null)
                    {
                        AdjustParentFolderCounts(fullListOfFolders, parentFolder);
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first lookup of a node by "F_" plus folderID; returns the first match found or
        /// null.
        /// </summary>
        private static AttachmentJSON FindFolder(List<AttachmentJSON> folders, string folderID)
        {
            foreach (AttachmentJSON folder in folders)
            {
                if (folder.id.Equals("F_" + folderID))
                {
                    return folder;
                }
                if (folder.children != null && folder.children.Count > 0)
                {
                    AttachmentJSON foundfolder = FindFolder(folder.children, folderID);
                    if (foundfolder != null)
                    {
                        return foundfolder;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Drops nodes whose count is 0 and recurses into the rest; i is stepped back after
        /// RemoveAt so the element that moved into slot i is checked as well.
        /// </summary>
        private static void RemoveUnusedFolders(List<AttachmentJSON> attachmentFolders)
        {
            for (int i = 0; i < attachmentFolders.Count; i++)
            {
                if (attachmentFolders[i].count == 0)
                {
                    attachmentFolders.RemoveAt(i);
                    i--;
                }
                else if (attachmentFolders[i].children != null)
                {
                    RemoveUnusedFolders(attachmentFolders[i].children);
                }
            }
        }

        /// <summary>
        /// Appends the count to the text of every node that has both a positive count and a
        /// children list, e.g. "Reports" with count 3 becomes "Reports (3)", and recurses into the
        /// children.
        /// </summary>
        private static void AddFolderCount(List<AttachmentJSON> attachmentFolders)
        {
            for (int i = 0; i < attachmentFolders.Count; i++)
            {
                if (attachmentFolders[i].count > 0 && attachmentFolders[i].children != null)
                {
                    attachmentFolders[i].text += " (" + attachmentFolders[i].count + ")";
                }
                if (attachmentFolders[i].children != null)
                {
                    AddFolderCount(attachmentFolders[i].children);
                }
            }
        }

        /// <summary>
        /// Passes the person to the report page through Session rather than the query string, then
        /// redirects; Response.Redirect ends the current response.
        /// </summary>
        protected void lnkMasterRecord_Click(Object sender, EventArgs e)
        {
            Session["PersonId"] = hfPersonID.Value;
            Session["ViewReport"] = true;

            Response.Redirect("~/wfr/wfReportsMain.aspx?RFID=2&RC=PMR");
        }

        /// <summary>
        /// Registers every person ID from allPersonsTable as a valid posted value of ddlPerson, so
        /// a postback carrying any of them passes event validation even though the dropdown holds a
        /// single item.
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
        /// Override the Render method to register a set number (50) of values in the
        /// Person dropdown control.  This allows the addition of a new Person.
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            // Event validation accepts only registered values, and registration is only allowed
            // during Render, so the IDs are registered here. Example: with HighestPersonID 1200
            // the values 1200 to 1250 inclusive, 51 in all, are accepted, and hfMaxPersonID
            // becomes 1250.
            int value = HighestPersonID;
            int value2 = value + 50;
            for (int i = value; i <= value2; i++)
            {
                this.ClientScript.RegisterForEventValidation(this.ddlPerson.UniqueID, i.ToString());
            }
            this.hfMaxPersonID.Value = value2.ToString();
            // LoadAllPersons loads the list here if no earlier step of this request did.
            LoadAllPersons();
            RegisteredAllPersons();
            base.Render(writer);
        }

        protected void btnRefresh_Clicked(Object sender, EventArgs e)
        {
            // Refresh this page.
            Response.Redirect("~/wfn/wfPersonOrg.aspx?I=" + hfPersonID.Value);
        }

        /// <summary>
        /// Opens the certifications page with T=0 and the current person's ID taken from
        /// hfPersonID.
        /// </summary>
        protected void lnkCertifications_Click(Object sender, EventArgs e)
        {
            string personid = hfPersonID.Value;
            Response.Redirect("~/wfn/wfCertifications.aspx?T=0&I=" + personid);
        }

        /// <summary>
        /// Highest person ID cached in Session["LastPersonID"] and fetched when absent; a stored
        /// value that does not parse as an integer yields 0.
        /// </summary>
        private int HighestPersonID
        {
            get
            {
                // Check the Session variable
                if (Session["LastPersonID"] == null)
                {
                    GetHighestPersonID();
                }
                int result = 0;
                int.TryParse(Session["LastPersonID"].ToString(), out result);
                return result;
            }
        }

        /// <summary>
        /// Runs the FETCH query named LastPersonID with an empty parameter list and stores the
        /// first row's LastID in Session; with no rows the session value is left as it was.
        /// </summary>
        private void GetHighestPersonID()
        {
            var passData = new LORNEVO.PassData();
            //Here we don't need the parameter just placing a dummy key name and value
            var dt = passData.GetData("FETCH", "LastPersonID", new List<SelraLin.Parameter>());
            if (dt.Tables.Count > 0 && dt.Tables[0].Rows.Count > 0)
            {
                Session["LastPersonID"] = dt.Tables[0].Rows[0]["LastID"].ToString();
            }
        }

        /// <summary>
        /// Used for AJAX when setting up to send email to a Person from the email popup.
        /// </summary>
        /// <param name="personIds"></param>
        /// <param name="heading"></param>
        /// <param name="subject"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        [WebMethod]
        public static string SetupSingleEmail(string[] personIds, string heading, string subject, string body)
        {
            // Hands the person IDs and message parts to BasePage.SetupSingleEmailPopup after the
            // view check and returns its string to the caller.
            if (HttpContext.Current != null)
            {
                wfPersonOrg page = (wfPersonOrg)HttpContext.Current.Handler;
                if (page.CanView(URL))
                {
                    return BasePage.SetupSingleEmailPopup(personIds, heading, subject, body);
                }
                else
                {
                    throw new System.Exception("You do not have permission to send email.");
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Used for AJAX when sending email to a Person from the email popup
        /// </summary>
        /// <param name="toAddresses"></param>
        /// <param name="ccAddresses"></param>
        /// <param name="bccAddresses"></param>
        /// <param name="subject"></param>
        /// <param name="body"></param>
        /// <param name="emailId"></param>
        [WebMethod]
        public static void SendEmail(string toAddresses, string ccAddresses, string bccAddresses, string subject, string body, Guid emailId)
        {
            // Sends through BasePage.SendEmailMessage after the view check; outside a request it
            // does nothing and returns nothing.
            if (HttpContext.Current != null)
            {
                wfPersonOrg page = (wfPersonOrg)HttpContext.Current.Handler;
                if (page.CanView(URL))
                {
                    BasePage.SendEmailMessage(toAddresses, ccAddresses, bccAddresses, subject, body, emailId);
                }
                else
                {
                    throw new System.Exception("You do not have permission to send email.");
                }
            }
        }
    }
}
