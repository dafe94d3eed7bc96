/*
 * Exercises each filter view of the report page, numbered 1 to 20 by RFID, with one or more report
 * codes per view. Each run fills the view's inputs, posts the finish button, follows to the viewer
 * and reads the exported PDF as text. Open loads and checks a view, In and Check build form
 * fields, Run posts them and fetches the PDF, and AssertPersons checks the header and the expected
 * text. Each test starts its own logged-in session, and several loop over report codes that share
 * one view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace TorveLia.Tests
{
    /// <summary>
    /// The reports launcher, each filter view of wfReportsMain running its report codes,
    /// the report viewer and its PDF (the stand-in writes the report's rows as text).
    /// </summary>
    public class ReportsTests
    {
        /// <summary>
        /// Cph is the naming-container prefix carried by every posted control name. A and B are the
        /// last names of the two seed persons most reports are expected to list.
        /// </summary>
        const string Cph = "ctl00$cph$", A = "Lindgren", B = "Okonkwo";
        /// <summary>
        /// Month/day/year without leading zeros, the format every date box is filled with.
        /// </summary>
        static readonly string Today = DateTime.Today.ToString("M/d/yyyy");

        /// <summary>
        /// Fails early unless the finish button's control name is in the page, showing that the
        /// view for this RFID and RC rendered.
        /// </summary>
        static Web Open(int rfid, string rc)
        {
            var web = Web.LoggedIn().Get("wfr/wfReportsMain.aspx?RFID=" + rfid + "&RC=" + rc);
            Assert.Contains(Cph + "lbFinish", web.Html);
            return web;
        }

        // The check box of the grid row that shows text.
        static KeyValuePair<string, string> Check(Web web, string grid, string text)
        {
            // The tempered pattern stops at the first closing tr, so one match never spans two
            // rows.
            foreach (Match row in Regex.Matches(web.Html, "<tr[^>]*>((?:(?!</tr>).)*)</tr>", RegexOptions.Singleline))
            {
                // The checkbox must be named with the grid prefix followed by "$". The text must
                // fill a whole element between ">" and "<", so a partial name does not match. The
                // first row passing both tests wins.
                var box = Regex.Match(row.Value, "name=\"(" + Regex.Escape(Cph + grid) + "\\$[^\"]*)\"");
                if (box.Success && row.Value.Contains(">" + text + "<"))
                    return new KeyValuePair<string, string>(box.Groups[1].Value, "on");
            }
            // Throws instead of returning an empty name, so a missing row fails with the text and
            // the grid in the message.
            throw new Exception(text + " not in " + grid);
        }

        // Runs the report with the given inputs and returns the PDF the viewer exports, as text.
        static string Run(Web web, params KeyValuePair<string, string>[] inputs)
        {
            // ToDictionary throws on a duplicate key, so each input must name a different control.
            var values = inputs.ToDictionary(i => i.Key, i => i.Value);
            // The finish button is set last, overwriting any value a caller passed for it.
            values[Cph + "lbFinish"] = "Run report";
            web.Post(values);
            // On failure the message is the page text with tags and whitespace runs collapsed to
            // spaces, which shows any validation text when the post stayed on the filter page.
            Assert.True(web.Url.AbsolutePath.EndsWith("wfr/wfReportsDisplay.aspx"), Regex.Replace(web.Html, "<[^>]*>|\\s+", " "));
            Assert.Contains("report-viewer", web.Html);
            // A second GET with export=pdf returns the PDF body, read as text through Html.
            return web.Get("wfr/wfReportsDisplay.aspx?export=pdf").Html;
        }

        static KeyValuePair<string, string> In(string id, string value)
        {
            return new KeyValuePair<string, string>(Cph + id, value);
        }

        /// <summary>
        /// Checks only the PDF header and that each name occurs somewhere. Order and count are not
        /// checked.
        /// </summary>
        static void AssertPersons(string pdf, params string[] names)
        {
            Assert.StartsWith("%PDF", pdf);
            foreach (var name in names)
                Assert.Contains(name, pdf);
        }

        // Moves the two sample persons into the selected list of view 2 or view 8.
        static void AddTwoPersons(Web web, string available, string addButton)
        {
            // Each name's option value is read from the current HTML, because every post
            // re-renders both lists. One post per person, so two round trips. If a name is not
            // listed, an empty value is posted.
            foreach (var name in new[] { A, B })
                web.Post(new Dictionary<string, string> { { Cph + available, Regex.Match(web.Html, "value=\"(\\d+)\"[^>]*>" + name).Groups[1].Value }, { Cph + addButton, "Add >" } });
        }

        [Fact]
        public void View1_LauncherFitnessExpiration()
        {
            // The launcher must link every view from 1 to 20. The ampersand shows as &amp; inside
            // the rendered href.
            var web = Web.LoggedIn().Get("wfReportLaunch.aspx");
            Assert.Contains("Reports Launcher", web.Html);
            for (int rfid = 1; rfid <= 20; rfid++)
                Assert.Contains("wfr/wfReportsMain.aspx?RFID=" + rfid + "&amp;RC=", web.Html);
            // The first run goes through a direct GET. Open is used afterwards for a fresh page
            // with a narrow range.
            web.Get("wfr/wfReportsMain.aspx?RFID=1&RC=PFE");
            Assert.Contains("Fitness Expiration", web.Html);
            AssertPersons(Run(web, In("txtStartDate", "1/1/2020"), In("txtEndDate", "12/31/2035")), A, B);

            web = Open(1, "PFE");
            var pdf = Run(web, In("txtStartDate", "1/1/2001"), In("txtEndDate", "1/2/2001"));
            // The parentheses are backslash-escaped as PDF literal strings require. A two-day
            // range in 2001 must give zero rows and no seed person.
            Assert.Contains("ExpiredFitness \\(0 rows\\)", pdf);
            Assert.DoesNotContain(A, pdf);
        }

        [Fact]
        public void View2_PersonReports()
        {
            var web = Open(2, "PMR");
            // Finishing with nobody selected must stay on the page and show the selection message.
            web.Post(new Dictionary<string, string> { { Cph + "lbFinish", "Run report" } });
            Assert.Contains("At least one person must be selected", web.Html);
            foreach (var rc in new[] { "PMR", "UPI", "IQC", "PWC", "PTPREQ", "RTM", "PCQ" })
            {
                web = Open(2, rc);
                AddTwoPersons(web, "lbPersons", "btnAddPerson");
                // The selected list is cut from its select tag to the closing tag, proving the
                // second person was moved into it.
                Assert.Contains(B, Regex.Match(web.Html, "name=\"ctl00\\$cph\\$lbSelectedPersons\".*?</select>", RegexOptions.Singleline).Value);
                AssertPersons(Run(web), A, B);
            }
        }

        [Fact]
        public void View3_PersonnelByIncident()
        {
            var web = Open(3, "PI");
            // Check already returns a field pair, so it goes straight into Run as an input, and
            // the incident name must also appear in the PDF.
            AssertPersons(Run(web, Check(web, "gridIncidents", "Report Ridge")), "Report Ridge", A, B);
        }

        [Fact]
        public void View4_PersonsNeedingReview()
        {
            var web = Open(4, "PNR");
            // With today's date as the review date, both persons must be listed.
            AssertPersons(Run(web, In("txtView4ReviewDate", Today)), A, B);
        }

        [Fact]
        public void View5_PersonnelLists()
        {
            // Both list codes run with the view's default filter.
            foreach (var rc in new[] { "PL", "FQPL" })
                AssertPersons(Run(Open(5, rc)), A, B);
            var web = Open(5, "PL");
            // The station's option value is read from the dropdown, so the test does not depend on
            // its database id.
            var station = Regex.Match(web.Html, "value=\"(\\d+)\"[^>]*>Missoula Station 1").Groups[1].Value;
            // The radio group is posted under its group name with the chosen button as its value.
            // The third name checked next must be filtered out.
            var pdf = Run(web, In("View5Filter", "rbView5FilterPersonsByStations"), In("ddlView5Stations", station));
            AssertPersons(pdf, "Personnel List for Missoula Station 1", A, B);
            Assert.DoesNotContain("Olsen", pdf);
        }

        [Fact]
        public void View6_QualificationReportsAndCsv()
        {
            // Five jobs are ticked for every code. QEB and PTBE also need the date range added
            // below.
            foreach (var rc in new[] { "PQ", "PQS", "QEB", "PTP", "PTB", "PTBE", "OTB" })
            {
                var web = Open(6, rc);
                var inputs = new[] { "FFT2", "FFT1", "CRWB", "ICT5", "ENGB" }.Select(j => Check(web, "gridView6Jobs", j)).ToList();
                if (rc == "QEB" || rc == "PTBE")
                    inputs.AddRange(new[] { In("txtView6StartDate", "1/1/2020"), In("txtView6EndDate", "12/31/2035") });
                AssertPersons(Run(web, inputs.ToArray()), A, B);
            }
            var csvPage = Open(6, "PQ");
            // The CSV button takes the place of lbFinish, and the response body is the CSV itself.
            csvPage.Post(new Dictionary<string, string> { { Check(csvPage, "gridView6Jobs", "FFT2").Key, "on" }, { Cph + "btnFinishCSV", "Export CSV" } });
            // NUL characters are removed so the substring checks see contiguous text.
            var csv = csvPage.Html.Replace("\0", "");
            Assert.Contains("Status,", csv);
            Assert.Contains("Qualified,", csv);
            Assert.Contains(A, csv);
            Assert.Contains(B, csv);
        }

        [Fact]
        public void View7_TrainingCoursesCompleted()
        {
            var web = Open(7, "TCC");
            // Both the course tick and the date range, ending today, are required inputs here.
            AssertPersons(Run(web, Check(web, "gridView7Courses", "S-130"), In("txtView7StartDate", "1/1/2019"), In("txtView7EndDate", Today)),
                A, B);
        }

        [Fact]
        public void View8_TrainingNominationForm()
        {
            var web = Open(8, "TNF");
            AddTwoPersons(web, "lbView8AvailablePersons", "btnView8AddPerson");
            // The officer name typed into the form must be printed in the PDF.
            AssertPersons(Run(web, Check(web, "gridView8ScheduledCourses", "RPT-1"), In("txtView8TrainingOfficerName", "Robin Officer")),
                A, B, "Robin Officer");
        }

        [Fact]
        public void View9_CourseRosterAnnouncementAndCertificates()
        {
            var web = Open(9, "TCR");
            // The roster run expects an extra name beyond the two persons.
            AssertPersons(Run(web, Check(web, "gridView9ScheduledCourses", "RPT-1")), A, B, "Lindqvist");
            web = Open(9, "TCA");
            AssertPersons(Run(web, Check(web, "gridView9ScheduledCourses", "RPT-1")), "S-230", "Rasmussen");
            // TCERT is requested without an RFID and must land straight on the viewer, whose HTML
            // names the certificate report.
            web.Get("wfr/wfReportsMain.aspx?RC=TCERT");
            Assert.EndsWith("wfr/wfReportsDisplay.aspx", web.Url.AbsolutePath);
            Assert.Contains("TrainingCourseCertificates", web.Html);
        }

        [Fact]
        public void View10_CoursesNeededForPosition()
        {
            var web = Open(10, "TCNP");
            // Two ticks from the same grid go in one post. The PDF must list the needed courses as
            // well as the persons.
            AssertPersons(Run(web, Check(web, "gridView10Jobs", "ICT5"), Check(web, "gridView10Jobs", "ENGB")), "L-180", "S-190", A, B);
        }

        [Fact]
        public void View11_InstructorHistory()
        {
            var web = Open(11, "IH");
            AssertPersons(Run(web, Check(web, "gridView11Courses", "S-190"), Check(web, "gridView11Courses", "S-230")), "Rasmussen", "Moreno");
        }

        [Fact]
        public void View12_WorkforceNeeds()
        {
            foreach (var rc in new[] { "TND", "TNS" })
            {
                var web = Open(12, rc);
                // The need is matched by its full grid text. Only TND is also expected to list the
                // two persons.
                var pdf = Run(web, Check(web, "gridView12Needs", "FFT2 - WF - Firefighter Type 2"));
                AssertPersons(pdf, "FFT2", "NWLO");
                if (rc == "TND")
                    AssertPersons(pdf, A, B);
            }
        }

        [Fact]
        public void View13_RefresherTrainingNeeded()
        {
            var web = Open(13, "TRN");
            // With the refresher date set to today, only the second person is expected to need
            // RT-130.
            var pdf = Run(web, Check(web, "gridView13Courses", "RT-130"), In("txtView13RefresherDate", Today));
            AssertPersons(pdf, B);
            Assert.DoesNotContain(A, pdf);
        }

        [Fact]
        public void View14_PersonnelByDispatchAndProvider()
        {
            var web = Open(14, "PDP");
            // The dispatch option value comes from the dropdown. The person outside that dispatch
            // is checked absent below.
            var dispatch = Regex.Match(web.Html, "value=\"(\\d+)\"[^>]*>MTMDC").Groups[1].Value;
            var pdf = Run(web, In("ddlView14Dispatch", dispatch));
            AssertPersons(pdf, A, B);
            Assert.DoesNotContain("Olsen", pdf);
        }

        [Fact]
        public void View15_InstructorCourseHistory()
        {
            var web = Open(15, "ICH");
            var id = Regex.Match(web.Html, "value=\"(\\d+)\"[^>]*>Rasmussen").Groups[1].Value;
            // A list box is posted like a dropdown: its name with the chosen option value.
            AssertPersons(Run(web, In("lbView15Instructors", id)), "Rasmussen", "S-230");
        }

        [Fact]
        public void View16_CourseRosterHistory()
        {
            var web = Open(16, "TCRH");
            var course = Regex.Match(web.Html, "value=\"(\\d+)\"[^>]*>S-230").Groups[1].Value;
            // Posting the dropdown as the event target triggers its postback, which fills the
            // class grid for the chosen course before a row is ticked.
            web.Post(new Dictionary<string, string> { { Cph + "ddlView16Courses", course } }, Cph + "ddlView16Courses");
            AssertPersons(Run(web, Check(web, "gridView16Classes", "RPT-1")), A, B, "Rasmussen");
        }

        [Fact]
        public void View17_TrainingCandidatesAndNotTaken()
        {
            foreach (var rc in new[] { "TC", "TCNT" })
            {
                var web = Open(17, rc);
                // Both codes share the same two course ticks.
                AssertPersons(Run(web, Check(web, "gridView17Courses", "S-190"), Check(web, "gridView17Courses", "L-180")), A, B);
            }
        }

        [Fact]
        public void View18_ScheduledTraining()
        {
            var web = Open(18, "STL");
            AssertPersons(Run(web, Check(web, "gridView18Courses", "S-230"), In("txtView18StartDate", "1/1/2020"), In("txtView18EndDate", "12/31/2035")),
                "RPT-1", "Missoula Training Center");
        }

        [Fact]
        public void View19_UserOlas()
        {
            // View 19 runs with no inputs. One listed user and one excluded user check its filter.
            var pdf = Run(Open(19, "OLA"));
            AssertPersons(pdf, "Whitfield", "Moreau");
            Assert.DoesNotContain("Lockwood", pdf);
        }

        [Fact]
        public void View20_OutsideAgencyStudents()
        {
            var web = Open(20, "OAS");
            // The students of the ticked agency in the date range must appear.
            AssertPersons(Run(web, Check(web, "gridView20Agencies", "Valley Fire Department"), In("txtView20StartDate", "1/1/2020"), In("txtView20EndDate", "12/31/2035")),
                "Lindqvist", "Okafor");
        }
    }
}
