/*
 * Drives the administration pages over HTTP through logged-in Web sessions. Each step is checked
 * against the returned HTML and against the database, which is read with Web.Scalar. Alert reads a
 * page's result from its alert script and Text reads it from a label's text, both by regular
 * expression. IRWIN is switched on by saving the connecting certificate key on wfParameters and
 * switched off by saving a wrong one, so tests that need IRWIN put their work between SetUpIrwin
 * and TakeIrwinAway. RossAdmin signs in to the support console with its own password; that session
 * is then used to select persons, edit ROSS connections and trigger jobs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace TorveLia.Tests
{
    /// <summary>
    /// Administration and the IRWIN and ROSS stand-ins. A test that sets up
    /// IRWIN takes the credentials away again at its end (a wrong certificate key removes them).
    /// </summary>
    public class IntegrationTests
    {
        const string Irwin = "http://127.0.0.1:8091/arcgis/";

        static string Alert(Web web)
        {
            // Takes the text of the first alert('...') in the page and HTML-decodes it. A page
            // without an alert gives an empty string, so Assert.Equal on a message fails instead
            // of throwing.
            return WebUtility.HtmlDecode(Regex.Match(web.Html, "alert\\('([^']*)'\\)").Groups[1].Value);
        }

        static string Text(Web web, string id)
        {
            // Finds the element whose id is ctl00_cph_ plus the given id and returns its text up
            // to the next tag, HTML-decoded; a missing element yields an empty string.
            return WebUtility.HtmlDecode(Regex.Match(web.Html, "id=\"ctl00_cph_" + id + "\"[^>]*>([^<]*)<").Groups[1].Value);
        }

        // Enters the IRWIN credentials on wfParameters the way a manager does; returns the connection status shown.
        static string SaveIrwin(Web web, string key, string password = "Irwin#2026")
        {
            // Loads wfParameters first so the following post is made from that page.
            web.Get("wfParameters.aspx");
            // Every field of the IRWIN form is posted with the save button. Only the key, and
            // optionally the password, varies, so this one helper both connects and disconnects.
            web.Post(new Dictionary<string, string> {
                { "ctl00$cph$txtIRWINUsername", "torvelia" }, { "ctl00$cph$txtIRWINPassword", password }, { "ctl00$cph$txtIRWINKey", key },
                { "ctl00$cph$txtContactName", "Dana Fox" }, { "ctl00$cph$txtContactPhone", "(406) 555-0100" }, { "ctl00$cph$txtContactEmail", "dana.fox@localhost" },
                { "ctl00$cph$btnSaveIRWINSettings", "Save IRWIN settings" } });
            // The status label holds the outcome of the connection attempt; callers compare it
            // with Successful.
            return Text(web, "lblIrwinStatus");
        }

        static void SetUpIrwin(Web web)
        {
            Assert.Equal("Successful", SaveIrwin(web, "Irwin-Cert#2026"));
        }

        static void TakeIrwinAway(Web web)
        {
            SaveIrwin(web, "not the key");
            Assert.Equal("There was an error updating the Integration Authentication settings.", Alert(web));
        }

        static Web RossAdmin()
        {
            // Uses a new session, so the console sign-in does not change the caller's session.
            var web = Web.LoggedIn();
            web.Get("wfRossAdmin.aspx");
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtPassword", "Support#2026" }, { "ctl00$cph$btnAuthenticate", "Open" } });
            // The person drop-down is rendered only after the console password is accepted, so its
            // presence marks a successful sign-in.
            Assert.Contains("ctl00$cph$ddlPerson", web.Html);
            return web;
        }

        static string Input(Web web, string id)
        {
            return WebUtility.HtmlDecode(Regex.Match(web.Html, "name=\"ctl00\\$cph\\$" + id + "\"[^>]*value=\"([^\"]*)\"").Groups[1].Value);
        }

        [Fact]
        public void AboutShowsVersionsCountsAndConnections()
        {
            // Checks About against live values: the database size must be a decimal number of
            // megabytes, and the persons count must equal the SQL count below.
            var web = Web.LoggedIn();
            web.Get("About.aspx");
            Assert.Contains("V7.0.1", web.Html);
            Assert.Matches("id=\"lblDatabaseSize\">[0-9.]+ MB<", web.Html);
            Assert.Contains("MariaDB", web.Html);
            // The count joins each person's details to their state organisation and leaves out
            // persons whose organisation abbreviation is ARCHIV. The scalar is turned to text to
            // compare with the label's digits.
            Assert.Equal(Web.Scalar("SELECT COUNT(*) FROM PersonDetails d JOIN Orgs s ON s.OrgID = d.StateNWCGID WHERE s.Abbreviation <> 'ARCHIV'").ToString(),
                Regex.Match(web.Html, "id=\"lblPersonsCount\">([0-9]+)<").Groups[1].Value);
            Assert.Contains("id=\"lblIRWINEnvironment\">Production<", web.Html);
            Assert.Contains("id=\"lblROSSConnection\" style=\"color:Green;\">Successful<", web.Html);

            // Posts back with btnDownloadFileTest as the second argument and an empty
            // __EVENTARGUMENT; the session must end on wfDownloadFile.aspx.
            web.Post(new Dictionary<string, string> { { "__EVENTARGUMENT", "" } }, "btnDownloadFileTest");
            Assert.EndsWith("/wfDownloadFile.aspx", web.Url.AbsolutePath);
        }

        [Fact]
        public void NationalNewsShowsTheFeed()
        {
            var web = Web.LoggedIn();
            web.Get("NationalNews.aspx");
            // Expects a sentence served by the news feed to appear in the page.
            Assert.Contains("the national catalog was updated on 1 December 2026", web.Html);
        }

        [Fact]
        public void SystemSettingsMailAndIrwinCredentials()
        {
            var web = Web.LoggedIn();
            web.Get("wfParameters.aspx");
            // Saves the qualification expiry warning as 4 and reads it back from IqsProperties
            // under QualExpWarningMM.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtQualExp", "4" }, { "ctl00$cph$btnSaveSettings", "Save settings" } });
            Assert.Equal("Settings successfully updated.", Alert(web));
            Assert.Equal("4", Web.Scalar("SELECT PropertyValue FROM IqsProperties WHERE PropertyName = 'QualExpWarningMM'"));
            // Sets the warning to 3 afterwards; no alert is checked for this second save.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtQualExp", "3" }, { "ctl00$cph$btnSaveSettings", "Save settings" } });

            // Keeps the current login screen message so it can be posted back after the check.
            string news = Web.Scalar("SELECT PropertyValue FROM IqsProperties WHERE PropertyName = 'Login Screen Message'").ToString();
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtIQSnews", "Sign in to keep your crew's records." }, { "ctl00$cph$btnSaveNews", "Save message" } });
            Assert.Equal("TorveLia News was successfully updated.", Alert(web));
            Assert.Equal("Sign in to keep your crew's records.", Web.Scalar("SELECT PropertyValue FROM IqsProperties WHERE PropertyName = 'Login Screen Message'"));
            // Posts the kept message back.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtIQSnews", news }, { "ctl00$cph$btnSaveNews", "Save message" } });

            // Saves the e-mail settings with only the button posted and expects the success alert.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$btnSaveEmailSettings", "Save e-mail settings" } });
            Assert.Equal("Email settings successfully saved.", Alert(web));
            // Eight hex digits of a new GUID make the address unique, so finding it in the mail
            // log proves this run's message went out.
            string to = "settings." + Guid.NewGuid().ToString("N").Substring(0, 8) + "@localhost";
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtTestEmail", to }, { "ctl00$cph$btnSendTestEmail", "Send test e-mail" } });
            // After sending, the page offers the field in which the user confirms receipt.
            Assert.Contains("ctl00$cph$txtEmailReceivedSuccessfully", web.Html);
            // The mail log sits five directories above the test binaries' folder, under
            // run/.state.
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "run", ".state", "mail.log");
            // Polls up to 40 times at 250 ms, about 10 seconds, until the log exists and holds the
            // address; the asserts below fail if it never appears.
            for (int i = 0; i < 40 && !(File.Exists(log) && File.ReadAllText(log).Contains(to)); i++) Thread.Sleep(250);
            Assert.Contains(to, File.ReadAllText(log));
            Assert.Contains("Test email from TorveLia", File.ReadAllText(log));
            // Posting the confirmation field completes the e-mail setup.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtEmailReceivedSuccessfully", "Yes, it arrived" } });
            Assert.Contains("Email is successfully configured.", web.Html);

            // A wrong certificate key is refused and nothing is kept; the right one connects and jobs run from the page.
            Assert.NotEqual("Successful", SaveIrwin(web, "not the key"));
            // The refusal message is the same one TakeIrwinAway expects.
            Assert.Equal("There was an error updating the Integration Authentication settings.", Alert(web));
            SetUpIrwin(web);
            // A successful save also stores the contact name in IqsProperties.
            Assert.Equal("Dana Fox", Web.Scalar("SELECT PropertyValue FROM IqsProperties WHERE PropertyName = 'IRWIN Contact Name'"));
            web.Post(new Dictionary<string, string> { { "ctl00$cph$btnUpdateJobsFromIRWIN", "Import jobs" } });
            Assert.Equal("The Integration Jobs were successfully updated.", Alert(web));
            Assert.Equal("3f2a1b0c-4d5e-4f60-8172-93a4b5c6d7e1", Web.Scalar("SELECT GlobalID FROM Jobs WHERE JobCode = 'FFT2'").ToString());
            web.Post(new Dictionary<string, string> { { "ctl00$cph$btnAddPersonsToIRWIN", "Add persons" } });
            // The alert reports how many persons were added out of how many were tried; only its
            // form is checked, not the counts.
            Assert.Matches("^Total [0-9]+ out of [0-9]+ Integration Persons were successfully added\\.$", Alert(web));
            // Person 1 must have received an IRWIN GlobalID from the add.
            Assert.NotNull(Web.Scalar("SELECT IRWINGlobalID FROM Persons WHERE PersonID = 1"));
            TakeIrwinAway(web);
            // After the wrong key no credentials row keeps a username, so no later test finds
            // IRWIN connected.
            Assert.Equal(0L, Convert.ToInt64(Web.Scalar("SELECT COUNT(*) FROM IRWINCredentials WHERE Username IS NOT NULL")));
        }

        [Fact]
        public void IrwinManagementListsCallsAndRunsAndExportsThem()
        {
            var web = Web.LoggedIn();
            // IRWIN is connected only for the import, so the management page is checked after the
            // credentials are already removed.
            SetUpIrwin(web);
            web.Post(new Dictionary<string, string> { { "ctl00$cph$btnUpdateJobsFromIRWIN", "Import jobs" } });
            TakeIrwinAway(web);

            web.Get("wft/wfIrwinManagement.aspx?T=2");
            Assert.Contains("Import Jobs from IRWIN", web.Html);
            // Finds the select link of the background-run row that mentions Import Jobs from
            // IRWIN. The negative lookahead keeps the match within one table row, and Singleline
            // lets the dot cross line breaks.
            var row = Regex.Match(web.Html, "(ctl00\\$cph\\$grdHistoryBP\\$ctl\\d+\\$lnkSelectBP)(?:(?!</tr>).)*Import Jobs from IRWIN", RegexOptions.Singleline);
            // Posting with that link's name opens the run's details.
            web.Post(new Dictionary<string, string>(), row.Groups[1].Value);
            // The import run is expected to list 5 records, CapabilityTypes among them.
            Assert.Contains("Total Records: </strong>5", web.Html);
            Assert.Contains("CapabilityTypes", web.Html);

            web.Get("wft/wfIrwinManagement.aspx?T=1");
            // Tab 1 lists individual IRWIN calls; at least one must exist after the import.
            row = Regex.Match(web.Html, "(ctl00\\$cph\\$grdHistory\\$ctl\\d+\\$lnkSelectH)");
            Assert.True(row.Success, "no IRWIN call in the history");
            // A search term that matches nothing leaves no select links in the history grid.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtSearch", "no such call" }, { "ctl00$cph$btnSearchH", "Search" } });
            Assert.DoesNotContain("lnkSelectH", web.Html);
            // Clearing the search and asking for CSV ends on the download page.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtSearch", "" }, { "ctl00$cph$btnGenerateCSVBP", "CSV" } });
            Assert.EndsWith("/wfDownloadFile.aspx", web.Url.AbsolutePath);
        }

        [Fact]
        public void SupportConsoleFlagsAndRossConnections()
        {
            var web = Web.LoggedIn();
            web.Get("wfRossAdmin.aspx");
            // A wrong console password keeps the person drop-down from appearing.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtPassword", "wrong" }, { "ctl00$cph$btnAuthenticate", "Open" } });
            Assert.DoesNotContain("ctl00$cph$ddlPerson", web.Html);

            // Gives person 5 an experience import date directly in the database so the console has
            // a date to show.
            Web.Scalar("UPDATE Persons SET LastExperienceImportDate = '2026-07-01' WHERE PersonID = 5");
            web = RossAdmin();
            // Choosing person 5 in the drop-down, named as the second argument, loads that
            // person's integration fields.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$ddlPerson", "5" } }, "ctl00$cph$ddlPerson");
            // Saves a clearinghouse ID and ticks the needs-update box for person 5; both are then
            // read back from Persons.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtClearinghouseID", "700123" }, { "ctl00$cph$cbNeedsRossUpdate", "on" }, { "ctl00$cph$btnUpdateRossFields", "Save" } });
            Assert.Equal("The Integration information has been successfully updated.", Alert(web));
            Assert.Equal("700123", Web.Scalar("SELECT ClearinghouseID FROM Persons WHERE PersonID = 5"));
            Assert.Equal(1, Convert.ToInt32(Web.Scalar("SELECT NeedsRossUpdate FROM Persons WHERE PersonID = 5")));
            // A person without an experience import date shows none, not the one shown before.
            Assert.Contains("value=\"07/01/2026", web.Html);
            // Switching to person 4 must not leave person 5's date in the page.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$ddlPerson", "4" } }, "ctl00$cph$ddlPerson");
            Assert.DoesNotContain("07/01/2026", web.Html);
            // Sets the date back to NULL.
            Web.Scalar("UPDATE Persons SET LastExperienceImportDate = NULL WHERE PersonID = 5");

            // An unreachable ROSS tried first shows on About; deleting it brings the stand-in back.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtRossUrl", "http://127.0.0.1:8099/ross" }, { "ctl00$cph$ddlSecurityProtocol", "TLS1.2" },
                { "ctl00$cph$txtCertificateSerial", "5EED20265EED2026" }, { "ctl00$cph$txtSequence", "0" }, { "ctl00$cph$cbCertificateIsActive", "on" },
                { "ctl00$cph$btnSaveCertificate", "Save certificate" } });
            // The set saved above is active with sequence 0 and points at an address nothing
            // listens on.
            Assert.Equal("The certificate metadata set was successfully saved.", Alert(web));
            // The new connection's ID is looked up by its address for the delete below.
            string id = Web.Scalar("SELECT ConnectionID FROM ROSSConnections WHERE Uri = 'http://127.0.0.1:8099/ross'").ToString();
            // A separate session opens About, which reports ROSS unreachable while this set
            // exists.
            var about = Web.LoggedIn().Get("About.aspx");
            Assert.Contains("ROSS cannot be reached", about.Html);
            // Deletes through the hidden delete button, with the set chosen in ddlCertificate.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$ddlCertificate", id }, { "ctl00$cph$btnDeleteCertificateHidden", "Delete" } });
            Assert.Equal("The certificate metadata set was successfully deleted.", Alert(web));
            // The row must be gone from ROSSConnections.
            Assert.Equal(0L, Convert.ToInt64(Web.Scalar("SELECT COUNT(*) FROM ROSSConnections WHERE ConnectionID = " + id)));
            // Reloading About in the same session must show the connection as Successful again.
            about.Get("About.aspx");
            Assert.Contains(">Successful<", about.Html);
        }

        [Fact]
        public void TriggeredIrwinJobWritesItsRunLog()
        {
            var web = Web.LoggedIn();
            SetUpIrwin(web);
            // Counts the import job's earlier runs so that a new HFLog row can be told apart.
            long before = Convert.ToInt64(Web.Scalar("SELECT COUNT(*) FROM HFLog WHERE HFJobName = 'ImportIRWINJobs'"));
            var admin = RossAdmin();
            // Polls up to 240 times at 250 ms, about 60 seconds, until the count grows.
            for (int i = 0; i < 240 && Convert.ToInt64(Web.Scalar("SELECT COUNT(*) FROM HFLog WHERE HFJobName = 'ImportIRWINJobs'")) == before; i++)
            {
                // Triggers the job on the first pass and again every 40 passes, about every 10
                // seconds, so at most six triggers are sent; each must answer that the job
                // started.
                if (i % 40 == 0)
                {
                    admin.Post(new Dictionary<string, string> { { "ctl00$cph$BtnUpdateJobsFromIRWIN", "Import jobs" } });
                    Assert.Equal("ImportIRWINJobs started", Alert(admin));
                }
                Thread.Sleep(250);
            }
            // Removes the credentials before the assert, so a job that never ran still leaves
            // IRWIN disconnected.
            TakeIrwinAway(web);
            Assert.True(Convert.ToInt64(Web.Scalar("SELECT COUNT(*) FROM HFLog WHERE HFJobName = 'ImportIRWINJobs'")) > before, "the triggered job wrote no run");
            web.Get("wft/wfIrwinManagement.aspx?T=2");
            // The run appears in the background-process tab of the management page.
            Assert.Contains("Import Jobs from IRWIN", web.Html);

            // Scheduling the nightly experience import is checked only by its alert; no run is
            // waited for.
            admin.Post(new Dictionary<string, string> { { "ctl00$cph$btnImportExperienceDaily", "Import experience daily" } });
            Assert.Equal("The import experience job will occur every night.", Alert(admin));
        }

        [Fact]
        public void ConflictsOfAQuarantinedPerson()
        {
            var web = Web.LoggedIn();
            SetUpIrwin(web);
            // Adds persons to IRWIN so that persons 3 and 4 get GlobalIDs.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$btnAddPersonsToIRWIN", "Add persons" } });
            // Reads the two GlobalIDs that the conflict record will link.
            string child = Web.Scalar("SELECT IRWINGlobalID FROM Persons WHERE PersonID = 3").ToString();
            string parent = Web.Scalar("SELECT IRWINGlobalID FROM Persons WHERE PersonID = 4").ToString();

            // IRWIN records that person 3 duplicates person 4; the support console marks person 3 quarantined.
            var irwin = new HttpClient();
            string token = Regex.Match(irwin.PostAsync(Irwin + "tokens/generateToken", new FormUrlEncodedContent(new Dictionary<string, string> {
                { "username", "torvelia" }, { "password", "Irwin#2026" }, { "f", "json" } })).Result.Content.ReadAsStringAsync().Result, "\"token\": \"([^\"]*)\"").Groups[1].Value;
            // Adds a feature to layer 4 naming person 3 as child and person 4 as parent, each GUID
            // wrapped in braces.
            string added = irwin.PostAsync(Irwin + "rest/services/Resource/FeatureServer/4/addFeatures", new FormUrlEncodedContent(new Dictionary<string, string> {
                { "token", token }, { "f", "json" }, { "features", "[{\"attributes\":{\"ChildIrwinRID\":\"{" + child + "}\",\"ParentIrwinRID\":\"{" + parent + "}\"}}]" } })).Result.Content.ReadAsStringAsync().Result;
            Assert.Contains("\"success\": true", added);
            var admin = RossAdmin();
            admin.Post(new Dictionary<string, string> { { "ctl00$cph$ddlPerson", "3" } }, "ctl00$cph$ddlPerson");
            // Ticks quarantined for person 3, who was chosen in the drop-down just before.
            admin.Post(new Dictionary<string, string> { { "ctl00$cph$cbIsQuarantined", "on" }, { "ctl00$cph$btnUpdateRossFields", "Save" } });
            Assert.Equal("The Integration information has been successfully updated.", Alert(admin));

            // The conflicts page for person 3 shows the parent record from IRWIN beside the
            // person's own first name.
            web.Get("wfn/wfPersonOrgIrwinConflicts.aspx?PersonID=3");
            Assert.Contains("The Integration operation was successful with below conflicts.", web.Html);
            Assert.Contains("Ramirez, Daniel", web.Html);
            Assert.Matches("id=\"lblFirstName\"[^>]*>Marta<", web.Html);
            // Asks for IRWIN capabilities and experience; person 3 has no capability there.
            web.Post(new Dictionary<string, string> { { "btnViewQualEx", "View IRWIN capabilities and experience" } });
            Assert.Contains("No Integration Capability.", web.Html);

            // Tab 3 of the management page lists person 3.
            web.Get("wft/wfIrwinManagement.aspx?T=3");
            Assert.Contains("Olsen, Marta", web.Html);
            admin.Post(new Dictionary<string, string> { { "ctl00$cph$ddlPerson", "3" } }, "ctl00$cph$ddlPerson");
            // Posts the quarantine box with an empty value and saves; the credentials are removed
            // next.
            admin.Post(new Dictionary<string, string> { { "ctl00$cph$cbIsQuarantined", "" }, { "ctl00$cph$btnUpdateRossFields", "Save" } });
            TakeIrwinAway(web);
            // With quarantine lifted and IRWIN disconnected, the conflicts page reports success
            // without conflicts.
            web.Get("wfn/wfPersonOrgIrwinConflicts.aspx?PersonID=3");
            Assert.Contains("The Integration operation was successful.", web.Html);
        }

        [Fact]
        public void ImportExperienceFromIrwin()
        {
            var web = Web.LoggedIn();
            web.Get("wfIRWINExperience.aspx");
            // Without credentials the import reports zero records.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$btnImportFromIRWIN", "Import from IRWIN" } });
            Assert.Contains("0 records were successfully imported.", web.Html);

            SetUpIrwin(web);
            web.Get("wfIRWINExperience.aspx");
            web.Post(new Dictionary<string, string> { { "ctl00$cph$btnImportFromIRWIN", "Import from IRWIN" } });
            // With IRWIN connected, only the form of the count is checked.
            Assert.Matches("[0-9]+ records were successfully imported\\.", web.Html);
            TakeIrwinAway(web);
        }
    }
}
