/*
 * Drives the training pages through a logged-in session: the instructor list, instructor history,
 * the scheduled course list with its calendar export, the schedule page with its instructors, and
 * the roster page. The helpers work on generated markup. RowOf finds a grid row's control prefix
 * by its cell text, and Save fills and posts the row being added or edited. Rows flattens a grid
 * into cell texts, Box and Button find control names on the roster page, PageMethod calls the
 * pages' JSON methods, and Alert reads the script alert a page emits. After a step, Alert
 * returning null means the page raised no message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace TorveLia.Tests
{
    /// <summary>
    /// Instructors, their teaching history, scheduled courses with their calendar
    /// export, scheduling a session with its instructors, and building its roster.
    /// </summary>
    public class TrainingTests
    {
        /// <summary>
        /// Default grid prefix. Row controls sit under it as "$ctlNN$" followed by the control id.
        /// </summary>
        const string Grid = "ctl00$cph$GridView1";

        [Fact]
        public void Instructors_AreListedSearchedAddedEditedAndDeleted()
        {
            var web = Web.LoggedIn().Get("wfn/wf15Instructors.aspx");
            // Rows returns whole cells, so Contains here needs a cell equal to the name, not one
            // that merely includes it.
            Assert.Contains("Halvorsen", Rows(web));
            Assert.Contains("Dubois", Rows(web));

            // A lowercase fragment must still find the first instructor and filter out the second.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtSearch", "halv" }, { "ctl00$cph$btnSearch", "Search" } });
            Assert.Contains("Halvorsen", Rows(web));
            Assert.DoesNotContain("Dubois", Rows(web));
            // The search is cleared so the later checks see every instructor.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtSearch", "" }, { "ctl00$cph$btnSearch", "Search" } });

            // lnkAdd posts back to put an insert row in the grid. Save then finds that row by its
            // txtLastName box and posts lnkInsert with these fields.
            Save(web.Post(new Dictionary<string, string>(), "ctl00$cph$lnkAdd"), "txtLastName",
                new Dictionary<string, string> { { "txtLastName", "Nakamura" }, { "txtFirstName", "Aiko" }, { "ddlAgency", "2" }, { "txtWorkPhone", "(406) 555-0123" } }, "lnkInsert");
            Assert.Null(Alert(web));
            Save(web.Post(new Dictionary<string, string>(), "ctl00$cph$lnkAdd"), "txtLastName",
                new Dictionary<string, string> { { "txtLastName", "Petrov" }, { "txtEmail", "ipetrov@example.org" } }, "lnkInsert");
            Assert.Null(Alert(web));

            // An impossible month and day must fail with the inactive-date message. The insert is
            // then cancelled on the same row, and the final absence check confirms nothing was
            // stored.
            string row = Save(web.Post(new Dictionary<string, string>(), "ctl00$cph$lnkAdd"), "txtLastName",
                new Dictionary<string, string> { { "txtLastName", "Ortega" }, { "txtInactiveDate", "13/45/2027" } }, "lnkInsert");
            Assert.Equal("The inactive date is not a date (mm/dd/yyyy).", Alert(web));
            web.Post(new Dictionary<string, string>(), row + "$lnkCancelInsert");

            // Edit opens the row found by its last name. Save then finds the edit row and posts
            // lnkUpdate.
            web.Post(new Dictionary<string, string>(), RowOf(web, "Petrov") + "$lnkEdit");
            Save(web, "txtLastName", new Dictionary<string, string> { { "txtLastName", "Petrova" }, { "txtCellPhone", "406-555-0188" }, { "txtInactiveDate", "6/30/2030" } }, "lnkUpdate");
            Assert.Null(Alert(web));
            // Deleting is a single post on the row's delete link.
            web.Post(new Dictionary<string, string>(), RowOf(web, "Nakamura") + "$lnkDelete");
            Assert.Null(Alert(web));

            // Two posts: one opens the picker, and the next submits the chosen option together
            // with the OK button.
            web.Post(new Dictionary<string, string>(), "ctl00$cph$btnAddFromIqs");
            web.Post(new Dictionary<string, string> { { "ctl00$cph$ddlIqsPerson", "3" }, { "ctl00$cph$btnOK", "Make instructor" } });
            Assert.Contains("Olsen", Rows(web));

            // A fresh GET confirms the changes were stored and are not just left over in the last
            // posted page.
            var rows = Rows(web.Get("wfn/wf15Instructors.aspx"));
            Assert.Contains("Petrova", rows);
            Assert.Contains("406-555-0188", rows);
            Assert.Contains("ipetrov@example.org", rows);
            Assert.DoesNotContain("Nakamura", rows);
            Assert.DoesNotContain("Ortega", rows);
        }

        [Fact]
        public void InstructorHistory_IsOpenedFromTheInstructorAndEdited()
        {
            var web = Web.LoggedIn().Get("wfn/wf15Instructors.aspx");
            // The history link must navigate to the history page, showing the chosen instructor's
            // courses and not another's.
            web.Post(new Dictionary<string, string>(), RowOf(web, "Halvorsen") + "$lnkHistory");
            Assert.EndsWith("/wfn/wf56InstructorHistory.aspx", web.Url.AbsolutePath);
            Assert.Contains("S-130 - WF - Firefighter Training", Rows(web));
            Assert.DoesNotContain("S-190 - WF - Introduction to Wildland Fire Behavior", Rows(web));

            // Each item is course option, date taught, hours and comment. The comment goes through
            // the hidden field hfComments, and the second item leaves it empty.
            foreach (var item in new[] { new[] { "3", "3/10/2026", "8", "Night drills" }, new[] { "5", "4/2/2026", "24", "" } })
            {
                Save(web.Post(new Dictionary<string, string>(), "ctl00$cph$lnkAdd"), "ddlCourse",
                    new Dictionary<string, string> { { "ddlCourse", item[0] }, { "txtDateTaught", item[1] }, { "txtHoursTaught", item[2] }, { "hfComments", item[3] } }, "lnkInsert");
                Assert.Null(Alert(web));
            }
            // An empty date must fail with the date-taught message before the insert row is
            // cancelled.
            string row = Save(web.Post(new Dictionary<string, string>(), "ctl00$cph$lnkAdd"), "ddlCourse",
                new Dictionary<string, string> { { "ddlCourse", "2" }, { "txtDateTaught", "" } }, "lnkInsert");
            Assert.Equal("The date taught is not a date (mm/dd/yyyy).", Alert(web));
            web.Post(new Dictionary<string, string>(), row + "$lnkCancelInsert");

            web.Post(new Dictionary<string, string>(), RowOf(web, "L-180 - WF - Human Factors in the Wildland Fire Service") + "$lnkEdit");
            // The option value for the level is read from the markup instead of being assumed.
            string lead = Regex.Match(web.Html, "<option[^>]*value=\"(\\d+)\"[^>]*>Lead Instructor</option>").Groups[1].Value;
            // The edit row is found through its ddlCourse box, but only the hours and level are
            // posted.
            Save(web, "ddlCourse", new Dictionary<string, string> { { "txtHoursTaught", "6" }, { "ddlInstructLevel", lead } }, "lnkUpdate");
            Assert.Null(Alert(web));
            web.Post(new Dictionary<string, string>(), RowOf(web, "S-230 - WF - Crew Boss (Single Resource)") + "$lnkDelete");
            Assert.Null(Alert(web));

            var rows = Rows(web);
            Assert.Contains("Night drills", rows);
            Assert.Contains("Lead Instructor", rows);
            // Needs a cell exactly equal to 6, the edited hours.
            Assert.Contains("6", rows);
            Assert.DoesNotContain("S-230 - WF - Crew Boss (Single Resource)", rows);

            // Changing the instructor dropdown posts back and reloads the history for another
            // instructor. Rows added earlier must then disappear.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$ddlInstructor", Regex.Match(web.Html, "<option[^>]*value=\"(\\d+)\"[^>]*>Dubois").Groups[1].Value } }, "ctl00$cph$ddlInstructor");
            Assert.Contains("S-190 - WF - Introduction to Wildland Fire Behavior", Rows(web));
            Assert.DoesNotContain("Night drills", Rows(web));
            // Return must go back to the instructor list.
            web.Post(new Dictionary<string, string>(), "ctl00$cph$lnkReturn");
            Assert.EndsWith("/wfn/wf15Instructors.aspx", web.Url.AbsolutePath);
        }

        [Fact]
        public void ScheduledCourses_AreListedSearchedAndExportedAsCalendar()
        {
            var web = Web.LoggedIn().Get("wfn/wf51ScheduledCourses.aspx");
            Assert.Contains("S-130", Rows(web));
            Assert.Contains("Introduction to Wildland Fire Behavior", Rows(web));
            Assert.Contains("Halvorsen, Kari", Rows(web));

            // Searching for a title word keeps S-190 and drops S-130.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtSearch", "behavior" }, { "ctl00$cph$btnSearch", "Search" } });
            Assert.Contains("S-190", Rows(web));
            Assert.DoesNotContain("S-130", Rows(web));
            // Opens the details of the first row in the markup, which after the search is not
            // S-130. A plain GET of the list afterwards still excludes S-130, so the search term
            // must survive the navigation.
            web.Post(new Dictionary<string, string>(), Regex.Match(web.Html, "ctl00\\$cph\\$GridView1\\$ctl\\d+\\$lnkDetails").Value);
            Assert.EndsWith("/wfn/wf52ScheduleCourse.aspx", web.Url.AbsolutePath);
            Assert.DoesNotContain("S-130", Rows(web.Get("wfn/wf51ScheduledCourses.aspx")));

            // Changing the hide-before date posts back. S-190 stays when the date is 45 days ahead
            // and is gone at 90, so S-190's date falls between those offsets.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtHideBeforeDate", DateTime.Today.AddDays(45).ToString("M/d/yyyy") } }, "ctl00$cph$txtHideBeforeDate");
            Assert.Contains("S-190", Rows(web));
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtHideBeforeDate", DateTime.Today.AddDays(90).ToString("M/d/yyyy") } }, "ctl00$cph$txtHideBeforeDate");
            Assert.DoesNotContain("S-190", Rows(web));

            // Exports the window from today to 40 days ahead. The response body is the calendar
            // file itself.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtStartDate", DateTime.Today.ToString("M/d/yyyy") },
                { "ctl00$cph$txtEndDate", DateTime.Today.AddDays(40).ToString("M/d/yyyy") }, { "ctl00$cph$btnExportCourses", "Export" } });
            // CRLF, the iCalendar line ending, is normalized to "\n" so the anchors below work on
            // plain newlines.
            string ics = web.Html.Replace("\r\n", "\n");
            Assert.StartsWith("BEGIN:VCALENDAR\n", ics);
            Assert.EndsWith("END:VCALENDAR\n", ics);
            var events = Regex.Matches(ics, "BEGIN:VEVENT\n(.*?)END:VEVENT\n", RegexOptions.Singleline);
            // Exactly one course falls inside the window.
            Assert.Single(events);
            // All-day dates use the yyyyMMdd form, 30 and 34 days from today for the one course
            // inside the window.
            string start = DateTime.Today.AddDays(30).ToString("yyyyMMdd"), end = DateTime.Today.AddDays(34).ToString("yyyyMMdd");
            Assert.Contains("DTSTART;VALUE=DATE:" + start + "\n", events[0].Value);
            Assert.Contains("DTEND;VALUE=DATE:" + end + "\n", events[0].Value);
            Assert.Contains("SUMMARY:S-130 Firefighter Training 2027-01\n", events[0].Value);
            // Commas in iCalendar text values are escaped with a backslash. The C# literal writes
            // "\\," to match that backslash and comma.
            Assert.Contains("LOCATION:Missoula Training Center\\, 200 Fire Lane\\, Missoula\\, MT\n", events[0].Value);
        }

        [Fact]
        public void ScheduleCourse_AddsASessionWithInstructorsAndRefusesASecondLead()
        {
            var web = Web.LoggedIn().Get("wfn/wf51ScheduledCourses.aspx");
            web.Post(new Dictionary<string, string>(), "ctl00$cph$lnkSchedule");
            Assert.EndsWith("/wfn/wf52ScheduleCourse.aspx", web.Url.AbsolutePath);

            // Keys are relative to FormView1 and are prefixed before each post. The first end date
            // falls before the start date to trigger the date check.
            var course = new Dictionary<string, string> { { "ddlCourse", "5" }, { "txtSessionNumber", "CB-1" }, { "txtStartDate", "9/14/2027" },
                { "txtEndDate", "9/10/2027" }, { "ddlLocation", "2" }, { "ddlAgency", "2" }, { "txtSize", "18" }, { "txtHours", "24" }, { "txtTuition", "150" } };
            web.Post(course.ToDictionary(v => "ctl00$cph$FormView1$" + v.Key, v => v.Value), "ctl00$cph$FormView1$lnkInsert");
            Assert.Equal("The end date is before the start date.", Alert(web));
            // Correcting only the end date in the same dictionary lets the insert pass.
            course["txtEndDate"] = "9/16/2027";
            web.Post(course.ToDictionary(v => "ctl00$cph$FormView1$" + v.Key, v => v.Value), "ctl00$cph$FormView1$lnkInsert");
            Assert.Null(Alert(web));
            Assert.Contains("S-230 - WF - Crew Boss (Single Resource)", web.Html);
            Assert.Contains("Boise Fire Academy", web.Html);

            // Level option values are read from the markup, not assumed.
            string lead = Regex.Match(web.Html, "<option[^>]*value=\"(\\d+)\"[^>]*>Lead Instructor</option>").Groups[1].Value;
            string unit = Regex.Match(web.Html, "<option[^>]*value=\"(\\d+)\"[^>]*>Unit Instructor</option>").Groups[1].Value;
            // Each item is instructor option, level, and coordinator checkbox value. A null leaves
            // the box out of the post, as a browser does with an unchecked box.
            foreach (var item in new[] { new[] { "2", lead, "on" }, new[] { "1", unit, null } })
            {
                // An insert row is requested only when no grid row in the markup already has
                // lnkInsert.
                if (!Regex.IsMatch(web.Html, "GridView1\\$ctl\\d+\\$lnkInsert")) web.Post(new Dictionary<string, string>(), "ctl00$cph$lnkAdd");
                var values = new Dictionary<string, string> { { "ddlInstructor", item[0] }, { "ddlInstructorLevel", item[1] } };
                if (item[2] != null) values["chkIsCoordinator"] = item[2];
                Save(web, "ddlInstructor", values, "lnkInsert");
                Assert.Null(Alert(web));
            }
            Assert.Contains("Dubois, Marc", Rows(web));
            Assert.Contains("Halvorsen, Kari M", Rows(web));
            // The phone must appear as a whole cell of bare digits.
            Assert.Contains("2085550177", Rows(web));

            // Making the second instructor Lead as well must be refused while a Lead exists. The
            // edit is then cancelled.
            web.Post(new Dictionary<string, string>(), RowOf(web, "Halvorsen, Kari M") + "$lnkEdit");
            Save(web, "ddlInstructorLevel", new Dictionary<string, string> { { "ddlInstructorLevel", lead } }, "lnkUpdate");
            Assert.Equal("Only one Lead Instructor per scheduled course", Alert(web));
            web.Post(new Dictionary<string, string>(), RowOf(web, "Halvorsen, Kari M") + "$lnkCancel");
            web.Post(new Dictionary<string, string>(), RowOf(web, "Dubois, Marc") + "$lnkDelete");
            Assert.Null(Alert(web));
            Assert.DoesNotContain("Dubois, Marc", Rows(web));

            // FormView edit mode must be opened before its update link can post the new comments
            // and class size.
            web.Post(new Dictionary<string, string>(), "ctl00$cph$FormView1$lnkEdit");
            web.Post(new Dictionary<string, string> { { "ctl00$cph$FormView1$txtComments", "Bring a laptop" }, { "ctl00$cph$FormView1$txtSize", "20" } }, "ctl00$cph$FormView1$lnkUpdate");
            Assert.Null(Alert(web));
            Assert.Contains("Bring a laptop", web.Html);

            // SetupEmail gets person ids for bcc. Its response must contain the address resolved
            // for them.
            Assert.Contains("thomas.nguyen@localhost", PageMethod(web, "wf52ScheduleCourse.aspx", "SetupEmail",
                "{\"toAddress\":null,\"bccPersonIds\":[\"2\"],\"heading\":\"Instructors\",\"subject\":\"CB-1\",\"body\":\"\"}"));

            web.Post(new Dictionary<string, string>(), "ctl00$cph$lnkReturn");
            Assert.EndsWith("/wfn/wf51ScheduledCourses.aspx", web.Url.AbsolutePath);
            var list = Rows(web.Get("wfn/wf51ScheduledCourses.aspx"));
            // A cell equal to 20, the updated class size, must appear in the list.
            Assert.Contains("CB-1", list);
            Assert.Contains("20", list);
        }

        [Fact]
        public void CourseRoster_IsBuiltEditedAndEmailed()
        {
            var web = Web.LoggedIn().Get("wfn/wf51ScheduledCourses.aspx");
            // Students for S-130 opens the roster page, which must start empty with a maximum of
            // 24.
            web.Post(new Dictionary<string, string>(), RowOf(web, "S-130") + "$lnkStudents");
            Assert.EndsWith("/wfn/wf53SelectStudents.aspx", web.Url.AbsolutePath);
            Assert.Contains("0 students, 24 max", web.Html);
            // The scheduled course id is read from the selected option of the course dropdown and
            // reused in the page-method calls.
            string scid = Regex.Match(web.Html, "<option selected=\"selected\" value=\"(\\d+)\"[^>]*>S-130 ").Groups[1].Value;

            // Box finds each checkbox in GridView5 by the row's hidden person id. Both ticks go in
            // one post, with btnSelect5 as event target.
            web.Post(new Dictionary<string, string> { { Box(web, "GridView5", "1", "chkSelected"), "on" }, { Box(web, "GridView5", "2", "chkSelected"), "on" } }, Button(web, "btnSelect5"));
            // With a null person id, Box matches the control anywhere under cph. The add button is
            // submitted as a form field together with the outside student's details.
            web.Post(new Dictionary<string, string> { { Box(web, "cph", null, "txtOutsideLastName"), "Lind" }, { Box(web, "cph", null, "txtOutsideFirstName"), "Eva" },
                { Box(web, "cph", null, "ddlOutsideAgency"), "3" }, { Box(web, "cph", null, "txtOutsideEmail"), "eva.lind@example.org" }, { Box(web, "cph", null, "btnAddOutsideStudent"), "Add to roster" } });
            Assert.Contains("3 students, 24 max", web.Html);
            var roster = Rows(web, "GridView1");
            Assert.Contains("Carter, Ellen Rose", roster);
            Assert.Contains("Nguyen, Thomas (Tom)", roster);
            Assert.Contains("Lind, Eva", roster);
            // The outside student's person id is read from JSON embedded in the page, which may be
            // HTML-encoded or raw. The first group that matched supplies it.
            string lind = Regex.Match(web.Html, "&quot;trid&quot;:&quot;-2&quot;,&quot;pid&quot;:&quot;(\\d+)&quot;|\"trid\":\"-2\",\"pid\":\"(\\d+)\"").Groups.Cast<Group>().Skip(1).First(g => g.Success).Value;
            // The roster record id for person 1 is read the same way and passed as trid to
            // UpdateTraining.
            string carter = Regex.Match(web.Html, "\"trid\":\"(\\d+)\",\"pid\":\"1\"").Groups[1].Value;

            string date = DateTime.Today.AddDays(30).ToString("M/d/yyyy");
            // A non-numeric priority must be rejected with this message. The valid call that
            // follows saves the comments.
            Assert.Equal("The priority is not a number.", PageMethod(web, "wf53SelectStudents.aspx", "UpdateOutsideStudentTraining",
                "{\"pid\":\"" + lind + "\",\"scid\":\"" + scid + "\",\"plndat\":\"" + date + "\",\"pry\":\"high\",\"locid\":\"\",\"cmt\":\"\",\"jobTitle\":\"\",\"email\":\"\",\"phone\":\"\"}"));
            Assert.Equal("Success", PageMethod(web, "wf53SelectStudents.aspx", "UpdateOutsideStudentTraining",
                "{\"pid\":\"" + lind + "\",\"scid\":\"" + scid + "\",\"plndat\":\"" + date + "\",\"pry\":\"2\",\"locid\":\"\",\"cmt\":\"Vegetarian meals\",\"jobTitle\":\"Dispatcher\",\"email\":\"\",\"phone\":\"\"}"));
            Assert.Equal("Success", PageMethod(web, "wf53SelectStudents.aspx", "UpdateTraining",
                "{\"uid\":\"1\",\"pid\":\"1\",\"scid\":\"" + scid + "\",\"trid\":\"" + carter + "\",\"crsid\":\"1\",\"plndat\":\"" + date + "\",\"pry\":\"1\",\"locid\":\"1\",\"cmt\":\"Needs a ride\",\"instid\":\"\",\"hrs\":\"\",\"agcyid\":\"\",\"scr\":\"\"}"));

            // Posting the second person's roster checkbox empty unticks it. After btnSelect that
            // person moves to GridView2 and the count drops to 2.
            web.Post(new Dictionary<string, string> { { Box(web, "GridView1", "2", "chkSelected"), "" } }, Button(web, "btnSelect"));
            roster = Rows(web, "GridView1");
            Assert.Contains("Needs a ride", roster);
            Assert.Contains("Vegetarian meals", roster);
            Assert.DoesNotContain("Nguyen, Thomas (Tom)", roster);
            Assert.Contains("Nguyen, Thomas (Tom)", Rows(web, "GridView2"));
            Assert.Contains("2 students, 24 max", web.Html);

            // SetupEmail returns JSON holding a GUID-shaped EmailID, which ties the later
            // SendEmail call to this setup.
            string setup = PageMethod(web, "wf53SelectStudents.aspx", "SetupEmail", "{\"toAddress\":null,\"bccPersonIds\":[\"1\"],\"heading\":\"E-mail students\",\"subject\":\"S-130\",\"body\":\"\"}");
            Assert.Contains("ellen.carter@localhost", setup);
            string emailId = Regex.Match(setup, "\"EmailID\":\\s*\"([0-9a-f-]+)\"").Groups[1].Value;
            Assert.NotEqual("", emailId);
            // A unique subject lets Web.Mail pick out this message.
            string subject = "Roster " + Guid.NewGuid().ToString("N");
            PageMethod(web, "wf53SelectStudents.aspx", "SendEmail", "{\"toAddresses\":\"training@localhost\",\"ccAddresses\":\"\",\"bccAddresses\":\"ellen.carter@localhost\",\"subject\":\"" + subject
                + "\",\"body\":\"See you on " + date + "\",\"emailId\":\"" + emailId + "\"}");
            Web.Mail(subject);
        }

        /// <summary>Fills the grid row being added or edited and posts its save link; returns the row's name.</summary>
        static string Save(Web web, string box, Dictionary<string, string> values, string link, string grid = Grid)
        {
            // The row prefix "GridView1$ctlNN" is taken from the first control named box. The grid
            // name is escaped because it contains "$".
            string row = Regex.Match(web.Html, "name=\"(" + Regex.Escape(grid) + "\\$ctl\\d+)\\$" + box + "\"").Groups[1].Value;
            // An empty prefix means no add or edit row is showing, so the test fails here.
            Assert.NotEqual("", row);
            // Each value is prefixed with the row name, and the link is posted as event target.
            web.Post(values.ToDictionary(v => row + "$" + v.Key, v => v.Value), row + "$" + link);
            return row;
        }

        static string RowOf(Web web, string text, string grid = Grid)
        {
            // The text is HTML-encoded before matching, so an ampersand, quote or angle bracket
            // matches its encoded form. Whitespace may surround it, but nothing else may share the
            // element. Only attribute-less tr tags are searched, and First throws when none
            // matches.
            var tr = Regex.Matches(web.Html, "<tr>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>().First(m => Regex.IsMatch(m.Value, ">\\s*" + Regex.Escape(WebUtility.HtmlEncode(text)) + "\\s*<"));
            // The prefix comes from the first control name in that row, and is empty if the row
            // has none.
            return Regex.Match(tr.Value, "(" + Regex.Escape(grid) + "\\$ctl\\d+)\\$").Groups[1].Value;
        }

        /// <summary>The text of a grid's cells, one entry a cell.</summary>
        static List<string> Rows(Web web, string grid = "GridView1")
        {
            // The id attribute must end with ctl00_cph_ followed by the grid, which is the
            // control's client id.
            var table = Regex.Match(web.Html, "<table[^>]*ctl00_cph_" + grid + "\".*?</table>", RegexOptions.Singleline).Value;
            // Inner tags are stripped, entities decoded and text trimmed. A cell holding only
            // controls yields an empty entry.
            return Regex.Matches(table, "<td[^>]*>(.*?)</td>", RegexOptions.Singleline).Cast<Match>()
                .Select(m => WebUtility.HtmlDecode(Regex.Replace(m.Groups[1].Value, "<[^>]*>", "")).Trim()).ToList();
        }

        /// <summary>The name of a control of wf53: in a grid row whose hfPersonID has the value, or anywhere under the container.</summary>
        static string Box(Web web, string container, string personId, string id)
        {
            // Without a person id, the prefix is a loose pattern matching any name that contains
            // the container. With one, it is the row prefix whose hfPersonID carries that value;
            // the pattern expects the name attribute before value.
            string prefix = personId == null ? "[^\"]*" + container + "[^\"]*"
                : Regex.Match(web.Html, "name=\"([^\"]*" + container + "\\$ctl\\d+)\\$hfPersonID\"[^>]*value=\"" + personId + "\"").Groups[1].Value;
            // Only the row prefix is escaped, because the loose pattern must stay a regex.
            string name = Regex.Match(web.Html, "name=\"(" + (personId == null ? prefix : Regex.Escape(prefix)) + "\\$" + id + ")\"").Groups[1].Value;
            Assert.NotEqual("", name);
            return name;
        }

        static string Button(Web web, string id)
        {
            // First control whose name ends in "$" plus the id. Empty if none.
            return Regex.Match(web.Html, "name=\"([^\"]*\\$" + id + ")\"").Groups[1].Value;
        }

        /// <summary>Calls a page method the way the page's script does, with the session of the browser.</summary>
        static string PageMethod(Web web, string page, string method, string json)
        {
            // The method is posted as JSON to page.aspx/Method, the route of ASP.NET page methods.
            var response = web.PostJson("wfn/" + page + "/" + method, json);
            string body = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, body);
            // A string result comes wrapped as {"d":"..."}; the inner text is regex-unescaped. Any
            // other body is returned as it came.
            var d = Regex.Match(body, "^\\{\"d\":\"(.*)\"\\}$", RegexOptions.Singleline);
            return d.Success ? Regex.Unescape(d.Groups[1].Value) : body;
        }

        static string Alert(Web web)
        {
            // Reads the message of the first IQSUtility.alert call up to the next single quote.
            // Null when the page emits none.
            var m = Regex.Match(web.Html, "IQSUtility\\.alert\\('([^']*)'");
            return m.Success ? m.Groups[1].Value : null;
        }
    }
}
