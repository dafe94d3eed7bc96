/*
 * Runs the login page. Every load calls ClearSession, and a first (non-postback) load also
 * abandons the current session, expires its cookies and saves a new session ID before showing a
 * configurable message. Every load also checks version compatibility and disables the login button
 * when the versions are not compatible. The Login control's Authenticate event calls
 * AuthenticateUser, which reads the user record from XML, fills session keys and may redirect to
 * the password-reset page. The handler then turns the result (positive, 0 or -1) into success or a
 * message, and on success may cache background job counts and redirect away from the error page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using LORNEVO;
using TorveLia.IRWIN.Models;
using TorveLia.IRWIN.Services;
using System.Web.SessionState;

namespace TorveLia
{
    public class Login : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label txtMessage;
        protected System.Web.UI.HtmlControls.HtmlForm frmLogin;
        protected System.Web.UI.WebControls.Login ctlLogin;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            this.Page.Header.DataBind();
            ClearSession session = new ClearSession();
            session.ClearAllSessions();
            if (!IsPostBack)
            {
                // Clears items and cookies of any earlier session. The two calls below then write
                // a fresh session ID into this response.
                AbandonSession();

                string sessionId = CreateSessionId(HttpContext.Current);
                SetSessionId(HttpContext.Current, sessionId);

                try
                {
                    IqsProperties iprops = new IqsProperties();
                    // The text comes from the property named "Login Screen Message". If reading it
                    // throws, the label keeps whatever text it already had.
                    txtMessage.Text = iprops.GetPropertyValue("Login Screen Message");
                }
                catch (Exception)
                {
                }
            }

            // New for version 4.0
            try
            {
                IqsVersions iqsVer = new IqsVersions();
                // This runs on postbacks too, so the button stays disabled on every request while
                // the versions are not compatible.
                if (!iqsVer.IsCompatible())
                {
                    // Both controls are looked up by ID inside the Login control and may be
                    // absent, hence the null checks.
                    System.Web.UI.WebControls.Button buttonControl = (System.Web.UI.WebControls.Button)ctlLogin.FindControl("Login");
                    if (buttonControl != null)
                    {
                        buttonControl.Enabled = false;
                    }

                    System.Web.UI.WebControls.Label labelControl = (System.Web.UI.WebControls.Label)ctlLogin.FindControl("lblMessage"); ;
                    if (labelControl != null)
                    {
                        labelControl.Text = iqsVer.GetIncompatibleVersionMessage();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is only copied into msg, so a failed version check leaves the
                // login form enabled.
                string msg = ex.Message;
            }

        }

        protected void ctlLogin_Authenticate(object sender, AuthenticateEventArgs e)
        {
            int authResult = 0;
            string UserRole = null;

            // If TorveLia is configured not to encrypted password when login, then use plain text password
            // for validation against database. Otherwise, use encrypted password from database.
            if (!string.IsNullOrEmpty(ConfigChecker.GetEncryptLoginPassword()) && ConfigChecker.GetEncryptLoginPassword() == "false")
            {
                authResult = AuthenticateUser(ctlLogin.UserName, ctlLogin.Password, ref UserRole);
            }
            else
            {
                authResult = AuthenticateUser(ctlLogin.UserName, (LORNEVO.Security.Encrypt(ctlLogin.Password)), ref UserRole);
            }
            // AuthenticateUser returns the record count when login may proceed, 0 when no record
            // matched, and -1 for a locked account.
            e.Authenticated = (authResult > 0);

            if (!(authResult > 0))
            {
                if (authResult == 0)
                { //login failed return code 
                    Label lblControl = (Label)ctlLogin.FindControl("lblMessage");
                    lblControl.Text = "Unable to Login. Please check your User Name/Password.";
                }
                else if (authResult == -1)
                {//login worked, account locked
                    // This text replaces the shorter locked message that AuthenticateUser already
                    // wrote to the same label.
                    Label lblControl = (Label)ctlLogin.FindControl("lblMessage");
                    lblControl.Text = "Your account is currently locked due to too many invalid login attempts. Please contact the TorveLia Manager to have your account unlocked and password reset.";
                }
            }
            else
            {
                Session["IsAuthenticated"] = true;
                // UserRole comes back through the ref parameter; an empty RoleName in the record
                // leaves Session["RoleName"] unset.
                if (!string.IsNullOrEmpty(UserRole))
                {
                    Session["RoleName"] = UserRole;
                }

                // Check if IRWIN is configured and create IRWIN dashboard if necessary
                var irwinTestService = new IRWINTestConnectionService(new ApplicationTokenProvider(), null, null, null, null);
                // The HangfireStatus cache is built only when IRWIN is configured and the role is
                // exactly "Manager"; the comparison is case-sensitive.
                if (irwinTestService.IsIRWINConfigured())
                {
                    CacheUtility cachier = new CacheUtility();

                    if (UserRole == "Manager")
                    {
                        //Get the Hangfire background rows
                        int iErrorCount = 0;
                        int iSuccessCount = 0;

                        IRWINHFLog hfLog = new IRWINHFLog();
                        hfLog.IsDashboard = 1;
                        DataView hlLogView = hfLog.GetDataView();

                        // Totals every row of the dashboard log. For example, rows with errors 2
                        // and 1 and successes 5 and 0 cache 3 errors and 5 successes.
                        foreach (DataRow dr in hlLogView.Table.Rows)
                        {
                            iErrorCount += Convert.ToInt32(dr["TotalErrorRecords"]);
                            iSuccessCount += Convert.ToInt32(dr["TotalSuccessRecords"]);
                        }

                        var hangfireStatus = new HangfireStatus();
                        hangfireStatus.BackgroundErrorCount = iErrorCount;
                        hangfireStatus.BackgroundSuccessCount = iSuccessCount;
                        cachier.SetCache(CacheTypes.HangfireStatus, hangfireStatus);
                    }
                }

                // Redirect back to current TorveLia page before timeout
                if ((Request.QueryString["ReturnURL"] != null) && Request.QueryString["ReturnURL"].ToLower().Contains("iqsapperror.aspx"))
                {
                    Response.Redirect("Default.aspx");
                }
            }
        }

        int AuthenticateUser(string uname, string password, ref string UserRole)
        {
            // Fetch returns XML in which RecCount says how many records matched. The nodes below
            // are read with "//", so the first match anywhere in the document is used.
            LoginUser loginUser = new LoginUser(uname, password);
            String search = loginUser.Fetch();
            XmlDocument xmldocresult = new XmlDocument();
            xmldocresult.LoadXml(search);


            int reccount = Convert.ToInt32(xmldocresult.SelectSingleNode("//RecCount").InnerXml);
            string UserId, Locked, ResetPassword, EMailAddress = null;
            DateTime PasswordExpires;
            // When RecCount is positive, each node below is read directly; only EmailAddress is
            // checked for absence first.
            if (reccount > 0)
            {
                UserId = xmldocresult.SelectSingleNode("//UserID").InnerXml;
                Locked = xmldocresult.SelectSingleNode("//Locked").InnerXml;
                ResetPassword = xmldocresult.SelectSingleNode("//PasswordReset").InnerXml;
                PasswordExpires = Convert.ToDateTime(xmldocresult.SelectSingleNode("//PasswordExpires").InnerXml);
                UserRole = xmldocresult.SelectSingleNode("//RoleName").InnerXml;
                string UserFullName = xmldocresult.SelectSingleNode("//Name").InnerXml;
                string IsAuditor = xmldocresult.SelectSingleNode("//Auditor").InnerXml;
                if (xmldocresult.SelectSingleNode("//EmailAddress") != null)
                {
                    EMailAddress = xmldocresult.SelectSingleNode("//EmailAddress").InnerXml;
                }
                XmlNodeList userJobs = xmldocresult.SelectNodes("//JobID");

                if (uname != null)
                {
                    // Stored trimmed and lower-cased, so " User1 " becomes "user1".
                    Session["username"] = uname.Trim().ToLower();
                }
                List<string> linkedJobs = new List<string>();
                if (userJobs.Count > 0)
                {
                    foreach (XmlNode userJob in userJobs)
                    {
                        linkedJobs.Add(userJob.InnerText);
                    }
                }
                // These session values are written before the lock check, so locked accounts get
                // them too. The list is empty when there are no JobID nodes.
                Session["qlaJobs"] = linkedJobs;

                if (Locked == "true")
                {//user is locked out.
                    Label lblControl = (Label)ctlLogin.FindControl("lblMessage");
                    if (lblControl != null) lblControl.Text = "Account locked. Please contact your System Admin.";
                    // -1 tells ctlLogin_Authenticate the account is locked, and that handler then
                    // sets Authenticated to false.
                    return -1;
                }
                else
                {// user is valid and able to login. otherwise just leave it alone and return is authenticated.
                    if (IsAuditor != null)
                    {
                        // Convert.ToBoolean accepts "true" or "false" in any letter case.
                        Session["auditor"] = Convert.ToBoolean(IsAuditor);
                    }
                    else { Session["auditor"] = false; }
                    if (EMailAddress != null)
                    {
                        Session["EmailAddress"] = EMailAddress;
                    }
                    else { Session["EmailAddress"] = null; }
                    Session["UserID"] = UserId;
                    Session["UserFullName"] = UserFullName;
                    //password needs to be reset.
                    if (ResetPassword == "true")
                    {

                        //after wards send to reset password.
                        Session["OldPassword"] = LORNEVO.Security.Encrypt(ctlLogin.Password.ToString());
                        // The old password is kept encrypted so ResetPassword can compare an
                        // encrypted new password against it. ResetUserID tells that page this is
                        // an administrator reset.
                        Session["ResetUserID"] = UserId;
                        Session["RoleName"] = UserRole;
                        // Response.Redirect with one argument ends the request, so the expiry
                        // check below runs only when no reset is pending.
                        Response.Redirect("~/wft/ResetPassword.aspx");

                    }
                    // CompareTo is negative when the expiry time is earlier than now; an expiry of
                    // yesterday sends the user to reset. ExpireUserID makes ResetPassword show its
                    // expiry text.
                    if (PasswordExpires.CompareTo(System.DateTime.Now) < 0)
                    {
                        //password has expired

                        Session["OldPassword"] = LORNEVO.Security.Encrypt(ctlLogin.Password.ToString());
                        Session["ExpireUserID"] = UserId;
                        Session["RoleName"] = UserRole;
                        Response.Redirect("~/wft/ResetPassword.aspx");
                    }
                    return reccount;
                }
            }
            else
            {
                // 0 when RecCount is 0, which the caller reports as a failed login.
                return reccount;
            }
        }

        public void AbandonSession()
        {
            // Clear and RemoveAll both empty the items; Abandon ends the session once the request
            // completes.
            Session.Clear();
            Session.Abandon();
            Session.RemoveAll();

            if (Request.Cookies["ASP.NET_SessionId"] != null)
            {
                Response.Cookies["ASP.NET_SessionId"].Value = string.Empty;
                // An expiry date 20 months in the past makes the browser drop the cookie.
                Response.Cookies["ASP.NET_SessionId"].Expires = DateTime.Now.AddMonths(-20);
            }
            if (Request.Cookies["AuthToken"] != null)
            {
                Response.Cookies["AuthToken"].Value = string.Empty;
                Response.Cookies["AuthToken"].Expires = DateTime.Now.AddMonths(-20);
            }
        }
        private static string CreateSessionId(HttpContext httpContext)
        {
            // Creates a new session-id for the current context
            SessionIDManager manager = new SessionIDManager();
            // SessionIDManager only makes a new ID string here; nothing is stored until
            // SetSessionId saves it.
            string newSessionId = manager.CreateSessionID(httpContext);
            return newSessionId;
        }
        public static void SetSessionId(HttpContext httpContext, string newSessionId)
        {
            SessionIDManager manager = new SessionIDManager();
            // Initialize must run before SaveSessionID. The redirect and cookie-added flags it
            // reports are not used.
            manager.Initialize();
            bool isAdded, isRedirected;
            manager.SaveSessionID(httpContext, newSessionId, out isRedirected, out isAdded);
        }
    }
}
