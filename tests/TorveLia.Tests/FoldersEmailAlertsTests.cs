/*
 * Drives the running site through the Web helper: each test logs in, reads page HTML, posts forms
 * and calls page methods. It then checks the outcome in later responses, in the database through
 * Web.Scalar, or in sent mail through Web.Mail. The folder test creates two top-level folders,
 * moves one under the other and reads the tree back. The e-mail test opens a course's details from
 * its grid row, then prepares and sends a message to its instructors. The alert test seeds a
 * person with training and qualification rows and reads the alert images through AlertOf.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.Script.Serialization;
using Json = System.Collections.Generic.Dictionary<string, object>;
using Xunit;

namespace TorveLia.Tests
{
    /// <summary>
    /// Folders, e-mail and the home page's alerts as their pages join them: a folder moved under the parent picked on the folders page,
    /// a scheduled course's instructors e-mailed through its popup, and the home page's refresher-training and
    /// qualification alerts.
    /// </summary>
    public class FoldersEmailAlertsTests
    {
        /// <summary>
        /// Page-method answers are JSON strings; DeserializeObject turns their objects into
        /// Dictionary&lt;string, object&gt; and their arrays into object[], which the casts below
        /// rely on.
        /// </summary>
        static readonly JavaScriptSerializer Js = new JavaScriptSerializer();

        [Fact]
        public void AttachmentFolders_MoveUnderTheParentPickedOnThePage()
        {
            const string page = "wfr/wfAttachmentFolders.aspx";
            var web = Web.LoggedIn().Get(page);
            Assert.Contains("<select id=\"selParent\">", web.Html);
            // The page's save script must pass the selParent value to UpdateFolder, so the parent
            // picked on the page reaches the server.
            Assert.Matches("PageMethods\\.UpdateFolder\\([^;]*getElementById\\('selParent'\\)\\.value", web.Html);

            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            // A new folder's answer carries its id after the first four characters, so
            // Substring(4) keeps only the id; the random tag keeps the names apart across runs.
            string gear = ((string)web.Method(page, "UpdateFolder", new Json { ["folderId"] = "new", ["newFolderName"] = "Gear " + tag, ["parentFolderID"] = "0" })).Substring(4);
            string radios = ((string)web.Method(page, "UpdateFolder", new Json { ["folderId"] = "new", ["newFolderName"] = "Radios " + tag, ["parentFolderID"] = "0" })).Substring(4);
            Assert.Equal(radios, (string)web.Method(page, "UpdateFolder", new Json { ["folderId"] = radios, ["newFolderName"] = "Radios " + tag, ["parentFolderID"] = gear }));

            // LoadAttachments returns an array holding exactly one root node, whose children are
            // the top-level folders.
            var top = Children(((object[])Js.DeserializeObject((string)web.Method(page, "LoadAttachments", new Json()))).Cast<Json>().Single());
            Assert.DoesNotContain(top, f => (string)f["id"] == radios);
            Assert.Equal(new[] { "Radios " + tag }, Children(top.Single(f => (string)f["id"] == gear)).Select(f => (string)f["text"]).ToArray());
        }

        [Fact]
        public void ScheduledCourse_EmailsItsInstructorsThroughThePopup()
        {
            var web = Web.LoggedIn().Get("wfn/wf51ScheduledCourses.aspx");
            // Picks the first grid row with a cell reading exactly S-130, with spaces around it
            // allowed.
            var row = Regex.Matches(web.Html, "<tr>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>().First(m => Regex.IsMatch(m.Value, ">\\s*S-130\\s*<"));
            // The row's control-name prefix plus $lnkDetails is posted as the clicked link, which
            // must land on the schedule page.
            web.Post(new Dictionary<string, string>(), Regex.Match(row.Value, "(ctl00\\$cph\\$GridView1\\$ctl\\d+)\\$").Groups[1].Value + "$lnkDetails");
            Assert.EndsWith("/wfn/wf52ScheduleCourse.aspx", web.Url.AbsolutePath);
            Assert.Contains("return emailInstructors(", web.Html);
            Assert.Contains("PageMethods.SetupEmail(toAddress, bccPersonIds", web.Html);
            Assert.Matches("<input[^>]*id=\"ctl00_cph_mpeEmailPopup_txtToAddress\"", web.Html);
            // Joins every e-mail label in the instructor grid with "; " into one address string.
            string to = string.Join("; ", Regex.Matches(web.Html, "<span id=\"ctl00_cph_GridView1_ctl\\d+_lblEmail[^\"]*\">([^<]+)</span>").Cast<Match>().Select(m => m.Groups[1].Value));
            Assert.Contains("khalvorsen@example.org", to);

            var prepared = (Json)Js.DeserializeObject((string)web.Method("wfn/wf52ScheduleCourse.aspx", "SetupEmail",
                new Json { ["toAddress"] = to, ["bccPersonIds"] = new string[0], ["heading"] = "E-mail instructors", ["subject"] = "S-130", ["body"] = "" }));
            // The whole joined string comes back as the first person's address, and the EmailID
            // from this answer is passed on to SendEmail.
            Assert.Equal(to, ((Json)((object[])prepared["Persons"])[0])["EmailAddress"]);
            // A unique subject lets Web.Mail pick out this one message.
            string subject = "Instructors " + Guid.NewGuid().ToString("N").Substring(0, 8);
            web.Method("wfn/wf52ScheduleCourse.aspx", "SendEmail", new Json { ["toAddresses"] = to, ["ccAddresses"] = "", ["bccAddresses"] = "",
                ["subject"] = subject, ["body"] = "The room has changed.", ["emailId"] = prepared["EmailID"] });
            Assert.Contains("X-RcptTo: khalvorsen@example.org", Web.Mail(subject));
        }

        [Fact]
        public void HomePage_ShowsRefresherTrainingAndQualificationAlertsFromTheData()
        {
            // Only the letters of a GUID, a to f, make the suffix, up to six of them; the unique
            // name lets the home-page search return this person's row alone.
            string last = "Alertby" + new string(Guid.NewGuid().ToString("N").Where(char.IsLetter).Take(6).ToArray());
            int id = Convert.ToInt32(Web.Scalar("INSERT INTO Persons (LastName, FirstName) VALUES ('" + last + "', 'Rita'); SELECT LAST_INSERT_ID();"));
            // Copies the state and organization-level ids of person 1 to the new person.
            Web.Scalar("INSERT INTO PersonDetails (PersonID, StateNWCGID, OrgLevel1ID, OrgLevel2ID, OrgLevel3ID, OrgLevel4ID, OrgLevel5ID) SELECT " + id
                + ", StateNWCGID, OrgLevel1ID, OrgLevel2ID, OrgLevel3ID, OrgLevel4ID, OrgLevel5ID FROM PersonDetails WHERE PersonID = 1");
            // {0} is the person id and {1} how many months before today the first RT-130 course
            // was completed.
            const string refresher = "INSERT INTO Training (PersonID, CourseID, CompletedDate) SELECT {0}, CourseID, CURDATE() - INTERVAL {1} MONTH FROM Courses WHERE CourseCode = 'RT-130' LIMIT 1";
            // A completion 13 months back must give the expired refresher alert.
            Web.Scalar(string.Format(refresher, id, 13));
            // A JOB-type qualification for FFT2 that expires a month from today must give the
            // warning.
            Web.Scalar("INSERT INTO Qualifications (PersonID, JobID, QualTypeID, ExpirationDate) SELECT " + id + ", j.JobID, q.CodeID, CURDATE() + INTERVAL 1 MONTH"
                + " FROM Jobs j JOIN CodeReference q ON q.CodeGroup = 'QualificationType' AND q.CodeAbbrev = 'JOB' WHERE j.JobCode = 'FFT2' LIMIT 1");
            Assert.Equal("Refresher Training Expired", AlertOf(last, "imgAlertRT"));
            Assert.Equal("Qualification Warning", AlertOf(last, "imgAlertQ"));

            // The last completion of the refresher course counts.
            Web.Scalar(string.Format(refresher, id, 1));
            Assert.Equal("Empty", AlertOf(last, "imgAlertRT"));
        }

        /// <summary>The alt text of a person's alert image on the home page, found by the name search.</summary>
        static string AlertOf(string lastName, string image)
        {
            var web = Web.LoggedIn().Get("Default.aspx");
            web.Post(new Dictionary<string, string> { { "ctl00$cph$ddlSearchField", "Name" }, { "ctl00$cph$txtSearch", lastName }, { "ctl00$cph$btnSearch", "Search" } });
            var rows = Regex.Matches(web.Html, "<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>().Where(m => m.Value.Contains(lastName)).ToList();
            Assert.Single(rows);
            // Takes the alt text of the img whose id contains the image name, HTML-decoded; an
            // empty string comes back if no such image is found.
            return WebUtility.HtmlDecode(Regex.Match(rows[0].Value, "<img[^>]*id=\"[^\"]*" + image + "[^\"]*\"[^>]*alt=\"([^\"]*)\"").Groups[1].Value);
        }

        static List<Json> Children(Json node)
        {
            return ((object[])node["children"]).Cast<Json>().ToList();
        }

    }
}
