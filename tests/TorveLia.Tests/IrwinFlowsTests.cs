using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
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
    /// With IRWIN set up: what a user saves reaches the IRWIN stand-in, experience comes
    /// back from it, refusals queue pending requests and background jobs log their runs. Each test takes IRWIN away at its end.
    /// </summary>
    public partial class IrwinFlowsTests
    {
        const string Irwin = "http://127.0.0.1:8091/arcgis/";
        const string Resource = Irwin + "rest/services/Resource/FeatureServer/";
        /// <summary>
        /// JavaScriptSerializer turns JSON objects into string-keyed dictionaries, the Json shape;
        /// this one instance serves every helper in both directions.
        /// </summary>
        static readonly JavaScriptSerializer Js = new JavaScriptSerializer();

        [Fact]
        public void SavedPersonIsSentToIrwin()
        {
            var web = Web.LoggedIn();
            SetUpIrwin(web);
            try
            {
                // The tag makes the last name unique for this run.
                string last = "Irwinson" + Tag();
                // A new person (pid 0) with bross True is created and sent to IRWIN; the answer
                // carries the new personid and the IRWINRID assigned by IRWIN.
                var added = SavePerson(web, Person("0", last, "Kit", "kit@localhost"));
                Assert.Equal("The person was successfully updated in IRWIN.", added["message"]);
                string pid = (string)added["personid"], rid = (string)added["IRWINRID"];
                // The RID is also stored on the person row.
                Assert.Equal(rid, Db("SELECT IRWINGlobalID FROM Persons WHERE PersonID = " + pid));
                var held = Feature(0, "IrwinRID='" + rid + "'");
                Assert.Equal(last, held["NameLast"]);
                Assert.Equal("kit@localhost", held["PrimaryEmail"]);

                // Saving the same pid with a new e-mail updates the existing IRWIN feature rather
                // than adding one.
                SavePerson(web, Person(pid, last, "Kit", "kit.new@localhost"));
                Assert.Equal("kit.new@localhost", Feature(0, "IrwinRID='" + rid + "'")["PrimaryEmail"]);

                // With bross False the person stays local and the answer's IRWINRID is empty.
                var local = SavePerson(web, Person("0", "Localonly" + Tag(), "Sam", "", "False"));
                Assert.Equal("", local["IRWINRID"]);
            }
            finally { TakeIrwinAway(web); }
        }

        [Fact]
        public void SavedQualificationIsSentToIrwinAsACapability()
        {
            var web = Web.LoggedIn();
            SetUpIrwin(web);
            try
            {
                string pid = (string)SavePerson(web, Person("0", "Qualson" + Tag(), "Rae", ""))["personid"];
                // Loads the certifications page for the person before its page method is called.
                web.Get("wfn/wfCertifications.aspx?T=0&I=" + pid);
                Assert.Contains("successfully updated in IRWIN", Qual(web, pid, "0", "FFT2", "1/2/2029"));
                // The newest qualification of the person is the one just saved.
                string qualId = Db("SELECT MAX(QualificationID) FROM Qualifications WHERE PersonID = " + pid);
                string cid = Db("SELECT IRWINGlobalID FROM Qualifications WHERE QualificationID = " + qualId);
                // Layer 2 holds capabilities, keyed by IrwinCID.
                var held = Feature(2, "IrwinCID='" + cid + "'");
                Assert.Equal(Db("SELECT IRWINGlobalID FROM Persons WHERE PersonID = " + pid), Guid.Parse((string)held["IrwinRID"]).ToString());
                long expires = Convert.ToInt64(held["CapabilityExpirationDate"]);

                Assert.Contains("successfully updated in IRWIN", Qual(web, pid, qualId, "FFT2", "1/2/2030"));
                // The two expiry dates are 365 days apart, so the stored milliseconds grow by 365
                // × 86,400,000 = 31,536,000,000.
                Assert.Equal(expires + 365 * 86400000L, Convert.ToInt64(Feature(2, "IrwinCID='" + cid + "'")["CapabilityExpirationDate"]));

                // Deleting through the page method must answer Success in d.
                var delete = (Json)Js.DeserializeObject(Call(web, "wfn/wfCertifications.aspx/DeleteQual", new Json { ["qualid"] = qualId, ["pid"] = pid }));
                Assert.Equal("Success", delete["d"]);
                Assert.Equal(0, Feature(2, "IrwinCID='" + cid + "'")["IsActive"]);
            }
            finally { TakeIrwinAway(web); }
        }

        [Fact]
        public void ExperienceHeldInIrwinIsImported()
        {
            var web = Web.LoggedIn();
            SetUpIrwin(web);
            try
            {
                string pid = (string)SavePerson(web, Person("0", "Expson" + Tag(), "Lee", ""))["personid"];
                web.Get("wfn/wfCertifications.aspx?T=0&I=" + pid);
                Qual(web, pid, "0", "FFT2", "1/2/2029");
                // The person has one qualification here, so selecting by PersonID gives its CID.
                string cid = Db("SELECT IRWINGlobalID FROM Qualifications WHERE PersonID = " + pid);
                string rid = Db("SELECT IRWINGlobalID FROM Persons WHERE PersonID = " + pid);
                long from = (long)(new DateTime(2026, 7, 10) - new DateTime(1970, 1, 1)).TotalMilliseconds;
                // Adds an experience to layer 1 tied to the capability and person, with a to-date
                // 2 × 86,400,000 ms after the from-date.
                string eid = Add(1, "{\"IrwinCID\":\"{" + cid + "}\",\"IrwinRID\":\"{" + rid + "}\",\"IrwinID\":\"{6B0C3E1A-2F4D-4E8B-9A51-1C2D3E4F5A61}\","
                    + "\"ExperienceFromDate\":" + from + ",\"ExperienceToDate\":" + (from + 2 * 86400000L) + ",\"Capacity\":\"JOB\","
                    + "\"Evaluation\":\"Satisfactory\",\"EvaluationComments\":\"Held the line\",\"IsValid\":1}");

                web.Get("wfIRWINExperience.aspx");
                web.Post(new Dictionary<string, string> { { "ctl00$cph$btnImportFromIRWIN", "Import from IRWIN" } });
                int count = int.Parse(Regex.Match(web.Html, "([0-9]+) records were successfully imported\\.").Groups[1].Value);
                Assert.True(count >= 1, "no experience imported");
                // A span whose to-date is two days after its from-date is expected to be stored as
                // 3 operational periods.
                Assert.Equal("3", Db("SELECT OperationalPeriods FROM Experiences WHERE PersonID = " + pid + " AND IrwinGlobalID = '" + eid + "'"));
                // The imported experience must be linked to the incident the test expects for the
                // IrwinID given above.
                Assert.Equal("Rattlesnake Ridge", Db("SELECT i.IncidentName FROM Experiences e JOIN Incidents i ON i.IncidentID = e.IncidentID WHERE e.IrwinGlobalID = '" + eid + "'"));
            }
            finally { TakeIrwinAway(web); }
        }

        [Fact]
        public void RefusedChangeIsPendingAndItsCallsAreInTheHistory()
        {
            var web = Web.LoggedIn();
            SetUpIrwin(web);
            string last = "Pendson" + Tag();
            try
            {
                string pid = (string)SavePerson(web, Person("0", last, "Ash", ""))["personid"];
                web.Get("wfn/wfCertifications.aspx?T=0&I=" + pid);
                Qual(web, pid, "0", "FFT2", "1/2/2029");
                string qualId = Db("SELECT MAX(QualificationID) FROM Qualifications WHERE PersonID = " + pid);
                string cid = Db("SELECT IRWINGlobalID FROM Qualifications WHERE QualificationID = " + qualId);

                // IRWIN no longer holds the capability, so it refuses the next change to it.
                Assert.Contains("\"success\": true", Post(Resource + "2/deleteFeatures", new Dictionary<string, string> { { "where", "IrwinCID='" + cid + "'" } }));
                // Changing the expiry now fails, and the page method answers with the refusal.
                Assert.Contains("The update was not successful.", Qual(web, pid, qualId, "FFT2", "1/2/2030"));
            }
            finally { TakeIrwinAway(web); }

            // With the credentials removed, tab 0 lists pending requests; the regex takes the
            // select link of the row holding this run's last name, kept within one table row by
            // the lookahead.
            web.Get("wft/wfIrwinManagement.aspx?T=0");
            var row = Regex.Match(web.Html, "(ctl00\\$cph\\$grdPendingReq\\$ctl\\d+\\$lnkSelect)(?:(?!</tr>).)*" + last + "(?:(?!</tr>).)*</tr>", RegexOptions.Singleline);
            Assert.True(row.Success, "no pending request for " + last);
            // The pending request is an update of a qualification.
            Assert.Contains("<td>Qualifications</td><td>Update</td>", row.Value);
            web.Post(new Dictionary<string, string>(), row.Groups[1].Value);
            Assert.Contains("Object is missing.", web.Html);

            web.Get("wft/wfIrwinManagement.aspx?T=1");
            // Searching the call history by last name shows the refused call and the earlier
            // successful add of the person.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtSearch", last }, { "ctl00$cph$btnSearchH", "Search" } });
            Assert.Contains("Object is missing.", web.Html);
            Assert.Matches(last + ", Ash</td><td>Person</td><td>add</td><td>Success</td>", web.Html);
        }

        [Fact]
        public void TriggeredAddPersonsJobLogsItsRun()
        {
            var web = Web.LoggedIn();
            string last = "Batchson" + Tag();
            // The person is saved before IRWIN is connected, so it has no RID yet.
            string pid = (string)SavePerson(web, Person("0", last, "Jo", ""))["personid"];
            // IFNULL turns a missing RID into an empty string for the comparison.
            Assert.Equal("", Db("SELECT IFNULL(IRWINGlobalID, '') FROM Persons WHERE PersonID = " + pid));
            SetUpIrwin(web);
            try
            {
                // A second session signs in to the support console to trigger the job.
                var admin = Web.LoggedIn();
                admin.Get("wfRossAdmin.aspx");
                admin.Post(new Dictionary<string, string> { { "ctl00$cph$txtPassword", "Support#2026" }, { "ctl00$cph$btnAuthenticate", "Open" } });
                admin.Post(new Dictionary<string, string> { { "ctl00$cph$btnAddPersonsToIRWIN", "Add persons" } });
                Assert.Equal("AddPersonsToIRWIN started", Alert(admin));
                // Polls up to 240 times at 250 ms, about 60 seconds, until the job gives the
                // person a RID.
                for (int i = 0; i < 240 && Db("SELECT IFNULL(IRWINGlobalID, '') FROM Persons WHERE PersonID = " + pid) == ""; i++) Thread.Sleep(250);
                string rid = Db("SELECT IRWINGlobalID FROM Persons WHERE PersonID = " + pid);
                // The person now exists in layer 0 under the last name saved above.
                Assert.Equal(last, Feature(0, "IrwinRID='" + rid + "'")["NameLast"]);
                // Polls again until the person's IRWINLog entry is tied to an HFLog run.
                for (int i = 0; i < 240 && Db("SELECT COUNT(*) FROM IRWINLog WHERE IdForLog = " + pid + " AND HFLogID IS NOT NULL") == "0"; i++) Thread.Sleep(250);
            }
            finally { TakeIrwinAway(web); }

            // The log entry's run ID leads to the HFLog row, which must name the job.
            string run = Db("SELECT HFLogID FROM IRWINLog WHERE IdForLog = " + pid + " AND HFLogID IS NOT NULL");
            Assert.Equal("AddPersonsToIRWIN", Db("SELECT HFJobName FROM HFLog WHERE HFLogID = " + run));
            web.Get("wft/wfIrwinManagement.aspx?T=2");
            // Finds the run in the background-process tab by its job title.
            var row = Regex.Match(web.Html, "(ctl00\\$cph\\$grdHistoryBP\\$ctl\\d+\\$lnkSelectBP)(?:(?!</tr>).)*Persons Added to IRWIN", RegexOptions.Singleline);
            Assert.True(row.Success, "no run of the add persons job");
            web.Post(new Dictionary<string, string>(), row.Groups[1].Value);
            Assert.Contains("<strong>Job: </strong>Persons Added to IRWIN", web.Html);
            // The run's details list the person added.
            Assert.Contains(last + ", Jo", web.Html);
        }

        // Helpers: IRWIN set up and taken away on wfParameters, the person and qualification page methods, the stand-in's features.

        static void SetUpIrwin(Web web)
        {
            Assert.Equal("Successful", SaveIrwin(web, "Irwin-Cert#2026"));
        }

        static void TakeIrwinAway(Web web)
        {
            // The status returned for the wrong key is not checked here; only the refusal alert
            // is.
            SaveIrwin(web, "not the key");
            Assert.Equal("There was an error updating the Integration Authentication settings.", Alert(web));
        }

        static string SaveIrwin(Web web, string key)
        {
            web.Get("wfParameters.aspx");
            web.Post(new Dictionary<string, string> {
                { "ctl00$cph$txtIRWINUsername", "torvelia" }, { "ctl00$cph$txtIRWINPassword", "Irwin#2026" }, { "ctl00$cph$txtIRWINKey", key },
                { "ctl00$cph$txtContactName", "Dana Fox" }, { "ctl00$cph$txtContactPhone", "(406) 555-0100" }, { "ctl00$cph$txtContactEmail", "dana.fox@localhost" },
                { "ctl00$cph$btnSaveIRWINSettings", "Save IRWIN settings" } });
            // Reads the status label by its client id and HTML-decodes it; an empty string means
            // the label was not found.
            return WebUtility.HtmlDecode(Regex.Match(web.Html, "id=\"ctl00_cph_lblIrwinStatus\"[^>]*>([^<]*)<").Groups[1].Value);
        }

        static string Alert(Web web)
        {
            // Returns the decoded text of the first alert in the page, or an empty string if there
            // is none.
            return WebUtility.HtmlDecode(Regex.Match(web.Html, "alert\\('([^']*)'\\)").Groups[1].Value);
        }

        /// <summary>
        /// Shared generator behind Tag.
        /// </summary>
        static readonly Random Rnd = new Random();

        /// <summary>Six letters that keep a test's names apart from every other run's.</summary>
        static string Tag()
        {
            // Six letters from a to z give 26^6 = 308,915,776 possible tags.
            return new string(Enumerable.Range(0, 6).Select(_ => (char)('a' + Rnd.Next(26))).ToArray());
        }

        static Json Person(string pid, string last, string first, string email, string ross = "True")
        {
            // Starts with every field the page method reads set to empty, then fills the ones a
            // save needs.
            var p = new Json();
            foreach (var n in ("uid pid lname fname mname tag iqsid bross dispid provid huid qualsdate reviewdate jobtitle empid sepdate fitid certid effdate "
                + "expdate fitcomments nwcgid org1 org2 org3 org4 org5 stationid hmaddr hmcity hmstate hmzip email wkphn1 wkphn2 cellphn pager fax hmphn "
                + "bmdFormatted bmd sex hgt wgt allerg meds clsize emgcyctct teamid port1id port2id cmmnt").Split(' '))
                p[n] = "";
            // uid is 1, and pid 0 asks for a new person.
            p["uid"] = "1"; p["pid"] = pid; p["lname"] = last; p["fname"] = first; p["email"] = email; p["bross"] = ross;
            // Fixed organisation IDs for the state and the five organisation levels.
            p["nwcgid"] = "8"; p["org1"] = "10"; p["org2"] = "13"; p["org3"] = "4"; p["org4"] = "5"; p["org5"] = "6";
            // Birth month and day go in both fields; the qualification date is today.
            p["bmdFormatted"] = p["bmd"] = "07/04"; p["wgt"] = "160"; p["qualsdate"] = DateTime.Today.ToString("M/d/yyyy");
            // The fitness level ID is looked up by its code rather than fixed.
            p["fitid"] = Db("SELECT CodeID FROM CodeReference WHERE CodeGroup = 'FitnessLevel' AND CodeAbbrev = 'A'");
            // Fitness is effective today and expires one year later.
            p["effdate"] = DateTime.Today.ToString("M/d/yyyy"); p["expdate"] = DateTime.Today.AddYears(1).ToString("M/d/yyyy");
            return p;
        }

        static Json SavePerson(Web web, Json person)
        {
            // Page methods wrap their answer in d; if d is missing, the assert fails and shows the
            // answer's values.
            var answer = (Json)Js.DeserializeObject(Call(web, "wfn/wfPersonOrg.aspx/UpdatePerson", person));
            Assert.True(answer.ContainsKey("d"), string.Join(", ", answer.Values));
            // UpdatePerson's d is itself JSON text, so it is decoded a second time and must
            // contain status.
            var saved = (Json)Js.DeserializeObject((string)answer["d"]);
            Assert.True(saved.ContainsKey("status"), (string)answer["d"]);
            return saved;
        }

        /// <summary>Saves a qualification (Qualified, linked to IRWIN) of the given job on wfCertifications; returns the page method's answer.</summary>
        static string Qual(Web web, string pid, string qualId, string job, string expires)
        {
            // The qualification type and job ID are looked up by code, the effective date is
            // fixed, and the expiry comes from the caller.
            var answer = (Json)Js.DeserializeObject(Call(web, "wfn/wfCertifications.aspx/UpdateQual", new Json {
                ["uid"] = "1", ["pid"] = pid, ["qualid"] = qualId, ["qtypid"] = Db("SELECT CodeID FROM CodeReference WHERE CodeGroup = 'QualificationType' AND CodeAbbrev = 'JOB'"),
                ["jobid"] = Db("SELECT JobID FROM Jobs WHERE JobCode = '" + job + "'"), ["efdat"] = "1/2/2026", ["expdat"] = expires, ["certid"] = "", ["lvlid"] = "",
                ["pry"] = "1", ["ros"] = "true", ["cmt"] = "" }));
            Assert.True(answer.ContainsKey("d"), string.Join(", ", answer.Values));
            return (string)answer["d"];
        }

        static string Call(Web web, string path, Json args)
        {
            // Posts the serialized arguments to the page method and blocks on the response body.
            return web.PostJson(path, Js.Serialize(args)).Content.ReadAsStringAsync().Result;
        }

        /// <summary>Posts to the IRWIN stand-in with a fresh token, as IRWIN's own users do.</summary>
        static string Post(string url, Dictionary<string, string> form)
        {
            // Each call gets a new token from generateToken before the form is posted.
            var irwin = new HttpClient();
            string token = (string)((Json)Js.DeserializeObject(irwin.PostAsync(Irwin + "tokens/generateToken", new FormUrlEncodedContent(new Dictionary<string, string> {
                { "username", "torvelia" }, { "password", "Irwin#2026" }, { "f", "json" } })).Result.Content.ReadAsStringAsync().Result))["token"];
            // Adds the token to the caller's form and asks for JSON answers.
            form["token"] = token; form["f"] = "json";
            return irwin.PostAsync(url, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>The one feature of a Resource layer (0 persons, 1 experience, 2 capabilities) the stand-in holds for the where clause.</summary>
        static Json Feature(int layer, string where)
        {
            // Queries the layer for all fields and takes the features array.
            var features = (object[])((Json)Js.DeserializeObject(Post(Resource + layer + "/query", new Dictionary<string, string> { { "where", where }, { "outFields", "*" } })))["features"];
            // Exactly one feature must match the where clause.
            Assert.Single(features);
            return (Json)((Json)features[0])["attributes"];
        }

        /// <summary>Adds one feature to a Resource layer of the stand-in; returns its key, lower case without braces.</summary>
        static string Add(int layer, string attributes)
        {
            // Wraps the attributes in a one-element features array and takes the first add result.
            var added = (Json)((object[])((Json)Js.DeserializeObject(Post(Resource + layer + "/addFeatures",
                new Dictionary<string, string> { { "features", "[{\"attributes\":" + attributes + "}]" } })))["addResults"])[0];
            Assert.Equal(true, added["success"]);
            // The trimmed, lower-cased key matches the form of the IDs in the database columns the
            // tests compare it with.
            return ((string)added["globalId"]).Trim('{', '}').ToLower();
        }

        static string Db(string sql)
        {
            // Convert.ToString turns null and DBNull into an empty string, so absent values
            // compare as empty.
            return Convert.ToString(Web.Scalar(sql));
        }
    }
}
