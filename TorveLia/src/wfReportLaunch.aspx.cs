using System;
using System.Web.UI.WebControls;

namespace TorveLia
{
    public partial class wfReportLaunch : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            //make sure the header loads
            this.Page.Header.DataBind();

            //set the page title
            Label titleLabel = (Label)Master.FindControl("lblPageTitle");
            // The master page is expected to contain a Label named lblPageTitle, and without it
            // the cast gives null and this line throws.
            titleLabel.Text = "Reports Launcher";
        }
    }
}
