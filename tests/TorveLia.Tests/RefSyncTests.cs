/*
 * Drives the catalog sync page through a logged-in web session, then checks both the rendered
 * grids and the database. Grid cuts one table out of the page HTML so each assertion sees only
 * that grid. The first test applies every pending change and follows the moved rows into the
 * applied grid. The second test removes one ticked course by changing its standard level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace TorveLia.Tests
{
    /// <summary>
    /// Sync the reference tables with the national catalog (stubs/catalog/IqsCatalog.txt).
    /// </summary>
    public class RefSyncTests
    {

        /// <summary>
        /// Returns the first table whose id attribute ends with the given id, matched lazily up to
        /// the first closing table tag, or an empty string when none matches. Singleline lets the
        /// lazy match cross line breaks.
        /// </summary>
        static string Grid(string html, string id)
        {
            return Regex.Match(html, "<table[^>]*id=\"[^\"]*" + id + "\".*?</table>", RegexOptions.Singleline).Value;
        }

        [Fact]
        public void Compare_ShowsAddsAndAlters_AndApplyChangesTheTables()
        {
            // GridView1 holds the pending catalog changes: an added course, edited values and new
            // relations between jobs.
            var web = Web.LoggedIn().Get("wfSync.aspx");
            var changes = Grid(web.Html, "GridView1");
            Assert.Contains("S-211 - WF - Portable Pumps and Water Use", changes);
            Assert.Contains("Hours to 10", changes);
            Assert.Contains("Fitness Level to A", changes);
            Assert.Contains("ENGB - WF has prereq S-211 - WF", changes);
            Assert.Contains("ICT5 - WF is maintained by ICT4 - WF", changes);

            // The update button is posted as a submitted form field. Afterwards the applied text
            // must leave GridView1 and show up in GridView3.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$btnUpdate", "Apply the changes" } });
            // Either success message passes.
            Assert.True(web.Html.Contains("The catalog changes have been successfully applied") || web.Html.Contains("consistent with the National IQS Catalog"));
            Assert.DoesNotContain("Hours to 10", Grid(web.Html, "GridView1"));
            Assert.Contains("Hours to 10", Grid(web.Html, "GridView3"));

            // Expected values are typed to the boxed value each query returns: decimal for Hours
            // and long for COUNT(*). Object equality fails across numeric types, so 10 or 1 as int
            // would not match.
            Assert.Equal(10m, Web.Scalar("SELECT Hours FROM Courses WHERE CourseCode = 'S-190'"));
            Assert.Equal("A", Web.Scalar("SELECT f.CodeAbbrev FROM Jobs j JOIN CodeReference f ON f.CodeID = j.FitnessLevelID WHERE j.JobCode = 'ENGB'"));
            Assert.Equal(1L, Web.Scalar("SELECT COUNT(*) FROM Courses WHERE CourseCode = 'S-211'"));
            Assert.Equal(1L, Web.Scalar("SELECT COUNT(*) FROM JobCurrencies c JOIN Jobs d ON d.JobID = c.MaintainedJobID JOIN Jobs m ON m.JobID = c.MaintainingJobID WHERE d.JobCode = 'ICT5' AND m.JobCode = 'ICT4'"));
            // After the apply there must be exactly one prereq experience row for STEN.
            Assert.Equal(1L, Web.Scalar("SELECT COUNT(*) FROM JobPrereqExperiences e JOIN Jobs j ON j.JobID = e.JobID WHERE j.JobCode = 'STEN'"));
        }

        [Fact]
        public void Remove_WithNothingTickedChangesNothing_ThenMovesTheTickedCourseToAgency()
        {
            var web = Web.LoggedIn().Get("wfSync.aspx");
            const string extra = "L-180 - WF - Human Factors in the Wildland Fire Service";
            Assert.Contains(extra, Grid(web.Html, "GridView2"));

            // Remove is posted with no checkbox ticked. Both the grid row and the course's
            // standard level must stay unchanged.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$ddlAction", "Agency" }, { "ctl00$cph$btnRemove", "Remove" } });
            Assert.Contains(extra, Grid(web.Html, "GridView2"));
            Assert.Equal("National", Web.Scalar("SELECT s.CodeAbbrev FROM Courses c JOIN CodeReference s ON s.CodeID = c.StandardLevelID WHERE c.CourseCode = 'L-180'"));

            // Splitting on "<tr" gives each row its own markup. The checkbox name taken next
            // therefore belongs to the L-180 row, and that name carries the row's generated
            // control prefix.
            var row = Regex.Split(Grid(web.Html, "GridView2"), "<tr").First(r => r.Contains(extra));
            var box = Regex.Match(row, "name=\"([^\"]*chkChange)\"").Groups[1].Value;
            // A ticked box is sent as its name with value "on", as a browser sends a checked
            // checkbox.
            web.Post(new Dictionary<string, string> { { box, "on" }, { "ctl00$cph$ddlAction", "Agency" }, { "ctl00$cph$btnRemove", "Remove" } });
            Assert.DoesNotContain(extra, Grid(web.Html, "GridView2"));
            Assert.Equal("Agency", Web.Scalar("SELECT s.CodeAbbrev FROM Courses c JOIN CodeReference s ON s.CodeID = c.StandardLevelID WHERE c.CourseCode = 'L-180'"));
            // The standard-level change is listed in GridView3 once it has been applied.
            Assert.Contains("Standard to Agency", Grid(web.Html, "GridView3"));
        }
    }
}
