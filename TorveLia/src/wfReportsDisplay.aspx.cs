/*
 * Shows a Crystal Reports document that an earlier request left in session under "ReportDoc": Init
 * hands it to the viewer and binds it, and Load data-binds the page header.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using TorveLia;

namespace TorveLia
{
    public class wfReportsDisplay : System.Web.UI.Page
    {
        private CrystalDecisions.CrystalReports.Engine.ReportDocument rptDoc;

        protected CrystalDecisions.Web.CrystalReportViewer reportViewer;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Handle load event for the page
            Page.Header.DataBind(); // Ensure the header is bound
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            // With no stored document the viewer gets no source; it is reassigned on every
            // request, postbacks included.
            if (Session["ReportDoc"] != null)
            {
                rptDoc = (CrystalDecisions.CrystalReports.Engine.ReportDocument)Session["ReportDoc"];
                reportViewer.ReportSource = rptDoc;
                reportViewer.DataBind();
            }
        }
    }
}
