/*
 * Code-behind for a password-gated web form with three jobs: edit one person's integration fields,
 * keep a list of connection certificate metadata, and start or reschedule Hangfire background
 * jobs. On first load the MultiView shows the password view and the certificate list is filled. A
 * matching password fills the person list and switches to the administration view. Picking a
 * person fetches one row into the form, and saving packs the form back into a RossAdminPersonData
 * object as strings, with null for blank lists. Certificate entries go through
 * RossConnectionsController and RossConnection, and the list's empty-valued first item stands for
 * a new entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SelraLin;
using LORNEVO;
using System.Web.UI.WebControls;
using System.Linq;
using TorveLia._1Utility;
using Parameter = SelraLin.Parameter;

namespace TorveLia
{
    /// <summary>
    /// Holds no state of its own between requests beyond what the controls keep in view state, so
    /// each handler re-reads person or connection data from its source rather than caching it.
    /// </summary>
    public class wfRossAdmin : BasePage
    {
        /// <summary>
        /// Switches between viewAuthentication and viewAdministration, so the administration
        /// controls render only after authenticateUser succeeds.
        /// </summary>
        protected MultiView mvAdmin;
        protected View viewAuthentication;
        protected Label lblPassword;
        protected TextBox txtPassword;
        protected Button btnAuthenticate;
        protected View viewAdministration;
        protected Label lblPerson;
        protected DropDownList ddlPerson;
        protected AjaxControlToolkit.ListSearchExtender lsePerson;
        /// <summary>
        /// Shown only while a real person is selected in ddlPerson, and hidden again when the blank
        /// first item is picked.
        /// </summary>
        protected PlaceHolder phRossFields;
        protected Label lblGUID;
        protected TextBox txtGUID;
        protected Label lblClearinghouseID;
        protected TextBox txtClearinghouseID;
        protected Label lblRossFirstName;
        protected TextBox txtRossFirstName;
        protected Label lblRossMiddleName;
        protected TextBox txtRossMiddleName;
        protected Label lblRossLastName;
        protected TextBox txtRossLastName;
        protected Label lblIsRossPerson;
        protected CheckBox cbIsRossPerson;
        protected Label lblHasRossRecord;
        protected CheckBox cbHasRossRecord;
        protected Label lblNeedsRossUpdate;
        protected CheckBox cbNeedsRossUpdate;
        protected Label lblReplaceRossQuals;
        protected CheckBox cbReplaceRossQuals;
        protected Label lblDeleteRossRequests;
        /// <summary>
        /// Not loaded from the person row in displayRossAdmin. It is sent on save and cleared after
        /// a successful update, so it acts as a one-time request rather than a stored flag.
        /// </summary>
        protected CheckBox cbDeleteRossRequests;
        protected Label lblMarkedForDeletion;
        protected CheckBox cbMarkedForDeletion;
        protected Label lblIRWINRID;
        protected TextBox txtIRWINRID;
        protected Label lblHomeDispatch;
        protected DropDownList ddlHomeDispatch;
        protected Label lblProvider;
        protected DropDownList ddlProvider;
        protected Label lblHomeUnit;
        protected DropDownList ddlHomeUnit;
        protected Label lblIsQuarantined;
        protected CheckBox cbIsQuarantined;
        protected Label lblIsIRWINActive;
        protected CheckBox cbIsIRWINActive;
        protected Label lblNeedsIRWINUpdate;
        protected CheckBox cbNeedsIRWINUpdate;
        protected Label lblNeedsIRWINQualsReplaced;
        protected CheckBox cbNeedsIRWINQualsReplaced;
        protected Label lblLastExperienceImportDate;
        protected TextBox txtLastExperienceImportDate;
        protected ImageButton imgImportDate;
        protected AjaxControlToolkit.CalendarExtender cexImportDate;
        protected Button btnUpdateRossFields;
        protected Button btnCancelRossFields;
        /// <summary>
        /// Its first item always has an empty value and means "new entry". Every other item's value
        /// is a connection id.
        /// </summary>
        protected DropDownList ddlCertificate;
        protected TextBox txtRossUrl;
        protected RequiredFieldValidator rfvRossUrl;
        protected AjaxControlToolkit.ValidatorCalloutExtender vceRossUrl;
        protected DropDownList ddlSecurityProtocol;
        protected RequiredFieldValidator rfvSecurityProtocol;
        protected AjaxControlToolkit.ValidatorCalloutExtender vceSecurityProtocol;
        protected TextBox txtCertificateSerial;
        protected RequiredFieldValidator rfvCertificateSerial;
        protected AjaxControlToolkit.ValidatorCalloutExtender vceCertificateSerial;
        protected TextBox txtSequence;
        protected RequiredFieldValidator rfvSequence;
        protected AjaxControlToolkit.ValidatorCalloutExtender vceSequence;
        protected CheckBox cbCertificateIsActive;
        protected Button btnSaveCertificate;
        protected Button btnDeleteCertificate;
        protected Button btnDeleteCertificateHidden;
        protected Button BtnUpdateJobsFromIRWIN;
        protected Button btnAddPersonsToIRWIN;
        protected Button btnUpdatePersonsToIRWIN;
        protected Button btnDeletePersonsFromIRWIN;
        protected Button btnAddQualsToIRWIN;
        protected Button btnUpdateQualsFromIRWIN;
        protected Button btnUpdateQualsReplaceFlag;
        protected Button btnDeleteQualsFromIRWIN;
        protected Button btnImportExperience;
        protected Button btnImportExperienceDaily;
        protected Button btnImportExperienceWeekly;
        protected Button btnResetJobs;

        protected void Page_Load(object sender, EventArgs e)
        {
            // View state restores the active view and list contents on postback, so the starting
            // view and certificate list are set only on the first request. Resetting them on every
            // postback would throw the user back to the password view.
            if (!IsPostBack)
            {
                mvAdmin.SetActiveView(viewAuthentication);
                loadCertificates();
            }
        }

        protected void authenticateUser(object sender, EventArgs e)
        {
            // A plain string comparison against the RossAdminPassword app setting. On a mismatch
            // nothing changes and no message is shown, so the password view simply stays active.
            if (txtPassword.Text != null && txtPassword.Text.Equals(System.Configuration.ConfigurationManager.AppSettings["RossAdminPassword"]))
            {
                // The person list is filled here rather than in Page_Load, so person data is
                // fetched only after the password matches.
                setPersonsDropDown();

                mvAdmin.SetActiveView(viewAdministration);
            }
        }

        protected void ddlPerson_Selected(object sender, EventArgs e)
        {
            // An empty value is the blank item that setPersonsDropDown inserts at index 0, and it
            // means no person is chosen.
            if (ddlPerson.SelectedValue != "")
            {
                phRossFields.Visible = true;

                List<Parameter> pList = new List<Parameter>();

                Parameter param = new Parameter();
                param.ParameterName = "PersonID";
                param.ParameterType = DbType.Int32;
                // The selected value is passed as a string although the type is declared Int32.
                // The list values come from the bound person data.
                param.ParameterValue = ddlPerson.SelectedValue;
                pList.Add(param);

                PassData pd = new PassData();
                DataSet ds = pd.GetData("FETCH", "RossAdminPersonData", pList);

                // Only the first row of the first table is shown. If the fetch returns no rows,
                // the panel is still made visible but keeps whatever values it last displayed.
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    displayRossAdmin(ds.Tables[0].Rows[0]);
                }
            }
            else
            {
                phRossFields.Visible = false;
            }
        }

        private void displayRossAdmin(DataRow dr)
        {
            txtGUID.Text = dr["GUID"].ToString();
            txtClearinghouseID.Text = dr["ClearinghouseID"].ToString();
            txtRossFirstName.Text = dr["RossFirstName"].ToString();
            txtRossMiddleName.Text = dr["RossMiddleName"].ToString();
            txtRossLastName.Text = dr["RossLastName"].ToString();
            // Cleared first because the date is only written below when the column has a value, so
            // a person without a date would otherwise show the previous person's date.
            txtLastExperienceImportDate.Text = "";
            // Each flag is converted through its string form, for example "True" becomes true.
            // When the column is DBNull the checkbox is left in its current state.
            if (dr["IsRossPerson"] != null && dr["IsRossPerson"] != DBNull.Value)
            {
                cbIsRossPerson.Checked = Convert.ToBoolean(dr["IsRossPerson"].ToString());
            }
            if (dr["HasRossRecord"] != null && dr["HasRossRecord"] != DBNull.Value)
            {
                cbHasRossRecord.Checked = Convert.ToBoolean(dr["HasRossRecord"].ToString());
            }
            if (dr["NeedsRossUpdate"] != null && dr["NeedsRossUpdate"] != DBNull.Value)
            {
                cbNeedsRossUpdate.Checked = Convert.ToBoolean(dr["NeedsRossUpdate"].ToString());
            }
            if (dr["ReplaceRossQuals"] != null && dr["ReplaceRossQuals"] != DBNull.Value)
            {
                cbReplaceRossQuals.Checked = Convert.ToBoolean(dr["ReplaceRossQuals"].ToString());
            }
            if (dr["MarkedForDeletion"] != null && dr["MarkedForDeletion"] != DBNull.Value)
            {
                cbMarkedForDeletion.Checked = Convert.ToBoolean(dr["MarkedForDeletion"].ToString());
            }

            // All three lists are rebound on every display and get a blank item at index 0, which
            // saveRossFields turns into null. The same defaultItem instance is inserted into all
            // three lists.
            ddlHomeDispatch.DataSource = GetCacheList("DispatchOrgs").GetDataView();
            ddlHomeDispatch.DataBind();
            ListItem defaultItem = new ListItem("","");
            ddlHomeDispatch.Items.Insert(0, defaultItem);
            // A DataRow indexer returns DBNull rather than null for a missing value, and
            // DBNull.ToString() gives "". So a null id selects the blank default item.
            if (dr["HomeDispatchID"] != null)
            {
                ddlHomeDispatch.SelectedValue = dr["HomeDispatchID"].ToString();
            }

            ddlProvider.DataSource = GetCacheList("Providers").GetDataView();
            ddlProvider.DataBind();
            ddlProvider.Items.Insert(0, defaultItem);
            if (dr["ProviderUnitID"] != null)
            {
                ddlProvider.SelectedValue = dr["ProviderUnitID"].ToString();
            }

            ddlHomeUnit.DataSource = GetCacheList("HomeUnits").GetDataView();
            ddlHomeUnit.DataBind();
            ddlHomeUnit.Items.Insert(0, defaultItem);
            if (dr["HomeUnitID"] != null)
            {
                ddlHomeUnit.SelectedValue = dr["HomeUnitID"].ToString();
            }

            txtIRWINRID.Text = dr["IRWINRID"].ToString();
            if (dr["LastExperienceImportDate"] != null && dr["LastExperienceImportDate"] != DBNull.Value)
            {
                txtLastExperienceImportDate.Text = dr["LastExperienceImportDate"].ToString();
            }
            if (dr["IsQuarantined"] != null && dr["IsQuarantined"] != DBNull.Value)
            {
                cbIsQuarantined.Checked = Convert.ToBoolean(dr["IsQuarantined"].ToString());
            }
            if (dr["NeedsIRWINUpdate"] != null && dr["NeedsIRWINUpdate"] != DBNull.Value)
            {
                cbNeedsIRWINUpdate.Checked = Convert.ToBoolean(dr["NeedsIRWINUpdate"].ToString());
            }
            if (dr["ReplaceIRWINQuals"] != null && dr["ReplaceIRWINQuals"] != DBNull.Value)
            {
                cbNeedsIRWINQualsReplaced.Checked = Convert.ToBoolean(dr["ReplaceIRWINQuals"].ToString());
            }
            if (dr["IsIRWINActive"] != null && dr["IsIRWINActive"] != DBNull.Value)
            {
                cbIsIRWINActive.Checked = Convert.ToBoolean(dr["IsIRWINActive"].ToString());
            }

        }

        /// <summary>
        /// Does nothing when no person is selected. Otherwise it copies every form field into a
        /// RossAdminPersonData, with checkboxes as "True"/"False" strings and blank list selections
        /// as null, then calls Update.
        /// </summary>
        protected void saveRossFields(object sender, EventArgs e)
        {
            if (ddlPerson.SelectedValue != "")
            {
                RossAdminPersonData pd = new RossAdminPersonData();
                pd.ItemID = ddlPerson.SelectedValue;
                pd.ClearinghouseID = txtClearinghouseID.Text;
                pd.DeleteRossRequests = cbDeleteRossRequests.Checked.ToString();
                pd.GUID = txtGUID.Text;
                pd.HasRossRecord = cbHasRossRecord.Checked.ToString();
                // An empty selection means the blank item inserted in displayRossAdmin, and it is
                // sent as null rather than an empty string.
                if (ddlHomeDispatch.SelectedValue != "")
                {
                    pd.HomeDispatchID = ddlHomeDispatch.SelectedValue;
                }
                else
                {
                    pd.HomeDispatchID = null;
                }
                pd.IsRossPerson = cbIsRossPerson.Checked.ToString();
                pd.NeedsRossUpdate = cbNeedsRossUpdate.Checked.ToString();
                pd.MarkedForDeletion = cbMarkedForDeletion.Checked.ToString();
                if (ddlProvider.SelectedValue != "")
                {
                    pd.ProviderUnitID = ddlProvider.SelectedValue;
                }
                else
                {
                    pd.ProviderUnitID = null;
                }
                if (ddlHomeUnit.SelectedValue != "")
                {
                    pd.HomeUnitID = ddlHomeUnit.SelectedValue;
                }
                else
                {
                    pd.HomeUnitID = null;
                }

                pd.IRWINRID = txtIRWINRID.Text;
                // The date text is passed through as typed or as displayed. An empty box sends an
                // empty string, not null.
                pd.LastExperienceImportDate = txtLastExperienceImportDate.Text;
                pd.IsQuarantined = cbIsQuarantined.Checked.ToString();
                pd.NeedsIRWINUpdate = cbNeedsIRWINUpdate.Checked.ToString();
                pd.ReplaceIRWINQuals = cbNeedsIRWINQualsReplaced.Checked.ToString();
                pd.IsIRWINActive = cbIsIRWINActive.Checked.ToString();
                pd.ReplaceRossQuals = cbReplaceRossQuals.Checked.ToString();
                pd.RossFirstName = txtRossFirstName.Text;
                pd.RossLastName = txtRossLastName.Text;
                pd.RossMiddleName = txtRossMiddleName.Text;

                pd.Update();
                // Only a return code of 1 counts as success. Any other value shows the object's
                // ErrorMessage and leaves the form as edited.
                if (pd.ReturnCode == 1)
                {
                    CreateNotificationAlert("The Integration information has been successfully updated.");

                    // Unchecked after success so the next save does not send the same delete
                    // request again.
                    cbDeleteRossRequests.Checked = false;
                }
                else
                {
                    CreateNotificationAlert("There was an error updating the Integration fields: " + pd.ErrorMessage);
                }
            }
        }

        protected void cancelRossFields(object sender, EventArgs e)
        {
            // Reloads the selected person from the database, which throws away unsaved edits. With
            // no person selected it just hides the panel.
            ddlPerson_Selected(sender, e);
        }

        /// <summary>
        /// Builds a display name for each person and binds the list sorted by that name, with a
        /// blank first item meaning "no person".
        /// </summary>
        private void setPersonsDropDown()
        {
            PassData pd = new PassData();
            List<Parameter> pList = new List<Parameter>();
            DataSet ds = pd.GetData("FETCH", "AllPersonsDetails", pList);

            DataTable dt = ds.Tables[0];
            // FullNameTag exists only in this in-memory table and is built part by part from the
            // name columns.
            dt.Columns.Add(new DataColumn("FullNameTag"));

            foreach (DataRow dr in dt.Rows)
            {
                if (dr["LastName"] != DBNull.Value)
                {
                    // For example, LastName "Doe", FirstName "Jane", MiddleName "Q" and Tag "T7"
                    // give "Doe, Jane Q (T7)". If LastName is DBNull, the column starts as DBNull,
                    // which concatenates as "", so the result begins with ", Jane".
                    dr["FullNameTag"] = dr["LastName"];
                }
                if (dr["FirstName"] != DBNull.Value)
                {
                    dr["FullNameTag"] = dr["FullNameTag"] + ", " + dr["FirstName"];
                }
                if (dr["MiddleName"] != DBNull.Value)
                {
                    dr["FullNameTag"] = dr["FullNameTag"] + " " + dr["MiddleName"];
                }
                if (dr["Tag"] != DBNull.Value)
                {
                    dr["FullNameTag"] = dr["FullNameTag"] + " (" + dr["Tag"] + ")";
                }
            }

            DataView dv = new DataView(dt);
            // Sorting happens on the view, so the table's row order is left unchanged.
            dv.Sort = "FullNameTag ASC";

            ddlPerson.DataSource = dv;
            ddlPerson.DataBind();

            ListItem l = new ListItem();
            l.Text = "";
            l.Value = "";
            // Inserted after DataBind so the bound rows do not replace it and it stays at index 0,
            // matching the empty-value checks in ddlPerson_Selected and saveRossFields.
            ddlPerson.Items.Insert(0, l);
        }

        /// <summary>
        /// Rebuilds the certificate list from scratch each call. connectionId, when given,
        /// reselects that entry, for example after a save. Without it the first item stays
        /// selected, so the delete button is hidden.
        /// </summary>
        private void loadCertificates(int? connectionId = null)
        {
            ddlCertificate.Items.Clear();
            ListItem addCertificate = new ListItem("Add New Certificate Metadata", "");
            ddlCertificate.Items.Add(addCertificate);

            RossConnectionsController connController = new RossConnectionsController();
            foreach (var connection in connController.Connections)
            {
                ListItem certItem = new ListItem();
                certItem.Value = connection.ConnectionId.ToString();
                certItem.Text = connection.Uri + " - " + connection.ProtocolCode + " - " + connection.CertificateSerial;
                if (connection.IsActive)
                {
                    certItem.Text = "(Active) " + certItem.Text;
                }
                ddlCertificate.Items.Add(certItem);
            }

            if (connectionId.HasValue)
            {
                ddlCertificate.SelectedValue = connectionId.Value.ToString();
            }

            // The empty value belongs to the "Add New Certificate Metadata" item, which has
            // nothing to delete, so the delete button is shown only for a real connection.
            if (ddlCertificate.SelectedValue == "")
            {
                btnDeleteCertificate.Visible = false;
            }
            else
            {
                btnDeleteCertificate.Visible = true;
            }
        }

        /// <summary>
        /// Fills the edit form from the selected connection, or clears it for a new entry when the
        /// "Add New" item is selected. If the id is no longer found, the form keeps its current
        /// contents.
        /// </summary>
        protected void prepareEditCertificate(object sender, EventArgs e)
        {
            if (ddlCertificate.SelectedValue != "") //get selected certificate details
            {
                RossConnectionsController connController = new RossConnectionsController();
                // The id is matched against the controller's Connections list in memory, and
                // FirstOrDefault yields null when nothing matches.
                var selectedConn = connController.Connections.Where(c => c.ConnectionId == Convert.ToInt32(ddlCertificate.SelectedValue)).FirstOrDefault();

                if (selectedConn != null)
                {
                    txtRossUrl.Text = selectedConn.Uri;
                    ddlSecurityProtocol.SelectedValue = selectedConn.ProtocolCode;
                    txtCertificateSerial.Text = selectedConn.CertificateSerial;
                    txtSequence.Text = selectedConn.Sequence.ToString();
                    cbCertificateIsActive.Checked = selectedConn.IsActive;
                    btnDeleteCertificate.Visible = true;
                }
            }
            else
            {
                txtRossUrl.Text = "";
                ddlSecurityProtocol.SelectedValue = "";
                txtCertificateSerial.Text = "";
                txtSequence.Text = "";
                cbCertificateIsActive.Checked = false;
                btnDeleteCertificate.Visible = false;
            }
        }

        protected void updateCertificate(object sender, EventArgs e)
        {
            try
            {
                // Holds the id of the saved connection so loadCertificates can reselect it after
                // the list is rebuilt.
                int connectionId = 0;

                if (ddlCertificate.SelectedValue != "") //apply updates to existing certificate details
                {
                    RossConnectionsController connController = new RossConnectionsController();
                    var selectedConn = connController.Connections.Where(c => c.ConnectionId == Convert.ToInt32(ddlCertificate.SelectedValue)).FirstOrDefault();

                    if (selectedConn != null)
                    {
                        connectionId = selectedConn.ConnectionId;
                        selectedConn.CertificateSerial = txtCertificateSerial.Text;
                        selectedConn.Uri = txtRossUrl.Text;
                        selectedConn.ProtocolCode = ddlSecurityProtocol.SelectedValue;
                        // A non-numeric sequence makes Convert.ToInt32 throw. The catch below
                        // reports it as a save error, and nothing is saved for that connection.
                        selectedConn.Sequence = Convert.ToInt32(txtSequence.Text);
                        selectedConn.IsActive = cbCertificateIsActive.Checked;
                        selectedConn.Save();
                    }
                    else
                    {
                        CreateNotificationAlert("No corresponding certificate metadata set was found.");
                    }
                }
                else //create new certificate metadataset
                {
                    RossConnection connection = new RossConnection();
                    connection.CertificateSerial = txtCertificateSerial.Text;
                    connection.Uri = txtRossUrl.Text;
                    connection.ProtocolCode = ddlSecurityProtocol.SelectedValue;
                    connection.Sequence = Convert.ToInt32(txtSequence.Text);
                    connection.IsActive = cbCertificateIsActive.Checked;

                    // The id is read only after Save returns, so the list is reselected with the
                    // value the connection holds after saving.
                    connection.Save();
                    connectionId = connection.ConnectionId;
                }

                // Reloading picks up any change to the item text, such as the "(Active)" prefix,
                // and selects the saved entry.
                loadCertificates(connectionId);
                CreateNotificationAlert("The certificate metadata set was successfully saved.");
            }
            catch (Exception ex)
            {
                CreateNotificationAlert("There was an error saving the certificate metadata set: " + ex.Message);
            }
        }

        /// <summary>
        /// Deletes only an existing connection. When the "Add New" item is selected, or the id is
        /// not found, it returns without any message.
        /// </summary>
        protected void deleteCertificate(object sender, EventArgs e)
        {
            if (ddlCertificate.SelectedValue != "") //delete selected certificate details
            {
                RossConnectionsController connController = new RossConnectionsController();
                var selectedConn = connController.Connections.Where(c => c.ConnectionId == Convert.ToInt32(ddlCertificate.SelectedValue)).FirstOrDefault();

                if (selectedConn != null)
                {
                    try
                    {
                        selectedConn.Delete();
                        // Order matters here: the list is rebuilt first, which selects the empty
                        // "Add New" item, and only then does prepareEditCertificate see an empty
                        // value and clear the form and hide the delete button.
                        loadCertificates();
                        prepareEditCertificate(sender, e);
                        CreateNotificationAlert("The certificate metadata set was successfully deleted.");
                    }
                    catch (Exception ex)
                    {
                        CreateNotificationAlert("The connection metadata set could not be deleted: " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Each job handler from here on uses RecurringJob.Trigger to run an already registered
        /// Hangfire recurring job right away. The job is found by the name of an HFJobName member,
        /// so that name must match the recurring job's id. The alert confirms that the job was
        /// queued, not that it finished.
        /// </summary>
        public void UpdateJobsFromIRWIN(object sender, EventArgs e)
        {
            Hangfire.RecurringJob.Trigger(HFJobName.ImportIRWINJobs.ToString());

            CreateNotificationAlert(HFJobName.ImportIRWINJobs.ToString() + " started");
        }

        public void AddPersonsToIRWIN(object sender, EventArgs e)
        {
            Hangfire.RecurringJob.Trigger(HFJobName.AddPersonsToIRWIN.ToString());

            CreateNotificationAlert(HFJobName.AddPersonsToIRWIN.ToString() + " started");
        }

        public void UpdatePersonsToIRWIN(object sender, EventArgs e)
        {
            Hangfire.RecurringJob.Trigger(HFJobName.UpdatePersonsToIRWIN.ToString());

            CreateNotificationAlert(HFJobName.UpdatePersonsToIRWIN.ToString() + " started");
        }

        public void DeletePersonsFromIRWIN(object sender, EventArgs e)
        {
            Hangfire.RecurringJob.Trigger(HFJobName.DeletePersonsFromIRWIN.ToString());

            CreateNotificationAlert(HFJobName.DeletePersonsFromIRWIN.ToString() + " started");
        }

        /// <summary>
        /// The button name says Quals, while the job id is the AddQualificationsToIRWIN member
        /// name.
        /// </summary>
        public void AddQualsToIRWIN(object sender, EventArgs e)
        {
            Hangfire.RecurringJob.Trigger(HFJobName.AddQualificationsToIRWIN.ToString());

            CreateNotificationAlert(HFJobName.AddQualificationsToIRWIN.ToString() + " started");
        }

        /// <summary>
        /// The handler name UpdateQualsToIRWIN differs from the btnUpdateQualsFromIRWIN field name.
        /// The job started is UpdateQualificationsToIRWIN.
        /// </summary>
        public void UpdateQualsToIRWIN(object sender, EventArgs e)
        {
            Hangfire.RecurringJob.Trigger(HFJobName.UpdateQualificationsToIRWIN.ToString());

            CreateNotificationAlert(HFJobName.UpdateQualificationsToIRWIN.ToString() + " started");
        }

        public void UpdateQualsReplaceFlag(object sender, EventArgs e)
        {
            Hangfire.RecurringJob.Trigger(HFJobName.UpdateQualsReplaceFlag.ToString());

            CreateNotificationAlert(HFJobName.UpdateQualsReplaceFlag.ToString() + " started");
        }

        public void DeleteQualsFromIRWIN(object sender, EventArgs e)
        {
            Hangfire.RecurringJob.Trigger(HFJobName.DeleteQualificationsFromIRWIN.ToString());

            CreateNotificationAlert(HFJobName.DeleteQualificationsFromIRWIN.ToString() + " started");
        }

        public void ImportExperiences(object sender, EventArgs e)
        {
            Hangfire.RecurringJob.Trigger(HFJobName.ImportIRWINExperience.ToString());

            CreateNotificationAlert(HFJobName.ImportIRWINExperience.ToString() + " started");
        }

        /// <summary>
        /// Changes the recurring schedule through HFJobs instead of running the job now. The alert
        /// only states the new nightly timing.
        /// </summary>
        public void ImportExperienceDaily(object sender, EventArgs e)
        {
            HFJobs irwinJob = new HFJobs();
            irwinJob.SetImportExperienceDaily();
            CreateNotificationAlert("The import experience job will occur every night.");
        }

        public void ImportExperienceWeekly(object sender, EventArgs e)
        {
            HFJobs irwinJob = new HFJobs();
            // The returned number is turned into a weekday name for the alert. For example, 3
            // gives "Wednesday".
            int dow = irwinJob.SetImportExperienceWeekly();

            string weekday = "";

            switch (dow)
            {
                case 1:
                    weekday = "Monday";
                    break;
                case 2:
                    weekday = "Tuesday";
                    break;
                case 3:
                    weekday = "Wednesday";
                    break;
                case 4:
                    weekday = "Thursday";
                    break;
                case 5:
                    weekday = "Friday";
                    break;
                case 6:
                    weekday = "Saturday";
                    break;
                // Values 1 to 6 map to Monday through Saturday. Any other value, including 0 or 7,
                // is reported as Sunday.
                default:
                    weekday = "Sunday";
                    break;
            }

            CreateNotificationAlert("The import experience job will occur every " + weekday + ".");
        }

        /// <summary>
        /// Resets the job schedule through HFJobs with the argument true and shows no alert, so the
        /// user gets no on-page confirmation.
        /// </summary>
        public void ResetBatchJobs(object sender, EventArgs e)
        {
            HFJobs irwinJob = new HFJobs();
            irwinJob.SetJobSchedule(true);
        }
    }
}
