/*
 * Drives the export and clean-up pages through a Web client, checking the returned HTML,
 * downloaded files and database rows. Each test first inserts its own rows with Web.Scalar: Id
 * wraps an insert, and Org and Person build on it. The tests then post WebForms postbacks. Option,
 * Row, RowInput and RowLink read generated control names out of the current HTML, so every post
 * depends on the page state left by the previous Get or Post, and filter dropdowns must be posted
 * before grid rows exist. PostForFile posts like a normal postback but returns raw bytes, which
 * Unzip and Decrypt turn into text for the assertions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace TorveLia.Tests
{
    /// <summary>
    /// Transfer a person out, export persons' data as CSV files, and the data
    /// clean-up tabs (reverse names, merge duplicates, shift dependencies, archive or reassign).
    /// Each test makes its own organizations and persons so the seed stays as it is.
    /// </summary>
    public class ExportCleanupTests
    {
        /// <summary>
        /// Prefix of every control name inside the content placeholder, e.g. Cph + "ddlNWCGFilter"
        /// gives "ctl00$cph$ddlNWCGFilter" as the form key.
        /// </summary>
        const string Cph = "ctl00$cph$";

        /// <summary>
        /// Sends the insert and the id query as one Scalar call, so LAST_INSERT_ID is read on the
        /// connection that did the insert; the last statement's value is converted to int.
        /// </summary>
        static int Id(string insert)
        {
            return Convert.ToInt32(Web.Scalar(insert + "; SELECT LAST_INSERT_ID();"));
        }

        /// <summary>A new org at a level (0 = State-NWCG) and a person in it, the lower levels on their placeholders.</summary>
        static int Org(int level, string abbr)
        {
            // OrgCode is "StateNWCG" at level 0 and "OrgLevel" plus the level otherwise, e.g.
            // Org(4, "X") stores OrgCode "OrgLevel4" and Description "X test org".
            return Id("INSERT INTO Orgs (OrgLevel, OrgCode, Abbreviation, Description) VALUES (" + level + ", '"
                + (level == 0 ? "StateNWCG" : "OrgLevel" + level) + "', '" + abbr + "', '" + abbr + " test org')");
        }

        /// <summary>
        /// Inserts a Persons row, then its PersonDetails row with the given State-NWCG id and level
        /// 1 to 5 ids (2 to 6 unless given); returns the new PersonID.
        /// </summary>
        static int Person(string last, string first, int nwcg, int l1 = 2, int l2 = 3, int l3 = 4, int l4 = 5, int l5 = 6)
        {
            int id = Id("INSERT INTO Persons (LastName, FirstName) VALUES ('" + last + "', '" + first + "')");
            // Scalar runs a plain insert here and its result is ignored.
            Web.Scalar("INSERT INTO PersonDetails (PersonID, StateNWCGID, OrgLevel1ID, OrgLevel2ID, OrgLevel3ID, OrgLevel4ID, OrgLevel5ID, JobTitle, Email) VALUES ("
                + id + ", " + nwcg + ", " + l1 + ", " + l2 + ", " + l3 + ", " + l4 + ", " + l5 + ", 'Crew Member', '" + first.ToLower() + "@localhost')");
            return id;
        }

        /// <summary>
        /// Returns the decoded value of the first option whose text starts with the given text,
        /// inside the select with exactly that name; a failed match yields an empty string rather
        /// than an exception.
        /// </summary>
        static string Option(string html, string select, string text)
        {
            // Singleline lets the lazy .*? span the option lines and stop at the first closing
            // select tag.
            var list = Regex.Match(html, "<select[^>]*name=\"" + Regex.Escape(select) + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline).Groups[1].Value;
            return WebUtility.HtmlDecode(Regex.Match(list, "<option[^>]*value=\"([^\"]*)\"[^>]*>" + Regex.Escape(text) + "[^<]*</option>").Groups[1].Value);
        }

        /// <summary>
        /// Takes the table whose id ends with the grid name and returns its first row containing
        /// the text anywhere in its markup; First throws when no row matches, failing the test.
        /// </summary>
        static string Row(string html, string grid, string text)
        {
            var table = Regex.Match(html, "<table[^>]*id=\"[^\"]*" + grid + "\".*?</table>", RegexOptions.Singleline).Value;
            return Regex.Matches(table, "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>().First(m => m.Value.Contains(text)).Value;
        }

        /// <summary>The name of an input in the grid row that shows the text.</summary>
        static string RowInput(string html, string grid, string text, string input)
        {
            // Captures the full generated name ending in "$" plus the input id, e.g. a name of the
            // form "...$ctl02$cbPerson" for "cbPerson".
            return Regex.Match(Row(html, grid, text), "name=\"([^\"]*\\$" + input + ")\"").Groups[1].Value;
        }

        /// <summary>The postback target of a link button in the grid row that shows the text.</summary>
        static string RowLink(string html, string grid, string text, string link)
        {
            // The quote after __doPostBack may be literal or encoded as &#39;, so both are
            // accepted; the capture stops at the next quote or ampersand.
            return Regex.Match(Row(html, grid, text), "__doPostBack\\((?:'|&#39;)([^'&]*\\$" + link + ")").Groups[1].Value;
        }

        /// <summary>Posts the form like Web.Post and returns the bytes of the file the site answers with.</summary>
        static byte[] PostForFile(Web web, Dictionary<string, string> values, string eventTarget = "")
        {
            // Starts from the page's current form fields so the server sees a postback of this
            // page, then overlays the given values.
            var form = web.Fields();
            // With an empty event target, the button name posted in values decides which handler
            // runs.
            form["__EVENTTARGET"] = eventTarget;
            foreach (var v in values) form[v.Key] = v.Value;
            // The form action is HTML-decoded and resolved against the current URL.
            var action = Regex.Match(web.Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value;
            var client = web.Client;
            // Blocks on the tasks and reads the body whatever the status code, so an error page
            // surfaces later as an unzip or assertion failure.
            return client.PostAsync(new Uri(web.Url, WebUtility.HtmlDecode(action)), new FormUrlEncodedContent(form)).Result.Content.ReadAsByteArrayAsync().Result;
        }

        /// <summary>
        /// Maps each entry's full name to its content read as ISO-8859-1, where each byte becomes
        /// one character, so PDF bytes can be checked with StartsWith and Contains; duplicate entry
        /// names would make ToDictionary throw.
        /// </summary>
        static Dictionary<string, string> Unzip(byte[] zip)
        {
            using (var archive = new ZipArchive(new MemoryStream(zip)))
                return archive.Entries.ToDictionary(e => e.FullName, e => { using (var r = new StreamReader(e.Open(), Encoding.GetEncoding("ISO-8859-1"))) return r.ReadToEnd(); });
        }

        /// <summary>The transfer file is encrypted with the page's placeholder pass phrase, salt and vector.</summary>
        static string Decrypt(string cipher)
        {
            byte[] key;
            // SHA1 with 2 iterations, taking 32 bytes, gives a 256-bit key.
            using (var pdb = new PasswordDeriveBytes("PASSPHRASE_PLACEHOLDER", Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"), "SHA1", 2)) key = pdb.GetBytes(32);
            // CBC with the provider's default padding; the 16 ASCII bytes passed to
            // CreateDecryptor are the initialization vector.
            using (var aes = new RijndaelManaged { Mode = CipherMode.CBC })
            using (var dec = aes.CreateDecryptor(key, Encoding.ASCII.GetBytes("IV_PLACEHOLDER16")))
                return Encoding.UTF8.GetString(dec.TransformFinalBlock(Convert.FromBase64String(cipher), 0, Convert.FromBase64String(cipher).Length));
        }

        [Fact]
        public void TransferPerson_DownloadsTransferFileReportAndAttachments_ThenDeletesThePerson()
        {
            // A fresh State-NWCG org, so only this test's person appears under its filter.
            int nwcg = Org(0, "XFR");
            int id = Person("Transferman", "Tessa", nwcg);
            // A local course rated at the Agency level, then made equivalent to S-130; the asserts
            // expect the transfer XML to carry S-130 and not this local code.
            int local = Id("INSERT INTO Courses (CourseCode, HazardTypeID, Title, Hours, StandardLevelID) SELECT 'TX-101', h.CodeID, 'Local firefighter course', 30, l.CodeID "
                + "FROM CodeReference h JOIN CodeReference l ON l.CodeGroup = 'StandardLevel' AND l.CodeAbbrev = 'Agency' WHERE h.CodeGroup = 'HazardType' AND h.CodeAbbrev = 'WF'");
            Web.Scalar("INSERT INTO CourseEquivalencies (CourseID, EquivalentCourseID, StandardLevelID) SELECT " + local + ", c.CourseID, c.StandardLevelID FROM Courses c WHERE c.CourseCode = 'S-130'");
            Web.Scalar("INSERT INTO Training (PersonID, CourseID, CompletedDate, Score) VALUES (" + id + ", " + local + ", '2025-05-02', '92')");
            Web.Scalar("INSERT INTO Qualifications (PersonID, JobID, QualTypeID) SELECT " + id + ", j.JobID, q.CodeID FROM Jobs j JOIN CodeReference q ON q.CodeGroup = 'QualificationType' AND q.CodeAbbrev = 'JOB' WHERE j.JobCode = 'FFT2'");
            // The stored attachment is expected back as the zip entry card.txt with the same text.
            Web.Scalar("INSERT INTO PersonFiles (PersonID, FileName, MimeType, FileContents) VALUES (" + id + ", 'card.txt', 'text/plain', 'fitness card of Tessa')");

            var web = Web.LoggedIn().Get("wfExportPersons.aspx");
            // Picking the NWCG and then level 1 (id 2, the person's level) in turn fills
            // ddlFilteredPersons.
            web.Post(new Dictionary<string, string> { { Cph + "ddlNWCGFilter", nwcg.ToString() } }, Cph + "ddlNWCGFilter");
            web.Post(new Dictionary<string, string> { { Cph + "ddlOrgFilter1", "2" } }, Cph + "ddlOrgFilter1");
            Assert.Equal(id.ToString(), Option(web.Html, Cph + "ddlFilteredPersons", "Transferman, Tessa"));

            // Transfer with no person chosen leaves the person in the database.
            web.Post(new Dictionary<string, string> { { Cph + "ddlFilteredPersons", "" }, { Cph + "btnTransferPersons", "Transfer out" } });
            Assert.Equal(1L, Web.Scalar("SELECT COUNT(*) FROM Persons WHERE PersonID = " + id));

            // With the person chosen, the answer is a zip with three entries: the encrypted XML,
            // the PDF report and the attachment.
            var files = Unzip(PostForFile(web, new Dictionary<string, string> { { Cph + "ddlFilteredPersons", id.ToString() }, { Cph + "btnTransferPersons", "Transfer out" } }));
            Assert.Equal(3, files.Count);
            var xml = Decrypt(files[files.Keys.Single(k => Regex.IsMatch(k, "^TorveLiaTransfer_.*\\.xml$"))]);
            Assert.Contains("<LastName>Transferman</LastName>", xml);
            Assert.Contains("<JobCode>FFT2</JobCode>", xml);
            Assert.Contains("<CourseCode>S-130</CourseCode>", xml);
            Assert.DoesNotContain("TX-101", xml);
            Assert.StartsWith("%PDF", files["Persons Master Record.pdf"]);
            Assert.Contains("Transferman, Tessa", files["Persons Master Record.pdf"]);
            Assert.Equal("fitness card of Tessa", files["card.txt"]);
            // The transfer deletes the person once the files are produced.
            Assert.Equal(0L, Web.Scalar("SELECT COUNT(*) FROM Persons WHERE PersonID = " + id));
        }

        [Fact]
        public void ExportData_RefusesAnEmptySelection_ThenZipsOneCsvPerTickedSection()
        {
            int nwcg = Org(0, "CSV");
            int id = Person("Csvson", "Carla", nwcg);
            // A second person in the same org who is never ticked and must not appear in the
            // export.
            Person("Csvson", "Cody", nwcg);
            Web.Scalar("INSERT INTO Training (PersonID, CourseID, CompletedDate, Hours) SELECT " + id + ", c.CourseID, '2024-03-15', 8 FROM Courses c WHERE c.CourseCode = 'S-190'");

            var web = Web.LoggedIn().Get("wfExportData.aspx");
            // Export with no person ticked is refused with a message instead of a file.
            web.Post(new Dictionary<string, string> { { Cph + "lbExport", "Export" } });
            Assert.Contains("You must select 1 or more persons.", web.Html);

            // Ticks only the first person's row plus the Training and Qualifications sections;
            // PersonOrg.csv comes along without its own box.
            var files = Unzip(PostForFile(web, new Dictionary<string, string> {
                { RowInput(web.Html, "gridViewPersons", "Csvson, Carla", "cbPerson"), "on" },
                { Cph + "cbTraining", "on" }, { Cph + "cbQualifications", "on" }, { Cph + "lbExport", "Export" } }));
            Assert.Equal(new[] { "PersonOrg.csv", "Qualifications.csv", "Training.csv" }, files.Keys.OrderBy(k => k).ToArray());
            var people = files["PersonOrg.csv"].Split('\n');
            Assert.StartsWith("PersonID,LastName,FirstName", people[0]);
            // The id is written bare and the text fields are quoted.
            Assert.StartsWith(id + ",\"Csvson\",\"Carla\"", people[1]);
            Assert.DoesNotContain("Cody", files["PersonOrg.csv"]);
            // The completion date comes out as month/day/year, and the empty quoted field precedes
            // it.
            Assert.StartsWith(id + ",\"S-190\",\"WF\",\"Introduction to Wildland Fire Behavior\",\"\",\"03/15/2024\"", files["Training.csv"].Split('\n')[1]);
            // The person has no qualifications, so the file holds only its header line.
            Assert.Equal("PersonID,JobCode,HazardType,Title,QualType,EffectiveDate,ExpirationDate,Certifier,Comments\n", files["Qualifications.csv"]);
        }

        [Fact]
        public void Cleanup_ReverseNames_SavesTheTickedSuggestion()
        {
            int id = Id("INSERT INTO Certifiers (CertifierName) VALUES ('Robin Ashdown')");
            var web = Web.LoggedIn().Get("wfCleanup.aspx");
            // Choosing the Certifiers category fills gvRevA with each name and its suggested
            // reversal.
            web.Post(new Dictionary<string, string> { { Cph + "ddlReverseCategory", "Certifiers" } }, Cph + "ddlReverseCategory");
            var box = RowInput(web.Html, "gvRevA", "Robin Ashdown", "txtReversed");
            // The suggestion swaps the two words around a comma, "First Last" becoming "Last,
            // First".
            Assert.Equal("Ashdown, Robin", web.Fields()[box]);

            web.Post(new Dictionary<string, string> { { RowInput(web.Html, "gvRevA", "Robin Ashdown", "chkSelected"), "on" }, { Cph + "btnReverse", "Save the selected names" } });
            Assert.Equal("Ashdown, Robin", Web.Scalar("SELECT CertifierName FROM Certifiers WHERE CertifierID = " + id));
            // A seeded certifier whose row was not ticked keeps its stored name.
            Assert.Equal("Northwest Training Center", Web.Scalar("SELECT CertifierName FROM Certifiers WHERE CertifierName LIKE 'Northwest%'"));
        }

        [Fact]
        public void Cleanup_MergeDuplicates_RefusesTheItemItself_ThenMovesItsUsesAndDeletesIt()
        {
            int dup = Id("INSERT INTO Agencies (AgencyName) VALUES ('Granite Cnty Fire')");
            int keep = Id("INSERT INTO Agencies (AgencyName) VALUES ('Granite County Fire')");
            // A location that points at the duplicate, so the merge has a use to move.
            int site = Id("INSERT INTO TrainingLocations (FacilityName, AgencyID) VALUES ('Granite Hall', " + dup + ")");

            var web = Web.LoggedIn().Get("wfCleanup.aspx");
            web.Post(new Dictionary<string, string> { { Cph + "ddlMergeCategory", "Agencies" } }, Cph + "ddlMergeCategory");
            // The edit link puts the row in edit mode; only then do ddlReplacement and lnkUpdate
            // exist, so their names are read after this post.
            web.Post(new Dictionary<string, string>(), RowLink(web.Html, "GridView1", "Granite Cnty Fire", "lnkEdit"));
            var replacement = RowInput(web.Html, "GridView1", "Granite Cnty Fire", "ddlReplacement");
            var update = RowLink(web.Html, "GridView1", "Granite Cnty Fire", "lnkUpdate");

            // Choosing the row's own id as replacement is refused and nothing is deleted.
            web.Post(new Dictionary<string, string> { { replacement, dup.ToString() } }, update);
            Assert.Contains("An item cannot be merged into itself.", web.Html);
            Assert.Equal(1L, Web.Scalar("SELECT COUNT(*) FROM Agencies WHERE AgencyID = " + dup));

            // A different replacement moves the location to it and deletes the duplicate.
            web.Post(new Dictionary<string, string> { { replacement, keep.ToString() } }, update);
            Assert.Equal(0L, Web.Scalar("SELECT COUNT(*) FROM Agencies WHERE AgencyID = " + dup));
            Assert.Equal(keep, Convert.ToInt32(Web.Scalar("SELECT AgencyID FROM TrainingLocations WHERE LocationID = " + site)));
        }

        [Fact]
        public void Cleanup_ShiftDependencies_MovesAnOrgLevel5sPersonsToTheTarget()
        {
            int from = Org(5, "SHIFT-A"), to = Org(5, "SHIFT-B");
            // Only the level 5 id matters for the shift; the other ids are fixed existing orgs.
            int id = Person("Shiftley", "Sam", 8, 10, 13, 4, 5, from);
            // Twenty-five more persons under the same level 5 org, making 26.
            for (int i = 0; i < 25; i++) Person("Shiftley", "Uma" + i, 8, 10, 13, 4, 5, from);

            var web = Web.LoggedIn().Get("wfCleanup.aspx");
            web.Post(new Dictionary<string, string> { { Cph + "ddlDpndCtgry", "OrgLevel5" } }, Cph + "ddlDpndCtgry");
            web.Post(new Dictionary<string, string> { { Cph + "ddlDpndItem", from.ToString() } }, Cph + "ddlDpndItem");
            Assert.Contains("Shiftley, Sam", web.Html);
            // 26 persons at 25 a page: the pager shows two pages at once.
            Assert.Matches("lblPages2[^>]*>\\s*of 2<", web.Html);

            // The shift also moves the persons not on the visible page, as the zero count below
            // checks.
            web.Post(new Dictionary<string, string> { { Cph + "ddlTarget", to.ToString() }, { Cph + "btnShift", "Shift" } });
            Assert.Equal(to, Convert.ToInt32(Web.Scalar("SELECT OrgLevel5ID FROM PersonDetails WHERE PersonID = " + id)));
            Assert.Equal(0L, Web.Scalar("SELECT COUNT(*) FROM PersonDetails WHERE OrgLevel5ID = " + from));
        }

        [Fact]
        public void Cleanup_ArchiveOrReassign_MovesTheTickedPersonsOfAnOrg()
        {
            int nwcg = Org(0, "RSG"), target = Org(0, "RSH");
            int archived = Person("Orgmann", "Abe", nwcg), moved = Person("Orgmann", "Bea", nwcg);

            var web = Web.LoggedIn().Get("wfCleanup.aspx");
            web.Post(new Dictionary<string, string> { { Cph + "ddlNWCGFilter", nwcg.ToString() } }, Cph + "ddlNWCGFilter");
            web.Post(new Dictionary<string, string> { { Cph + "ddlOrgFilter1", "2" } }, Cph + "ddlOrgFilter1");
            Assert.Contains("Orgmann, Bea", web.Html);

            // Archiving moves the ticked person to the org abbreviated ARCHIV and drops the person
            // from the filtered grid.
            web.Post(new Dictionary<string, string> { { RowInput(web.Html, "GridView3", "Orgmann, Abe", "chkSelected"), "on" }, { Cph + "btnArchive", "Archive the selected" } });
            Assert.Equal("ARCHIV", Web.Scalar("SELECT o.Abbreviation FROM PersonDetails d JOIN Orgs o ON o.OrgID = d.StateNWCGID WHERE d.PersonID = " + archived));
            Assert.DoesNotContain("Orgmann, Abe", web.Html);

            // The target NWCG and level 1 are chosen by postback before the second person is
            // ticked.
            web.Post(new Dictionary<string, string> { { Cph + "ddlNWCGTarget", target.ToString() } }, Cph + "ddlNWCGTarget");
            web.Post(new Dictionary<string, string> { { Cph + "ddlOrgLevel1Target", "2" } }, Cph + "ddlOrgLevel1Target");
            web.Post(new Dictionary<string, string> { { RowInput(web.Html, "GridView3", "Orgmann, Bea", "chkSelected"), "on" }, { Cph + "btnReassign", "Reassign the selected" } });
            Assert.Equal(target, Convert.ToInt32(Web.Scalar("SELECT StateNWCGID FROM PersonDetails WHERE PersonID = " + moved)));
            Assert.DoesNotContain("Orgmann, Bea", web.Html);
        }
    }
}
