/*
 * Drives the organisation, default OLA, user OLA and code reference pages through Web. Each test
 * posts WebForms events whose targets and input names Target, Input, Row and Selected scrape from
 * the current HTML, then checks both the re-rendered page and database rows. A grid change runs as
 * add, fill and insert, or edit and update, and each step needs the HTML the previous post
 * returned. JobsSucceeded counts background job successes in the site's log, so the organisation
 * test can wait for them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace TorveLia.Tests
{
    /// <summary>
    /// Default OLA, organisation names, code tables and users' OLAs, driven as a user drives them.
    /// </summary>
    public partial class RefOrgsCodesTests
    {

        /// <summary>The postback target of the n-th control whose id ends with the given id.</summary>
        static string Target(Web web, string id, int n = 0)
        {
            // Matches __doPostBack calls whose quote is encoded as &#39;; n picks among matches in
            // page order, and the assertion names the page URL when fewer than n + 1 exist.
            var all = Regex.Matches(web.Html, "__doPostBack\\(&#39;([^&]*\\$" + id + ")&#39;").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            Assert.True(all.Count > n, id + " not found in " + web.Url);
            return all[n];
        }

        /// <summary>The form name of the n-th input whose id ends with the given id.</summary>
        static string Input(Web web, string id, int n = 0)
        {
            // Same as Target, for name attributes, e.g. "txtAbbreviation" finds the insert or edit
            // box inside a grid row.
            var all = Regex.Matches(web.Html, "name=\"([^\"]*\\$" + id + ")\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            Assert.True(all.Count > n, id + " not found in " + web.Url);
            return all[n];
        }

        /// <summary>The grid row (its control prefix) that shows the given text.</summary>
        static string Row(Web web, string text)
        {
            // The text must be a whole cell (">text<"), so ">L4A<" does not match ">Unit L4A<".
            // Returns a prefix like "ctl00$cph$GridView1$ctl03", to which callers append
            // "$lnkEdit" or "$lnkDelete"; empty if the row has no such control.
            var row = Regex.Matches(web.Html, "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>().First(m => m.Value.Contains(">" + text + "<")).Value;
            return Regex.Match(row, "(ctl00\\$cph\\$GridView1\\$ctl\\d+)\\$").Groups[1].Value;
        }

        /// <summary>
        /// Reads alternating key, value arguments; a later equal key overwrites an earlier one, and
        /// an odd count throws on the last key.
        /// </summary>
        static Dictionary<string, string> Values(params string[] pairs)
        {
            var d = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2) d[pairs[i]] = pairs[i + 1];
            return d;
        }

        /// <summary>
        /// How many runs of the job the site's log (the console of the site, see run/site) shows as succeeded.
        /// </summary>
        static int JobsSucceeded(string job)
        {
            // Climbs five directories from the test output folder to the run folder's log.
            var log = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../run/.state/fastcgi.log"));
            // FileShare.ReadWrite lets the log be read while the site still has it open for
            // writing.
            using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return Regex.Matches(reader.ReadToEnd(), "HFJobs\\." + job + ": Succeeded").Count;
        }

        [Fact]
        public void Orgs_AddTwoEditOneDeleteOne_EachSaveRunsTheUpdatePersonsJob()
        {
            // Baseline count, since the log keeps the runs of earlier tests.
            int runs = JobsSucceeded("UpdatePersonsJob");
            var web = Web.LoggedIn().Get("wfOrgs.aspx");
            Assert.Contains(">Montana<", web.Html);
            // Switching to level 4 hides the level-0 orgs such as Montana.
            web.Post(Values("ctl00$cph$ddlOrgLevel", "Org Level 4"), "ctl00$cph$ddlOrgLevel");
            Assert.DoesNotContain(">Montana<", web.Html);

            foreach (var abbr in new[] { "L4A", "L4B" })
            {
                web.Post(Values(), Target(web, "lnkAdd"));
                web.Post(Values(Input(web, "txtAbbreviation"), abbr, Input(web, "txtDescription"), "Unit " + abbr,
                    Input(web, "txtContactName"), "Kim Park"), Target(web, "lnkInsert"));
            }
            Assert.Contains(">L4A<", web.Html);
            Assert.Contains(">Unit L4B<", web.Html);
            Assert.Equal(2L, Web.Scalar("SELECT COUNT(*) FROM Orgs WHERE OrgLevel = 4 AND OrgCode = 'OrgLevel4' AND Abbreviation IN ('L4A', 'L4B') AND ContactName = 'Kim Park'"));

            web.Post(Values(), Row(web, "L4A") + "$lnkEdit");
            // Add during an open edit is refused, and the edit stays open, so lnkUpdate is still
            // found next.
            web.Post(Values(), Target(web, "lnkAdd"));
            Assert.Contains("Complete pending operation before starting a new operation.", web.Html);
            web.Post(Values(Input(web, "txtDescription"), "Upper unit"), Target(web, "lnkUpdate"));
            Assert.Contains(">Upper unit<", web.Html);
            Assert.Equal("Upper unit", Web.Scalar("SELECT Description FROM Orgs WHERE Abbreviation = 'L4A'"));

            web.Post(Values(), Row(web, "L4B") + "$lnkDelete");
            Assert.DoesNotContain(">L4B<", web.Html);
            Assert.Equal(0L, Web.Scalar("SELECT COUNT(*) FROM Orgs WHERE Abbreviation = 'L4B'"));

            // Polls up to 60 times at 500 ms, about 30 seconds, until the count exceeds the
            // baseline by three.
            for (int i = 0; i < 60 && JobsSucceeded("UpdatePersonsJob") < runs + 3; i++) System.Threading.Thread.Sleep(500);
            Assert.True(JobsSucceeded("UpdatePersonsJob") >= runs + 3, "each of the three saves runs UpdatePersonsJob");
        }

        static string Selected(Web web, string id)
        {
            var select = Regex.Match(web.Html, "<select[^>]*name=\"[^\"]*\\$" + id + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline).Groups[1].Value;
            // Expects selected="selected" as the option's first attribute; otherwise returns an
            // empty string.
            return Regex.Match(select, "<option selected=\"selected\" value=\"([^\"]*)\"").Groups[1].Value;
        }

        [Fact]
        public void DefaultOla_ChoosingAnotherOla_MakesItTheDefaultAndResetsTheFilters()
        {
            var web = Web.LoggedIn("olauser", "User#2026!");
            // This user's filter starts on State-NWCG id 8.
            Assert.Equal("8", Selected(web, "ddlNWCGFilter"));
            web.Get("wfDefaultOla.aspx");
            Assert.Contains(">NWLO<", web.Html);
            Assert.Contains(">BOD<", web.Html);

            string row = Row(web, "BOD");
            // Posts the radio group value with the row's radio as event target, as a click would.
            web.Post(Values(row + "$Default", "optDefault"), row + "$optDefault");
            Assert.Matches("<input[^>]*name=\"" + Regex.Escape(row) + "\\$Default\"[^>]*checked", web.Html);
            Assert.Equal("ID", Web.Scalar("SELECT o.Abbreviation FROM UserOlas u JOIN Orgs o ON o.OrgID = u.StateNWCGID JOIN Users s ON s.UserID = u.UserID WHERE s.UserName = 'olauser' AND u.IsDefault = 1"));
            // Exactly one default row remains after the change.
            Assert.Equal(1L, Web.Scalar("SELECT COUNT(*) FROM UserOlas u JOIN Users s ON s.UserID = u.UserID WHERE s.UserName = 'olauser' AND u.IsDefault = 1"));

            // The filter on Default.aspx now opens on id 9.
            Assert.Equal("9", Selected(web.Get("Default.aspx"), "ddlNWCGFilter"));
        }

        static string OlaOf(string user, string where)
        {
            // The condition is appended as given; "TRUE" counts all of the user's OLAs.
            return Convert.ToString(Web.Scalar("SELECT COUNT(*) FROM UserOlas u JOIN Users s ON s.UserID = u.UserID WHERE s.UserName = '" + user + "' AND " + where));
        }

        [Fact]
        public void UserOlas_AddTwoEditOneDeleteOne()
        {
            var web = Web.LoggedIn().Get("wfUserOlas.aspx");
            string user = Convert.ToString(Web.Scalar("SELECT UserID FROM Users WHERE UserName = 'olaedit'"));
            web.Post(Values("ctl00$cph$ddlUser", user), "ctl00$cph$ddlUser");
            Assert.Contains(">MT<", web.Html);

            // Each OLA is a NWCG id and five level ids in the order of ids; the loop adds the
            // second one twice to provoke the duplicate message.
            var olas = new[] { new[] { "9", "12", "3", "4", "5", "6" }, new[] { "8", "10", "14", "1", "1", "1" } };
            var ids = new[] { "ddlNWCG", "ddlLevel1", "ddlLevel2", "ddlLevel3", "ddlLevel4", "ddlLevel5" };
            foreach (var ola in olas.Concat(new[] { olas[1] }))
            {
                web.Post(Values(), Target(web, "lnkAdd"));
                var form = Values();
                for (int i = 0; i < 6; i++) form[Input(web, ids[i])] = ola[i];
                web.Post(form, Target(web, "lnkInsert"));
            }
            Assert.Contains("That OLA already exists for this user.", web.Html);
            // Cancels the refused insert so the grid leaves insert mode.
            web.Post(Values(), Target(web, "lnkCancelInsert"));
            Assert.Contains(">BOD<", web.Html);
            Assert.Contains(">MSO<", web.Html);
            // Three rows: the MT row shown earlier plus the two added; the duplicate was not
            // stored.
            Assert.Equal("3", OlaOf("olaedit", "TRUE"));

            web.Post(Values(), Row(web, "BOD") + "$lnkEdit");
            // Edit mode preselects the row's stored level 1 id.
            Assert.Equal("12", Selected(web, "ddlLevel1"));
            web.Post(Values(Input(web, "optDefault"), "on"), Target(web, "lnkUpdate"));
            Assert.Equal("1", OlaOf("olaedit", "u.IsDefault = 1 AND u.StateNWCGID = 9 AND u.OrgLevel1ID = 12"));
            // Marking this row default leaves it the user's only default.
            Assert.Equal("1", OlaOf("olaedit", "u.IsDefault = 1"));

            web.Post(Values(), Row(web, "MSO") + "$lnkDelete");
            Assert.DoesNotContain(">MSO<", web.Html);
            Assert.Equal("2", OlaOf("olaedit", "TRUE"));
        }

        [Fact]
        public void CodeReference_ProvidersAddTwoEditOneDeleteOne_AndEveryMenuCodeTableOpens()
        {
            // The page opens on Providers both with R=1 and with only the code group.
            var web = Web.LoggedIn().Get("wfCodeReference.aspx?R=1&CG=Provider");
            Assert.Contains("<title>\r\n\tProviders", web.Html);
            web.Get("wfCodeReference.aspx?CG=Provider");
            Assert.Contains("<title>\r\n\tProviders", web.Html);
            Assert.Contains(">MTNWS<", web.Html);

            foreach (var code in new[] { "PROVA", "PROVB", "PROV-C" })
            {
                web.Post(Values(), Target(web, "lnkAdd"));
                web.Post(Values(Input(web, "txtCodeAbbrev"), code, Input(web, "txtCodeValue"), "Provider " + code, Input(web, "txtComments"), "Local"), Target(web, "lnkInsert"));
            }
            // The third abbreviation is refused with this message, and only the first two are
            // counted below.
            Assert.Contains("Enter a valid Abbreviation!", web.Html);
            web.Post(Values(), Target(web, "lnkCancelInsert"));
            Assert.Contains(">Provider PROVB<", web.Html);
            Assert.Equal(2L, Web.Scalar("SELECT COUNT(*) FROM CodeReference WHERE CodeGroup = 'Provider' AND CodeAbbrev IN ('PROVA', 'PROVB') AND Comments = 'Local'"));

            Web.Scalar("INSERT INTO Persons (LastName, FirstName, IsRossPerson) VALUES ('Markross', 'Pat', 1)");
            // A ROSS person using PROVA, so renaming that provider should flag the person for a
            // ROSS update.
            Web.Scalar("INSERT INTO PersonDetails (PersonID, StateNWCGID, OrgLevel1ID, OrgLevel2ID, OrgLevel3ID, OrgLevel4ID, OrgLevel5ID, ProviderUnitID) "
                + "SELECT p.PersonID, 7, 2, 3, 4, 5, 6, c.CodeID FROM Persons p, CodeReference c WHERE p.LastName = 'Markross' AND c.CodeGroup = 'Provider' AND c.CodeAbbrev = 'PROVA'");
            web.Post(Values(), Row(web, "PROVA") + "$lnkEdit");
            web.Post(Values(Input(web, "txtCodeAbbrev"), "PROVZ", Input(web, "txtCodeValue"), "Provider Z"), Target(web, "lnkUpdate"));
            Assert.Contains(">PROVZ<", web.Html);
            // Comments was not posted on update, and the stored value survives.
            Assert.Equal("Local", Web.Scalar("SELECT Comments FROM CodeReference WHERE CodeGroup = 'Provider' AND CodeAbbrev = 'PROVZ'"));
            Assert.Equal(true, Web.Scalar("SELECT NeedsRossUpdate FROM Persons WHERE LastName = 'Markross'"));
            // Removes the person added for this check.
            Web.Scalar("DELETE FROM Persons WHERE LastName = 'Markross'");

            web.Post(Values(), Row(web, "PROVB") + "$lnkDelete");
            Assert.DoesNotContain(">PROVB<", web.Html);
            Assert.Equal(0L, Web.Scalar("SELECT COUNT(*) FROM CodeReference WHERE CodeAbbrev = 'PROVB'"));

            // Collects the distinct code groups linked from the menu.
            var groups = Regex.Matches(web.Html, "wfCodeReference\\.aspx\\?CG=(\\w+)").Cast<Match>().Select(m => m.Groups[1].Value).Distinct().ToList();
            Assert.Equal(11, groups.Count);
            foreach (var group in groups.Where(g => g != "Agency"))
            {
                // The lowest abbreviation of each group must show on its page, and the URL must
                // stay on wfCodeReference.aspx.
                var abbr = Convert.ToString(Web.Scalar("SELECT MIN(CodeAbbrev) FROM CodeReference WHERE CodeGroup = '" + group + "'"));
                web.Get("wfCodeReference.aspx?CG=" + group);
                Assert.EndsWith("/wfCodeReference.aspx", web.Url.AbsolutePath);
                Assert.Contains(">" + abbr + "<", web.Html);
            }
        }
    }
}
