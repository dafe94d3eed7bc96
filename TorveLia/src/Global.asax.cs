namespace TorveLia
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.Configuration;
    using System.Web.Security;
    using System.Web.UI;

    /// <remarks>
    /// It is important to implement Clear() or RemoveAll() on Session_End().
    /// </remarks>
    public class Global : System.Web.HttpApplication
    {
        /// <summary>
        /// Application Start
        /// </summary>
        protected void Application_Start(object sender, EventArgs e)
        {
            System.Configuration.Configuration config = WebConfigurationManager.OpenWebConfiguration("~");
            SessionStateSection sessState = (SessionStateSection)config.GetSection("system.web/sessionState");
            
            if (sessState != null)
            {
                TimeSpan timeout = sessState.Timeout;
                // Whole minutes only. A timeout of 90 seconds, for example, becomes 1.
                int sessionTimeout = Convert.ToInt32(sessState.Timeout.TotalMinutes.ToString());
                if (sessionTimeout != 0)
                {
                    Application["SessionTimeout"] = sessionTimeout;
                }
                else
                {
                    Application["SessionTimeout"] = 30;
                }
            }
            
            // Hangfire is started here and stopped in Application_End.
            HangfireBootstrapper.Instance.Start(); 

			// Storing the root location for the web server in memory
			CacheUtility cache = new CacheUtility();
			cache.SetCache(CacheTypes.ApplicationRoot, System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath);

            // Storing IRWINStartDate, and PreProd cutoff.
            IqsProperties iqsp = new IqsProperties();
            cache.SetCache(CacheTypes.IRWINStartDate, iqsp.IRWINStartDate);
            cache.SetCache(CacheTypes.IRWINPreProdCutoffDate, iqsp.IRWINPreProdCutoffDate);
        }

        protected void Session_Start(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Adds the Content-Security-Policy header.
        /// </summary>
        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            // Content comes from this site only; the pages' inline scripts and the Ajax library's
            // eval (page method calls, default buttons) are allowed.
            Response.AddHeader("Content-Security-Policy", "default-src 'self' 'unsafe-inline' 'unsafe-eval'");
        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Show error page and log exception.
        /// </summary>
        protected void Application_Error(object sender, EventArgs e)
        {
            String strPath = "";

            try
            {
                // Code that runs when an unhandled error occurs
                Exception Ex = Server.GetLastError();

                // Write Exception file
                CommonObj.LogException.LogToFile(Ex, Request);
                
                try
                {
                    if (Session != null)
                    {
                        // Stores only the inner exception, which may be null.
                        Session["ErrorMessage"] = Ex.InnerException;
                    }
                }
                catch (Exception)
                {
                    if (Ex.InnerException != null)
                    {
                        strPath = returnAbsolutePath("IQSAppError.aspx?eid=" + HttpUtility.UrlEncode(Ex.InnerException.Message));
                    }
                    else
                    {
                        strPath = returnAbsolutePath("IQSAppError.aspx?eid=" + HttpUtility.UrlEncode(Ex.Message.ToString()));
                    }
                    // Redirect with endResponse true throws ThreadAbortException. The outer catch
                    // blocks then try one more redirect and swallow any failure.
                    Response.Redirect(strPath, true);
                }

                strPath = returnAbsolutePath("IQSAppError.aspx");
                Response.Redirect(strPath, true);
            }
            catch (HttpException)
            {
                strPath = returnAbsolutePath("IQSAppError.aspx?eid=Error writing Log File");
                try
                {
                    Response.Redirect(strPath, true);
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
                strPath = returnAbsolutePath("IQSAppError.aspx?eid=Error writing Log File");
                try
                {
                    Response.Redirect(strPath, true);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Called after the session has ended. Destroys and clears session related information.
        /// </summary>
        protected void Session_End(object sender, EventArgs e)
        {
            // Session state is cleared here because reports held for this session are released by
            // its id.
            if (Session != null)
            {
                // Free report resources
                ReportFactory.RemoveReportsForSession(Session.SessionID);

                Session.Clear();
                Session.Abandon();
                Session.RemoveAll();
                try
                {
                    // Cookies are expired by setting a date 20 months in the past. During
                    // Session_End there may be no request, so any failure is ignored.
                    if (Request != null && Request.Cookies["ASP.NET_SessionId"] != null)
                    {
                        Response.Cookies["ASP.NET_SessionId"].Value = string.Empty;
                        Response.Cookies["ASP.NET_SessionId"].Expires = DateTime.Now.AddMonths(-20);
                    }
                    if (Request != null && Request.Cookies["AuthToken"] != null)
                    {
                        Response.Cookies["AuthToken"].Value = string.Empty;
                        Response.Cookies["AuthToken"].Expires = DateTime.Now.AddMonths(-20);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Called after the Application ended. Destroys and clears application related information.
        /// </summary>
        protected void Application_End(object sender, EventArgs e)
        {
            // Free report resources
            ReportFactory.RemoveAllReports();
            HangfireBootstrapper.Instance.Stop();
        }

        /// <summary>
        /// Parse the request.
        /// </summary>
        /// <param name="resource">
        /// Resource that needs to be appended to the application root.
        /// </param>
        /// <returns>
        /// Relative path with root as the application.
        /// </returns>
        protected string returnAbsolutePath(string resource)
        {
            String strPath = "";

            if (Request.ApplicationPath != "/")
            {
                strPath += Request.ApplicationPath;
            }

            if (!System.Text.RegularExpressions.Regex.IsMatch(strPath, "/$"))
            {
                strPath += "/";
            }

            strPath += resource;

            return strPath;
        }
    }
}
