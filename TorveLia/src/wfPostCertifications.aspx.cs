/*
 * Bulk-adds qualification, target position or task book records to the people ticked in a
 * check-box list. The NWCG and org-level drop-downs are handed to BasePage through the filter
 * overrides, and their values select the people through IqsPersons. The update buttons are shown
 * only while a list is loaded. Each tab's button checks its required inputs, builds one new record
 * per ticked person from that tab's controls and saves it. Per-person errors are gathered into one
 * alert, and the list is reloaded only when every save succeeds.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using TorveLia.IRWIN.Services;

namespace TorveLia
{
    public class wfPostCertifications : BasePage
    {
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
        protected ListBox lstCertPeriods;
        protected HiddenField hfQWarningPeriod;
        protected HiddenField hfTBDuration;
        protected HiddenField hfTBWarningPeriod;
        protected AjaxControlToolkit.TabContainer tc1;
        protected AjaxControlToolkit.TabPanel tpQ;
        protected UpdatePanel UpdatePanel1;
        protected DropDownList ddlQualType;
        protected DropDownList ddlJob1;
        protected AjaxControlToolkit.ListSearchExtender lseJob1;
        protected TextBox txtEffectiveDate;
        protected ImageButton imgBtnEffectiveDate;
        protected AjaxControlToolkit.CalendarExtender cexEffectiveDate;
        protected TextBox txtExpirationDate1;
        protected ImageButton imgBtnExpirationDate1;
        protected AjaxControlToolkit.CalendarExtender cexExpirationDate1;
        protected DropDownList ddlCertifier1;
        protected AjaxControlToolkit.ListSearchExtender lseCertifier1;
        protected DropDownList ddlDispatchLevel1;
        protected TextBox txtPriority1;
        protected AjaxControlToolkit.FilteredTextBoxExtender ftbePriority1;
        protected CheckBox chkRossQual1;
        protected TextBox txtComments1;
        protected Button btnQualUpdate;
        protected AjaxControlToolkit.TabPanel tpTP;
        protected UpdatePanel UpdatePanel2;
        protected DropDownList ddlJob4;
        protected AjaxControlToolkit.ListSearchExtender lseJob4;
        protected TextBox txtCreatedDate;
        protected ImageButton imgBtnDate;
        protected AjaxControlToolkit.CalendarExtender cexCreatedDate;
        protected CompareValidator cvCreatedDate;
        protected TextBox txtPriority4;
        protected AjaxControlToolkit.FilteredTextBoxExtender ftbePriority4;
        protected TextBox txtComments4;
        protected Button btnTargetUpdate;
        protected AjaxControlToolkit.TabPanel tpTB;
        protected UpdatePanel UpdatePanel3;
        protected DropDownList ddlJob5;
        protected AjaxControlToolkit.ListSearchExtender lseJob5;
        protected TextBox txtInitiatedDate;
        protected ImageButton imgBtnInitiatedDate;
        protected AjaxControlToolkit.CalendarExtender cexInitiatedDate;
        protected TextBox txtExpirationDate5;
        protected ImageButton imgBtnExpirationDate5;
        protected AjaxControlToolkit.CalendarExtender cexExpirationDate5;
        protected DropDownList ddlIssuer;
        protected AjaxControlToolkit.ListSearchExtender lseIssuer;
        protected DropDownList ddlDispatchLevel5;
        protected TextBox txtPriority5;
        protected CheckBox chkRossQual5;
        protected TextBox txtComments5;
        protected Button btnTaskBookUpdate;
        protected CheckBoxList lstPersons;
        protected Button btnSelectAll;
        protected Button btnClearAll;
        protected ObjectDataSource srcFFT2;
        protected ObjectDataSource srcQualTypes;
        protected ObjectDataSource srcCertifiers;
        protected ObjectDataSource srcStandardLevels;
        protected ObjectDataSource srcIssuers;
        protected ValidationSummary vs1;

        /// <summary>
        /// Exposes this page's drop-downs to BasePage; the five org overrides below do the same for
        /// levels 1 to 5.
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
        /// The first load clears lists, copies the task book duration setting to a hidden field and
        /// builds the org filters. The compare value is reset to the server's current date on every
        /// request, so the created date is checked against today rather than the day the page first
        /// loaded.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                RemoveAllLists();
                IqsProperties props = new IqsProperties();
                hfTBDuration.Value = props.TaskBookDurationPeriod;
                
                SetupOrgFilters();
                
                ddlQualType.Focus();
            }
            cvCreatedDate.ValueToCompare =  System.DateTime.Now.ToShortDateString();
        }
        /// <summary>
        /// Loads the people for the current filter values and shows all three update buttons.
        /// </summary>
        protected override void ApplyOrgFilter()
        {
            RefreshList();

            btnQualUpdate.Visible = true;
            btnTargetUpdate.Visible = true;
            btnTaskBookUpdate.Visible = true;
        }
        /// <summary>
        /// Empties the person list and hides the update buttons, so no save can start without a
        /// loaded list.
        /// </summary>
        protected override void ClearFilteredValues()
        {
            lstPersons.Items.Clear();

            btnQualUpdate.Visible = false;
            btnTargetUpdate.Visible = false;
            btnTaskBookUpdate.Visible = false;
        }
        /// <summary>
        /// If job, effective date or expiration date is blank, nothing is saved for anyone.
        /// </summary>
        protected void btnQualUpdate_Click(object sender, System.EventArgs e)
        {
            if (ddlJob1.SelectedValue == "" || txtEffectiveDate.Text == "" || txtExpirationDate1.Text == "")
            {
                CreateNotificationAlert("Job, Effective Date and Expiration Date are required");
                return;
            }

            string sError = "";
            foreach (ListItem li in lstPersons.Items)
            {
                if (li.Selected)
                {
                    Qualification ed = new Qualification();
                    // ItemID '0' marks a new record.
                    ed.ItemID = "0";
                    ed.PersonID = li.Value;
                    SelectProperties(ed);
                    string sResult = UpdateRow(ed, li.Text);
                    // Each failure gets an HTML line break, so each failing person shows on its
                    // own line in the one alert.
                    if (sResult != null)
                        sError += sResult + "<br />";
                }
            }

            // After any error, the list is not rebound, so the current ticks stay in place.
            if (string.IsNullOrEmpty(sError))
            {
                RefreshList();
                CreateNotificationAlert("Operation complete!");
            }
            else
                CreateNotificationAlert(sError);
        }
        /// <summary>
        /// Copies the qualification tab's inputs into the record; IsRossQual is stored as the text
        /// 'True' or 'False'.
        /// </summary>
        protected void SelectProperties(Qualification ed)
        {
            ed.UserID = this.SessionUserID;
            ed.QualTypeID = ddlQualType.SelectedValue;
            ed.JobID = ddlJob1.SelectedValue;
            ed.EffectiveDate = txtEffectiveDate.Text;
            ed.ExpirationDate = txtExpirationDate1.Text;
            ed.CertifierID = ddlCertifier1.SelectedValue;
            ed.DispatchLevelID = ddlDispatchLevel1.SelectedValue;
            ed.PositionPriority = txtPriority1.Text;
            ed.IsRossQual = (chkRossQual1.Checked ? "True" : "False");
            ed.Comments = txtComments1.Text;
        }
        /// <summary>
        /// Returns null on success. On ReturnCode -1, an error starting 'A Qual' becomes a
        /// duplicate notice naming the person, such as 'X has an existing Qualification.  Not
        /// added.'; any other error text is returned as is.
        /// </summary>
        protected string UpdateRow(Qualification ed, string sName)
        {
            ed.Update();
            int returnCode = ed.ReturnCode;
            string sError = ed.ErrorMessage;

            if (returnCode == -1)
            {
                if (sError.StartsWith("A Qual"))
                    return sName + " has an existing Qualification.  Not added.";
                else
                    return sError;
            }
            else
                return null;
        }
        /// <summary>
        /// Adds one TargetJob per ticked person; job and created date are required.
        /// </summary>
        protected void btnTargetUpdate_Click(object sender, System.EventArgs e)
        {
            if (ddlJob4.SelectedValue == "" || txtCreatedDate.Text == "")
            {
                CreateNotificationAlert("Job and Date are required");
                return;
            }

            string sError = "";
            foreach (ListItem li in lstPersons.Items)
            {
                if (li.Selected)
                {
                    TargetJob ed = new TargetJob();
                    ed.ItemID = "0";
                    ed.PersonID = li.Value;
                    SelectProperties(ed);
                    string sResult = UpdateRow(ed, li.Text);
                    if (sResult != null)
                        sError += sResult + "<br />";
                }
            }

            if (string.IsNullOrEmpty(sError))
            {
                RefreshList();
                CreateNotificationAlert("Operation complete!");
            }
            else
                CreateNotificationAlert(sError);
        }
        protected void SelectProperties(TargetJob ed)
        {
            ed.UserID = this.SessionUserID;
            ed.JobID = ddlJob4.SelectedValue;
            ed.TargetCreatedDate = txtCreatedDate.Text;
            ed.TargetPriority = txtPriority4.Text;
            ed.Comments = txtComments4.Text;
        }
        /// <summary>
        /// Same rule as the qualification save, with errors starting 'A Target' or 'That Target'
        /// reported as an existing Target Position.
        /// </summary>
        protected string UpdateRow(TargetJob ed, string sName)
        {
            ed.Update();
            int returnCode = ed.ReturnCode;
            string sError = ed.ErrorMessage;

            if (returnCode == -1)
            {
                if (sError.StartsWith("A Target") || sError.StartsWith("That Target"))
                    return sName + " has an existing Target Position.  Not added.";
                else
                    return sError;
            }
            else
                return null;
        }
        /// <summary>
        /// Adds one TaskBook per ticked person; job, initiated date and expiration date are
        /// required.
        /// </summary>
        protected void btnTaskBookUpdate_Click(object sender, System.EventArgs e)
        {
            if (ddlJob5.SelectedValue == "" || txtInitiatedDate.Text == "" || txtExpirationDate5.Text == "")
            {
                CreateNotificationAlert("Job, Initiated Date and Expiration Date are required");
                return;
            }

            string sError = "";
            foreach (ListItem li in lstPersons.Items)
            {
                if (li.Selected)
                {
                    TaskBook ed = new TaskBook();
                    ed.ItemID = "0";
                    ed.PersonID = li.Value;
                    SelectProperties(ed);
                    string sResult = UpdateRow(ed, li.Text);
                    if (sResult != null)
                        sError += sResult + "<br />";
                }
            }

            if (string.IsNullOrEmpty(sError))
            {
                RefreshList();
                CreateNotificationAlert("Operation complete!");
            }
            else
                CreateNotificationAlert(sError);
        }
        /// <summary>
        /// Copies the task book tab's inputs and always sets TargetChecked to true.
        /// </summary>
        protected void SelectProperties(TaskBook ed)
        {
            ed.UserID = this.SessionUserID;
            ed.JobID = ddlJob5.SelectedValue;
            ed.InitiatedDate = txtInitiatedDate.Text;
            ed.ExpirationDate = txtExpirationDate5.Text;
            ed.IssuerID = ddlIssuer.SelectedValue;
            ed.DispatchLevelID = ddlDispatchLevel5.SelectedValue;
            ed.PositionPriority = txtPriority5.Text;
            ed.IsRossQual = (chkRossQual5.Checked ? "True" : "False");
            ed.Comments = txtComments5.Text;
            ed.TargetChecked = true;
        }
        /// <summary>
        /// When IsRossQual is 'True' in any letter case, the record is saved through an IRWIN
        /// control service built for the session UserID, converted to int, with true as the second
        /// Update argument; otherwise the plain Update runs. Errors starting 'A Task' or 'That
        /// Task' are reported as an existing Task Book.
        /// </summary>
        protected string UpdateRow(TaskBook ed, string sName)
        {
            if (ed.IsRossQual.ToLower() == "true")
            {
                var factory = new IRWINControlServiceFactory(Convert.ToInt32(Session["UserID"]), new ApplicationTokenProvider(), null, null, null, null);
                var irwinControlService = factory.CreateControlService();
                ed.Update(irwinControlService, true);
            }
            else
            {
                ed.Update();
            }
            
            int returnCode = ed.ReturnCode;
            string sError = ed.ErrorMessage;

            if (returnCode == -1)
            {
                if (sError.StartsWith("A Task") || sError.StartsWith("That Task"))
                    return sName + " has an existing Task Book.  Not added.";
                else
                    return sError;
            }
            else
                return null;
        }
        /// <summary>
        /// Binds the check-box list to the filtered people, sorted by FullName.
        /// </summary>
        protected void RefreshList()
        {
            ListSource ls = GetListSource();
            DataView dv = ls.GetDataView();
            dv.Sort = "FullName ASC";
            lstPersons.DataSource = dv;
            lstPersons.DataBind();
        }
        /// <summary>
        /// Builds the person source from the selected NWCG value and all five org-level values.
        /// </summary>
        protected ListSource GetListSource()
        {
            IqsPersons dt = new IqsPersons();

            dt.StateNWCGID = ddlNWCGFilter.SelectedValue;
            dt.OrgLevel1ID = ddlOrgFilter1.SelectedValue;
            dt.OrgLevel2ID = ddlOrgFilter2.SelectedValue;
            dt.OrgLevel3ID = ddlOrgFilter3.SelectedValue;
            dt.OrgLevel4ID = ddlOrgFilter4.SelectedValue;
            dt.OrgLevel5ID = ddlOrgFilter5.SelectedValue;

            return dt;
        }
    }
}
