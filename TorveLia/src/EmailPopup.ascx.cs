/*
 * Code-behind for the email popup control. On every load it points the popup header at the modal
 * extender's client ID and passes on the title. On the first load it shows either the compose
 * panel or the not-configured panel, depending on the Email Configured property.
 */
namespace TorveLia
{
    using System;
    using System.Web.UI.WebControls;

    /// <summary>
    /// Email popup user control that appears on certail pages.
    /// </summary>
    public partial class EmailPopup : System.Web.UI.UserControl
    {
        private String _popupTitle;

        /// <summary>
        /// Page loads.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Set on every request, before the first-load check, so the header is also wired up on
            // postbacks.
            mpeEmailHeader.ParentPanel = mpxEmail.ClientID;
            mpeEmailHeader.PopupTitle = PopupTitle;
            if (!IsPostBack)
            {
                IqsProperties iqsProperties = new IqsProperties();
                String emailConfigured = iqsProperties.GetPropertyValue("Email Configured");
                // Only "true" in any letter case shows the compose panel; a missing, empty or
                // other value shows the not-configured panel.
                if (!String.IsNullOrEmpty(emailConfigured) && (emailConfigured.ToLower() == "true"))
                {
                    pnlConfigured.Visible = true;
                    pnlNotConfigured.Visible = false;
                }
                else
                {
                    pnlConfigured.Visible = false;
                    pnlNotConfigured.Visible = true;
                }
            }
        }

        public String PopupTitle { get { return _popupTitle; } set { _popupTitle = value; } }
    }
}
