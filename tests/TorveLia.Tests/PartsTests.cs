/*
 * Tests that call the library classes directly instead of through pages. They render the
 * multi-header grid, run a user through insert, update, delete, restore and fetch, and call the
 * service's fetch, XML, upload and update methods, including failing calls. The static constructor
 * points the service at the config file next to the test binaries before any test runs. P builds
 * the service parameters. Results are checked against the database with Web.Scalar.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using CustomControls;
using LORNEVO;
using PELRENIX;
using SelraLin;
using Parameter = SelraLin.Parameter;
using Xunit;

namespace TorveLia.Tests
{
    /// <summary>
    /// The parts below the site, against the MariaDB that run/test started.
    /// </summary>
    public class PartsTests
    {
        /// <summary>
        /// A static constructor runs once, before the first member of the class is used, so every
        /// test sees this config location.
        /// </summary>
        static PartsTests()
        {
            TorveLiaService.ConfigFileLocation = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "configFile.config");
        }

        /// <summary>
        /// Parameters default to input with size 0. Output string parameters pass a size, 100 for
        /// RetMessage below.
        /// </summary>
        static Parameter P(string name, DbType type, string value, ParameterDirection dir = ParameterDirection.Input, int size = 0)
        {
            return new Parameter { ParameterName = name, ParameterType = type, ParameterValue = value, ParamDirection = dir, ParameterSize = size };
        }

        [Fact]
        public void MultiHeaderGridView_RendersItsExtraHeaderRow()
        {
            // Data binding switches System.Web's configuration on, which hides the test's
            // connection string, so the grid is rendered in a domain of its own.
            var domain = AppDomain.CreateDomain("grid", null, AppDomain.CurrentDomain.SetupInformation);
            // DoCallBack runs the static RenderGrid inside the new domain. The markup comes back
            // as a string through the domain's data slot, since the callback cannot return a
            // value. The domain is unloaded only after the string has been read.
            domain.DoCallBack(RenderGrid);
            string html = (string)domain.GetData("html");
            AppDomain.Unload(domain);

            // The extra header covers two columns, so it renders colspan="2", and its text appears
            // before the regular "Name" header cell.
            Assert.Contains("colspan=\"2\"", html);
            Assert.True(html.IndexOf("Qualified") < html.IndexOf(">Name<"), html);
            Assert.Contains("Smith", html);
        }

        static void RenderGrid()
        {
            // Columns are added by hand because AutoGenerateColumns is off. The extra header
            // starts at column 1 and spans ColumnCount1 = 2 columns.
            var grid = new MultiHeaderGridView { AutoGenerateColumns = false, SetHeaderText1 = true, HeaderText1 = "Qualified", StartCol1 = 1, ColumnCount1 = 2, DisplayCertificationsLinks = true };
            foreach (var f in new[] { "Name", "Job", "Date" })
                grid.Columns.Add(new BoundField { DataField = f, HeaderText = f });
            var dt = new DataTable();
            dt.Columns.Add("Name"); dt.Columns.Add("Job"); dt.Columns.Add("Date");
            dt.Rows.Add("Smith", "FFT2", "1/2/2026");
            grid.DataSource = dt;
            grid.DataBind();
            var sw = new StringWriter();
            grid.RenderControl(new HtmlTextWriter(sw));
            // The slot name "html" must match the GetData call in the test method.
            AppDomain.CurrentDomain.SetData("html", sw.ToString());
        }

        [Fact]
        public void User_InsertFetchUpdateDeleteRestore_ReachTheDatabase()
        {
            // Eight hex characters of a new GUID give each run its own user name, so reruns
            // against the same database do not clash.
            string name = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var user = new User { htUser = new Hashtable { { "UserName", name }, { "FirstName", "Ann" }, { "LastName", "Lee" }, { "Password", Security.Encrypt("x") }, { "RoleID", "1" } } };
            user.Insert();
            // On success Insert reports the new UserID through ErrorCode, which must be positive.
            // ErrorMessage is shown if it is not.
            Assert.True(user.ErrorCode > 0, user.ErrorMessage);
            int id = user.ErrorCode;

            // The hashtable holds only LastName, so the update sends just that field for the given
            // UserID.
            var upd = new User { UserID = id, htUser = new Hashtable { { "LastName", "Long" } } };
            upd.Update();
            Assert.True(upd.ErrorCode > 0, upd.ErrorMessage);
            Assert.Equal("Long", Web.Scalar("select LastName from Users where UserID=" + id));

            // DeletedUserID is the user being deleted or restored, and UserID 1 is the one doing
            // it. Both calls are expected to set ErrorCode to 1.
            var del = new User { DeletedUserID = id, UserID = 1 };
            del.Delete();
            Assert.Equal(1, del.ErrorCode);
            // With DeletedUsers set, Fetch lists deleted users, so the new name shows up only
            // after Delete has run. The later plain Fetch finds it again after Restore.
            var fetchDeleted = new User { DeletedUsers = true };
            fetchDeleted.Fetch();
            Assert.Contains(fetchDeleted.GetResults.Tables[0].Rows.Cast<DataRow>(), r => r["UserName"].ToString() == name);

            var res = new User { DeletedUserID = id, UserID = 1 };
            res.Restore();
            Assert.Equal(1, res.ErrorCode);
            var fetch = new User();
            fetch.Fetch();
            Assert.Contains(fetch.GetResults.Tables[0].Rows.Cast<DataRow>(), r => r["UserName"].ToString() == name);
        }

        [Fact]
        public void User_WithNothingToDo_Gives99WithoutACall()
        {
            var restore = new User();
            restore.Restore();
            // Restore and Insert on an empty User both end with ErrorCode 99.
            Assert.Equal(99, restore.ErrorCode);
            var insert = new User();
            insert.Insert();
            Assert.Equal(99, insert.ErrorCode);
        }

        [Fact]
        public void TorveLiaService_RunsTheMappedProcedures()
        {
            var svc = new TorveLiaService();
            // The action "FETCH" and class name "User" pick the procedure. The Boolean parameter
            // is passed as the text "False", the same way every P value is passed as a string.
            var ds = svc.GetData("FETCH", "User", new[] { P("@DeletedUsers", DbType.Boolean, "False") });
            Assert.Contains(ds.Tables[0].Rows.Cast<DataRow>(), r => r["UserName"].ToString() == "manager");
            // The XML form of the same fetch holds one element per column, so the seeded manager
            // login appears as a UserName element.
            Assert.Contains("<UserName>manager</UserName>", svc.GetXMLData("FETCH", "User", new[] { P("@DeletedUsers", DbType.Boolean, "False") }));

            // The lowest PersonID is an existing person who can own the uploaded file.
            int personId = Convert.ToInt32(Web.Scalar("select min(PersonID) from Persons"));
            var up = svc.UploadFile("a.txt", new byte[] { 1, 2, 3 }, "text/plain", null, personId, 1);
            // The upload returns RetValue then RetMessage, in that order. RetValue is the new
            // PersonFileID, and RetMessage is shown when the ID is not positive.
            Assert.Equal(new[] { "RetValue", "RetMessage" }, up.Select(v => v.RetKey).ToArray());
            Assert.True(int.Parse(up[0].RetValue) > 0, up[1].RetValue);
            // Three bytes uploaded must give a stored FileContents length of 3.
            Assert.Equal(3L, Convert.ToInt64(Web.Scalar("select length(FileContents) from PersonFiles where PersonFileID=" + up[0].RetValue)));
        }

        [Fact]
        public void TorveLiaService_FailurePaths()
        {
            var svc = new TorveLiaService();
            // An unknown class name throws. ThrowsAny accepts any exception type.
            Assert.ThrowsAny<Exception>(() => svc.GetData("FETCH", "NoSuchClass", new Parameter[0]));

            // UserID 999999 is expected to match no user. The two output parameters carry the
            // result back.
            var rv = svc.UpdateData("UPDATE", "User", new[] {
                P("@ptxtXMLIn", DbType.String, "<User><LastName>X</LastName></User>"), P("@nUserID", DbType.Int32, "999999"),
                P("@RetValue", DbType.Int32, "0", ParameterDirection.Output), P("@RetMessage", DbType.String, "", ParameterDirection.Output, 100) });
            // The failed update reports -1 in RetValue and a non-empty message in RetMessage.
            Assert.Equal("-1", rv[0].RetValue);
            Assert.False(string.IsNullOrEmpty(rv[1].RetValue));
        }
    }
}
