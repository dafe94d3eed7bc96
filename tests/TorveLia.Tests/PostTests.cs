/*
 * Tests that drive the bulk pages: group and single fitness updates, posting qualifications,
 * targets and task books, posting training with instructor history, and deleting persons in bulk.
 * Each test builds postback forms from control names and then counts matching database rows. Form
 * adds the content-placeholder prefix to short names. Row and Tick find the numbered names of grid
 * rows and list checkboxes in web.Html, so they use the page last fetched or posted. Alert reads
 * the page's script alert so a refusal can be told apart from success.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MySqlConnector;
using Xunit;

namespace TorveLia.Tests
{
    /// <summary>
    /// Posting a qualification, target or task book, or training, to many persons; fitness
    /// certifications for a group and one by one; deleting persons in bulk.
    /// </summary>
    public class PostTests
    {

        static string Alert(Web web)
        {
            // Only the first alert is read. A page with no alert gives null, which the tests treat
            // as a post that raised no message.
            var m = Regex.Match(web.Html, "IQSUtility\\.alert\\('([^']*)'");
            return m.Success ? m.Groups[1].Value : null;
        }

        /// <summary>The name prefix of the grid row that holds the person (by its hfPersonID).</summary>
        static string Row(Web web, string grid, int personId)
        {
            // The hidden hfPersonID input with the wanted value marks the row, and its name minus
            // the field gives the row prefix, such as "ctl00$cph$gvFitness$ctl02". The value
            // attribute must directly follow the name.
            var m = Regex.Match(web.Html, "name=\"(ctl00\\$cph\\$" + grid + "\\$ctl\\d+)\\$hfPersonID\" value=\"" + personId + "\"");
            Assert.True(m.Success, "no row for person " + personId + " in " + grid);
            return m.Groups[1].Value;
        }

        /// <summary>Ticks the persons' boxes of lstPersons (by PersonID), as the browser posts them.</summary>
        static Dictionary<string, string> Tick(Web web, Dictionary<string, string> form, params int[] persons)
        {
            foreach (var person in persons)
            {
                // Each checkbox's name ends in its list index, and its value attribute holds the
                // PersonID. The match is on the value, so the list's order does not matter.
                var m = Regex.Match(web.Html, "<input[^>]*name=\"(ctl00\\$cph\\$lstPersons\\$\\d+)\"[^>]*value=\"" + person + "\"");
                Assert.True(m.Success, "person " + person + " is not listed");
                // Ticked boxes are posted as name and PersonID. The form passed in is changed in
                // place and returned, so calls can be chained.
                form[m.Groups[1].Value] = person.ToString();
            }
            return form;
        }

        static string Id(string sql)
        {
            return Web.Scalar(sql).ToString();
        }

        static Dictionary<string, string> Form(params string[] pairs)
        {
            var form = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2)
                form[pairs[i].StartsWith("ctl00$") ? pairs[i] : "ctl00$cph$" + pairs[i]] = pairs[i + 1];
            return form;
        }

        static long Count(string sql)
        {
            // Counts come back as long, so the assertions compare with long literals.
            return System.Convert.ToInt64(Web.Scalar(sql));
        }

        [Fact]
        public void Fitness_GroupUpdateOfTwoPersons_ThenAnIndividualEdit()
        {
            string light = Web.Scalar("SELECT CodeID FROM CodeReference WHERE CodeGroup = 'FitnessLevel' AND CodeValue = 'Light'").ToString();
            var web = Web.LoggedIn().Get("wfFitness.aspx");
            Assert.Contains("Carter, Ellen Rose", web.Html);
            // The grid row prefixes of persons 1 and 2 are read from the first page.
            string carter = Row(web, "gvFitness", 1), nguyen = Row(web, "gvFitness", 2);

            // Both rows are ticked and the group values are posted together. hfComputedDate is
            // posted equal to the expiration date.
            web.Post(Form(carter + "$chkSelected", "on", nguyen + "$chkSelected", "on", "ddlGroupCertifier", "2",
                "txtGroupEffectiveDate", "3/1/2027", "txtGroupExpirationDate", "3/1/2028", "hfComputedDate", "3/1/2028",
                "btnGroupUpdate", "Update selected"));
            Assert.Null(Alert(web));
            foreach (int id in new[] { 1, 2 })
            {
                // Each selected person must get the level, certifier and both posted dates, and
                // the person's QualsUpdatedDate must be today.
                Assert.Equal("A 2 2027-03-01 2028-03-01", Web.Scalar("SELECT CONCAT(f.CodeAbbrev, ' ', d.CertifierID, ' ', DATE(d.EffectiveDate), ' ', DATE(d.ExpirationDate)) FROM PersonDetails d JOIN CodeReference f ON f.CodeID = d.FitnessLevelID WHERE d.PersonID = " + id));
                Assert.Equal(1L, Count("SELECT COUNT(*) FROM Persons WHERE DATE(QualsUpdatedDate) = CURDATE() AND PersonID = " + id));
            }
            // Exactly two detail rows have certifier 2, so only the ticked persons got it.
            Assert.Equal(2L, Count("SELECT COUNT(*) FROM PersonDetails WHERE CertifierID = 2"));
            Assert.Contains("03/01/2028", web.Html);

            web.Post(Form("txtSearch", "olsen", "btnSearch", "Search"));
            // The search results are isolated to the GridView1 table before the names are checked.
            var grid = Regex.Match(web.Html, "<table[^>]*ctl00_cph_GridView1.*?</table>", RegexOptions.Singleline).Value;
            Assert.Contains("Olsen, Marta Jean", grid);
            Assert.DoesNotContain("Carter", grid);

            string olsen = Row(web, "GridView1", 3);
            // The edit link puts the row into edit mode, and the update link then posts that row's
            // fields.
            web.Post(Form(), olsen + "$lnkEdit");
            web.Post(Form(olsen + "$ddlFitnessLevel", "", olsen + "$ddlCertifier", "1"), olsen + "$lnkUpdate");
            // An empty fitness level is refused with an alert.
            Assert.Equal("Choose a fitness level.", Alert(web));

            web.Post(Form(olsen + "$ddlFitnessLevel", light, olsen + "$ddlCertifier", "1", olsen + "$txtEffectiveDate", "5/1/2027",
                olsen + "$txtExpirationDate", "5/1/2028", olsen + "$txtComments", "Retested on the pack test"), olsen + "$lnkUpdate");
            Assert.Null(Alert(web));
            Assert.Equal("L 1 2027-05-01 2028-05-01 Retested on the pack test", Web.Scalar("SELECT CONCAT(f.CodeAbbrev, ' ', d.CertifierID, ' ', DATE(d.EffectiveDate), ' ', DATE(d.ExpirationDate), ' ', d.FitnessComments) FROM PersonDetails d JOIN CodeReference f ON f.CodeID = d.FitnessLevelID WHERE d.PersonID = 3"));
            Assert.Contains("Retested on the pack test", web.Html);
        }
        [Fact]
        public void PostCertifications_QualificationTargetAndTaskBookToTwoPersons()
        {
            // The code and job IDs are looked up so the posted values match the seeded data.
            string qualified = Id("SELECT CodeID FROM CodeReference WHERE CodeGroup = 'QualificationType' AND CodeValue = 'Qualified'");
            string national = Id("SELECT CodeID FROM CodeReference WHERE CodeGroup = 'StandardLevel' AND CodeValue = 'National'");
            string fft2 = Id("SELECT JobID FROM Jobs WHERE JobCode = 'FFT2'"), crwb = Id("SELECT JobID FROM Jobs WHERE JobCode = 'CRWB'");
            string engb = Id("SELECT JobID FROM Jobs WHERE JobCode = 'ENGB'");
            int[] persons = { 3, 6 };
            // This SQL condition limits each count to the two ticked persons.
            const string two = "PersonID IN (3, 6)";
            var web = Web.LoggedIn().Get("wfPostCertifications.aspx");

            long before = Count("SELECT COUNT(*) FROM Qualifications WHERE " + two);
            // No expiration date is posted, so the page refuses the post and the count taken
            // before must not change.
            web.Post(Tick(web, Form("ddlQualType", qualified, "ddlJob1", fft2, "txtEffectiveDate", "6/1/2026", "btnQualUpdate", "Post"), persons));
            Assert.Equal("Job, Effective Date and Expiration Date are required", Alert(web));
            Assert.Equal(before, Count("SELECT COUNT(*) FROM Qualifications WHERE " + two));

            // The full post fills the qualification slot's fields, each ending in 1. Both persons
            // must get one matching row each.
            web.Post(Tick(web, Form("ddlQualType", qualified, "ddlJob1", fft2, "txtEffectiveDate", "6/1/2026", "txtExpirationDate1", "6/1/2031",
                "ddlCertifier1", "1", "ddlDispatchLevel1", national, "txtPriority1", "2", "txtComments1", "Posted in bulk", "btnQualUpdate", "Post"), persons));
            Assert.Equal("Operation complete!", Alert(web));
            Assert.Equal(2L, Count("SELECT COUNT(*) FROM Qualifications WHERE JobID = " + fft2 + " AND QualTypeID = " + qualified + " AND DATE(EffectiveDate) = '2026-06-01' AND DATE(ExpirationDate) = '2031-06-01' AND CertifierID = 1 AND DispatchLevelID = " + national + " AND PositionPriority = 2 AND Comments = 'Posted in bulk' AND " + two));

            // The target job uses the slot ending in 4, and the task book below uses the slot
            // ending in 5.
            web.Post(Tick(web, Form("ddlJob4", crwb, "txtCreatedDate", "6/2/2026", "txtPriority4", "1", "btnTargetUpdate", "Post"), persons));
            Assert.Equal("Operation complete!", Alert(web));
            Assert.Equal(2L, Count("SELECT COUNT(*) FROM TargetJobs WHERE JobID = " + crwb + " AND DATE(TargetCreatedDate) = '2026-06-02' AND TargetPriority = 1 AND " + two));

            web.Post(Tick(web, Form("ddlJob5", engb, "txtInitiatedDate", "6/3/2026", "txtExpirationDate5", "6/3/2029", "ddlIssuer", "2", "btnTaskBookUpdate", "Post"), persons));
            Assert.Equal("Operation complete!", Alert(web));
            Assert.Equal(2L, Count("SELECT COUNT(*) FROM TaskBooks WHERE JobID = " + engb + " AND DATE(InitiatedDate) = '2026-06-03' AND DATE(ExpirationDate) = '2029-06-03' AND IssuerID = 2 AND " + two));
            // Two task books in all for the two persons means neither had one before this post.
            Assert.Equal(2L, Count("SELECT COUNT(*) FROM TaskBooks WHERE " + two));
        }

        [Fact]
        public void PostRT_TrainingToTwoPersons_ThenTheInstructorHistory()
        {
            string rt130 = Id("SELECT CourseID FROM Courses WHERE CourseCode = 'RT-130'");
            string instructor = Id("SELECT InstructorID FROM Instructors WHERE LastName = 'Halvorsen'");
            string lead = Id("SELECT CodeID FROM CodeReference WHERE CodeGroup = 'InstructorLevel' AND CodeAbbrev = 'Lead'");
            int[] persons = { 1, 3 };
            var web = Web.LoggedIn().Get("wfPostRT.aspx");
            var course = Form("ddlCourse", rt130, "txtCompletedDate", "4/15/2026", "ddlInstructor", instructor, "ddlInstructorLevel", lead,
                "txtHours", "8", "ddlLocation", "1", "ddlAgency", "1");

            // Each post starts from a fresh copy of the course fields, because Tick changes the
            // dictionary it is given. Blanking the completed date gets the required-field alert.
            var form = Tick(web, new Dictionary<string, string>(course), persons);
            form["ctl00$cph$txtCompletedDate"] = "";
            form["ctl00$cph$btnUpdate"] = "Post";
            web.Post(form);
            Assert.Equal("Course and Date are required", Alert(web));

            form = Tick(web, new Dictionary<string, string>(course), persons);
            form["ctl00$cph$btnUpdate"] = "Post";
            web.Post(form);
            Assert.Equal("Operation complete!", Alert(web));
            // PlannedDate is stored equal to the completed date.
            Assert.Equal(2L, Count("SELECT COUNT(*) FROM Training WHERE CourseID = " + rt130 + " AND DATE(CompletedDate) = '2026-04-15' AND DATE(PlannedDate) = '2026-04-15' AND InstructorID = " + instructor + " AND Hours = 8 AND LocationID = 1 AND AgencyID = 1 AND PersonID IN (1, 3)"));
            // Posting training also sets both persons' QualsUpdatedDate to today.
            Assert.Equal(2L, Count("SELECT COUNT(*) FROM Persons WHERE DATE(QualsUpdatedDate) = CURDATE() AND PersonID IN (1, 3)"));

            form = Tick(web, new Dictionary<string, string>(course), persons[0]);
            form["ctl00$cph$btnUpdate"] = "Post";
            web.Post(form);
            // Posting the same course again for person 1 reports the existing record, and the
            // count shows nothing new was inserted.
            Assert.Contains("Carter, Ellen Rose has an existing Training record.", Alert(web));
            Assert.Equal(2L, Count("SELECT COUNT(*) FROM Training WHERE CourseID = " + rt130 + " AND PersonID IN (1, 3)"));

            // The history save posts the course fields with no persons ticked. It adds one
            // InstructorHistory row.
            form = new Dictionary<string, string>(course);
            form["ctl00$cph$btnHistory"] = "Save";
            web.Post(form);
            Assert.Equal("Instructor History saved", Alert(web));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM InstructorHistory WHERE CourseID = " + rt130 + " AND InstructorID = " + instructor + " AND DATE(DateTaught) = '2026-04-15' AND HoursTaught = 8 AND InstructorLevelID = " + lead));
        }

        [Fact]
        public void DeletePersons_TwoPersonsAfterTakingAThirdBackOut()
        {
            // The new persons are made with a shared last name so the search below can tell them
            // apart from seeded ones.
            string alma = NewPerson("Quist", "Alma"), boris = NewPerson("Quist", "Boris");
            var web = Web.LoggedIn().Get("wfDeletePersons.aspx");
            Assert.Contains("Quist, Alma", List(web, "lstFiltered"));

            web.Post(Form("txtSearchPersons", "whiteh", "btnSearch", "Search"));
            Assert.Contains("Whitehorse", List(web, "lstFiltered"));
            Assert.DoesNotContain("Quist", List(web, "lstFiltered"));
            // Person 6 is added from the filtered list. Clear resets the search so the new persons
            // are listed again, while person 6 stays selected, as the asserts below show.
            web.Post(Form("lstFiltered", "6", "btnAddPerson", "Add"));
            web.Post(Form("btnClear", "Clear"));
            foreach (var id in new[] { alma, boris })
                web.Post(Form("lstFiltered", id, "btnAddPerson", "Add"));
            Assert.Contains("Quist, Alma", List(web, "lstSelected"));
            Assert.Contains("Quist, Boris", List(web, "lstSelected"));
            Assert.Contains("Whitehorse", List(web, "lstSelected"));

            // Removing a person from the selection puts them back in the filtered list.
            web.Post(Form("lstSelected", "6", "btnRemoveSelected", "Remove"));
            Assert.DoesNotContain("Whitehorse", List(web, "lstSelected"));
            Assert.Contains("Whitehorse", List(web, "lstFiltered"));

            // Delete removes only the persons still selected and empties the selection. Person 6
            // remains.
            web.Post(Form("btnDelete", "Delete"));
            Assert.Null(Alert(web));
            Assert.Equal("", List(web, "lstSelected").Trim());
            Assert.Equal(0L, Count("SELECT COUNT(*) FROM Persons WHERE PersonID IN (" + alma + ", " + boris + ")"));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM Persons WHERE PersonID = 6"));

            // A fresh GET shows the deleted persons are gone from the page, not just from the
            // earlier postback.
            web.Get("wfDeletePersons.aspx");
            Assert.DoesNotContain("Quist", List(web, "lstFiltered"));
            Assert.Contains("Whitehorse", List(web, "lstFiltered"));
        }

        /// <summary>Adds a person of MT / NWLO / KAL straight into the database; returns the PersonID.</summary>
        static string NewPerson(string last, string first)
        {
            // The two inserts run in one command. LAST_INSERT_ID() links the details row to the
            // new person, and ExecuteScalar returns the first value of the final SELECT.
            using (var c = new MySqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["TorveLiaDBConnection"].ConnectionString))
            {
                c.Open();
                var cmd = new MySqlCommand("INSERT INTO Persons (LastName, FirstName) VALUES (@l, @f); " +
                    "INSERT INTO PersonDetails (PersonID, StateNWCGID, OrgLevel1ID, OrgLevel2ID, OrgLevel3ID, OrgLevel4ID, OrgLevel5ID) VALUES (LAST_INSERT_ID(), 8, 10, 13, 4, 5, 6); SELECT LAST_INSERT_ID();", c);
                cmd.Parameters.AddWithValue("@l", last);
                cmd.Parameters.AddWithValue("@f", first);
                return cmd.ExecuteScalar().ToString();
            }
        }

        static string List(Web web, string id)
        {
            // The whole select element is matched, then its opening tag and the closing tag are
            // cut out, leaving only the option markup. An empty list trims to "".
            return Regex.Match(web.Html, "<select[^>]*" + id + ".*?</select>", RegexOptions.Singleline).Value.Replace(Regex.Match(web.Html, "<select[^>]*" + id + "[^>]*>").Value, "").Replace("</select>", "");
        }
    }
}
