/*
 * Drives the one-grid reference pages through a logged-in Web session and checks what each grid
 * shows. Each fact hands Run a page, its name box, a search term, two items to add, an edit, a
 * mistake and the message the mistake must raise. Run calls Save to fill and post a grid row and
 * RowOf to find a row's control prefix. Rows, Text and Alert then read the outcome from the HTML
 * with regular expressions. The tests rely on each Get or Post leaving its response in the same
 * Web, so every helper reads the latest page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace TorveLia.Tests
{
    /// <summary>
    /// The one-grid reference lists, driven as a user drives them (list, search, add
    /// two, a refused entry, edit one, delete one), and the page permissions that hide editing.
    /// </summary>
    public class RefAgenciesTests
    {
        /// <summary>
        /// Posted name prefix of the page's grid. Each row's controls are posted as Grid +
        /// "$ctlNN$" + control id, which is what Save and RowOf match.
        /// </summary>
        const string Grid = "ctl00$cph$GridView1";

        [Fact]
        public void TrainingLocations_AreListedSearchedAddedEditedAndDeleted()
        {
            // The second item posts an empty agency choice and must still save, because Run
            // asserts no alert for it. The mistake leaves the facility name empty.
            Run("wfTrainingLocations.aspx", "txtFacilityName", "academy", "Boise Fire Academy", "Missoula Training Center",
                new Dictionary<string, string> { { "txtFacilityName", "Helena Armory" }, { "txtAddress", "1 Armory Road" }, { "ddlAgency", "3" }, { "txtContactName", "Lee Park" } },
                new Dictionary<string, string> { { "txtFacilityName", "Butte Hall" }, { "ddlAgency", "" } },
                new Dictionary<string, string> { { "txtFacilityName", "Butte Civic Hall" }, { "ddlAgency", "2" }, { "txtContactPhone", "406-555-0199" } },
                new Dictionary<string, string> { { "txtFacilityName", "" } }, "Enter the facility name.");
        }

        [Fact]
        public void Agencies_AreListedSearchedAddedEditedAndDeleted()
        {
            // The mistake differs only in letter case from the listed "Boise District", so the
            // duplicate check must ignore case. The expected message echoes the text as typed.
            Run("wfAgencies.aspx", "txtName", "valley", "Valley Fire Department", "Boise District",
                new Dictionary<string, string> { { "txtName", "Eastern Rural Fire" }, { "txtComments", "Mutual aid" } },
                new Dictionary<string, string> { { "txtName", "Lake County" } },
                new Dictionary<string, string> { { "txtName", "Lake County Fire" }, { "txtComments", "Renamed" } },
                new Dictionary<string, string> { { "txtName", "boise district" } }, "An agency named boise district already exists.");
        }

        [Fact]
        public void Certifiers_AreListedSearchedAddedEditedAndDeleted()
        {
            // A name of one space must be refused like an empty name.
            Run("wfCertifiers.aspx", "txtName", "marshal", "State Fire Marshal", "Northwest Training Center",
                new Dictionary<string, string> { { "txtName", "County Fitness Board" }, { "txtInactiveDate", "12/31/2027" } },
                new Dictionary<string, string> { { "txtName", "Range Instructor" }, { "txtComments", "Field tests" } },
                new Dictionary<string, string> { { "txtName", "Range Instructors" }, { "txtInactiveDate", "1/15/2028" } },
                new Dictionary<string, string> { { "txtName", " " } }, "Enter the certifier name.");
        }

        [Fact]
        public void Issuers_AreListedSearchedAddedEditedAndDeleted()
        {
            // The mistake's month number is above 12, so the inactive date cannot parse.
            Run("wfIssuers.aspx", "txtName", "officer", "Boise District Training Officer", "Northwest Training Center",
                new Dictionary<string, string> { { "txtName", "Helena Training Officer" } },
                new Dictionary<string, string> { { "txtName", "Academy Registrar" }, { "txtComments", "Academy task books" } },
                new Dictionary<string, string> { { "txtName", "Academy Registrar Office" }, { "txtInactiveDate", "6/30/2028" } },
                new Dictionary<string, string> { { "txtName", "Spring Office" }, { "txtInactiveDate", "31/31/2028" } }, "The inactive date is not a date (mm/dd/yyyy).");
        }

        [Fact]
        public void Issuers_AnImpossibleDateIsRefusedAndTheListsStillOpen()
        {
            // This fact uses a day the month does not have, rather than an out-of-range month.
            var web = Web.LoggedIn().Get("wfIssuers.aspx");
            // An empty form posted with lnkAdd as the target opens the insert row. Save then finds
            // that row by its txtName box.
            Save(web.Post(new Dictionary<string, string>(), "ctl00$cph$lnkAdd"), "txtName",
                new Dictionary<string, string> { { "txtName", "Leap Day Office" }, { "txtInactiveDate", "2/30/2026" } }, "lnkInsert");
            Assert.Equal("The inactive date is not a date (mm/dd/yyyy).", Alert(web));
            Assert.Contains("Northwest Training Center", Text(web.Get("wfIssuers.aspx")));
            // Checks that after the refusal another page still answers at a path ending in
            // wfCertifications.aspx instead of redirecting elsewhere.
            Assert.EndsWith("/wfCertifications.aspx", web.Get("wfn/wfCertifications.aspx?T=0&I=2").Url.AbsolutePath);
        }

        [Fact]
        public void Stations_AreListedSearchedAddedEditedAndDeleted()
        {
            Run("wfStations.aspx", "txtStationName", "boise", "Boise Station 4", "Missoula Station 1",
                new Dictionary<string, string> { { "txtStationName", "Helena Station 2" }, { "txtAddressLine1", "2 Last Chance Gulch" }, { "txtCity", "Helena" }, { "txtState", "MT" } },
                new Dictionary<string, string> { { "txtStationName", "Butte Station 7" }, { "txtCity", "Butte" } },
                new Dictionary<string, string> { { "txtStationName", "Butte Station 8" }, { "txtCity", "Butte" }, { "txtPostalCode", "59701" } },
                new Dictionary<string, string> { { "txtStationName", "MISSOULA STATION 1" } }, "A station named MISSOULA STATION 1 already exists.");
        }

        [Fact]
        public void UserWithViewOnly_SeesNoAddEditOrDelete()
        {
            // Logs in with a second, view-only account instead of the default login used by the
            // other facts.
            var user = Web.LoggedIn("user", "User#2026!").Get("wfTrainingLocations.aspx");
            Assert.Contains("Missoula Training Center", string.Join("|", Rows(user)));
            Assert.DoesNotContain("lnkEdit", user.Html);
            Assert.DoesNotContain("lnkDelete", user.Html);
            Assert.DoesNotContain("lnkAdd", user.Html);
            // This account is not let onto the agencies page and ends up on Default.aspx.
            Assert.EndsWith("/Default.aspx", user.Get("wfAgencies.aspx").Url.AbsolutePath);

            // The default login must see all three links on the same page, so their absence above
            // comes from the permission and not from the page.
            var manager = Web.LoggedIn().Get("wfTrainingLocations.aspx");
            Assert.Contains("lnkEdit", manager.Html);
            Assert.Contains("lnkDelete", manager.Html);
            Assert.Contains("lnkAdd", manager.Html);
        }

        /// <summary>
        /// Lists the page, searches it, adds two items, tries a mistaken one, edits the second and
        /// deletes the first, then reads the list afresh.
        /// </summary>
        static void Run(string page, string nameBox, string search, string hit, string miss,
            Dictionary<string, string> first, Dictionary<string, string> second, Dictionary<string, string> edit,
            Dictionary<string, string> mistake, string message)
        {
            // Both hit and miss must be listed at first, or the search check below would prove
            // nothing.
            var web = Web.LoggedIn().Get(page);
            Assert.Contains(hit, Text(web));
            Assert.Contains(miss, Text(web));

            // After the search, the hit must stay and the miss must drop out.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtSearch", search }, { "ctl00$cph$btnSearch", "Search" } });
            Assert.Contains(hit, Text(web));
            Assert.DoesNotContain(miss, Text(web));
            // Clearing the search restores the full list, so the rows added next can be found by
            // Rows and RowOf.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtSearch", "" }, { "ctl00$cph$btnSearch", "Search" } });

            // Each add opens the insert row, fills it and posts lnkInsert. No alert plus an exact
            // cell equal to the name means the item was accepted.
            foreach (var item in new[] { first, second })
            {
                Save(web.Post(new Dictionary<string, string>(), "ctl00$cph$lnkAdd"), nameBox, item, "lnkInsert");
                Assert.Null(Alert(web));
                Assert.Contains(item[nameBox], Rows(web));
            }

            // The mistake keeps the row prefix Save returns, so the insert row can be cancelled.
            // If that row were left open, Save takes the first name box in the HTML and could fill
            // it instead of the edit row.
            string row = Save(web.Post(new Dictionary<string, string>(), "ctl00$cph$lnkAdd"), nameBox, mistake, "lnkInsert");
            Assert.Equal(message, Alert(web));
            web.Post(new Dictionary<string, string>(), row + "$lnkCancelInsert");

            // The second item is found by its cell text and opened for editing, then saved with
            // lnkUpdate.
            web.Post(new Dictionary<string, string>(), RowOf(web, second[nameBox]) + "$lnkEdit");
            Save(web, nameBox, edit, "lnkUpdate");
            Assert.Null(Alert(web));
            web.Post(new Dictionary<string, string>(), RowOf(web, first[nameBox]) + "$lnkDelete");
            Assert.Null(Alert(web));

            // A fresh Get shows what was stored, not what the last postback rendered.
            var rows = Rows(web.Get(page));
            Assert.Contains(edit[nameBox], rows);
            Assert.DoesNotContain(second[nameBox], rows);
            Assert.DoesNotContain(first[nameBox], rows);
            Assert.Contains(hit, rows);
            // Values of two characters or fewer are skipped. For example, the training-location
            // edit checks "Butte Civic Hall" and its phone but not "2", which is a dropdown value
            // rather than shown text.
            foreach (var value in edit.Values.Where(v => v.Length > 2))
                Assert.Contains(value, Text(web));
        }

        /// <summary>Fills the grid row being added or edited and posts its save link; returns the row's name.</summary>
        static string Save(Web web, string nameBox, Dictionary<string, string> values, string link)
        {
            // Finds the first input named Grid$ctlNN$nameBox, which is the open insert or edit
            // row. Group 1 is its prefix, such as "ctl00$cph$GridView1$ctl05".
            string row = Regex.Match(web.Html, "name=\"(" + Regex.Escape(Grid) + "\\$ctl\\d+)\\$" + nameBox + "\"").Groups[1].Value;
            // An empty prefix means no row is open for input, so the test stops here.
            Assert.NotEqual("", row);
            // Every field key is prefixed with the row, and the row's own link is the postback
            // target.
            web.Post(values.ToDictionary(v => row + "$" + v.Key, v => v.Value), row + "$" + link);
            return row;
        }

        static string RowOf(Web web, string text)
        {
            // Only plain <tr> tags without attributes are searched. The first row with a cell
            // whose trimmed text equals text is taken, and First throws if none matches.
            var tr = Regex.Matches(web.Html, "<tr>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>().First(m => Regex.IsMatch(m.Value, ">\\s*" + Regex.Escape(text) + "\\s*<"));
            // The first grid control prefix inside that row, to which callers append $lnkEdit or
            // $lnkDelete.
            return Regex.Match(tr.Value, "(" + Regex.Escape(Grid) + "\\$ctl\\d+)\\$").Groups[1].Value;
        }

        /// <summary>The text of the grid's cells, one entry a cell.</summary>
        static List<string> Rows(Web web)
        {
            // The grid table is the one whose tag carries the client id ctl00_cph_GridView1. The
            // match ends at the first </table>; with no table it is empty and so is the list.
            var table = Regex.Match(web.Html, "<table[^>]*ctl00_cph_GridView1.*?</table>", RegexOptions.Singleline).Value;
            // Only plain <td> cells count. Inner tags are stripped, entities decoded and
            // whitespace trimmed, so a list entry can be compared exactly.
            return Regex.Matches(table, "<td>(.*?)</td>", RegexOptions.Singleline).Cast<Match>()
                .Select(m => System.Net.WebUtility.HtmlDecode(Regex.Replace(m.Groups[1].Value, "<[^>]*>", "")).Trim()).ToList();
        }

        static string Text(Web web)
        {
            // Cells are joined with "|", so Assert.Contains on the result is a substring test
            // across all cells. Assert.Contains on Rows itself needs an exact cell.
            return string.Join("|", Rows(web));
        }

        static string Alert(Web web)
        {
            // Takes the first IQSUtility.alert call in the page and its message up to the first
            // single quote. A null result is what Run treats as success.
            var m = Regex.Match(web.Html, "IQSUtility\\.alert\\('([^']*)'");
            return m.Success ? m.Groups[1].Value : null;
        }
    }
}
