/*
 * End-to-end tests that drive the running site over HTTP through Web, which keeps cookies, follows
 * redirects and reposts each page with the fields it already holds. Each test builds its own Web
 * instances, so no cookie or session carries from one test to another. Most tests open Login.aspx
 * or call Web.LoggedIn, then post named WebForms controls and check the landing URL or text in the
 * returned HTML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace TorveLia.Tests
{
    /// <summary>
    /// Log-in, passwords, the home page, its menu and the error page, driven through the running site as a user drives them.
    /// </summary>
    public class SiteTests
    {
        /// <summary>
        /// Web.Post merges these values over the login page's own fields. The submit button's name
        /// and value are listed here because Fields skips submit inputs.
        /// </summary>
        static Dictionary<string, string> Login(string user, string password)
        {
            return new Dictionary<string, string> { { "ctlLogin$UserName", user }, { "ctlLogin$Password", password }, { "ctlLogin$Login", "Log in" } };
        }

        [Fact]
        public void Start_ServesTheLoginPageWithItsMessage()
        {
            var web = new Web().Get("Login.aspx");
            Assert.Contains("Welcome to TorveLia", web.Html);
            // The word "disabled" anywhere in the page fails this test.
            Assert.DoesNotContain("disabled", web.Html);
            // The content policy has a directive the browser acts on.
            var policy = web.Client.GetAsync(Web.Root + "Login.aspx").Result.Headers.GetValues("Content-Security-Policy").Single();
            Assert.StartsWith("default-src 'self'", policy);
        }

        [Fact]
        public void GoodLogin_LandsOnTheHomePageWithTheRoleMenu()
        {
            var manager = Web.LoggedIn();
            Assert.EndsWith("/Default.aspx", manager.Url.AbsolutePath);
            Assert.Contains("wfParameters.aspx", manager.Html);
            Assert.Contains("wfChangePswd.aspx", manager.Html);

            // An account without the manager's menu still gets the password link but not the
            // parameters link.
            var user = Web.LoggedIn("user", "User#2026!");
            Assert.EndsWith("/Default.aspx", user.Url.AbsolutePath);
            Assert.Contains("wfChangePswd.aspx", user.Html);
            Assert.DoesNotContain("wfParameters.aspx", user.Html);
        }

        [Fact]
        public void BadLogins_AreTurnedAwayAsLoginSays()
        {
            var web = new Web().Get("Login.aspx").Post(Login("manager", "wrong"));
            Assert.Contains("Unable to Login. Please check your User Name/Password.", web.Html);

            web = new Web().Get("Login.aspx").Post(Login("locked", "Locked#2026"));
            Assert.Contains("Your account is currently locked", web.Html);
            // The absence of "Log out" on Default.aspx is taken to mean no logged-in session was
            // made.
            Assert.DoesNotContain("Log out", web.Get("Default.aspx").Html);
        }

        [Fact]
        public void ExpiredPassword_MustBeRenewedThenWorks()
        {
            var web = new Web().Get("Login.aspx").Post(Login("expired", "Expired#2026"));
            Assert.EndsWith("/wft/ResetPassword.aspx", web.Url.AbsolutePath);
            // Sends the reset button's name and value itself, since Fields leaves submit inputs
            // out.
            web.Post(new Dictionary<string, string> { { "txtPassword", "Renewed$2026" }, { "txtConfirm", "Renewed$2026" }, { "btnResetPassword", "Save password" } });
            // Lowercased so the check holds whatever case the redirect uses.
            Assert.EndsWith("/default.aspx", web.Url.AbsolutePath.ToLower());

            var again = new Web().Get("Login.aspx").Post(Login("expired", "Renewed$2026"));
            Assert.EndsWith("/Default.aspx", again.Url.AbsolutePath);
        }

        [Fact]
        public void ChangedPassword_WorksAtTheNextLogin()
        {
            var web = Web.LoggedIn("changer", "Changer#2026").Get("wfChangePswd.aspx");
            // The last argument goes into __EVENTTARGET, because the change link posts back
            // through it rather than as a submit button.
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtOldPassword", "wrong" }, { "ctl00$cph$txtNewPassword", "Changed$2026" }, { "ctl00$cph$txtConfirmPassword", "Changed$2026" } }, "ctl00$cph$lnkBtnChangePassword");
            Assert.Contains("Old password is incorrect.", web.Html);
            web.Post(new Dictionary<string, string> { { "ctl00$cph$txtOldPassword", "Changer#2026" }, { "ctl00$cph$txtNewPassword", "Changed$2026" }, { "ctl00$cph$txtConfirmPassword", "Changed$2026" } }, "ctl00$cph$lnkBtnChangePassword");
            Assert.Contains("Password changed.", web.Html);

            // The refused wrong-old-password attempt must have left the password alone, so only
            // the second change is in force here.
            Assert.Contains("Unable to Login", new Web().Get("Login.aspx").Post(Login("changer", "Changer#2026")).Html);
            Assert.EndsWith("/Default.aspx", new Web().Get("Login.aspx").Post(Login("changer", "Changed$2026")).Url.AbsolutePath);
        }

        [Fact]
        public void Logout_EndsTheSession()
        {
            var web = Web.LoggedIn();
            web.Post(new Dictionary<string, string>(), "ctl00$btnLogout");
            Assert.EndsWith("/Login.aspx", web.Url.AbsolutePath);
            Assert.EndsWith("/Login.aspx", web.Get("Default.aspx").Url.AbsolutePath);

            // A page posted back after its session has gone goes to the login page too.
            var stale = Web.LoggedIn();
            // Expired cookies are dropped from later requests, so this postback carries the page's
            // form but no session.
            foreach (System.Net.Cookie cookie in stale.Cookies.GetCookies(new Uri(Web.Root))) cookie.Expired = true;
            Assert.EndsWith("/Login.aspx", stale.Post(new Dictionary<string, string>(), "ctl00$cph$ddlNWCGFilter").Url.AbsolutePath);
        }

        [Fact]
        public void HomePage_ListsThePersonsOfTheChosenOrgLevels()
        {
            var web = Web.LoggedIn("user", "User#2026!");
            var states = Regex.Match(web.Html, "<select[^>]*ddlNWCGFilter\"[^>]*>(.*?)</select>", RegexOptions.Singleline).Groups[1].Value;
            // Takes the first option written exactly as <option value="N">, so an option that has
            // selected before its value is skipped: <option selected="selected" value="3"> is
            // passed over and <option value="5"> gives "5".
            var other = Regex.Match(states, "<option value=\"(\\d+)\">").Groups[1].Value;
            var before = Names(web.Html);
            Assert.NotEmpty(before);
            web.Post(new Dictionary<string, string> { { "ctl00$cph$ddlNWCGFilter", other } }, "ctl00$cph$ddlNWCGFilter");
            var after = Names(web.Html);
            Assert.NotEmpty(after);
            // The two org levels must share no listed person.
            Assert.Empty(after.Intersect(before));
        }

        static List<string> Names(string html)
        {
            // Each match is the text after an attribute ending in lnkName_ and digits, up to the
            // next "<", e.g. id="x_lnkName_3">A B< gives "A B".
            return Regex.Matches(html, "lnkName_\\d+\"[^>]*>([^<]+)<").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        [Fact]
        public void UnhandledError_ShowsTheErrorPageAndIsLogged()
        {
            var web = Web.LoggedIn();
            var form = web.Fields();
            // A view state the server cannot parse makes the postback fail there.
            form["__VIEWSTATE"] = "broken";
            web.Post(form);
            Assert.EndsWith("/IQSAppError.aspx", web.Url.AbsolutePath);
            Assert.Contains("An error has occurred", web.Html);
            // Climbs five folders from the test output, and the date has no zero padding: 3 July
            // 2026 gives TorveLia732026.txt.
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "TorveLia", "src", "Logs", "TorveLia" + DateTime.Today.Month + DateTime.Today.Day + DateTime.Today.Year + ".txt");
            // The one-minute window keeps an older log from passing; the path is shown on failure.
            Assert.True(File.Exists(log) && File.GetLastWriteTime(log) > DateTime.Now.AddMinutes(-1), log);
        }
    }
}
