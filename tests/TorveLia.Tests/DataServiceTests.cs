/*
 * Checks that a stored-procedure update through the service still saves an agency row when a
 * procedure parameter is not passed. It calls UpdateData with only the id, name, comments and two
 * output parameters. It then reads the row back over a direct MySQL connection and checks the
 * name, the comments and that IsActive reads true.
 */
using System;
using System.Data;
using System.IO;
using MySqlConnector;
using PELRENIX;
using Parameter = SelraLin.Parameter;
using Xunit;

namespace TorveLia.Tests
{
    /// <summary>
    /// A procedure parameter that the caller leaves out reaches the procedure as null.
    /// </summary>
    public class DataServiceTests
    {
        /// <summary>
        /// Runs once before the first test of the class, so the service looks for configFile.config
        /// in the test output folder.
        /// </summary>
        static DataServiceTests()
        {
            TorveLiaService.ConfigFileLocation = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "configFile.config");
        }

        /// <summary>
        /// Output string parameters need a size, as RetMessage's 100; the default 0 serves the
        /// others.
        /// </summary>
        static Parameter P(string name, DbType type, string value, ParameterDirection dir = ParameterDirection.Input, int size = 0)
        {
            return new Parameter { ParameterName = name, ParameterType = type, ParameterValue = value, ParamDirection = dir, ParameterSize = size };
        }

        [Fact]
        public void UpdateData_LeavingOutAnOptionalParameter_SavesTheRow()
        {
            string name = "Agency " + Guid.NewGuid().ToString("N").Substring(0, 8);
            var rv = new TorveLiaService().UpdateData("UPDATE", "Agencies", new[] {
                P("@AgencyID", DbType.Int32, "0"), P("@AgencyName", DbType.String, name), P("@Comments", DbType.String, "kept"),
                P("@RetValue", DbType.Int32, "0", ParameterDirection.Output), P("@RetMessage", DbType.String, "", ParameterDirection.Output, 100) });
            // The first returned value is taken as the new row id and must be positive; the
            // second, the message, is shown if it is not.
            Assert.True(int.Parse(rv[0].RetValue) > 0, rv[1].RetValue);

            using (var c = new MySqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["TorveLiaDBConnection"].ConnectionString))
            {
                c.Open();
                // The id is concatenated into the query only after int.Parse above has already
                // required it to be an integer.
                var r = new MySqlCommand("select AgencyName, IsActive, Comments from Agencies where AgencyID=" + rv[0].RetValue, c).ExecuteReader();
                Assert.True(r.Read());
                Assert.Equal(name, r.GetString(0));
                Assert.True(r.GetBoolean(1));
                Assert.Equal("kept", r.GetString(2));
            }
        }
    }
}
