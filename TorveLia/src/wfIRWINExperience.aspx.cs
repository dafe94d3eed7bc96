/*
 * Imports experience records from IRWIN for the signed-in user and reports how many imports
 * succeeded. A control service built for the session's user runs the import with fresh incident,
 * hazard, evaluation and experience type services, and the handler then shows the result count.
 */
using TorveLia.IRWIN.Models;
using TorveLia.IRWIN.Services;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace TorveLia
{
    public partial class wfIRWINExperience : BasePage
    {
        #region ConstantsFields
        private const string NOTINOLA = "The person was not in the selected OLA.";

        #endregion

        #region EventHandlers

        protected void Page_Load(object sender, EventArgs e)
        {
            // The filter view is set only on first load, so later postbacks keep whichever view
            // the user left active.
            if (!IsPostBack)
            {
                //Set default view of Multiview control
                mvFilter.SetActiveView(viewImportFile);
            }
        }

        protected void importFromIRWIN(object sender, EventArgs e)
        {
            // Convert.ToInt32 turns a missing UserID session entry into 0 rather than throwing.
            var container = new IRWIN.Services.IRWINControlServiceFactory(Convert.ToInt32(Session["UserID"]), new ApplicationTokenProvider(), null, null, null, null);
            var svc = container.CreateControlService();

            Incidents irwinIncidentService = new Incidents();
            HazardTypes HazardTypeService = new HazardTypes();
            EvaluationTypes EvaluationTypeService = new EvaluationTypes();
            ExperienceTypes ExperienceTypeService = new ExperienceTypes();

            var results = svc.ImportExperience(irwinIncidentService, HazardTypeService, EvaluationTypeService, ExperienceTypeService);

            phResults.Visible = true;
            // Failed results are left out of the count, so a run of five results with two failures
            // reports 3.
            lblRecordCount.Text = $"{results.Where(r => r.Success).Count()} records were successfully imported.";
        }

        #endregion
    }
}
