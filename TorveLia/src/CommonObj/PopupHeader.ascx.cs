/*
 * Code-behind for a popup header control. On first load it makes the close button call the page
 * script closeWindow with ParentPanel; on every load it copies PopupTitle into the label.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace TorveLia.CommonObj
{
    public class PopupHeader : UserControl
    {
        private string _popupTitle;
        private string _parentPanel;

        protected HtmlButton btnCloseWindow;
        protected Label lblTitle;

        protected void Page_Load(object sender, EventArgs e)
        {
            // ParentPanel must be set before the first load, because the handler is not rewritten
            // on postbacks.
            if (!Page.IsPostBack)
            {
                // Returning false cancels the button's default action, so no postback occurs.
                btnCloseWindow.Attributes.Add("onclick", "closeWindow('" + ParentPanel + "'); return false;");
            }
            RefreshTitle();
        }

        public string PopupTitle
        {
            get { return _popupTitle; }
            set { _popupTitle = value; }
        }

        public string ParentPanel
        {
            get { return _parentPanel; }
            set { _parentPanel = value; }
        }

        public string lblTitleID
        {
            get { return lblTitle.ClientID; }
        }

        /// <summary>
        /// Call again after changing PopupTitle later in the page lifecycle.
        /// </summary>
        public void RefreshTitle()
        {
            lblTitle.Text = PopupTitle;
        }
    }
}
