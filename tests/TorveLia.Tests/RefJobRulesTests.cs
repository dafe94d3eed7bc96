/*
 * Keeps job currency rules, job prerequisites and QLA job groups through a logged-in Web session.
 * Each page first picks a job or group in a dropdown that posts back, then works on the grids or
 * checkboxes for that choice. Row, Footer and Editing cut one <tr> out of the HTML, Name finds a
 * full control name inside that fragment, and Option turns visible option text into its value. Add
 * fills a grid's footer from text. Each fact ends by loading the page afresh and choosing again,
 * so its checks see stored data.
 */
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace TorveLia.Tests
{
    /// <summary>
    /// Job currency rules, job prerequisites and QLA job groups, as a manager keeps them.
    /// </summary>
    public class RefJobRulesTests
    {
        /// <summary>
        /// Full option texts exactly as the dropdowns and grid cells show them.
        /// </summary>
        const string FFT1 = "FFT1 - WF - Firefighter Type 1", FFT2 = "FFT2 - WF - Firefighter Type 2",
                     CRWB = "CRWB - WF - Crew Boss (Single Resource)", ENGB = "ENGB - WF - Engine Boss (Single Resource)";

        [Fact]
        public void JobCurrencies_AddEditDeleteAndRefuseADuplicate()
        {
            var web = Web.LoggedIn().Get("wfJobCurrencies.aspx");
            // Posting with ddlJob as the target and FFT2 selected makes the grid show FFT2's
            // currency rules.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$ddlJob", Option(web.Html, "ctl00$cph$ddlJob", FFT2) } }, "ctl00$cph$ddlJob");

            Add(web, "GridView1", "lnkAdd", new Dictionary<string, string> { { "ddlJob", FFT1 }, { "ddlStandard", "National" } });
            Add(web, "GridView1", "lnkAdd", new Dictionary<string, string> { { "ddlJob", CRWB }, { "ddlStandard", "Agency" } });
            Assert.Contains(">" + FFT1 + "</td>", web.Html);
            Assert.Contains(">" + CRWB + "</td>", web.Html);

            // FFT1 again but with another standard is still refused, so the duplicate check does
            // not depend on the standard.
            Add(web, "GridView1", "lnkAdd", new Dictionary<string, string> { { "ddlJob", FFT1 }, { "ddlStandard", "Agency" } });
            Assert.Contains("That Job Currency already exists.", web.Html);
            // Cancelling removes the insert row before the edit, so Editing finds only the edit
            // row.
            web.Post(new Dictionary<string, string>(), Name(Footer(web.Html, "GridView1"), "lnkCancelInsert"));

            web.Post(new Dictionary<string, string>(), Name(Row(web.Html, CRWB), "lnkEdit"));
            var edit = Editing(web.Html, "GridView1");
            // The edit-row fragment supplies both the select's name and its option values.
            web.Post(new Dictionary<string, string> { { Name(edit, "ddlStandard"), Option(edit, Name(edit, "ddlStandard"), "National") } }, Name(edit, "lnkUpdate"));
            web.Post(new Dictionary<string, string>(), Name(Row(web.Html, FFT1), "lnkDelete"));

            web.Get("wfJobCurrencies.aspx");
            web.Post(new Dictionary<string, string> { { "ctl00$cph$ddlJob", Option(web.Html, "ctl00$cph$ddlJob", FFT2) } }, "ctl00$cph$ddlJob");
            // Whitespace between tags is collapsed so the job and standard can be checked as
            // adjacent cells of one row.
            Assert.Contains("<td>" + CRWB + "</td><td>National</td>", Regex.Replace(web.Html, ">\\s+<", "><"));
            Assert.DoesNotContain(">" + FFT1 + "</td>", web.Html);
        }

        [Fact]
        public void JobPrerequisites_KeepExperienceAndCoursesAndRefuseTheJobItself()
        {
            var web = Web.LoggedIn().Get("wfJobPrerequisites.aspx");
            web.Post(new Dictionary<string, string> { { "ctl00$cph$ddlJob", Option(web.Html, "ctl00$cph$ddlJob", CRWB) } }, "ctl00$cph$ddlJob");

            // FFT1 and ENGB go into prerequisite group 1 with different experience kinds, and then
            // CRWB is offered as its own prerequisite.
            Add(web, "GridView1", "lnkAdd", new Dictionary<string, string> { { "txtPrereqGroup", "1" }, { "ddlJob", FFT1 }, { "ddlExperience", "Job" }, { "ddlStandard", "National" } });
            Add(web, "GridView1", "lnkAdd", new Dictionary<string, string> { { "txtPrereqGroup", "1" }, { "ddlJob", ENGB }, { "ddlExperience", "Trainee" }, { "ddlStandard", "National" } });
            Add(web, "GridView1", "lnkAdd", new Dictionary<string, string> { { "txtPrereqGroup", "2" }, { "ddlJob", CRWB }, { "ddlExperience", "Job" }, { "ddlStandard", "National" } });
            Assert.Contains("A Job cannot be its own prerequisite.", web.Html);
            web.Post(new Dictionary<string, string>(), Name(Footer(web.Html, "GridView1"), "lnkCancelInsert"));

            web.Post(new Dictionary<string, string>(), Name(Row(web.Html, ENGB), "lnkEdit"));
            // Editing is called twice on the same HTML and returns the same edit row both times.
            web.Post(new Dictionary<string, string> { { Name(Editing(web.Html, "GridView1"), "txtPrereqGroup"), "2" } }, Name(Editing(web.Html, "GridView1"), "lnkUpdate"));
            web.Post(new Dictionary<string, string>(), Name(Row(web.Html, FFT1), "lnkDelete"));

            // Course prerequisites live in the second grid, which has its own add link, lnkAdd2.
            Add(web, "GridView2", "lnkAdd2", new Dictionary<string, string> { { "ddlCourse", "S-130 - WF - Firefighter Training" }, { "ddlPrereq", "Required" }, { "ddlStandard", "National" } });
            Add(web, "GridView2", "lnkAdd2", new Dictionary<string, string> { { "ddlCourse", "S-230 - WF - Crew Boss (Single Resource)" }, { "ddlPrereq", "Recommended" }, { "ddlStandard", "National" } });
            web.Post(new Dictionary<string, string>(), Name(Row(web.Html, "S-230 - WF - Crew Boss (Single Resource)"), "lnkEdit"));
            var edit = Editing(web.Html, "GridView2");
            web.Post(new Dictionary<string, string> { { Name(edit, "ddlPrereq"), Option(edit, Name(edit, "ddlPrereq"), "Required") } }, Name(edit, "lnkUpdate"));
            web.Post(new Dictionary<string, string>(), Name(Row(web.Html, "S-130 - WF - Firefighter Training"), "lnkDelete"));

            web.Get("wfJobPrerequisites.aspx");
            web.Post(new Dictionary<string, string> { { "ctl00$cph$ddlJob", Option(web.Html, "ctl00$cph$ddlJob", CRWB) } }, "ctl00$cph$ddlJob");
            var html = Regex.Replace(web.Html, ">\\s+<", "><");
            // ENGB moved to group 2 and kept its Trainee experience, which the update did not
            // post.
            Assert.Contains("<td>2</td><td>" + ENGB + "</td><td>Trainee</td>", html);
            Assert.Contains("<td>S-230 - WF - Crew Boss (Single Resource)</td><td>Required</td>", html);
            Assert.DoesNotContain(">" + FFT1 + "</td>", html);
            Assert.DoesNotContain(">S-130 - WF - Firefighter Training</td>", html);
        }

        [Fact]
        public void QLAGroups_CreateRenameTickJobsDeleteAndRefuseADuplicateName()
        {
            var web = Web.LoggedIn().Get("wfQLAJobs.aspx");
            Assert.Contains("Lower Level Positions", web.Html);

            // Each lnkAdd post starts a new group, which SaveGroup names and ticks.
            SaveGroup(web.Post(new Dictionary<string, string>(), "ctl00$cph$lnkAdd"), "Engine Crew", "FFT2", "ENGB");
            SaveGroup(web.Post(new Dictionary<string, string>(), "ctl00$cph$lnkAdd"), "Hand Crew", "FFT1");
            // After saving Hand Crew, the page shows Hand Crew's ticks, not Engine Crew's.
            Assert.True(Ticked(web.Html, "FFT1") && !Ticked(web.Html, "FFT2"));

            // Reuses the name Engine Crew, so it is refused.
            SaveGroup(web.Post(new Dictionary<string, string>(), "ctl00$cph$lnkAdd"), "Engine Crew", "ICT5");
            Assert.Contains("A QLA group with that name already exists.", web.Html);

            web.Post(new Dictionary<string, string> { { "ctl00$cph$ddlQLAGroup", Option(web.Html, "ctl00$cph$ddlQLAGroup", "Hand Crew") } }, "ctl00$cph$ddlQLAGroup");
            // Renames the selected group and ticks CRWB alongside FFT1.
            SaveGroup(web, "Hand Crews", "FFT1", "CRWB");
            web.Post(new Dictionary<string, string> { { "ctl00$cph$ddlQLAGroup", Option(web.Html, "ctl00$cph$ddlQLAGroup", "Engine Crew") } }, "ctl00$cph$ddlQLAGroup");
            // ICT5 stays unticked, so the refused save did not touch the existing Engine Crew.
            Assert.True(Ticked(web.Html, "FFT2") && Ticked(web.Html, "ENGB") && !Ticked(web.Html, "ICT5"));
            // Deletes whichever group the dropdown currently selects, here Engine Crew.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$btnDelete", "Delete" } });

            web.Get("wfQLAJobs.aspx");
            Assert.DoesNotContain(">Engine Crew<", web.Html);
            // The bounded match also proves the old name Hand Crew is gone after the rename.
            Assert.DoesNotContain(">Hand Crew<", web.Html);
            web.Post(new Dictionary<string, string> { { "ctl00$cph$ddlQLAGroup", Option(web.Html, "ctl00$cph$ddlQLAGroup", "Hand Crews") } }, "ctl00$cph$ddlQLAGroup");
            Assert.True(Ticked(web.Html, "FFT1") && Ticked(web.Html, "CRWB") && !Ticked(web.Html, "FFT2"));
        }

        /// <summary>Opens the footer of a grid with its add link, picks the values (option text, or text for a box) and adds.</summary>
        static void Add(Web web, string grid, string addLink, Dictionary<string, string> values)
        {
            // Skips the add link when this grid already shows an insert row.
            if (!Regex.IsMatch(web.Html, "\\$" + grid + "\\$ctl\\d+\\$lnkInsert"))
                web.Post(new Dictionary<string, string>(), "ctl00$cph$" + addLink);
            var footer = Footer(web.Html, grid);
            var form = new Dictionary<string, string>();
            foreach (var v in values)
                form[Name(footer, v.Key)] = v.Key.StartsWith("txt") ? v.Value : Option(footer, Name(footer, v.Key), v.Value);
            web.Post(form, Name(footer, "lnkInsert"));
        }

        static void SaveGroup(Web web, string name, params string[] jobCodes)
        {
            var form = new Dictionary<string, string> { { "ctl00$cph$txtGroupName", name }, { "ctl00$cph$btnSave", "Save" } };
            foreach (var code in jobCodes)
                form[Name(Row(web.Html, code), "checkSelectJob")] = "on";
            web.Post(form);
        }

        static bool Ticked(string html, string jobCode)
        {
            // Reads the first checkSelectJob input in the job's row and treats any "checked" in
            // that tag as ticked.
            return Regex.Match(Row(html, jobCode), "<input[^>]*checkSelectJob[^>]*>").Value.Contains("checked");
        }

        static string Row(string html, string cellText)
        {
            // The first row holding a cell equal to the HTML-encoded cellText, with whitespace
            // allowed around it. The tempered tokens keep the match inside one <tr>, and the whole
            // row is returned.
            var m = Regex.Match(html, "<tr[^>]*>((?:(?!</tr>).)*?<td>\\s*" + Regex.Escape(WebUtility.HtmlEncode(cellText)) + "\\s*</td>(?:(?!</tr>).)*)</tr>", RegexOptions.Singleline);
            Assert.True(m.Success, "no row " + cellText);
            return m.Value;
        }

        static string Footer(string html, string grid)
        {
            // The grid's footer is the row containing its lnkInsert link.
            var m = Regex.Match(html, "<tr[^>]*>(?:(?!</tr>).)*\\$" + grid + "\\$ctl\\d+\\$lnkInsert(?:(?!</tr>).)*</tr>", RegexOptions.Singleline);
            Assert.True(m.Success, "no footer in " + grid);
            return m.Value;
        }

        static string Editing(string html, string grid)
        {
            // The grid's edit row is the row containing its lnkUpdate link.
            var m = Regex.Match(html, "<tr[^>]*>(?:(?!</tr>).)*\\$" + grid + "\\$ctl\\d+\\$lnkUpdate(?:(?!</tr>).)*</tr>", RegexOptions.Singleline);
            Assert.True(m.Success, "no row in edit in " + grid);
            return m.Value;
        }

        static string Name(string chunk, string id)
        {
            // Grid numbers are a single digit. The \b stops an id matching the front of a longer
            // one, so lnkAdd does not match lnkAdd2.
            var m = Regex.Match(chunk, "(ctl00\\$cph\\$GridView\\d\\$ctl\\d+\\$" + id + ")\\b");
            Assert.True(m.Success, "no control " + id);
            return m.Groups[1].Value;
        }

        static string Option(string html, string selectName, string text)
        {
            var select = Regex.Match(html, "<select[^>]*name=\"" + Regex.Escape(selectName) + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline).Groups[1].Value;
            // Unlike the prefix lookup in the course tests, the whole option text must match up to
            // </option>.
            var m = Regex.Match(select, "<option[^>]*value=\"([^\"]*)\"[^>]*>" + Regex.Escape(WebUtility.HtmlEncode(text)) + "</option>");
            Assert.True(m.Success, "no option " + text + " in " + selectName);
            return m.Groups[1].Value;
        }
    }
}
