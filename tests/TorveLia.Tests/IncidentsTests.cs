/*
 * Runs the incident pages end to end against seeded data. It covers the incidents grid (list,
 * search, add, edit, delete and the duplicate-number check), the post-experience page, whose page
 * methods are called as JSON, and the experience import with its logs, report link and PDF
 * download. Grid work goes through a chain of helpers: Add opens the insert row, and Save finds
 * the editable row's control-name prefix and posts its fields under that prefix as the named link.
 * RowOf finds a shown row's prefix by its cell text, while Rows, Text and Cells scrape cell text.
 * Alert reads the message a response passes to IQSUtility.alert, so null means no error was
 * raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace TorveLia.Tests
{
    /// <summary>
    /// Incidents, experience posted on an incident to many persons, and the import of
    /// an experience export file with its logs and results report.
    /// </summary>
    public partial class IncidentsTests
    {
        /// <summary>
        /// Unique name of the incidents grid; each row's controls are named Grid$ctlNN$control,
        /// which Save and RowOf rebuild.
        /// </summary>
        const string Grid = "ctl00$cph$GridView1";

        [Fact]
        public void Incidents_AreListedSearchedAddedEditedAndDeleted()
        {
            var web = Web.LoggedIn().Get("wfn/wf34Incidents.aspx");
            Assert.Contains("Pine Creek", Text(web));
            Assert.Contains("Lolo Peak", Text(web));

            // The lowercase term must still find Pine Creek while Lolo Peak drops out.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtSearch", "pine" }, { "ctl00$cph$btnSearch", "Search" } });
            Assert.Contains("Pine Creek", Text(web));
            Assert.DoesNotContain("Lolo Peak", Text(web));
            // Clearing the search shows all rows again, so RowOf below can find the rows added
            // next.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtSearch", "" }, { "ctl00$cph$btnSearch", "Search" } });

            // Hazard and fuel dropdown values are CodeIDs looked up in this database, not fixed
            // numbers.
            string hazard = Web.Scalar("SELECT CodeID FROM CodeReference WHERE CodeGroup = 'HazardType' AND CodeAbbrev = 'AH'").ToString();
            string fuel = Web.Scalar("SELECT CodeID FROM CodeReference WHERE CodeGroup = 'FuelType' AND CodeAbbrev = 'GR'").ToString();
            Add(web, "CA-SQF-001122", "Cedar Flat", "6/1/2026", hazard, fuel);
            Assert.Null(Alert(web));
            // An empty fuel leaves the dropdown unset; the edit below fills it.
            Add(web, "CA-SQF-001133", "Bear Ridge", "6/9/2026", hazard, "");
            Assert.Null(Alert(web));
            Assert.Contains("Bear Ridge", Rows(web));
            // Start dates typed without leading zeros must show with them in the grid.
            Assert.Contains("06/01/2026", Rows(web));

            // The stored number is ID-BOF-000123, so a lowercase entry must still count as a
            // duplicate. The alert quotes the number as typed, and the insert row stays open until
            // its cancel link is posted with the prefix Add returned.
            string row = Add(web, "id-bof-000123", "Pine Creek Again", "6/2/2026", hazard, "");
            Assert.Equal("An incident numbered id-bof-000123 already exists.", Alert(web));
            web.Post(new Dictionary<string, string>(), row + "$lnkCancelInsert");

            // Edit opens the row for editing; Save then finds it by its txtIncidentName box.
            web.Post(new Dictionary<string, string>(), RowOf(web, "Bear Ridge") + "$lnkEdit");
            Save(web, new Dictionary<string, string> { { "txtIncidentName", "Bear Ridge Complex" }, { "ddlFuel", fuel } }, "lnkUpdate");
            Assert.Null(Alert(web));
            web.Post(new Dictionary<string, string>(), RowOf(web, "Cedar Flat") + "$lnkDelete");
            Assert.Null(Alert(web));

            // A fresh GET shows the stored state rather than what the last postback rendered.
            var rows = Rows(web.Get("wfn/wf34Incidents.aspx"));
            Assert.Contains("Bear Ridge Complex", rows);
            Assert.DoesNotContain("Cedar Flat", rows);
            // The fuel chosen in the edit must be stored as the GR code.
            Assert.Equal("GR", Web.Scalar("SELECT f.CodeAbbrev FROM Incidents i JOIN CodeReference f ON f.CodeID = i.FuelTypeID WHERE i.IncidentNumber = 'CA-SQF-001133'"));
        }

        [Fact]
        public void Experience_IsPostedOnAnIncidentToManyPersons()
        {
            var web = Web.LoggedIn().Get("wfn/wf34Incidents.aspx");
            // The row's experience link must lead to the post page with that incident chosen; the
            // option text is the number, two spaces, then the name.
            web.Post(new Dictionary<string, string>(), RowOf(web, "Pine Creek") + "$lnkExperience");
            Assert.EndsWith("/wfn/wf35PostExperience.aspx", web.Url.AbsolutePath);
            Assert.Matches("<option selected=\"selected\" value=\"\\d+\"[^>]*>ID-BOF-000123  Pine Creek", web.Html);
            string incident = Web.Scalar("SELECT IncidentID FROM Incidents WHERE IncidentNumber = 'ID-BOF-000123'").ToString();
            string job = Web.Scalar("SELECT JobID FROM Jobs WHERE JobCode = 'FFT2'").ToString();
            string type = Web.Scalar("SELECT CodeID FROM CodeReference WHERE CodeGroup = 'ExperienceType' AND CodeAbbrev = 'JOB'").ToString();
            string eval = Web.Scalar("SELECT CodeID FROM CodeReference WHERE CodeGroup = 'ExperienceEvaluation' AND CodeAbbrev = 'S'").ToString();

            // Edit fills the person dropdown, which is checked here for a seeded person.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$btnEdit", "Edit" } });
            Assert.Matches("name=\"ctl00\\$cph\\$ddlPerson\"[^>]*>.*Olsen, Marta Jean", web.Html.Replace("\n", " "));

            // Builds the UpdateExperience body: expid "0" adds a record and an existing id updates
            // it. pid is the person, dat the date and qual the quality; the other fields are the
            // same for every call.
            Func<string, string, string, string, string> save = (expid, person, date, quality) => Method(web, "UpdateExperience",
                "{\"uid\":\"1\",\"pid\":\"" + person + "\",\"expid\":\"" + expid + "\",\"incid\":\"" + incident + "\",\"typid\":\"" + type +
                "\",\"jobid\":\"" + job + "\",\"dat\":\"" + date + "\",\"op\":\"3\",\"evalid\":\"" + eval + "\",\"qual\":\"" + quality + "\",\"cmt\":\"Night shift\"}");
            Assert.StartsWith("Success", save("0", "3", "7/15/2025", "Good"));
            Assert.StartsWith("Success", save("0", "4", "7/16/2025", "Steady"));
            // A blank date is refused with this message, and the grid check below shows nothing
            // was stored.
            Assert.Equal("Experience type, position, incident and date are required.", save("0", "5", "", "Missing date"));

            // Refresh posts the page back so the grid shows the records saved through page
            // methods.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$btnRefresh", "Refresh" } });
            var rows = Rows(web);
            Assert.Contains("Olsen, Marta Jean", rows);
            Assert.Contains("Ramirez, Daniel", rows);
            Assert.Contains("07/16/2025", rows);
            Assert.DoesNotContain("Missing date", rows);

            string olsen = Web.Scalar("SELECT ExperienceID FROM Experiences WHERE PersonID = 3 AND IncidentID = " + incident).ToString();
            string ramirez = Web.Scalar("SELECT ExperienceID FROM Experiences WHERE PersonID = 4 AND IncidentID = " + incident).ToString();
            // Saving with an existing id must change that record's date and quality instead of
            // adding one.
            Assert.StartsWith("Success", save(olsen, "3", "7/17/2025", "Excellent"));
            Assert.Equal("Success", Method(web, "DeleteExperience", "{\"expid\":\"" + ramirez + "\"}"));
            web.Post(new Dictionary<string, string> { { "ctl00$cph$btnRefresh", "Refresh" } });
            rows = Rows(web);
            Assert.Contains("Excellent", rows);
            Assert.Contains("07/17/2025", rows);
            Assert.DoesNotContain("Ramirez, Daniel", rows);

            // The search answers with id and text pairs as JSON text; the Lolo Peak id is pulled
            // from it by regex.
            string found = Method(web, "AutoCompleteIncident", "{\"searchTerm\":\"lolo\",\"pageSize\":20,\"pageNum\":1}");
            string lolo = Regex.Match(found, "\"id\":(\\d+),\"text\":\"MT-LNF-000456  Lolo Peak").Groups[1].Value;
            Assert.NotEqual("", lolo);
            Assert.DoesNotContain("Pine Creek", found);
            // Sets the hidden id and the dropdown and posts with ddlIncident as event target, as a
            // change of the dropdown would. The grid then lists Lolo Peak's experiences and not
            // Pine Creek's.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$hfIncidentID", lolo }, { "ctl00$cph$ddlIncident", lolo } }, "ctl00$cph$ddlIncident");
            Assert.Matches("<option selected=\"selected\" value=\"" + lolo + "\"[^>]*>MT-LNF-000456  Lolo Peak", web.Html);
            Assert.DoesNotContain("Olsen, Marta Jean", Rows(web));
        }

        /// <summary>Calls a page method of the post-experience page with a JSON body and returns its answer.</summary>
        static string Method(Web web, string method, string json)
        {
            var answer = web.PostJson("wfn/wf35PostExperience.aspx/" + method, json).Content.ReadAsStringAsync().Result;
            // A page-method answer must be exactly {"d":null} or {"d":"..."}. For null, group 2 is
            // empty, so an empty string is returned; Regex.Unescape undoes backslash escapes in
            // the string.
            var d = Regex.Match(answer, "^\\{\"d\":(null|\"(.*)\")\\}$", RegexOptions.Singleline);
            Assert.True(d.Success, answer);
            return Regex.Unescape(d.Groups[2].Value);
        }

        [Fact]
        public void ExperienceFile_IsImportedAndItsLogAndReportShown()
        {
            // CONCAT gives persons 5 and 6 the ids CH-I1-05 and CH-I1-06.
            Web.Scalar("UPDATE Persons SET ClearinghouseID = CONCAT('CH-I1-0', PersonID) WHERE PersonID IN (5, 6)");
            var web = Web.LoggedIn().Get("wf63ImportExperience.aspx");
            Upload(web, "NotAnExport.csv");
            Assert.Equal("The file is not a valid ROSS Experience export file.", Alert(web));

            // Incidents of the file are listed, and Pine Creek, already in the database, must come
            // preselected in its dropdown.
            Upload(web, "ExperienceExport.csv");
            string pine = Web.Scalar("SELECT IncidentID FROM Incidents WHERE IncidentNumber = 'ID-BOF-000123'").ToString();
            var incidents = Cells(web, "gridIncidents");
            Assert.Contains("ID-BOF-000123 Pine Creek", incidents);
            Assert.Contains("WY-BTF-000789 Sage Hollow", incidents);
            Assert.Matches("<option selected=\"selected\" value=\"" + pine + "\"[^>]*>ID-BOF-000123  Pine Creek", web.Html);
            web.Post(new Dictionary<string, string> { { "ctl00$cph$btnIncidentsNext", "Next" } });

            var records = string.Join("|", Cells(web, "gridExperience"));
            Assert.Contains("Becker, Hannah", records);
            Assert.Contains("Whitehorse, James", records);
            Assert.DoesNotContain("Unknown", records);
            string eval = Web.Scalar("SELECT CodeID FROM CodeReference WHERE CodeGroup = 'ExperienceEvaluation' AND CodeAbbrev = 'S'").ToString();
            var values = new Dictionary<string, string>();
            // Ticks every experience row's include box and sets its evaluation and quality, each
            // under that row's control-name prefix.
            foreach (Match row in Regex.Matches(web.Html, "name=\"(ctl00\\$cph\\$gridExperience\\$ctl\\d+)\\$chkInclude\""))
            {
                values[row.Groups[1].Value + "$chkInclude"] = "on";
                values[row.Groups[1].Value + "$ddlEvaluation"] = eval;
                values[row.Groups[1].Value + "$txtQuality"] = "Imported well";
            }
            // Three fields a row, so 6 entries mean two rows were offered.
            Assert.Equal(6, values.Count);
            values["ctl00$cph$btnPerformImport"] = "Import";
            web.Post(values);
            // The summary must count 2 imported and 2 not-imported records.
            Assert.Contains("2 records were successfully imported. 2 records were not imported.", web.Html);
            // Request ids 70001 and 70002 are the imported records, both carrying the quality set
            // above.
            Assert.Equal(2L, Convert.ToInt64(Web.Scalar("SELECT COUNT(*) FROM Experiences WHERE RequestID IN (70001, 70002) AND Quality = 'Imported well'")));
            Assert.Equal("Sage Hollow", Web.Scalar("SELECT i.IncidentName FROM Experiences e JOIN Incidents i ON i.IncidentID = e.IncidentID WHERE e.RequestID = 70002"));
            // The Sage Hollow incident must exist exactly once after the import.
            Assert.Equal(1L, Convert.ToInt64(Web.Scalar("SELECT COUNT(*) FROM Incidents WHERE IncidentNumber = 'WY-BTF-000789'")));

            var logs = Web.LoggedIn().Get("wf63ImportExperience.aspx");
            // A new session lists logs from yesterday on, which takes in this run's import.
            logs.Post(new Dictionary<string, string> { { "ctl00$cph$txtStartDate", DateTime.Today.AddDays(-1).ToString("MM/dd/yyyy") }, { "ctl00$cph$btnViewLogs", "View logs" } });
            Assert.Contains("Dana Whitfield", Cells(logs, "gridLogs"));
            // The report link's postback call is HTML-encoded, with &#39; for each quote; group 1
            // is its event target.
            string viewReport = Regex.Match(logs.Html, "__doPostBack\\(&#39;(ctl00\\$cph\\$gridLogs)&#39;,&#39;(ViewReport\\$0)&#39;\\)").Groups[1].Value;
            Assert.NotEqual("", viewReport);
            var form = logs.Fields();
            form["__EVENTTARGET"] = viewReport;
            form["__EVENTARGUMENT"] = "ViewReport$0";
            var cookies = logs.Cookies;
            // A second client shares the session cookies but does not follow redirects, so the 302
            // and its Location can be checked.
            var noRedirect = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { CookieContainer = cookies, AllowAutoRedirect = false });
            var shown = noRedirect.PostAsync(logs.Url, new System.Net.Http.FormUrlEncodedContent(form)).Result;
            Assert.Equal(System.Net.HttpStatusCode.Found, shown.StatusCode);
            Assert.EndsWith("/wfr/wfReportsDisplay.aspx", shown.Headers.Location.OriginalString);

            // The download answers with the PDF itself, read here as text.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$btnDownload", "Import results report" } });
            Assert.StartsWith("%PDF", web.Html);
            Assert.Contains("rptImportRossExperienceResults", web.Html);
            // PDF strings escape parentheses with a backslash, so the text holds \( and \).
            Assert.Contains("ImportExperience \\(4 rows\\)", web.Html);
            Assert.Contains("ZZZZ", web.Html);
            Assert.Contains("ImportExperienceCount \\(1 rows\\)", web.Html);
        }

        /// <summary>Posts the import page's form with a file of tests/TorveLia.Tests/data in its upload box, as the Upload button.</summary>
        static void Upload(Web web, string file)
        {
            // Sends every current form field as its own multipart part, plus the file under
            // ctl00$cph$fileImport.
            var client = web.Client;
            var content = new System.Net.Http.MultipartFormDataContent();
            var form = web.Fields();
            // An empty event target with the btnUpload value posts the form as the Upload button.
            form["__EVENTTARGET"] = "";
            form["ctl00$cph$btnUpload"] = "Upload";
            foreach (var f in form)
            {
                var part = new System.Net.Http.StringContent(f.Value);
                // With no content type, each part reads as a plain form field.
                part.Headers.ContentType = null;
                content.Add(part, "\"" + f.Key + "\"");
            }
            // Three levels up from the test output folder is the project folder holding data.
            var path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "data", file);
            var bytes = new System.Net.Http.ByteArrayContent(System.IO.File.ReadAllBytes(path));
            bytes.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("text/csv");
            content.Add(bytes, "\"ctl00$cph$fileImport\"", "\"" + file + "\"");
            var response = client.PostAsync(web.Url, content).Result;
            // Hands the response to web so later calls read the page the upload returned.
            web.Read(response);
        }

        /// <summary>The text of a grid's cells.</summary>
        static List<string> Cells(Web web, string grid)
        {
            // The table is the first whose opening tag names ctl00_cph_ plus the grid, up to the
            // next </table>. Unlike Rows, cells with attributes count too, and tags inside a cell
            // are stripped.
            var table = Regex.Match(web.Html, "<table[^>]*ctl00_cph_" + grid + ".*?</table>", RegexOptions.Singleline).Value;
            return Regex.Matches(table, "<td[^>]*>(.*?)</td>", RegexOptions.Singleline).Cast<Match>()
                .Select(m => System.Net.WebUtility.HtmlDecode(Regex.Replace(m.Groups[1].Value, "<[^>]*>", "")).Trim()).ToList();
        }

        static string Add(Web web, string number, string name, string start, string hazard, string fuel)
        {
            // lnkAdd opens a blank insert row in the grid.
            web.Post(new Dictionary<string, string>(), "ctl00$cph$lnkAdd");
            return Save(web, new Dictionary<string, string> { { "txtIncidentNumber", number }, { "txtIncidentName", name }, { "txtStartDate", start },
                { "ddlHazard", hazard }, { "ddlFuel", fuel } }, "lnkInsert");
        }

        /// <summary>Fills the grid row being added or edited and posts its save link; returns the row's name.</summary>
        static string Save(Web web, Dictionary<string, string> values, string link)
        {
            // Only the row in edit or insert mode has a txtIncidentName box, so its name gives
            // that row's prefix.
            string row = Regex.Match(web.Html, "name=\"(" + Regex.Escape(Grid) + "\\$ctl\\d+)\\$txtIncidentName\"").Groups[1].Value;
            Assert.NotEqual("", row);
            web.Post(values.ToDictionary(v => row + "$" + v.Key, v => v.Value), row + "$" + link);
            return row;
        }

        static string RowOf(Web web, string text)
        {
            // Takes the first <tr> without attributes that has a cell reading exactly the text;
            // the prefix comes from the first grid control name inside it.
            var tr = Regex.Matches(web.Html, "<tr>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>().First(m => Regex.IsMatch(m.Value, ">\\s*" + Regex.Escape(text) + "\\s*<"));
            return Regex.Match(tr.Value, "(" + Regex.Escape(Grid) + "\\$ctl\\d+)\\$").Groups[1].Value;
        }

        /// <summary>The text of the grid's cells, one entry a cell.</summary>
        static List<string> Rows(Web web)
        {
            var table = Regex.Match(web.Html, "<table[^>]*ctl00_cph_GridView1.*?</table>", RegexOptions.Singleline).Value;
            // Only bare <td> tags match, so cells with attributes are left out.
            return Regex.Matches(table, "<td>(.*?)</td>", RegexOptions.Singleline).Cast<Match>()
                .Select(m => System.Net.WebUtility.HtmlDecode(Regex.Replace(m.Groups[1].Value, "<[^>]*>", "")).Trim()).ToList();
        }

        static string Text(Web web)
        {
            // Joined with | so one Contains checks every cell.
            return string.Join("|", Rows(web));
        }

        static string Alert(Web web)
        {
            // The message ends at the first apostrophe; null is returned when the page calls no
            // alert.
            var m = Regex.Match(web.Html, "IQSUtility\\.alert\\('([^']*)'");
            return m.Success ? m.Groups[1].Value : null;
        }
    }
}
