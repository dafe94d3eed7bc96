/*
 * Fills the About page's labels on each load with the program and database versions, the database
 * size and SQL Server version, counts of persons and ROSS persons, and the IRWIN and ROSS
 * connection status, then flags a version mismatch. Page_Load calls the helpers one after another.
 * Each helper reads its own data and writes only to its own labels, so the page controls are the
 * only state they share. The database figures come from PassData FETCH queries selected by name. A
 * separate click handler passes a small generated text file to the download page through session
 * state.
 */
namespace TorveLia
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;
    using System.Web.UI;
    using LORNEVO;
    using SelraLin;
    using TorveLia.IRWIN.Models;
    using TorveLia.IRWIN.Services;

    public partial class About : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Resolves the data-binding expressions in the page head.
            this.Page.Header.DataBind();
            IqsProperties iqsProps = new IqsProperties();

            // Both version strings come from IqsProperties and are wrapped in IqsVersion to get
            // the Description text that is displayed.
            IqsVersion dbVersion = new IqsVersion(iqsProps.DatabaseVersion);
            IqsVersion progVersion = new IqsVersion(iqsProps.ProgramVersion);

            lblProgramVersion.Text = progVersion.Description;
            lblDatabaseVersion.Text = dbVersion.Description;

            // To display database size and SQL version details
            this.GetDatabaseDetails();

            this.displayTotalPersons();
            this.displayTotalRossPersons();
            this.checkIRWINConnection();
            this.checkRossConnection();

            IqsVersions iqsVers = new IqsVersions();
            // The label is set in both branches, so it is hidden whenever the versions are
            // compatible.
            if (!iqsVers.IsCompatible())
            {
                lblIncompatibleVersion.Visible = true;
            }
            else
            {
                lblIncompatibleVersion.Visible = false;
            }
        }

        protected void displayTotalPersons()
        {
            PassData pass = new PassData();
            DataSet ds = pass.GetData("FETCH", "PersonsCount", new List<Parameter>());
            // Both a table and a first row are required; if either is missing, the label keeps its
            // markup text.
            if (ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    lblPersonsCount.Text = ds.Tables[0].Rows[0]["TotalCount"].ToString();
                }
            }
        }

        protected void displayTotalRossPersons()
        {
            PassData pass = new PassData();
            DataSet ds = pass.GetData("FETCH", "RossPersonsCount", new List<Parameter>());
            // Same guard as the person count, but against the RossPersonsCount query's TotalCount
            // column.
            if (ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    lblRossPersonsCount.Text = ds.Tables[0].Rows[0]["TotalCount"].ToString();
                }
            }
        }

        private void checkIRWINConnection()
        {
            var iRWINTestConnectionService = new IRWINTestConnectionService(new ApplicationTokenProvider());
            ConnectivityStatus connectionTest = iRWINTestConnectionService.CheckConnection();
            lblIRWINConnection.Text = iRWINTestConnectionService.GetConnectivityStatusMessage(connectionTest);

            // Only Successful turns the label green; every other status is shown in red with the
            // service's own message.
            if (connectionTest == ConnectivityStatus.Successful) lblIRWINConnection.ForeColor = System.Drawing.Color.Green;
            else lblIRWINConnection.ForeColor = System.Drawing.Color.Red;

            var irwinEnvironmentService = new IRWINEnvironmentService();
            var environment = irwinEnvironmentService.GetCurrentEnvironment();
            // The environment code is shown whether or not the connection test succeeded.
            lblIRWINEnvironment.Text = environment.EnvironmentCode;
        }

        private void checkRossConnection()
        {
            IqsProperties p = new IqsProperties();
            // When ROSS is inactive, no connection attempt is made and the whole rossConnection
            // element is hidden.
            if (p.IsRossActive)
            {
                RossService r = new RossService();
                RossService.ConnectivityError stat = r.CheckConnection();
                // A status not matched by any of these branches leaves the label's text and colour
                // as set in markup.
                if (stat == RossService.ConnectivityError.Successful)
                {
                    lblROSSConnection.Text = "Successful";
                    lblROSSConnection.ForeColor = System.Drawing.Color.Green;
                }
                else if (stat == RossService.ConnectivityError.Certificate)
                {
                    lblROSSConnection.Text = "The ROSS certificate is missing or not set up properly.";
                    lblROSSConnection.ForeColor = System.Drawing.Color.Red;
                }
                else if (stat == RossService.ConnectivityError.Firewall)
                {
                    lblROSSConnection.Text = "ROSS cannot be reached. Please check to make sure that the network is configured to allow access to ROSS.";
                    lblROSSConnection.ForeColor = System.Drawing.Color.Red;
                }
                else if (stat == RossService.ConnectivityError.Network)
                {
                    lblROSSConnection.Text = "ROSS cannot be reached. Please check to make sure that there is access to the Internet.";
                    lblROSSConnection.ForeColor = System.Drawing.Color.Red;
                }
            }
            else rossConnection.Visible = false;
        }

        protected void downloadTestFile(object sender, EventArgs e)
        {
            UTF8Encoding enc = new UTF8Encoding();
            byte[] f = enc.GetBytes("This is a test file. If you are viewing this on your local computer, you have successfully download from TorveLia.");

            if (f != null)
            {
                string name = "TorveLiaDownloadFileTest.txt";

                // The download page receives the name and bytes only through these two session
                // keys; the one-argument Redirect also ends this response.
                Session["fileName"] = name;
                Session["fileContents"] = f;
                Response.Redirect("~/wfDownloadFile.aspx");
            }
        }

        /// <summary>
        /// To display the database size and SQL version in About.aspx page
        /// </summary>
        private void GetDatabaseDetails()
        {
            try
            {
                PassData pass = new PassData();
                DataSet ds = pass.GetData("FETCH", "DatabaseDetails", new List<Parameter>());
                // At least three tables are needed: the size comes from table 0 and the version
                // from table 2, while table 1 is not read here.
                if (ds.Tables.Count >= 3 && ds.Tables[0].Rows.Count > 0 && ds.Tables[2].Rows.Count > 0)
                {
                    lblDatabaseSize.Text = ds.Tables[0].Rows[0]["database_size"].ToString();
                    // ProductVersion and Edition are joined with a single space, giving the
                    // version followed by the edition name.
                    lblSQLVersion.Text = ds.Tables[2].Rows[0]["ProductVersion"].ToString() + " " + ds.Tables[2].Rows[0]["Edition"].ToString();
                }
                else
                {
                    // Missing data hides the whole placeholder rather than showing empty labels.
                    phDatabaseDetails.Visible = false;
                    return;
                }
            }
            catch (Exception)
            {
                // Any failure in the query also hides the section, so the rest of the page still
                // loads.
                phDatabaseDetails.Visible = false;
                return;
            }
        }
    }
}
