/*
 * Integration tests that drive pages through a logged-in session and then check the database with
 * scalar queries. The first gives a new user three OLA rows, reverses the grid's sort and picks a
 * default. The second opens an incident's experience popup and saves an experience with the first
 * evaluation the popup lists. The third adds two qualifications, clears the integration flag on
 * one, and checks that only the other gets an IRWIN global ID. Each test seeds or edits rows with
 * raw SQL before it posts.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace TorveLia.Tests
{
    /// <summary>The default OLA list with more than two OLAs, whose unticked radios a browser does not post.</summary>
    public partial class RefOrgsCodesTests
    {
        [Fact]
        public void DefaultOla_WithThreeOlas_SortsAndTakesTheChosenDefault()
        {
            // The new user copies the password and role of 'olauser' so the same login works. The
            // derived table gives three UserOlas rows: the first is the default and holds NWCG 8
            // with level-1 org 10, then NWCG 8 with org 11, then NWCG 9 with org 12. Levels 2 to 5
            // are all 1.
            Web.Scalar("INSERT INTO Users (UserName, Password, FirstName, LastName, RoleID, PasswordExpires) SELECT 'olathree', Password, 'Tess', 'Trio', RoleID, PasswordExpires FROM Users WHERE UserName = 'olauser';"
                + " INSERT INTO UserOlas (UserID, IsDefault, StateNWCGID, OrgLevel1ID, OrgLevel2ID, OrgLevel3ID, OrgLevel4ID, OrgLevel5ID)"
                + " SELECT u.UserID, v.IsDefault, v.NWCG, v.Level1, 1, 1, 1, 1 FROM Users u, (SELECT 1 AS IsDefault, 8 AS NWCG, 10 AS Level1 UNION ALL SELECT 0, 8, 11 UNION ALL SELECT 0, 9, 12) v"
                + " WHERE u.UserName = 'olathree'");
            var web = Web.LoggedIn("olathree", "User#2026!").Get("wfDefaultOla.aspx");
            // Before any sort, the BOD row comes before the SWLO row in the markup. The assertion
            // after the sort expects the opposite order.
            Assert.True(web.Html.IndexOf(">BOD<") < web.Html.IndexOf(">SWLO<"));

            // The grid's sort postback carries "Sort$NWCGAbbr" as the event argument. Posting it
            // against the grid reverses the order shown above.
            web.Post(Values("__EVENTARGUMENT", "Sort$NWCGAbbr"), "ctl00$cph$GridView1");
            Assert.True(web.Html.IndexOf(">BOD<") > web.Html.IndexOf(">SWLO<"), "not the list sorted by State-NWCG down");
            // Row gives the naming prefix of the SWLO row after the sort, so the radio's name
            // matches the re-rendered grid.
            string row = Row(web, "SWLO");
            // Only the ticked radio's group name and value are posted, the same way a browser
            // sends them.
            web.Post(Values(row + "$Default", "optDefault"), row + "$optDefault");
            // The join maps the default UserOlas row back to its level-1 org abbreviation. The
            // chosen row must now be the only one with IsDefault = 1.
            Assert.Equal("SWLO", Web.Scalar("SELECT o.Abbreviation FROM UserOlas u JOIN Orgs o ON o.OrgID = u.OrgLevel1ID JOIN Users s ON s.UserID = u.UserID WHERE s.UserName = 'olathree' AND u.IsDefault = 1"));
        }
    }

    /// <summary>The popup's evaluation list holds the evaluation types only, so a new row saves with the first.</summary>
    public partial class IncidentsTests
    {
        [Fact]
        public void PostExperience_NewRowSavesWithTheFirstEvaluationOffered()
        {
            var web = Web.LoggedIn().Get("wfn/wf34Incidents.aspx");
            // An empty form posted to the Lolo Peak row's experience link opens the popup. The
            // Edit post that follows makes its fields editable.
            web.Post(new Dictionary<string, string>(), RowOf(web, "Lolo Peak") + "$lnkExperience");
            web.Post(new Dictionary<string, string> { { "ctl00$cph$btnEdit", "Edit" } });
            // Singleline lets the lazy match span the option lines. Group 1 is the inner markup of
            // the evaluation select, or "" if the select is missing.
            string evaluations = Regex.Match(web.Html, "name=\"ctl00\\$cph\\$ddlEvaluation\"[^>]*>(.*?)</select>", RegexOptions.Singleline).Groups[1].Value;
            // The value of the first option tag in that markup, whatever it is, becomes the
            // evaluation sent with the new row.
            string first = Regex.Match(evaluations, "<option[^>]*value=\"([^\"]*)\"").Groups[1].Value;

            // The page-method payload is built by hand. An expid of "0" asks for a new experience,
            // and the incident, experience-type and job IDs are looked up, so they follow the
            // seeded data rather than fixed numbers.
            string saved = Method(web, "UpdateExperience", "{\"uid\":\"1\",\"pid\":\"4\",\"expid\":\"0\",\"incid\":\""
                + Web.Scalar("SELECT IncidentID FROM Incidents WHERE IncidentNumber = 'MT-LNF-000456'") + "\",\"typid\":\""
                + Web.Scalar("SELECT CodeID FROM CodeReference WHERE CodeGroup = 'ExperienceType' AND CodeAbbrev = 'JOB'") + "\",\"jobid\":\""
                + Web.Scalar("SELECT JobID FROM Jobs WHERE JobCode = 'FFT2'") + "\",\"dat\":\"8/3/2025\",\"op\":\"2\",\"evalid\":\"" + first + "\",\"qual\":\"\",\"cmt\":\"\"}");
            Assert.StartsWith("Success", saved);
            // The stored EvaluationID must equal the first offered option, compared as text.
            Assert.Equal(first, Web.Scalar("SELECT e.EvaluationID FROM Experiences e JOIN Incidents i ON i.IncidentID = e.IncidentID WHERE e.PersonID = 4 AND i.IncidentNumber = 'MT-LNF-000456'").ToString());
        }
    }

    /// <summary>"Add qualifications" sends the qualifications that "Update qualifications" keeps, the integration ones.</summary>
    public partial class IrwinFlowsTests
    {
        [Fact]
        public void AddQualificationsSendsOnlyIntegrationQualifications()
        {
            var web = Web.LoggedIn();
            // The integration is switched on only while the person is saved. The finally block
            // switches it off even when the save throws.
            SetUpIrwin(web);
            string pid;
            try { pid = (string)SavePerson(web, Person("0", "Addson" + Tag(), "Lee", ""))["personid"]; }
            finally { TakeIrwinAway(web); }
            web.Get("wfn/wfCertifications.aspx?T=0&I=" + pid);
            // Both qualifications are added on the certifications page opened above. The SQL then
            // clears IsRossQual on FFT1, leaving FFT2 as the only integration qualification.
            Qual(web, pid, "0", "FFT2", "1/2/2029");
            Qual(web, pid, "0", "FFT1", "1/2/2029");
            Db("UPDATE Qualifications q JOIN Jobs j ON j.JobID = q.JobID SET q.IsRossQual = 0 WHERE q.PersonID = " + pid + " AND j.JobCode = 'FFT1'");

            SetUpIrwin(web);
            try
            {
                // Jobs are imported before qualifications are added, in the same integration
                // window.
                web.Post(new Dictionary<string, string> { { "ctl00$cph$btnUpdateJobsFromIRWIN", "Import jobs" } });
                web.Post(new Dictionary<string, string> { { "ctl00$cph$btnAddQualsToIRWIN", "Add qualifications" } });
            }
            finally { TakeIrwinAway(web); }
            // IFNULL turns a missing global ID into '', so an unsent qualification reads as empty
            // and a sent one reads as non-empty.
            string sent = "SELECT IFNULL(q.IRWINGlobalID, '') FROM Qualifications q JOIN Jobs j ON j.JobID = q.JobID WHERE q.PersonID = " + pid + " AND j.JobCode = ";
            Assert.NotEqual("", Db(sent + "'FFT2'"));
            Assert.Equal("", Db(sent + "'FFT1'"));
        }
    }
}
