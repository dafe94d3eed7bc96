/*
 * Admin settings page that loads and saves several groups of values: general warning periods, the
 * login-screen news text, SMTP email settings, IRWIN credentials and connection status, and the
 * default contact. Everything is filled once, on the first request, and each save handler writes
 * its own group back and reports through CreateNotificationAlert. The IRWIN load and save paths
 * share the environmentService and credentialsService fields. Hidden fields carry the environment
 * IDs from the load to the later save postback. The control handlers each build a control service
 * through the factory, run one IRWIN operation and show its result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Linq.Expressions;
using Hangfire.Storage;
using TorveLia.IRWIN.Services;
using TorveLia._1Utility;

namespace TorveLia
{
    public partial class wfParameters : BasePage
    {
        /// <summary>
        /// A new page object is made for each request, so these fields are null on a postback until
        /// a handler sets them. LoadIRWINEnvironment sets them on first load and SaveIRWINSettings
        /// sets them again before SaveIRWINPreProdSettings uses them.
        /// </summary>
        IRWINEnvironmentService environmentService;
        IRWINCredentialsService credentialsService;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Loading only when not a postback keeps posted-back box values from being overwritten
            // by stored ones before the click handlers read them.
            if (!Page.IsPostBack)
            {
                LoadSettings();
                LoadCurrentNews();
                LoadEmailSettings();
                txtQualExp.Focus();
                LoadIRWINEnvironment();
                LoadDefaultContactInformation();
            }
        }

        #region General Settings

        private void LoadSettings()
        {
            IqsProperties iqsProperties = new IqsProperties();
            txtQualExp.Text = iqsProperties.QualWarningPeriod;
            txtFitCert.Text = iqsProperties.FitnessCertPeriod;
            txtFitExp.Text = iqsProperties.FitnessWarningPeriod;
            txtTBDuration.Text = iqsProperties.TaskBookDurationPeriod;
            txtTBExp.Text = iqsProperties.TaskBookWarningPeriod;
            txtAnnRTExp.Text = iqsProperties.AnnualRTWarningPeriod;
            txtRTExp.Text = iqsProperties.RTWarningPeriod;
            // The override is stored as the text "Y" or "N". Any stored value other than "Y"
            // leaves the box unchecked.
            if (iqsProperties.FitnessOverride == "Y")
            {
                chkFitnessOverride.Checked = true;
            }
            else
            {
                chkFitnessOverride.Checked = false;
            }
            txtPswdDuration.Text = iqsProperties.PasswordDuration;
        }

        protected void btnSaveSettings_Click(object sender, EventArgs e)
        {
            // Page.IsValid reflects the page's validators. When it is false, no setting is
            // written.
            if (Page.IsValid)
            {
                // Each setting is saved by its own call, passing the raw text box string.
                IqsProperty iqsProperty = new IqsProperty();
                iqsProperty.SaveQualWarningPeriod(txtQualExp.Text);
                iqsProperty.SaveFitnessCertPeriod(txtFitCert.Text);
                iqsProperty.SaveFitnessWarningPeriod(txtFitExp.Text);
                iqsProperty.SaveTaskBookDurationPeriod(txtTBDuration.Text);
                iqsProperty.SaveTaskBookWarningPeriod(txtTBExp.Text);
                iqsProperty.SaveAnnualRTWarningPeriod(txtAnnRTExp.Text);
                iqsProperty.SaveRTWarningPeriod(txtRTExp.Text);
                if (chkFitnessOverride.Checked)
                {
                    iqsProperty.SaveFitnessOverride("Y");
                }
                else
                {
                    iqsProperty.SaveFitnessOverride("N");
                }
                iqsProperty.SavePasswordDuration(txtPswdDuration.Text);
                CreateNotificationAlert("Settings successfully updated.");
            }
            else
            {
                CreateNotificationAlert("Some settings are not valid.");
            }
        }
        #endregion

        #region System News

        private void LoadCurrentNews()
        {
            IqsProperties iqsProperties = new IqsProperties();
            txtIQSnews.Text = iqsProperties.GetPropertyValue("Login Screen Message");
        }

        protected void saveNews(object sender, EventArgs e)
        {
            // News is saved only when validation passes and the text is non-empty and at most 500
            // characters. For example, 501 characters falls to the else-if and shows the length
            // message. An empty box, or short text that fails validation, shows no message at all.
            if (Page.IsValid && txtIQSnews.Text != "" && !(txtIQSnews.Text.Length > 500))
            {
                IqsProperty iqsProperty = new IqsProperty();
                iqsProperty.ItemID = "Login Screen Message";
                iqsProperty.PropertyValue = txtIQSnews.Text;
                iqsProperty.Update();
                CreateNotificationAlert("TorveLia News was successfully updated.");
            }
            else if (txtIQSnews.Text.Length > 500)
            {
                CreateNotificationAlert("TorveLia News must be less than or equal to 500 characters.");
            }
        }
        #endregion

        #region Email Settings
        private void LoadEmailSettings()
        {
            EmailSettings settings = new EmailSettings();
            settings.LoadSettings();
            // IsEmailEnabled decides both the status label text and its color.
            if (settings.IsEmailEnabled)
            {
                lblEmailStatus.Text = "Email is successfully configured.";
                lblEmailStatus.ForeColor = System.Drawing.Color.Green;
            }
            else
            {
                lblEmailStatus.Text = "Email is not configured.";
                lblEmailStatus.ForeColor = System.Drawing.Color.Red;
            }
            txtEmailServer.Text = settings.ServerAddress;
            txtEmailPort.Text = settings.Port.ToString();
            txtEmailUsername.Text = settings.SmtpUsername;
            txtEmailPassword.Text = settings.SmtpPassword;
            txtEmailDomain.Text = settings.Domain;
            txtEmailDefaultAddress.Text = settings.DefaultEmailAddress;
            // UseSSL is nullable. When it has no value, the checkbox keeps whatever state it
            // already had.
            if (settings.UseSSL.HasValue)
            {
                cbUseSSL.Checked = settings.UseSSL.Value;
            }
            txtEmailPickupDirectory.Text = settings.PickupDirectory;
        }

        protected void saveEmailSettings(object sender, EventArgs e)
        {
            EmailSettings settings = new EmailSettings();
            // Every field is sent in one call, with the port as raw text and no Page.IsValid
            // check. The confirmation is shown after the call returns, without checking any
            // result.
            settings.SaveSettings(txtEmailServer.Text, txtEmailPort.Text, txtEmailUsername.Text, txtEmailPassword.Text, txtEmailDomain.Text, txtEmailDefaultAddress.Text, cbUseSSL.Checked, txtEmailPickupDirectory.Text);
            CreateNotificationAlert("Email settings successfully saved.");
        }

        /// <summary>
        /// Build an email message to the user and send it
        /// </summary>
        protected void sendTestEmail(object sender, EventArgs e)
        {
            EmailService emailService = new EmailService();
            if (!String.IsNullOrEmpty(txtTestEmail.Text))
            {
                string fromAddress = null;
                // The sender is the session's EmailAddress when it is present and not blank.
                // Otherwise null is passed to SendEmail.
                if (Session["EmailAddress"] != null && Session["EmailAddress"].ToString().Trim().Length > 0)
                {
                    fromAddress = Session["EmailAddress"].ToString();
                }
                EmailService.SendEmail(new List<string> { txtTestEmail.Text }, fromAddress, "Test email from TorveLia", "If you have received this message, the email settings for TorveLia are correct.", false);
                // Reveals the row asking whether the message arrived. The two handlers below
                // record the answer and hide the row again.
                trTestEmailReceived.Visible = true;
            }
        }

        protected void emailSuccessfullyReceived(object sender, EventArgs e)
        {
            EmailSettings settings = new EmailSettings();
            // The admin's confirmation marks email as configured. LoadEmailSettings then reruns so
            // the status label reflects the new flag.
            settings.SaveEmailConfigured(true);
            LoadEmailSettings();
            trTestEmailReceived.Visible = false;
        }

        protected void emailUnsuccessfullyReceived(object sender, EventArgs e)
        {
            EmailSettings settings = new EmailSettings();
            // A negative answer stores the flag as not configured. The label is reloaded the same
            // way.
            settings.SaveEmailConfigured(false);
            LoadEmailSettings();
            trTestEmailReceived.Visible = false;
        }
        #endregion

        #region IRWIN

        private void LoadIRWINEnvironment()
        {
            IqsProperties iqsProperties = new IqsProperties();
            environmentService = new IRWINEnvironmentService();
            credentialsService = new IRWINCredentialsService();

            // The panel is hidden when neither production nor pre-production IRWIN is active. The
            // loading below still runs in that case.
            if (!iqsProperties.IsIrwinActive && !iqsProperties.IsIrwinPreProdActive)
            {
                irwinPanel.Visible = false;
            }
            // In pre-production mode, the pre-prod environment ID is kept in a hidden field.
            // SaveIRWINPreProdSettings reads it on a later postback.
            if (iqsProperties.IsIrwinPreProdActive)
            {
                tableIRWINPreProdSettings.Visible = true;
                TorveLia.IRWIN.Models.IRWINEnvironment preprodEnvironment = environmentService.GetEnvironment(TorveLia.IRWIN.Models.IRWINEnvironmentCode.PreProduction);
                hiddenIRWINPreprodEnvironmentID.Value = preprodEnvironment.EnvironmentID.ToString();
                // The username is stored as bytes and decoded with the system default encoding.
                // Any failure is swallowed and leaves the box blank.
                try
                {
                    var preprodCredentials = credentialsService.GetCredentials(preprodEnvironment);
                    txtPreProdIRWINUsername.Text = System.Text.Encoding.Default.GetString(preprodCredentials.Username);
                }
                catch (Exception)
                {
                }
            }
            // Refreshes the connection status label each time the page first loads.
            checkIRWINConnection();

            // When the current environment is PreProduction, the main credential fields use the
            // Production environment instead. For example, a current PreProduction environment
            // leaves the main hidden field holding Production's ID, while the pre-prod hidden
            // field holds PreProduction's.
            TorveLia.IRWIN.Models.IRWINEnvironment env = environmentService.GetCurrentEnvironment();
            if (env.EnvironmentCode == TorveLia.IRWIN.Models.IRWINEnvironmentCode.PreProduction.ToString())
            {
                env = environmentService.GetEnvironment(TorveLia.IRWIN.Models.IRWINEnvironmentCode.Production);
            }
            else
            {
                env = environmentService.GetCurrentEnvironment();
            }
            hiddenIRWINEnvironmentID.Value = env.EnvironmentID.ToString();
            try
            {
                var credentials = credentialsService.GetCredentials(env);
                txtIRWINUsername.Text = System.Text.Encoding.Default.GetString(credentials.Username);
            }
            catch (Exception)
            {
            }
        }

        private void LoadDefaultContactInformation()
        {
            IRWINRepository repository = new IRWINRepository();
            var drow = repository.GetDefaultOrgContactInformation();
            // With no default contact row, the contact boxes stay as the page rendered them.
            if (drow != null)
            {
                txtContactName.Text = drow["ContactName"].ToString();
                txtContactPhone.Text = drow["ContactPhone"].ToString();
                txtContactEmail.Text = drow["ContactEmail"].ToString();
            }
        }

        private void checkIRWINConnection()
        {
            // The status cache is cleared before CheckConnection. Only a Successful status turns
            // the label green; any other status turns it red.
            IRWINTestConnectionService testService = new IRWINTestConnectionService(new ApplicationTokenProvider(), null, null, null, null);
            testService.ClearIRWINStatusCache();
            TorveLia.IRWIN.Models.ConnectivityStatus status = testService.CheckConnection();
            lblIrwinStatus.Text = testService.GetConnectivityStatusMessage(status);
            if (status == TorveLia.IRWIN.Models.ConnectivityStatus.Successful)
            {
                lblIrwinStatus.ForeColor = System.Drawing.Color.Green;
            }
            else
            {
                lblIrwinStatus.ForeColor = System.Drawing.Color.Red;
            }
        }

        /// <summary>
        /// Save PreProd Environtment settings
        /// </summary>
        private void SaveIRWINPreProdSettings()
        {
            // Pre-prod credentials are saved only when the current environment is PreProduction.
            // They share txtIRWINKey with the main credentials.
            if (environmentService.GetCurrentEnvironment().EnvironmentCode == TorveLia.IRWIN.Models.IRWINEnvironmentCode.PreProduction.ToString())
            {
                int environmentID = Convert.ToInt32(hiddenIRWINPreprodEnvironmentID.Value);
                try
                {
                    bool credentialsUpdated = credentialsService.SaveCredentials(environmentID, txtIRWINKey.Text, txtPreProdIRWINUsername.Text, txtPreProdIRWINPassword.Text);
                }
                catch (Exception)
                {
                    credentialsService.RemoveCredentials(environmentID);
                    CreateNotificationAlert("There was an error updating the IRWIN credentials. Please confirm that the username, password, and certificate key are correct.");
                }
            }
        }
        public void SaveIRWINSettings(object sender, EventArgs e)
        {
            // The default contact is saved first, and its result is ignored here. The services are
            // re-created because the fields are empty on this postback.
            SaveDefaultContactInformation();
            credentialsService = new IRWINCredentialsService();
            environmentService = new IRWINEnvironmentService();
            int environmentID = Convert.ToInt32(hiddenIRWINEnvironmentID.Value);
            try
            {
                SaveIRWINPreProdSettings();
                bool credentialsUpdated = credentialsService.SaveCredentials(environmentID, txtIRWINKey.Text, txtIRWINUsername.Text, txtIRWINPassword.Text);
                IRWINTestConnectionService testService = new IRWINTestConnectionService(new ApplicationTokenProvider(), null, null, null, null);
                // The configured cache is cleared after every save attempt that reaches this line,
                // whether or not the save succeeded.
                testService.ClearIRWINConfiguredCache();
                // Outcomes: a failed save removes the credentials and alerts. A save whose
                // connection check is not Successful removes the credentials with no alert, but
                // the label shows the status message. A Successful check turns the label green.
                // Any exception removes the credentials and shows the credential error.
                if (credentialsUpdated)
                {
                    testService.ClearIRWINStatusCache();
                    TorveLia.IRWIN.Models.ConnectivityStatus status = testService.CheckConnection();
                    lblIrwinStatus.Text = testService.GetConnectivityStatusMessage(status);
                    if (status == TorveLia.IRWIN.Models.ConnectivityStatus.Successful)
                    {
                        lblIrwinStatus.ForeColor = System.Drawing.Color.Green;
                        // Having no recurring Hangfire jobs leads to enqueuing HFJobs.initialJob
                        // as a background job. That case uses the message about loading persons.
                        var dto = Hangfire.JobStorage.Current.GetConnection().GetRecurringJobs();
                        if (dto.Count == 0){

                        Hangfire.BackgroundJob.Enqueue(() => new HFJobs().initialJob());
                        CreateNotificationAlert("The Integration Authentication settings were successfully updated. TorveLia is loading persons into IRWIN.");
                        }
                        else{
                        CreateNotificationAlert("The Integration Authentication settings were successfully updated.");
                        }
                    }
                    else
                    {
                        credentialsService.RemoveCredentials(environmentID);
                    }
                }
                else
                {
                    credentialsService.RemoveCredentials(environmentID);
                    CreateNotificationAlert("There was an error updating the Integration Authentication settings.");
                }

            }
            catch (Exception)
            {
                credentialsService.RemoveCredentials(environmentID);
                CreateNotificationAlert("There was an error updating the IRWIN credentials. Please confirm that the username, password, and certificate key are correct.");
            }
        }

        /// <summary>
        /// Save Default Contact informaiton
        /// </summary>
        private bool SaveDefaultContactInformation()
        {
            IRWINRepository repository = new IRWINRepository();
            // The phone number passes through StringUtility.trimPhoneNumber before saving. The
            // repository's boolean is returned to the callers.
            return repository.UpdateDefaultOrgContactInformation(txtContactName.Text, StringUtility.trimPhoneNumber(txtContactPhone.Text), txtContactEmail.Text);
        }

        public void SaveContactInformation(object sender, EventArgs e)
        {
            bool savedContactInformation = SaveDefaultContactInformation();
            if (savedContactInformation)
            {
                CreateNotificationAlert("The Default Contact Information settings were successfully updated.");
            }
            else
            {
                CreateNotificationAlert("There was an error updating the Default Contact Information settings.");
            }
        }
        #endregion IRWIN

        #region Controls

        public void UpdateJobsFromIRWIN(object sender, EventArgs e)
        {
            // Each control handler builds a fresh control service from the factory with 0 and an
            // ApplicationTokenProvider, then runs one operation. This one returns a bool that maps
            // to two fixed messages.
            var service = (new TorveLia.IRWIN.Services.IRWINControlServiceFactory(0, new ApplicationTokenProvider(), null, null,null, null)).CreateControlService();
            var updateResult = service.UpdateJobsFromIRWIN();
            System.Console.Write("ImportQualJobs!");
            if (updateResult)
            {
                CreateNotificationAlert("The Integration Jobs were successfully updated.");
            }
            else
            {
                CreateNotificationAlert("There was an error updating the Integration Jobs.");
            }
        }

        public void AddPersonsToIRWIN(object sender, EventArgs e)
        {
            var service = (new TorveLia.IRWIN.Services.IRWINControlServiceFactory(0, new ApplicationTokenProvider(), null, null, null, null)).CreateControlService();
            // The HFJobName value's name is passed as the job name. The returned message is
            // written to the console and shown as an alert; the handlers below follow the same
            // pattern.
            var updateResult = service.AddResourcesToIRWIN(HFJobName.AddPersonsToIRWIN.ToString());
            System.Console.Write(updateResult.message);
            CreateNotificationAlert(updateResult.message);
        }

        public void UpdatePersonsToIRWIN(object sender, EventArgs e)
        {
            var service = (new TorveLia.IRWIN.Services.IRWINControlServiceFactory(0, new ApplicationTokenProvider(), null, null, null, null)).CreateControlService();
            var updateResult = service.UpdateResourcesToIRWIN(HFJobName.UpdatePersonsToIRWIN.ToString());
            System.Console.Write(updateResult.message);
            CreateNotificationAlert(updateResult.message);
        }

        public void DeletePersonsFromIRWIN(object sender, EventArgs e)
        {
            var service = (new TorveLia.IRWIN.Services.IRWINControlServiceFactory(0, new ApplicationTokenProvider(), null, null, null, null)).CreateControlService();
            var updateResult = service.DeleteResourcesFromIRWIN(HFJobName.DeletePersonsFromIRWIN.ToString());
            System.Console.Write(updateResult.message);
            CreateNotificationAlert(updateResult.message);
        }

        public void AddQualsToIRWIN(object sender, EventArgs e)
        {
            var service = (new TorveLia.IRWIN.Services.IRWINControlServiceFactory(0, new ApplicationTokenProvider(), null, null, null, null)).CreateControlService();
            var updateResult = service.AddQualificationsToIRWIN(HFJobName.AddQualificationsToIRWIN.ToString());
            System.Console.Write(updateResult.message);
            CreateNotificationAlert(updateResult.message);
        }

        public void UpdateQualsToIRWIN(object sender, EventArgs e)
        {
            var service = (new TorveLia.IRWIN.Services.IRWINControlServiceFactory(0, new ApplicationTokenProvider(), null, null, null, null)).CreateControlService();
            var updateResult = service.UpdateQualificationsToIRWIN(HFJobName.UpdateQualificationsToIRWIN.ToString());
            System.Console.Write(updateResult.message);
            CreateNotificationAlert(updateResult.message);
        }

        public void DeleteQualsFromIRWIN(object sender, EventArgs e)
        {
            var service = (new TorveLia.IRWIN.Services.IRWINControlServiceFactory(0, new ApplicationTokenProvider(), null, null, null, null)).CreateControlService();
            var updateResult = service.DeleteQualificationsFromIRWIN(HFJobName.DeleteQualificationsFromIRWIN.ToString());
            System.Console.Write(updateResult.message);
            CreateNotificationAlert(updateResult.message);
        }

        public void RefreshIRWINStatus(object sender, EventArgs e)
        {
            // Runs the same connection check as the first load, so the label shows a fresh status
            // on demand.
            checkIRWINConnection();
        }

        #endregion
    }
}
