/*
 * Keeps courses, course equivalencies and jobs through a logged-in Web session, then checks the
 * database with Web.Scalar SQL. Name, Link and Option find a control's posted name, a link's
 * postback target and an option's value from the current HTML, so the tests never hard-code
 * generated ctl numbers. Each add helper opens the footer first and reads control names from that
 * page before posting. Each fact lists and searches, adds two items, has a third refused, cancels
 * it, edits one, deletes the other and then queries the stored rows.
 */
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace TorveLia.Tests
{
    /// <summary>
    /// Courses, course equivalencies and jobs, kept as a user keeps them.
    /// </summary>
    public class RefCoursesJobsTests
    {

        // The posted name of the one input or select whose id ends in id (the footer or the edit row).
        static string Name(Web web, string id)
        {
            // Takes the first name attribute ending in "$" + id in document order. When both an
            // insert row and an edit row are open, the insert row's control comes first.
            var m = Regex.Match(web.Html, "name=\"([^\"]*\\$" + id + ")\"");
            Assert.True(m.Success, id + " not on the page");
            return m.Groups[1].Value;
        }

        // The postback target of a grid link: in the footer/edit row, or in the row showing rowText.
        static string Link(Web web, string id, string rowText = null)
        {
            string html = web.Html;
            if (rowText != null)
                html = Regex.Match(html, "<tr>(?:(?!</tr>).)*>" + Regex.Escape(rowText) + "<(?:(?!</tr>).)*</tr>", RegexOptions.Singleline).Value;
            // Quotes in the rendered __doPostBack calls are HTML-encoded as &#39;, so the target
            // is read between those entities.
            var m = Regex.Match(html, "__doPostBack\\(&#39;([^&]*\\$" + id + ")&#39;");
            Assert.True(m.Success, id + " not found");
            return m.Groups[1].Value;
        }

        static string Option(Web web, string select, string textStart)
        {
            // Takes the inner HTML of the select posted under the given name.
            var list = Regex.Match(web.Html, "name=\"" + Regex.Escape(select) + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline).Groups[1].Value;
            // Prefix match on the encoded option text: "WF" finds the first option beginning with
            // WF. AddEquivalency adds " - " so that "S-130" cannot match a longer code.
            var m = Regex.Match(list, "value=\"([^\"]*)\"[^>]*>" + Regex.Escape(WebUtility.HtmlEncode(textStart)));
            Assert.True(m.Success, textStart + " not in " + select);
            return m.Groups[1].Value;
        }

        static void Search(Web web, string text)
        {
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtSearch", text }, { "ctl00$cph$btnSearch", "Search" } });
        }

        /// <summary>
        /// The footer must be opened before any control name can be read, because the names come
        /// from that response.
        /// </summary>
        static void AddCourse(Web web, string code, string title, string hours)
        {
            web.Post(new Dictionary<string, string>(), "ctl00$cph$lnkAdd");
            // The three select names are read once and reused both as keys and for looking up
            // their option values.
            string hazard = Name(web, "ddlHazard"), standard = Name(web, "ddlStandard"), type = Name(web, "ddlCourseType");
            web.Post(new Dictionary<string, string> {
                { Name(web, "txtCourseCode"), code }, { Name(web, "txtTitle"), title }, { Name(web, "txtHours"), hours },
                { hazard, Option(web, hazard, "WF") }, { type, Option(web, type, "Classroom") }, { standard, Option(web, standard, "Agency") },
                { Name(web, "txtActiveDate"), "1/15/2026" } }, Link(web, "lnkInsert"));
        }

        [Fact]
        public void Courses_ListSearchAddEditDelete()
        {
            var web = Web.LoggedIn().Get("wfCourses.aspx");
            Assert.Contains(">S-130<", web.Html);
            Search(web, "RT-");
            Assert.Contains(">RT-130<", web.Html);
            Assert.DoesNotContain(">S-130<", web.Html);

            Search(web, "");
            AddCourse(web, "ZC-101", "Test Course One", "8");
            AddCourse(web, "ZC-102", "Test Course Two", "4.5");
            // Same code and the same WF hazard as the first course, so the add must be refused.
            AddCourse(web, "ZC-101", "Same code again", "2");
            Assert.Contains("A Course with that code and hazard type already exists.", web.Html);
            // Cancelling leaves no insert row, so Name and Link below resolve to the edit row.
            web.Post(new Dictionary<string, string>(), Link(web, "lnkCancelInsert"));

            Search(web, "ZC-");
            Assert.Contains(">ZC-101<", web.Html);
            Assert.Contains(">ZC-102<", web.Html);
            Assert.DoesNotContain(">S-130<", web.Html);

            web.Post(new Dictionary<string, string>(), Link(web, "lnkEdit", "ZC-101"));
            // "on" is what a ticked checkbox posts. A period of 24 is shown as "Yes, every 24
            // months".
            web.Post(new Dictionary<string, string> { { Name(web, "txtTitle"), "Test Refresher" }, { Name(web, "chkIsRefresher"), "on" },
                { Name(web, "txtRefresherPeriod"), "24" } }, Link(web, "lnkUpdate"));
            Assert.Contains("Yes, every 24 months", web.Html);
            web.Post(new Dictionary<string, string>(), Link(web, "lnkDelete", "ZC-102"));
            Assert.DoesNotContain(">ZC-102<", web.Html);

            // Hours and active date were not in the update post but must still hold their added
            // values: 8 stored as 8.00, and the date from the add.
            Assert.Equal("Test Refresher|1|24|8.00|2026-01-15", Web.Scalar("SELECT CONCAT_WS('|', Title, IsRefresher, RefresherPeriod, Hours, DATE(ActiveDate)) FROM Courses WHERE CourseCode = 'ZC-101'"));
            // COUNT comes back as a long, hence 0L.
            Assert.Equal(0L, Web.Scalar("SELECT COUNT(*) FROM Courses WHERE CourseCode = 'ZC-102'"));
        }

        static void AddEquivalency(Web web, string course, string equivalent)
        {
            web.Post(new Dictionary<string, string>(), "ctl00$cph$lnkAdd");
            string c1 = Name(web, "ddlCourse1"), c2 = Name(web, "ddlCourse2"), standard = Name(web, "ddlStandard");
            // Option texts look like "S-190 - WF - …", so " - " pins the exact course code.
            web.Post(new Dictionary<string, string> { { c1, Option(web, c1, course + " - ") }, { c2, Option(web, c2, equivalent + " - ") },
                { standard, Option(web, standard, "National") } }, Link(web, "lnkInsert"));
        }

        [Fact]
        public void CourseEquivalencies_ListSearchAddEditDelete()
        {
            var web = Web.LoggedIn().Get("wfCourseEquivs.aspx");
            Assert.Contains("S-131 - WF - Firefighter Type 1", web.Html);

            // The adds are made while the search shows nothing, and the search at the end of the
            // fact finds the new row.
            Search(web, "no such course");
            AddEquivalency(web, "S-190", "L-180");
            AddEquivalency(web, "S-230", "S-130");
            // Repeats the first pair exactly, so it must be refused.
            AddEquivalency(web, "S-190", "L-180");
            Assert.Contains("That Course Equivalency already exists.", web.Html);
            web.Post(new Dictionary<string, string>(), Link(web, "lnkCancelInsert"));

            Search(web, "S-230");
            Assert.Contains("S-230 - WF - Crew Boss (Single Resource)", web.Html);
            Assert.DoesNotContain("S-131 - WF", web.Html);
            Search(web, "");

            web.Post(new Dictionary<string, string>(), Link(web, "lnkEdit", "S-230 - WF - Crew Boss (Single Resource)"));
            string standard = Name(web, "ddlStandard");
            web.Post(new Dictionary<string, string> { { standard, Option(web, standard, "Agency") } }, Link(web, "lnkUpdate"));
            // Rows are picked by the full displayed text, since a bare code could match several
            // cells.
            web.Post(new Dictionary<string, string>(), Link(web, "lnkDelete", "S-190 - WF - Introduction to Wildland Fire Behavior"));

            // The edited equivalency's standard level must now be the one abbreviated "Agency".
            Assert.Equal("Agency", Web.Scalar("SELECT s.CodeAbbrev FROM CourseEquivalencies e JOIN Courses c ON c.CourseID = e.CourseID JOIN CodeReference s ON s.CodeID = e.StandardLevelID WHERE c.CourseCode = 'S-230'"));
            Assert.Equal(0L, Web.Scalar("SELECT COUNT(*) FROM CourseEquivalencies e JOIN Courses c ON c.CourseID = e.CourseID WHERE c.CourseCode = 'S-190'"));
        }

        static void AddJob(Web web, string code, string title)
        {
            web.Post(new Dictionary<string, string>(), "ctl00$cph$lnkAdd");
            string hazard = Name(web, "ddlHazard"), fitness = Name(web, "ddlFitness"), function = Name(web, "ddlFunction"), standard = Name(web, "ddlStandard");
            web.Post(new Dictionary<string, string> {
                { Name(web, "txtJobCode"), code }, { Name(web, "txtTitle"), title }, { Name(web, "txtCertPeriod"), "3" },
                { hazard, Option(web, hazard, "WF") }, { fitness, Option(web, fitness, "Moderate") }, { function, Option(web, function, "PLN") },
                { standard, Option(web, standard, "Agency") } }, Link(web, "lnkInsert"));
        }

        [Fact]
        public void Jobs_ListSearchAddEditDelete()
        {
            var web = Web.LoggedIn().Get("wfJobs.aspx");
            Assert.Contains(">FFT2<", web.Html);
            Search(web, "Engine");
            Assert.Contains(">ENGB<", web.Html);
            Assert.DoesNotContain(">FFT2<", web.Html);

            Search(web, "");
            AddJob(web, "ZJ-1", "Test Job One");
            AddJob(web, "ZJ-2", "Test Job Two");
            // An empty title must be refused with the required-fields message.
            AddJob(web, "ZJ-3", "");
            Assert.Contains("Job code, hazard, title and standard level are required.", web.Html);
            web.Post(new Dictionary<string, string>(), Link(web, "lnkCancelInsert"));

            Search(web, "ZJ-");
            Assert.Contains(">ZJ-1<", web.Html);
            Assert.Contains(">ZJ-2<", web.Html);

            web.Post(new Dictionary<string, string>(), Link(web, "lnkEdit", "ZJ-1"));
            // Only the code changes. The check below shows that title, fitness, period and
            // function follow the row under its new code.
            web.Post(new Dictionary<string, string> { { Name(web, "txtJobCode"), "ZJ-1A" } }, Link(web, "lnkUpdate"));
            Assert.Contains(">ZJ-1A<", web.Html);
            web.Post(new Dictionary<string, string>(), Link(web, "lnkDelete", "ZJ-2"));
            Assert.DoesNotContain(">ZJ-2<", web.Html);

            Assert.Equal("Test Job One|M|3|PLN", Web.Scalar("SELECT CONCAT_WS('|', j.Title, f.CodeAbbrev, j.CertPeriod, a.CodeAbbrev) FROM Jobs j JOIN CodeReference f ON f.CodeID = j.FitnessLevelID JOIN CodeReference a ON a.CodeID = j.FunctionalAreaID WHERE j.JobCode = 'ZJ-1A'"));
            // Neither old code may remain: ZJ-1 was renamed and ZJ-2 deleted.
            Assert.Equal(0L, Web.Scalar("SELECT COUNT(*) FROM Jobs WHERE JobCode IN ('ZJ-1', 'ZJ-2')"));
        }
    }
}
