using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MySqlConnector;
using Xunit;

namespace TorveLia.Tests
{
    /// <summary>
    /// Jobs 19 to 22: posting a qualification, target or task book, or training, to many persons; fitness
    /// certifications for a group and one by one; deleting persons in bulk.
    /// </summary>
    public class PostTests
    {
        static object Scalar(string sql)
        {
            using (var c = new MySqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["TorveLiaDBConnection"].ConnectionString))
            {
                c.Open();
                return new MySqlCommand(sql, c).ExecuteScalar();
            }
        }

        static string Alert(Web web)
        {
            var m = Regex.Match(web.Html, "IQSUtility\\.alert\\('([^']*)'");
            return m.Success ? m.Groups[1].Value : null;
        }

        /// <summary>The name prefix of the grid row that holds the person (by its hfPersonID).</summary>
        static string Row(Web web, string grid, int personId)
        {
            var m = Regex.Match(web.Html, "name=\"(ctl00\\$cph\\$" + grid + "\\$ctl\\d+)\\$hfPersonID\" value=\"" + personId + "\"");
            Assert.True(m.Success, "no row for person " + personId + " in " + grid);
            return m.Groups[1].Value;
        }

        /// <summary>The name of the check box of the person in a CheckBoxList.</summary>
        static string Box(Web web, string list, string person)
        {
            var m = Regex.Match(web.Html, "name=\"(ctl00\\$cph\\$" + list + "\\$\\d+)\"[^>]*/?>\\s*<label[^>]*>" + Regex.Escape(person));
            Assert.True(m.Success, person + " is not listed in " + list);
            return m.Groups[1].Value;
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
            return System.Convert.ToInt64(Scalar(sql));
        }

        [Fact]
        public void Fitness_GroupUpdateOfTwoPersons_ThenAnIndividualEdit()
        {
            string light = Scalar("SELECT CodeID FROM CodeReference WHERE CodeGroup = 'FitnessLevel' AND CodeValue = 'Light'").ToString();
            var web = Web.LoggedIn().Get("wfFitness.aspx");
            Assert.Contains("Carter, Ellen Rose", web.Html);
            string carter = Row(web, "gvFitness", 1), nguyen = Row(web, "gvFitness", 2);

            web.Post(Form(carter + "$chkSelected", "on", nguyen + "$chkSelected", "on", "ddlGroupCertifier", "2",
                "txtGroupEffectiveDate", "3/1/2027", "txtGroupExpirationDate", "3/1/2028", "hfComputedDate", "3/1/2028",
                "btnGroupUpdate", "Update selected"));
            Assert.Null(Alert(web));
            foreach (int id in new[] { 1, 2 })
            {
                Assert.Equal("A 2 2027-03-01 2028-03-01", Scalar("SELECT CONCAT(f.CodeAbbrev, ' ', d.CertifierID, ' ', DATE(d.EffectiveDate), ' ', DATE(d.ExpirationDate)) FROM PersonDetails d JOIN CodeReference f ON f.CodeID = d.FitnessLevelID WHERE d.PersonID = " + id));
                Assert.Equal(1L, Count("SELECT COUNT(*) FROM Persons WHERE DATE(QualsUpdatedDate) = CURDATE() AND PersonID = " + id));
            }
            Assert.Equal(2L, Count("SELECT COUNT(*) FROM PersonDetails WHERE CertifierID = 2"));
            Assert.Contains("03/01/2028", web.Html);

            web.Post(Form("txtSearch", "olsen", "btnSearch", "Search"));
            var grid = Regex.Match(web.Html, "<table[^>]*ctl00_cph_GridView1.*?</table>", RegexOptions.Singleline).Value;
            Assert.Contains("Olsen, Marta Jean", grid);
            Assert.DoesNotContain("Carter", grid);

            string olsen = Row(web, "GridView1", 3);
            web.Post(Form(), olsen + "$lnkEdit");
            web.Post(Form(olsen + "$ddlFitnessLevel", "", olsen + "$ddlCertifier", "1"), olsen + "$lnkUpdate");
            Assert.Equal("Choose a fitness level.", Alert(web));

            web.Post(Form(olsen + "$ddlFitnessLevel", light, olsen + "$ddlCertifier", "1", olsen + "$txtEffectiveDate", "5/1/2027",
                olsen + "$txtExpirationDate", "5/1/2028", olsen + "$txtComments", "Retested on the pack test"), olsen + "$lnkUpdate");
            Assert.Null(Alert(web));
            Assert.Equal("L 1 2027-05-01 2028-05-01 Retested on the pack test", Scalar("SELECT CONCAT(f.CodeAbbrev, ' ', d.CertifierID, ' ', DATE(d.EffectiveDate), ' ', DATE(d.ExpirationDate), ' ', d.FitnessComments) FROM PersonDetails d JOIN CodeReference f ON f.CodeID = d.FitnessLevelID WHERE d.PersonID = 3"));
            Assert.Contains("Retested on the pack test", web.Html);
        }
    }
}
