/*
 * Shows an error page by picking one message: the HTML-encoded "eid" query value comes first, and
 * otherwise an exception stored in Session["ErrorMessage"], which is then removed so it shows only
 * once. It then fills two labels with the program and database versions read through
 * IqsProperties, and uses fixed text when they can't be read. Every exception on this page is
 * caught and swallowed, so drawing the error page does not itself raise a further error.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LORNEVO;
using SelraLin;

namespace TorveLia
{
    public class IQSAppError : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected LoginStatus IQSLoginStatus;
        protected LoginName IQSLoginName;
        protected ScriptManager ScriptManager1;
        protected Label lblProgramVersion;
        protected Label lblDatabaseVersion;
        protected Label lblMessage;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Binds the header's data-binding expressions before the body labels are filled.
            this.Page.Header.DataBind(); 
            try
            {
                string errorMessage = (string) Request.QueryString["eid"];

                if (!string.IsNullOrEmpty(errorMessage))
                {
                    // Encoding stops markup in the query string from being rendered as HTML; for
                    // example "<b>" shows as literal text.
                    lblMessage.Text = HttpUtility.HtmlEncode(errorMessage);
                    lblMessage.Visible = true;
                }
                else if (Session["ErrorMessage"] != null)
                {
                    lblMessage.Text = "Error: " + HttpUtility.HtmlEncode(((Exception) Session["ErrorMessage"]).Message);
                    lblMessage.Visible = true;
                    // Removed after display, so a later visit without a query value does not show
                    // the same exception again.
                    Session.Remove("ErrorMessage");
                }
                else
                {
                    lblMessage.Visible = false;
                }

                try
                {
                    // Get program and database versions
                    IqsProperties props = null;
                    IqsVersion dbVersion = null;
                    IqsVersion progVersion = null;

                    try
                    {
                        // All three run in one try. If creating the properties or the program
                        // version fails, both labels fall back. If only the database version
                        // fails, the program version still shows.
                        props = new IqsProperties();
                        progVersion = new IqsVersion(props.ProgramVersion);
                        dbVersion = new IqsVersion(props.DatabaseVersion);
                    }
                    catch (Exception)
                    {
                        // * Do not want to stop program if exception is raised because this may be
                        //   the GetIQSProperties() call that caused the error. That would result in
                        //   endless error loop (a.k.a. "page that won't go away")!
                    }
                    if (progVersion != null)
                    {
                        lblProgramVersion.Text = "TorveLia Program Version: " + progVersion.Description;
                    }
                    else
                    {
                        lblProgramVersion.Text = "TorveLia Program Version: Unable to obtain version";
                    }
                    if (dbVersion != null)
                    {
                        lblDatabaseVersion.Text = "TorveLia Database Version: " + dbVersion.Description;
                    }
                    else
                    {
                        lblDatabaseVersion.Text = "TorveLia Database Version: Unable to obtain version";
                    }
                }
                catch (Exception)
                {
                }
            }
            catch (System.Web.HttpException)
            {
                //Raised if Request.QueryString is missing.
            }
            catch (Exception)
            {
            }
        }

        protected void IQSLoginStatus_LoggedOut(object sender, EventArgs e)
        {
            // Set on logout so the LoginStatus control sends the user to the configured login
            // page.
            IQSLoginStatus.LogoutAction = LogoutAction.RedirectToLoginPage;
        }
    }
}
