/*
 * Drives the certifications page the way its browser script does. A test loads one section for one
 * person, posts the hidden button that opens the section's popup, and reads the option values it
 * needs from that popup's lists. It then sends add, edit and delete calls straight to the page
 * methods as JSON. Between calls it posts the section's refresh button so the grids are drawn
 * again, reads the new records' ids from the data attributes of their rows, and finally reloads
 * the page to check the grid. Every helper works on HTML strings with regular expressions and
 * fails the test through an assertion when the markup it looks for is missing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace TorveLia.Tests
{
    /// <summary>
    /// A person's qualifications, training, experience, target positions and task books, kept through the
    /// page's popups and the page methods their scripts call.
    /// </summary>
    public class CertificationsTests
    {
        /// <summary>
        /// These are display texts, not values. Option matches them against the whole visible text
        /// of a list entry and Row against the start of a grid cell, so they must equal what the
        /// page renders before HTML encoding.
        /// </summary>
        const string FFT2 = "FFT2 - WF - Firefighter Type 2", FFT1 = "FFT1 - WF - Firefighter Type 1",
                     CRWB = "CRWB - WF - Crew Boss (Single Resource)", ENGB = "ENGB - WF - Engine Boss (Single Resource)",
                     S130 = "S-130 - WF - Firefighter Training", S190 = "S-190 - WF - Introduction to Wildland Fire Behavior";

        [Fact]
        public void Qualifications_AddTwoEditOneDeleteOne()
        {
            var web = Web.LoggedIn().Get("wfn/wfCertifications.aspx?T=0&I=2");
            var popup = Open(web, "btnQEdit", "Qualification");
            string type = Option(popup, "ddlQualType1", "Qualified");
            // An id of "0" adds a new record. UpdateQual answers with a small JSON text inside d,
            // while the other methods answer with a bare word. The type value read once is reused
            // for both adds.
            Assert.Equal("{\"status\": \"Success\" }", Call(web, "UpdateQual", Qual(web, "0", type, Option(popup, "ddlJob1", FFT2), "2", "first")));
            Assert.Equal("{\"status\": \"Success\" }", Call(web, "UpdateQual", Qual(web, "0", type, Option(popup, "ddlJob1", FFT1), "", "")));
            // The refresh post redraws the grid, so the two new rows and their data-qualid ids
            // appear in the HTML that Row and Data read next.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$btnRefresh1", "Refresh" } });

            string fft2 = Data(Row(web.Html, "GridView1", FFT2), "qualid"), fft1 = Data(Row(web.Html, "GridView1", FFT1), "qualid");
            // The edit sends the stored id with the full set of fields again. Its answer is not
            // checked; only the reloaded row below is.
            Call(web, "UpdateQual", Qual(web, fft2, type, Option(popup, "ddlJob1", FFT2), "4", "renewed"));
            // Delete takes just the record id and the person id, given as alternating name and
            // value arguments.
            Assert.Equal("Success", Call(web, "DeleteQual", "qualid", fft1, "pid", "2"));

            web.Get("wfn/wfCertifications.aspx?T=0&I=2");
            var row = Row(web.Html, "GridView1", FFT2);
            // The priority is rendered inside a span while the comment is a plain cell, hence the
            // two different patterns.
            Assert.Contains(">4</span>", row);
            Assert.Contains("<td>renewed</td>", row);
            Assert.DoesNotContain(FFT1, Grid(web.Html, "GridView1"));
        }

        [Fact]
        public void Training_AddTwoEditOneDeleteOne()
        {
            var web = Web.LoggedIn().Get("wfn/wfCertifications.aspx?T=1&I=3");
            var popup = Open(web, "btnTEdit", "Training");
            string s130 = Option(popup, "ddlCourse2", S130), s190 = Option(popup, "ddlCourse2", S190),
                   location = Option(popup, "ddlLocation2", "Missoula Training Center");
            // The first course is completed on 3/2/2026 at a chosen location. The second is only
            // planned, for 5/1/2026, with no location.
            Assert.Equal("Success", Call(web, "UpdateTraining", Training(web, "0", s130, "", "3/2/2026", location, "first")));
            Assert.Equal("Success", Call(web, "UpdateTraining", Training(web, "0", s190, "5/1/2026", "", "", "")));
            web.Post(new Dictionary<string, string> { { "ctl00$cph$btnRefresh2", "Refresh" } });

            string first = Data(Row(web.Html, "GridView2", S130), "trid"), second = Data(Row(web.Html, "GridView2", S190), "trid");
            Assert.Equal("Success", Call(web, "UpdateTraining", Training(web, first, s130, "", "3/4/2026", location, "passed")));
            // The delete call names its id trnid, not the trid used by UpdateTraining and the
            // grid's data attribute.
            Assert.Equal("Success", Call(web, "DeleteTraining", "trnid", second, "pid", "3"));

            web.Get("wfn/wfCertifications.aspx?T=1&I=3");
            var row = Row(web.Html, "GridView2", S130);
            // The grid writes the date zero-padded as month/day/year, so the edit to 3/4/2026
            // shows as 03/04/2026.
            Assert.Contains("03/04/2026", row);
            Assert.Contains("<td>Missoula Training Center</td>", row);
            Assert.Contains("<td>passed</td>", row);
            Assert.DoesNotContain(S190, Grid(web.Html, "GridView2"));
        }

        [Fact]
        public void Experience_AddTwoEditOneDeleteOne()
        {
            var web = Web.LoggedIn().Get("wfn/wfCertifications.aspx?T=2&I=4");
            var popup = Open(web, "btnEEdit", "Experience");
            // The incident is the first entry of ddlIncident3 whose value is all digits, so an
            // entry with an empty or non-numeric value is passed over and no incident name is
            // assumed.
            string job = Option(popup, "ddlExpType3", "Job"), evaluation = Option(popup, "ddlEvaluation3", "Satisfactory"), incident = Regex.Match(Select(popup, "ddlIncident3"), "value=\"(\\d+)\"").Groups[1].Value;
            // UpdateExperience is only required to start with Success, so any text after that word
            // is allowed.
            Assert.StartsWith("Success", Call(web, "UpdateExperience", Experience(web, "0", job, Option(popup, "ddlJob3", FFT2), incident, "7/15/2025", "3", "first", evaluation)));
            Assert.StartsWith("Success", Call(web, "UpdateExperience", Experience(web, "0", job, Option(popup, "ddlJob3", CRWB), incident, "7/16/2025", "", "", evaluation)));
            web.Post(new Dictionary<string, string> { { "ctl00$cph$btnRefresh3", "Refresh" } });

            // Row takes the first row that has a cell starting with the given text. The first
            // record is found by its comment and the second by its job text.
            string first = Data(Row(web.Html, "gvExperiences", "first"), "expid"), second = Data(Row(web.Html, "gvExperiences", CRWB), "expid");
            // The edit keeps the job and date but changes the periods to 5 and the comment, so the
            // reloaded row is then found by the new comment.
            Assert.StartsWith("Success", Call(web, "UpdateExperience", Experience(web, first, job, Option(popup, "ddlJob3", FFT2), incident, "7/15/2025", "5", "long shift", evaluation)));
            Assert.Equal("Success", Call(web, "DeleteExperience", "expid", second));

            web.Get("wfn/wfCertifications.aspx?T=2&I=4");
            var row = Row(web.Html, "gvExperiences", "long shift");
            Assert.Contains("<td>5</td>", row);
            Assert.Contains(FFT2, row);
            Assert.DoesNotContain(CRWB, Grid(web.Html, "gvExperiences"));
        }

        [Fact]
        public void TargetPositions_AddTwoEditOneDeleteOneAndShowPrerequisites()
        {
            var web = Web.LoggedIn().Get("wfn/wfCertifications.aspx?T=3&I=5");
            var popup = Open(web, "btnTPEdit", "Target");
            Assert.Equal("Success", Call(web, "UpdateTarget", Target(web, "0", Option(popup, "ddlJob4", CRWB), "1/5/2026", "1", "")));
            Assert.Equal("Success", Call(web, "UpdateTarget", Target(web, "0", Option(popup, "ddlJob4", ENGB), "1/6/2026", "", "")));
            web.Post(new Dictionary<string, string> { { "ctl00$cph$btnRefresh4", "Refresh" } });

            string crwb = Data(Row(web.Html, "gvTargets", CRWB), "tgtid"), engb = Data(Row(web.Html, "gvTargets", ENGB), "tgtid");
            Assert.Equal("Success", Call(web, "UpdateTarget", Target(web, crwb, Option(popup, "ddlJob4", CRWB), "1/5/2026", "2", "next season")));
            Assert.Equal("Success", Call(web, "DeleteTarget", "tgtid", engb));

            web.Get("wfn/wfCertifications.aspx?T=3&I=5");
            var row = Row(web.Html, "gvTargets", CRWB);
            Assert.Contains("<td>2</td>", row);
            Assert.Contains("<td>next season</td>", row);
            Assert.DoesNotContain(ENGB, Grid(web.Html, "gvTargets"));

            // Posts the form with the name of the row's lnkSelect link, matched with its
            // dollar-separated container path. The page must then show the prerequisites table,
            // and the selected target's id must appear somewhere in the page.
            web.Post(new Dictionary<string, string>(), Regex.Match(row, "ctl00\\$cph\\$gvTargets\\$ctl\\d+\\$lnkSelect").Value);
            Assert.Contains("id=\"ctl00_cph_tblPrereqs\"", web.Html);
            Assert.Contains(crwb, web.Html);
        }

        [Fact]
        public void TaskBooks_AddTwoEditOneDeleteOne()
        {
            var web = Web.LoggedIn().Get("wfn/wfCertifications.aspx?T=4&I=1");
            var popup = Open(web, "btnTBEdit", "Task book");
            string engb = Option(popup, "ddlJob5", ENGB), crwb = Option(popup, "ddlJob5", CRWB), issuer = Option(popup, "ddlIssuer5", "Northwest Training Center");
            // PrepareTaskbook is asked before saving and reports the matching target's state
            // inside its JSON text. For a new ENGB task book on this person, that state is
            // InitiatedNone.
            Assert.Contains("\"targetStatus\" : \"InitiatedNone\"", Call(web, "PrepareTaskbook", TaskBook(web, "0", engb, issuer, "", "")));
            // The trailing chk pair is sent as a JSON boolean: true for the first add and false
            // for the second. Both adds answer QualChanged.
            Assert.Equal("QualChanged", Call(web, "UpdateTaskbook", TaskBook(web, "0", engb, issuer, "", "", "chk", true)));
            Assert.Equal("QualChanged", Call(web, "UpdateTaskbook", TaskBook(web, "0", crwb, "", "", "", "chk", false)));
            web.Post(new Dictionary<string, string> { { "ctl00$cph$btnRefresh5", "Refresh" } });
            // Adding the ENGB task book shows ENGB as Trainee in the qualifications grid and adds
            // an ENGB row to the targets grid. The bare Row call below asserts that row exists.
            Assert.Contains(">Trainee</td>", Row(web.Html, "GridView1", ENGB));
            Row(web.Html, "gvTargets", ENGB);

            string first = Data(Row(web.Html, "gvTaskBooks", ENGB), "tbid"), second = Data(Row(web.Html, "gvTaskBooks", CRWB), "tbid");
            // Passing 6/1/2026 as certified fills both the cmp and ctn fields. After the reload,
            // ENGB is Qualified and no longer among the targets.
            Assert.Equal("QualChanged", Call(web, "UpdateTaskbook", TaskBook(web, first, engb, issuer, "6/1/2026", "signed", "chk", true)));
            // PrepareDeleteTaskbook takes the job id as well as the task book id and reports in
            // qualStatus what deleting would do to the qualification.
            Assert.Contains("\"qualStatus\" : \"DeletingTRNCurrent\"", Call(web, "PrepareDeleteTaskbook", "pid", "1", "tbid", second, "jobid", crwb));
            Assert.Equal("QualChanged", Call(web, "DeleteTaskbook", "pid", "1", "tbid", second, "jobid", crwb, "chk", false));

            web.Get("wfn/wfCertifications.aspx?T=4&I=1");
            var row = Row(web.Html, "gvTaskBooks", ENGB);
            Assert.Contains("06/01/2026", row);
            Assert.Contains("<td>signed</td>", row);
            Assert.Contains(">Qualified</td>", Row(web.Html, "GridView1", ENGB));
            Assert.DoesNotContain(ENGB, Grid(web.Html, "gvTargets"));
            Assert.DoesNotContain(CRWB, Grid(web.Html, "gvTaskBooks"));
            // Deleting the CRWB task book also takes CRWB out of the qualifications grid.
            Assert.DoesNotContain(CRWB, Grid(web.Html, "GridView1"));
        }

        [Fact]
        public void ASecondRecordForTheSameThing_IsRefusedWithTheMessageTheCallersRead()
        {
            var web = Web.LoggedIn().Get("wfn/wfCertifications.aspx?T=0&I=4");
            var popup = Open(web, "btnQEdit", "Qualification");
            // The variable named job holds the Qualified type value. The ICT5 value read from
            // ddlJob1 is also sent below as the target's job id.
            string job = Option(popup, "ddlQualType1", "Qualified"), icT5 = Option(popup, "ddlJob1", "ICT5 - WF - Incident Commander Type 5");
            Call(web, "UpdateQual", Qual(web, "0", job, icT5, "", ""));
            // Each second identical call must be refused with a message that starts with A and the
            // kind of record.
            Assert.StartsWith("A Qual", Call(web, "UpdateQual", Qual(web, "0", job, icT5, "", "")));

            // Open posts again, so later Hidden reads come from the page it returned.
            string s130 = Option(Open(web, "btnTEdit", "Training"), "ddlCourse2", S130);
            Call(web, "UpdateTraining", Training(web, "0", s130, "9/1/2026", "", "", ""));
            Assert.StartsWith("A Training", Call(web, "UpdateTraining", Training(web, "0", s130, "9/1/2026", "", "", "")));

            Call(web, "UpdateTarget", Target(web, "0", icT5, "1/1/2026", "", ""));
            Assert.StartsWith("A Target", Call(web, "UpdateTarget", Target(web, "0", icT5, "1/1/2026", "", "")));

            string engb = Option(Open(web, "btnTBEdit", "Task book"), "ddlJob5", ENGB);
            Call(web, "UpdateTaskbook", TaskBook(web, "0", engb, "", "", "", "chk", false));
            Assert.StartsWith("A Task", Call(web, "UpdateTaskbook", TaskBook(web, "0", engb, "", "", "", "chk", false)));
        }

        static object[] Qual(Web web, string id, string type, string job, string priority, string comments)
        {
            // Names and values alternate, the shape Call expects. The user and person ids come
            // from the hidden fields of the page currently held, and the dates and unused fields
            // are fixed.
            return new object[] { "uid", Hidden(web, "hfUserID"), "pid", Hidden(web, "hfPersonID"), "qualid", id, "qtypid", type, "jobid", job,
                "efdat", "1/2/2026", "expdat", "1/2/2029", "certid", "", "lvlid", "", "pry", priority, "ros", "false", "cmt", comments };
        }

        static object[] Training(Web web, string id, string course, string planned, string completed, string location, string comments)
        {
            return new object[] { "uid", Hidden(web, "hfUserID"), "pid", Hidden(web, "hfPersonID"), "trid", id, "crsid", course, "pry", "",
                "plndat", planned, "cmpdat", completed, "scr", "", "insid", "", "locid", location, "hrs", "", "agyid", "", "cmt", comments };
        }

        static object[] Experience(Web web, string id, string type, string job, string incident, string date, string periods, string comments, string evaluation)
        {
            return new object[] { "uid", Hidden(web, "hfUserID"), "pid", Hidden(web, "hfPersonID"), "expid", id, "typid", type, "jobid", job,
                "incid", incident, "edat", date, "ops", periods, "evalid", evaluation, "qlty", "", "cmt", comments };
        }

        static object[] Target(Web web, string id, string job, string date, string priority, string comments)
        {
            return new object[] { "uid", Hidden(web, "hfUserID"), "pid", Hidden(web, "hfPersonID"), "tgtid", id, "jobid", job,
                "dat", date, "pry", priority, "cmt", comments };
        }

        static object[] TaskBook(Web web, string id, string job, string issuer, string certified, string comments, params object[] more)
        {
            // The certified date is sent as both cmp and ctn. Any extra arguments are appended as
            // further name/value pairs, such as the chk flag.
            return new object[] { "uid", Hidden(web, "hfUserID"), "pid", Hidden(web, "hfPersonID"), "tbid", id, "jobid", job,
                "ini", "2/1/2026", "exp", "2/1/2029", "iss", issuer, "dlvl", "", "prio", "", "bross", "false", "cmp", certified,
                "cert", "", "ctn", certified, "cmt", comments }.Concat(more).ToArray();
        }

        /// <summary>Clicks the hidden button the page's script clicks to open a popup, and returns the popup.</summary>
        static string Open(Web web, string button, string text)
        {
            // The field name is the button's server name and its value the button's text, which is
            // how a browser submits a clicked button. The check then requires an element with
            // class popup and a data-extender attribute.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$" + button, text } });
            Assert.Matches("class=\"popup\" data-extender=\"[^\"]*\">", web.Html);
            // The HTML is returned as a string that later posts do not change, so option values
            // can still be read from it after web has moved on.
            return web.Html;
        }

        /// <summary>Calls a page method the way ASP.NET AJAX does (JSON in, {"d": ...} out) and returns d.</summary>
        static string Call(Web web, string method, params object[] args)
        {
            var json = new StringBuilder("{");
            // Arguments alternate name and value. A bool becomes a JSON literal, so ("chk", true)
            // gives "chk":true. Any other value is cast to string with backslashes and quotes
            // escaped, so an odd count or another value type throws.
            for (int i = 0; i < args.Length; i += 2)
                json.Append(i == 0 ? "" : ",").Append('"').Append(args[i]).Append("\":")
                    .Append(args[i + 1] is bool ? ((bool)args[i + 1] ? "true" : "false") : "\"" + ((string)args[i + 1]).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"");
            var response = web.PostJson("wfn/wfCertifications.aspx/" + method, json.Append('}').ToString());
            string body = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, method + ": " + body);
            // Only a body that is exactly {"d":null} or {"d":"..."} is accepted, so a method
            // answering with a number or an object fails here. Regex.Unescape then undoes the
            // backslash escapes inside the string.
            var d = Regex.Match(body, "^\\{\"d\":(null|\"(.*)\")\\}$", RegexOptions.Singleline);
            Assert.True(d.Success, method + ": " + body);
            return d.Groups[1].Value == "null" ? null : Regex.Unescape(d.Groups[2].Value);
        }

        static string Hidden(Web web, string id)
        {
            // Expects the id attribute before value in the tag. When no such field is found, the
            // empty string comes back rather than an error.
            return WebUtility.HtmlDecode(Regex.Match(web.Html, "id=\"ctl00_cph_" + id + "\"[^>]*value=\"([^\"]*)\"").Groups[1].Value);
        }

        static string Grid(string html, string grid)
        {
            // The lazy match ends at the first closing table tag after the grid's opening tag.
            var m = Regex.Match(html, "<table[^>]*id=\"ctl00_cph_" + grid + "\".*?</table>", RegexOptions.Singleline);
            Assert.True(m.Success, "no grid " + grid);
            return m.Value;
        }

        static string Row(string html, string grid, string cellText)
        {
            // The cell text is HTML-encoded and then regex-escaped, so the parentheses in CRWB and
            // ENGB match literally. The (?!</tr>) guards keep the match inside one row, and the
            // text only has to start the cell, after optional whitespace.
            var m = Regex.Match(Grid(html, grid), "<tr[^>]*>(?:(?!</tr>).)*?<td>\\s*" + Regex.Escape(WebUtility.HtmlEncode(cellText)) + "(?:(?!</tr>).)*</tr>", RegexOptions.Singleline);
            Assert.True(m.Success, "no row " + cellText + " in " + grid);
            return m.Value;
        }

        static string Data(string row, string name)
        {
            // Only digits are accepted, and the first attribute of that name in the row wins.
            var m = Regex.Match(row, "data-" + name + "=\"(\\d+)\"");
            Assert.True(m.Success, "no data-" + name);
            return m.Groups[1].Value;
        }

        static string Select(string html, string id)
        {
            // Returns only the list's inner HTML, its options. The experience test also searches
            // it directly to pick the incident by value.
            var m = Regex.Match(html, "<select[^>]*id=\"ctl00_cph_" + id + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
            Assert.True(m.Success, "no list " + id);
            return m.Groups[1].Value;
        }

        static string Option(string html, string id, string text)
        {
            // The visible text must equal the encoded text exactly, and the value attribute must
            // come before the option tag's closing angle bracket.
            var m = Regex.Match(Select(html, id), "<option[^>]*value=\"([^\"]*)\"[^>]*>" + Regex.Escape(WebUtility.HtmlEncode(text)) + "</option>");
            Assert.True(m.Success, "no option " + text + " in " + id);
            return m.Groups[1].Value;
        }
    }
}
