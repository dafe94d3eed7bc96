/*
 * Tests that drive the person page, attachment upload, attachment folders, file download and
 * e-mail over HTTP. Page methods are called with dictionaries of arguments, and their JSON string
 * replies are parsed with one JavaScriptSerializer. The helpers at the bottom build a full
 * UpdatePerson payload, create folders, read the folder and attachment trees, and post multipart
 * uploads. Upload reads the new file's ID back as the person's highest PersonFileID, so uploads
 * for one person must not overlap. Names carry GUID fragments so reruns against the same database
 * stay distinct.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.Script.Serialization;
using Json = System.Collections.Generic.Dictionary<string, object>;
using Xunit;

namespace TorveLia.Tests
{
    /// <summary>
    /// The person record, its attachments and folders, file download and
    /// e-mail, driven through the pages and the page methods their scripts call.
    /// </summary>
    public class PersonRecordTests
    {
        const string Page = "wfn/wfPersonOrg.aspx";

        [Fact]
        public void FileDownload_ServesAttachmentsAndShowsTheErrorPageForAMissingOne()
        {
            var web = Web.LoggedIn();
            // Each upload goes to the same person with no folder. The returned IDs pick each file
            // for download.
            int first = Upload(web, "4", "", "roster.txt", "Roster of crew HC-7");
            int second = Upload(web, "4", "", "badge.txt", "Badge 4471");

            // The download body is the raw file content, so it compares equal to the uploaded
            // text.
            Assert.Equal("Roster of crew HC-7", web.Get("wfDownloadFile.aspx?PersonFileID=" + first).Html);
            Assert.Equal("Badge 4471", web.Get("wfDownloadFile.aspx?PersonFileID=" + second).Html);
            // A PersonFileID with no file renders the site's error page instead of content.
            Assert.Contains("TorveLia - Error", web.Get("wfDownloadFile.aspx?PersonFileID=999999").Html);
        }

        [Fact]
        public void PersonRecord_IsViewedAddedEditedArchivedAndDeleted()
        {
            var web = Web.LoggedIn().Get(Page + "?I=2");
            // The name label keeps two spaces before the nickname in parentheses, so the match is
            // exact.
            Assert.Equal("Nguyen, Thomas  (Tom)", Label(web.Html, "lblName"));
            Assert.Equal("Crew Member", Label(web.Html, "lblJobTitle"));

            // A pid of "0" makes UpdatePerson create a person. The reply holds "success" and the
            // new "personid".
            var quill = Save(web, Person("0", "Quill", "Avery", "avery.quill@localhost"));
            var stone = Save(web, Person("0", "Stonebrook", "Riley", "riley.stonebrook@localhost"));
            Assert.Equal(true, quill["success"]);
            string quillId = (string)quill["personid"], stoneId = (string)stone["personid"];
            // With no middle name, the label keeps a trailing space after the first name.
            Assert.Equal("Quill, Avery ", Label(web.Get(Page + "?I=" + quillId).Html, "lblName"));
            Assert.Equal("avery.quill@localhost", Label(web.Html, "lblEmail"));
            // Autocomplete on a three-letter prefix must return the new person's id in its JSON.
            Assert.Contains("\"id\":" + quillId, (string)web.Method(Page, "AutoCompletePerson", new Json { ["searchTerm"] = "Qui", ["pageSize"] = 10, ["pageNum"] = 1 }));

            // An empty last name is refused with the message checked below, and no person is
            // created.
            var mistake = Save(web, Person("0", "", "Nameless", ""));
            Assert.Equal(false, mistake["success"]);
            Assert.Equal("The last name is required.", mistake["message"]);

            // Person rebuilds every field, so the edit resends the whole record with only these
            // values changed. The team is looked up by group and abbreviation.
            var edit = Person(stoneId, "Stonebrook", "Riley", "r.stonebrook@localhost");
            edit["jobtitle"] = "Helitack Crew"; edit["wkphn1"] = "(406) 555-0177"; edit["teamid"] = Code("TeamCrew", "HC-7");
            Save(web, edit);
            web.Get(Page + "?I=" + stoneId);
            Assert.Equal("Helitack Crew", Label(web.Html, "lblJobTitle"));
            Assert.Equal("(406) 555-0177", Label(web.Html, "lblWorkPhone1"));
            Assert.Equal("Hotshot Crew 7", Label(web.Html, "lblTeamCrew"));

            // The hidden archive ID is the option value of the archive NWCG unit. Posting it as
            // the NWCG dropdown's change, in edit mode, refills the org-level dropdowns for that
            // unit.
            string archive = Regex.Match(web.Html, "hfArchiveID\" value=\"(\\d+)\"").Groups[1].Value;
            web.Post(new Dictionary<string, string> { { "ctl00$cph$ddlNWCG", archive }, { "ctl00$cph$hfIsArchived", "True" }, { "ctl00$cph$hfOrgMode", "Edit" } }, "ctl00$cph$ddlNWCG");
            var orgs = web.Fields();
            // The refilled dropdowns' selected values become nwcgid and org1 to org5 of the edit,
            // so the save moves the person under the archive.
            edit["nwcgid"] = orgs["ctl00$cph$ddlNWCG"];
            for (int i = 1; i <= 5; i++) edit["org" + i] = orgs["ctl00$cph$ddlOrgLevel" + i];
            Save(web, edit);
            Assert.Equal("ARCHIV", Label(web.Get(Page + "?I=" + stoneId).Html, "lblNWCG"));
            Assert.Equal("NWLO", Label(web.Html, "lblOrgLevel1"));

            // DeletePerson removes only the person passed. The counts check that the other new
            // person remains.
            Assert.Contains("\"status\":\"Success\"", (string)web.Method(Page, "DeletePerson", new Json { ["pid"] = quillId }));
            Assert.Equal(0L, Web.Scalar("SELECT COUNT(*) FROM Persons WHERE PersonID = " + quillId));
            Assert.Equal(1L, Web.Scalar("SELECT COUNT(*) FROM Persons WHERE PersonID = " + stoneId));
        }

        [Fact]
        public void Attachments_AreUploadedListedRenamedMovedAndDeleted()
        {
            var web = Web.LoggedIn();
            string pid = (string)Save(web, Person("0", "Lindqvist", "Mara", ""))["personid"];
            // A parent of "0" creates the folder at the top level. The six-hex suffix keeps its
            // name unique.
            string folder = NewFolder(web, "Fitness " + Guid.NewGuid().ToString("N").Substring(0, 6), "0");
            int card = Upload(web, pid, folder, "pack-test.txt", "Pack test passed");
            int letter = Upload(web, pid, "", "letter.txt", "Letter of reference");
            // An empty file name and content post no file. Upload returns 0 early, so the count
            // stays at 2.
            Upload(web, pid, "", "", "");
            Assert.Equal(2L, Web.Scalar("SELECT COUNT(*) FROM PersonFiles WHERE PersonID = " + pid));
            Assert.Contains("Attachments (2)", web.Get(Page + "?I=" + pid).Html);

            var tree = Attachments(web, pid);
            // Folder nodes have the id "F_" plus the folder ID. The file inside is the first
            // child, with its text and a download link in a_attr.href.
            var inFolder = (Json)((object[])tree.First(n => (string)n["id"] == "F_" + folder)["children"])[0];
            Assert.Equal("pack-test.txt", inFolder["text"]);
            Assert.Equal("../wfDownloadFile.aspx?PersonFileID=" + card, ((Json)inFolder["a_attr"])["href"]);
            Assert.Contains(tree, n => (string)n["text"] == "letter.txt");

            // UpdateFile renames the file and moves it into the folder in one call, and returns
            // the file's ID.
            Assert.Equal(letter.ToString(), web.Method(Page, "UpdateFile", new Json { ["fileId"] = letter.ToString(), ["newFileName"] = "reference.txt", ["folderId"] = folder }));
            // DeleteFile answers "1" when the file is removed.
            Assert.Equal("1", web.Method(Page, "DeleteFile", new Json { ["fileId"] = card.ToString() }));
            tree = Attachments(web, pid);
            // After the delete and the move, the folder holds only the renamed file, and the old
            // name is gone from the top level.
            Assert.Equal(new[] { "reference.txt" }, Children(tree.First(n => (string)n["id"] == "F_" + folder)).Select(c => (string)c["text"]).ToArray());
            Assert.DoesNotContain(tree, n => (string)n["text"] == "letter.txt");
            // Renaming and moving leave the stored content as it was.
            Assert.Equal("Letter of reference", web.Get("wfDownloadFile.aspx?PersonFileID=" + letter).Html);
        }

        [Fact]
        public void AttachmentFolders_AreAddedRenamedMovedAndDeleted()
        {
            var web = Web.LoggedIn().Get("wfr/wfAttachmentFolders.aspx");
            Assert.Contains("folderTree", web.Html);
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            string training = NewFolder(web, "Training " + tag, "0");
            string awards = NewFolder(web, "Awards " + tag, training);
            // The new folder with training as its parent shows as the first child of the training
            // node.
            Assert.Equal("Awards " + tag, Children(Folders(web).First(f => (string)f["id"] == training))[0]["text"]);

            // Passing an existing folder ID renames it and moves it to the top level (parent "0").
            // The reply is that same ID.
            Assert.Equal(awards, web.Method(Folder, "UpdateFolder", new Json { ["folderId"] = awards, ["newFolderName"] = "Honors " + tag, ["parentFolderID"] = "0" }));
            Assert.Contains(Folders(web), f => (string)f["id"] == awards && (string)f["text"] == "Honors " + tag);
            Assert.Empty(Children(Folders(web).First(f => (string)f["id"] == training)));

            // A file in the training folder makes it non-empty, so deleting it is refused.
            Upload(web, "6", training, "syllabus.txt", "Syllabus");
            // Call, unlike Method, is read here as a dictionary whose "Message" holds the refusal
            // text.
            var refused = web.Call(Folder, "DeleteFolder", new Json { ["folderId"] = training });
            Assert.Contains("no other folders or a person's attachments", (string)refused["Message"]);
            // The renamed folder is empty, so deleting it answers "1".
            Assert.Equal("1", web.Method(Folder, "DeleteFolder", new Json { ["folderId"] = awards }));
            Assert.DoesNotContain(Folders(web), f => (string)f["id"] == awards);
            Assert.Contains(Folders(web), f => (string)f["id"] == training);
        }

        [Fact]
        public void Email_IsPreparedWithAnAttachmentAndSentToTheCatcher()
        {
            var web = Web.LoggedIn().Get(Page + "?I=1");
            Assert.Contains("txtToAddress", web.Html);
            // SetupSingleEmail returns a JSON string with the recipients' details and a new
            // EmailID. The addresses come back in the order of the person IDs passed.
            var prepared = (Json)Js.DeserializeObject((string)web.Method(Page, "SetupSingleEmail",
                new Json { ["personIds"] = new[] { "1", "3" }, ["heading"] = "E-mail", ["subject"] = "Pack test", ["body"] = "Bring boots." }));
            Assert.Equal(new[] { "ellen.carter@localhost", "marta.olsen@localhost" }, ((object[])prepared["Persons"]).Select(p => (string)((Json)p)["EmailAddress"]).ToArray());
            string emailId = (string)prepared["EmailID"];

            // Each post first gets the attachment page again so the form carries its current
            // fields. An empty file name and content add nothing, which is why only one attachment
            // is expected below.
            PostFile(web, "EmailAttachments.aspx?EmailID=" + emailId, web.Get("EmailAttachments.aspx?EmailID=" + emailId).Fields(), "upldFile", "", "");
            PostFile(web, "EmailAttachments.aspx?EmailID=" + emailId, web.Get("EmailAttachments.aspx?EmailID=" + emailId).Fields(), "upldFile", "route.txt", "Meet at station 4");

            // A subject made unique by a GUID lets Web.Mail pick this message out of the catcher.
            string subject = "Pack test " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The To list mixes a valid address with text that is not an address. The text must
            // not reach the message.
            web.Method(Page, "SendEmail", new Json { ["toAddresses"] = "ellen.carter@localhost; not an address", ["ccAddresses"] = "marta.olsen@localhost",
                ["bccAddresses"] = "", ["subject"] = subject, ["body"] = "Bring boots.", ["emailId"] = emailId });
            string message = Web.Mail(subject);
            // Recipients from To and Cc both appear in X-RcptTo.
            Assert.Contains("X-RcptTo: ellen.carter@localhost, marta.olsen@localhost", message);
            Assert.Contains("From: dana.whitfield@localhost", message);
            Assert.Contains("Bring boots.", message);
            Assert.Contains("filename=route.txt", message);
            // Exactly one attachment part, the uploaded route file, reaches the message.
            Assert.Single(Regex.Matches(message, "content-disposition: attachment", RegexOptions.IgnoreCase));
            // The attachment body is encoded as the Base64 of its UTF-8 bytes.
            Assert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes("Meet at station 4")), message);
            Assert.DoesNotContain("not an address", message);
        }

        const string Folder = "wfr/wfAttachmentFolders.aspx";
        /// <summary>
        /// One serializer is shared by every helper that parses a page-method reply.
        /// </summary>
        static readonly JavaScriptSerializer Js = new JavaScriptSerializer();

        /// <summary>
        /// Every key UpdatePerson reads is first set to "". The base values follow: user 1, the
        /// not-ROSS flag "False", NWCG 8 with orgs 10, 13, 4, 5 and 6, the same birth month-day in
        /// both formatted and raw keys, weight 160, and today's date as the qualifications date.
        /// </summary>
        static Json Person(string pid, string last, string first, string email)
        {
            var p = new Json();
            foreach (var n in ("uid pid lname fname mname tag iqsid bross dispid provid huid qualsdate reviewdate jobtitle empid sepdate fitid certid effdate "
                + "expdate fitcomments nwcgid org1 org2 org3 org4 org5 stationid hmaddr hmcity hmstate hmzip email wkphn1 wkphn2 cellphn pager fax hmphn "
                + "bmdFormatted bmd sex hgt wgt allerg meds clsize emgcyctct teamid port1id port2id cmmnt").Split(' '))
                p[n] = "";
            p["uid"] = "1"; p["pid"] = pid; p["lname"] = last; p["fname"] = first; p["email"] = email; p["bross"] = "False";
            p["nwcgid"] = "8"; p["org1"] = "10"; p["org2"] = "13"; p["org3"] = "4"; p["org4"] = "5"; p["org5"] = "6";
            p["bmdFormatted"] = p["bmd"] = "07/04"; p["wgt"] = "160"; p["qualsdate"] = DateTime.Today.ToString("M/d/yyyy");
            return p;
        }

        static Json Save(Web web, Json person)
        {
            // The page method returns JSON as a string, which is parsed into a dictionary with
            // success, message and personid.
            return (Json)Js.DeserializeObject((string)web.Method(Page, "UpdatePerson", person));
        }

        static string NewFolder(Web web, string name, string parent)
        {
            // Sending the placeholder node ID "j1_1" creates a folder. The reply is "j1_1|"
            // followed by the new ID, so "j1_1|42" gives "42" after the first five characters are
            // dropped.
            string answer = (string)web.Method(Folder, "UpdateFolder", new Json { ["folderId"] = "j1_1", ["newFolderName"] = name, ["parentFolderID"] = parent });
            Assert.StartsWith("j1_1|", answer);
            return answer.Substring(5);
        }

        static List<Json> Folders(Web web)
        {
            // The folder page's tree has a single root, and its children are the top-level
            // folders.
            return Children(List((string)web.Method(Folder, "LoadAttachments", new Json()))[0]);
        }

        static List<Json> Attachments(Web web, string personId)
        {
            // The person page's tree starts with the top-level nodes themselves, folders and loose
            // files alike.
            return List((string)web.Method(Page, "LoadAttachments", new Json { ["personId"] = personId }));
        }

        static List<Json> List(string json)
        {
            // A JSON array deserializes to object[], and each object in it to a string-keyed
            // dictionary.
            return ((object[])Js.DeserializeObject(json)).Cast<Json>().ToList();
        }

        static List<Json> Children(Json node)
        {
            return ((object[])node["children"]).Cast<Json>().ToList();
        }

        /// <summary>Uploads one file through the attachment page into a folder ("" = none); returns the new PersonFileID.</summary>
        static int Upload(Web web, string personId, string folder, string fileName, string content)
        {
            // The form comes from a GET so the upload posts the page's current hidden fields.
            string page = "wfPersonOrgAttachment.aspx?PersonID=" + personId;
            var form = web.Get(page).Fields();
            form["ddlAttachmentFolder"] = folder;
            string html = PostFile(web, page, form, "upldFile", fileName, content);
            // With no file name nothing is uploaded, so 0 is returned without further checks.
            if (fileName == "") return 0;
            // "reloadParentPage();" matches only a real call, not the function's definition. If
            // there is no call, the index is -1, and the range 0 to -1 fails the assertion.
            Assert.InRange(html.IndexOf("function reloadParentPage"), 0, html.IndexOf("reloadParentPage();"));
            // The newest file is taken to be the person's highest PersonFileID.
            return Convert.ToInt32(Web.Scalar("SELECT MAX(PersonFileID) FROM PersonFiles WHERE PersonID = " + personId));
        }

        static string PostFile(Web web, string page, Dictionary<string, string> form, string fileField, string fileName, string content)
        {
            var body = new MultipartFormDataContent();
            // Each form field goes in as its own text part under its field name.
            foreach (var f in form) body.Add(new StringContent(f.Value), f.Key);
            var file = new ByteArrayContent(Encoding.UTF8.GetBytes(content));
            file.Headers.ContentType = new MediaTypeHeaderValue("text/plain");
            // The part name and file name are quoted by hand, as they appear in a browser's
            // Content-Disposition.
            file.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { Name = "\"" + fileField + "\"", FileName = "\"" + fileName + "\"" };
            body.Add(file);
            // The post blocks on Result, and the response body is returned for the caller to
            // check.
            return web.Client.PostAsync(Web.Root + page, body).Result.Content.ReadAsStringAsync().Result;
        }

        static string Label(string html, string id)
        {
            // The element with the prefixed ID is matched and its text up to the next tag is
            // HTML-decoded. A missing label gives "".
            return System.Net.WebUtility.HtmlDecode(Regex.Match(html, "id=\"ctl00_cph_" + id + "\"[^>]*>([^<]*)<").Groups[1].Value);
        }

        static string Code(string group, string abbrev)
        {
            // The group and abbreviation are placed straight into the SQL, so they must not
            // contain quotes.
            return Web.Scalar("SELECT CodeID FROM CodeReference WHERE CodeGroup = '" + group + "' AND CodeAbbrev = '" + abbrev + "'").ToString();
        }

    }
}
