/*
 * Opens three reports from the pages that link straight to them. Each link is posted as a postback
 * event target, then the test checks that the browser landed on the report viewer and that the
 * exported PDF has the expected names. AssertPdf holds the shared viewer checks and returns the
 * PDF text, so a test can also check what must be absent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace TorveLia.Tests
{
    /// <summary>
    /// The shortcut reports a page opens straight in the viewer (qualification card, Person Master
    /// Record, course roster), read from the viewer's PDF.
    /// </summary>
    public class ShortcutReportsTests
    {
        const string Cph = "ctl00$cph$";

        [Fact]
        public void QualCard_FromCertifications()
        {
            // The person id is read from the database, so the query string does not hard-code it.
            var web = Web.LoggedIn().Get("wfn/wfCertifications.aspx?T=0&I=" + Lindgren());
            // An empty form with the link as event target reproduces the link's __doPostBack.
            web.Post(new Dictionary<string, string>(), Cph + "lnkViewQualCard");
            Assert.DoesNotContain("Okonkwo", AssertPdf(web, "Lindgren"));
        }

        [Fact]
        public void PersonMasterRecord_FromPersonRecord()
        {
            var web = Web.LoggedIn().Get("wfn/wfPersonOrg.aspx?I=" + Lindgren());
            web.Post(new Dictionary<string, string>(), Cph + "lnkMasterRecord");
            // Only the chosen person may appear in the master record.
            Assert.DoesNotContain("Okonkwo", AssertPdf(web, "Lindgren"));
        }

        [Fact]
        public void CourseRoster_FromSelectStudents()
        {
            var web = Web.LoggedIn().Get("wfn/wf51ScheduledCourses.aspx");
            // The first row without attributes that mentions RPT-1 is used.
            var row = Regex.Matches(web.Html, "<tr>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>().First(m => m.Value.Contains("RPT-1"));
            // The row's link prefix is taken either from a name attribute or from the HTML-encoded
            // __doPostBack call, whichever the markup holds. The first group that matched is used,
            // and "$lnkStudents" is appended to it.
            web.Post(new Dictionary<string, string>(), Regex.Match(row.Value, "name=\"([^\"]*)\\$lnkStudents\"|__doPostBack\\(&#39;([^&]*)\\$lnkStudents").Groups.Cast<Group>().Skip(1).First(g => g.Success).Value + "$lnkStudents");
            Assert.EndsWith("/wfn/wf53SelectStudents.aspx", web.Url.AbsolutePath);
            // The roster link's full event target is read from its encoded __doPostBack call.
            web.Post(new Dictionary<string, string>(), Regex.Match(web.Html, "__doPostBack\\(&#39;([^&]*\\$lnkCourseRosterReport)").Groups[1].Value);
            AssertPdf(web, "Lindgren", "Okonkwo");
        }

        static string AssertPdf(Web web, params string[] names)
        {
            // The failure message holds the landing URL and the page text, with tags and
            // whitespace collapsed.
            Assert.True(web.Url.AbsolutePath.EndsWith("wfr/wfReportsDisplay.aspx"), web.Url + " " + Regex.Replace(web.Html, "<[^>]*>|\\s+", " "));
            Assert.Contains("report-viewer", web.Html);
            // A second GET with export=pdf returns the PDF body as text.
            var pdf = web.Get("wfr/wfReportsDisplay.aspx?export=pdf").Html;
            Assert.StartsWith("%PDF", pdf);
            foreach (var name in names)
                Assert.Contains(name, pdf);
            return pdf;
        }

        static string Lindgren()
        {
            // ToString turns the boxed id returned by Scalar into the query-string value.
            return Web.Scalar("SELECT PersonID FROM Persons WHERE LastName = 'Lindgren'").ToString();
        }
    }
}
