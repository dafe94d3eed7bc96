/*
 * Builds the shared shell around every content page: it turns away requests without an
 * authenticated session, renders a two-level mega menu from a navigation DataSet cached in
 * session, and shows IRWIN connection and batch status on first load. Page_Load runs LoadMenu,
 * which reads the menu through GetMenuItems and FetchMenu and binds the top-level rows to a
 * repeater. Its ItemDataBound handler then builds each submenu from the same cached table, with
 * GetSubMenus filling the columns. The helpers at the bottom turn resource names into
 * application-rooted paths and javascript popup links.
 */
using TorveLia.IRWIN.Models;
using TorveLia.IRWIN.Services;
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using LORNEVO;

namespace TorveLia
{
    public class MasterPage : System.Web.UI.MasterPage
    {
        #region properties

        public enum TableNames : int
        {
            Application = 0,
            Tools = 1,
            Admin = 2
        }
		#region Constants

		/// <summary>
		/// Session key under which FetchMenu caches the menu DataSet, so the navigation query runs
		/// once per session rather than on every request.
		/// </summary>
		public const string MyMenuSource = "MyMenuSource";
		#endregion

		#region Controls

		protected ContentPlaceHolder head;
		protected HtmlForm form1;
		protected ScriptManager ScriptManager1;
		protected Image imageIQSLogo;
		protected LinkButton btnLogout;
		protected HyperLink helpLink;
		protected LoginName IQSLoginName;
		protected Panel pnlIRWIN;
		protected Label lblIrwinConnectionSuccess;
		protected Label lblIrwinConnectionError;
		protected Panel pnlIRWINBatch;
		protected Label lblIRWINBatchProcessingSuccess;
		protected Label lblIRWINBatchProcessingError;
		protected Label lblIRWINBatchErrorCount;
		protected HyperLink lnkBatchLogs;
		protected Repeater repeatMenu;
		protected BulletedList menuList;
		protected Label lblPageTitle;
		protected Label lblPageNotice;
		protected ContentPlaceHolder cph;
		protected HyperLink iqsHomeLink;
		protected HyperLink iqsFooterHelpLink;
		protected HyperLink aboutIQSLink;
		protected Image obderaLogo;
		#endregion

		#endregion

		#region page load

		protected void Page_Load(object sender, EventArgs e)
		{
			// The menu is built before the login check, so it is loaded even for a request that is
			// about to be redirected.
			LoadMenu();

			// Check if they are logged in
			{
				// A missing flag and a false flag are handled the same way: the session is emptied
				// and the user is sent to the login page. Response.Redirect(string) ends the
				// response, so nothing below runs for them.
				if (Session["IsAuthenticated"] == null)
				{
					Session.Clear();
					Response.Redirect(returnApplicationPath("Login.aspx"));
				}
				else if (!(bool)Session["IsAuthenticated"])
				{
					Session.Clear();
					Response.Redirect(returnApplicationPath("Login.aspx"));
				}
			}

			if (!Page.IsPostBack)
			{
                if (Session["username"] != null)
                {
                    // The username is placed in FormatString, so the LoginName control shows the
                    // session's name rather than the one from the membership identity.
                    IQSLoginName.FormatString = Session["username"].ToString();
                }

                // IRWIN status is worked out only on the first request, not on postbacks.
                GetIRWINDetails();
			}

			//set page title for all content pages
			Page.Title = "TorveLia - " + Page.Title;
			// add in hack for IE dropdown menu...
			includeJSHack();
			// The help URL comes from configuration and is not resolved against the application
			// path, so it keeps whatever absolute address is configured.
			helpLink.NavigateUrl = iqsFooterHelpLink.NavigateUrl = returnExternalPopupLink(ConfigChecker.GetHelpUrl());
            aboutIQSLink.NavigateUrl = returnPopupLink("About.aspx");

            //resgister external .js scripts
            ScriptManager.RegisterClientScriptInclude(this, typeof(Page), "Popup", returnApplicationPath(ConfigChecker.GetScriptsFolder() + "/base/popup.js"));
		}
		#endregion

		#region methods

        /// <summary>
        /// Returns the session-cached menu when present; otherwise FetchMenu queries it and caches
        /// it as a side effect.
        /// </summary>
        private DataSet GetMenuItems()
        {
            DataSet dsMenuItems = (DataSet)Session[MyMenuSource];
            if (dsMenuItems == null)
                dsMenuItems = FetchMenu();

            return dsMenuItems;
        }

		/// <summary>
		/// Loads menu rows for the current user. The user ID is set only when the session has one,
		/// and it must parse as an Int32. The result is stored under MyMenuSource before being
		/// returned.
		/// </summary>
		private DataSet FetchMenu()
		{
		    DataSet dsMenuItems = new DataSet();
		    LORNEVO.NavMenu navMenu = new LORNEVO.NavMenu();
		    if (Session["UserID"] != null)
		    {
		        navMenu.UserID = Int32.Parse(Session["UserID"].ToString());
		    }
		    navMenu.Fetch();
		    dsMenuItems = navMenu.GetResults;
		    Session[MyMenuSource] = dsMenuItems;
		    return dsMenuItems;
		}

		/// <summary>
		/// loads and displays the dynamic menu based off of the current user
		/// </summary>
        public void LoadMenu()
        {

            //resgister scripts
            ScriptManager.RegisterClientScriptInclude(this, typeof(Page), "jQuery", returnApplicationPath(ConfigChecker.GetScriptsFolder() + "/base/jQuery.js"));
            // Each include is keyed by name, so the ScriptManager emits each script once per page
            // however often this runs.
            ScriptManager.RegisterClientScriptInclude(this, typeof(Page), "iqsMenus", returnApplicationPath(ConfigChecker.GetScriptsFolder() + "/base/iqsMenus.js"));
            ScriptManager.RegisterClientScriptInclude(this, typeof(Page), "megaMenu", returnApplicationPath(ConfigChecker.GetScriptsFolder() + "/base/megamenu.js"));
            ScriptManager.RegisterClientScriptInclude(this, typeof(Page), "jQueryUI", returnApplicationPath(ConfigChecker.GetScriptsFolder() + "/base/jquery-ui.min.js"));
            ScriptManager.RegisterClientScriptInclude(this, typeof(Page), "jsTree", returnApplicationPath(ConfigChecker.GetScriptsFolder() + "/base/jstree.min.js"));
            ScriptManager.RegisterClientScriptInclude(this, typeof(Page), "blockUI", returnApplicationPath(ConfigChecker.GetScriptsFolder() + "/base/jquery.blockUI.js"));
            ScriptManager.RegisterClientScriptInclude(this, typeof(Page), "maskedUI", returnApplicationPath(ConfigChecker.GetScriptsFolder() + "/base/jquery.maskedinput.js"));
            ScriptManager.RegisterClientScriptInclude(this, typeof(Page), "commonUI", returnApplicationPath(ConfigChecker.GetScriptsFolder() + "/base/common.js"));
            ScriptManager.RegisterClientScriptInclude(this, typeof(Page), "toastr", returnApplicationPath(ConfigChecker.GetScriptsFolder() + "/base/jquery.toast.min.js"));

            //resgister megamenu
            repeatMenu.ItemDataBound += new RepeaterItemEventHandler(repeatMenu_ItemDataBound);
            // The handler is attached before DataBind because each bound top-level row builds its
            // submenu in that handler.
            menuList.Items.Clear();


            DataSet dsMenuItems = GetMenuItems();

            //gets only parent menu
            DataRow[] menuRows = dsMenuItems.Tables[0].Select("ParentNavMenuID IS NULL");
            // Only top-level rows are bound; child rows are found later by scanning the whole
            // table for a matching ParentNavMenuID.
            repeatMenu.DataSource = menuRows;
            repeatMenu.DataBind();
        }

        protected void repeatMenu_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            int ctr = 0;
            // Sets up the link for one top-level row. An empty PageURL marks the row as a
            // mega-menu header whose submenu is built here from its child rows.
            DataRow myDataRow = e.Item.DataItem as DataRow;
            
            if (myDataRow != null)
            {

                HyperLink menuLink = e.Item.FindControl("menuLink") as HyperLink;
                menuLink.Text = myDataRow["NavMenuItem"].ToString();
                menuLink.NavigateUrl = myDataRow["PageURL"].ToString();
                menuLink.ToolTip = myDataRow["Description"].ToString();

                if (String.IsNullOrEmpty(myDataRow["PageURL"].ToString()))
                {

                    //create the submenu dynamically
                    Panel pnlSubMenu = e.Item.FindControl("pnlSubLinks") as Panel;
                    pnlSubMenu.Visible = true;

                    // Ties the header link to its panel on the client. The script key includes the
                    // panel's ClientID so each header gets its own registration.
                    String myMenuString = "jkmegamenu.definemenu(\"" + menuLink.ClientID + "\", \"" + pnlSubMenu.ClientID + "\", " + "\"mouseover\");";
                    ScriptManager.RegisterClientScriptBlock(this, typeof(Page), "megamenu" + pnlSubMenu.ClientID, myMenuString, true);

                    //change panel class name for styling
                    pnlSubMenu.CssClass = "megamenu " + Regex.Replace(myDataRow["NavMenuItem"].ToString(), " ", "_") + "Menu";

                    //create panel for mega menu column
                    Panel pnlMenuColumn = new Panel();
                    pnlMenuColumn.CssClass = "column";
                    pnlSubMenu.Controls.Add(pnlMenuColumn);

                    BulletedList bulletedList = new BulletedList();
                    bulletedList.DisplayMode = BulletedListDisplayMode.HyperLink;


                    // Repopulates the session cache if it has been cleared since LoadMenu read it.
                    if (Session[MyMenuSource] == null) {
                        FetchMenu();
                    }

                    //add the tools by finding child menus from the dataset
                    if (Session[MyMenuSource] != null)
                    {
                        DataSet myData = (DataSet)Session[MyMenuSource];
                        DataTable dt = myData.Tables[0];

                        // Children with a URL become direct links in bulletedList. Children
                        // without one are column headings, counted by ctr. For example, if
                        // top-level row 5 has children "Reports" (no URL) and "Export" (with a
                        // URL), ctr ends at 1. The first column then holds the "Reports" heading,
                        // Reports' own children, and the Export link, because all of them share
                        // bulletedList.
                        foreach (DataRow row in dt.Rows)
                        {
                            if (row["ParentNavMenuID"].ToString() == myDataRow["NavMenuID"].ToString())
                            {
                                if (!String.IsNullOrEmpty(row["PageURL"].ToString()))
                                {
                                    ListItem item = new ListItem();
                                    item.Text = row["NavMenuItem"].ToString();
                                    item.Value = row["PageURL"].ToString();
                                    item.Attributes["title"] = row["Description"].ToString();
                                    item.Attributes["class"] = "menuLink";

                                    bulletedList.Items.Add(item);
                                }
                                else
                                {
                                    //build columns
                                    ctr++;

                                    LiteralControl lblTitle = new LiteralControl();
                                    lblTitle.Text = "<h3>" + row["NavMenuItem"].ToString() + "</h3>";



                                    // The first heading reuses the first column and bulletedList.
                                    // Each later heading gets its own column panel and list,
                                    // filled only with that heading's children.
                                    if (ctr == 1)
                                    {
                                        pnlMenuColumn.Controls.Add(lblTitle);
                                        GetSubMenus(bulletedList, row["NavMenuID"].ToString(), dt);
                                        pnlMenuColumn.Controls.Add(bulletedList);
                                    }
                                    else
                                    {
                                        Panel pnlMenuColumn2 = new Panel();
                                        pnlMenuColumn2.CssClass = "column";
                                        pnlMenuColumn2.Controls.Add(lblTitle);
                                        pnlSubMenu.Controls.Add(pnlMenuColumn2);

                                        BulletedList bulletedList2 = new BulletedList();
                                        bulletedList2.DisplayMode = BulletedListDisplayMode.HyperLink;

                                        GetSubMenus(bulletedList2, row["NavMenuID"].ToString(), dt);


                                        pnlMenuColumn2.Controls.Add(bulletedList2);
                                    }
                                }
                            }

                        }

                        // Places the direct-link list in the first column when at most one heading
                        // was found. With no headings it is the column's only content.
                        if (ctr <= 1)
                        {
                            pnlMenuColumn.Controls.Add(bulletedList);
                        }


                    }

                }
                else
                {
                    // Top-level rows with their own URL have no submenu, so the link's markup
                    // class is cleared.
                    menuLink.CssClass = "";
                }
            }
        }

        /// <summary>
        /// Adds every row whose ParentNavMenuID equals the given ID, compared as strings. It goes
        /// one level deep only, and it includes child rows that have an empty PageURL.
        /// </summary>
        private void GetSubMenus(BulletedList currentList, String parentNavMenuID, DataTable dt){
            foreach (DataRow row in dt.Rows)
            {
                if (row["ParentNavMenuID"].ToString() == parentNavMenuID)
                {
                    ListItem item = new ListItem();
                    item.Text = row["NavMenuItem"].ToString();
                    item.Value = row["PageURL"].ToString();
                    item.Attributes["title"] = row["Description"].ToString();
                    item.Attributes["class"] = "menuLink";

                    currentList.Items.Add(item);
                }
            }
        }

		/// <summary>
        /// Checks the number of items in the menu; if it isn't the right number, 
		/// the space for the menu is removed
		/// </summary>
        private void TurnOffMenus(Menu mnu, HtmlGenericControl header) {
			// Only an empty menu hides the menu and its header; any non-zero count shows both.
			if (mnu.Items.Count == 0) {
				mnu.Visible = false;
				header.Visible = false;
			}
			else {
				mnu.Visible = true;
				header.Visible = true;
			}
        }			

        /// <summary>
        /// Adds each child of menuid to mi and recurses into it, so the whole subtree under mi is
        /// built depth first. NavMenuID must hold an int for the cast to succeed. The same mi is
        /// returned, now with its children attached.
        /// </summary>
        private System.Web.UI.WebControls.MenuItem addSubMenuItems(DataTable dt, System.Web.UI.WebControls.MenuItem mi, int menuid) {
		    DataRow[] selectedSubMenus = dt.Select("ParentNavMenuID = " + menuid);
		    if (selectedSubMenus.Length != 0)
		    {
		        foreach (DataRow row in selectedSubMenus)
		        {
		            string itemname = row["NavMenuItem"].ToString();
		            int id = (int) row["NavMenuID"];
                    System.Web.UI.WebControls.MenuItem item = new System.Web.UI.WebControls.MenuItem(itemname, id.ToString());
					item.NavigateUrl = row["PageURL"].ToString();
					item.ToolTip = row["Description"].ToString();
					mi.ChildItems.Add(item);
					addSubMenuItems(dt, item, id);
				}
			}
			return mi;
		}
		#endregion

		#region logout event
		protected void IQSLoginStatus_LoggedOut(object sender, EventArgs e)
		{
			// Abandon ends the session once the request completes, while Clear and RemoveAll empty
			// it immediately for the rest of this request.
			Session.Clear();
            Session.Abandon();
            Session.RemoveAll();

            if (Request.Cookies["ASP.NET_SessionId"] != null)
            {
                // A cookie is expired only if the browser sent it. Setting an expiry date in the
                // past tells the browser to delete it.
                Response.Cookies["ASP.NET_SessionId"].Value = string.Empty;
                Response.Cookies["ASP.NET_SessionId"].Expires = DateTime.Now.AddMonths(-20);
            }
            
            if (Request.Cookies["AuthToken"] != null)
            {
                Response.Cookies["AuthToken"].Value = string.Empty;
                Response.Cookies["AuthToken"].Expires = DateTime.Now.AddMonths(-20);
            }
			Response.Redirect(returnApplicationPath("Login.aspx"));
		}
		#endregion

		#region utility methods

		private void includeJSHack() {
			String script = null;
			// Under a virtual directory the script path is prefixed with the application path. At
			// the site root it uses the first URL segment, which is "/".
			if (Request.ApplicationPath != "/") {
				script = Request.ApplicationPath + "/" + ConfigChecker.GetScriptsFolder() + "/base/dropdown_menu_hack.js";
			}
			else {
				if (Request.Url.Segments.Length > 0)
				{
					script = Request.Url.Segments[0] + ConfigChecker.GetScriptsFolder() + "/base/dropdown_menu_hack.js";
				}
			}
		}

		/// <summary>
		/// Takes a resource name and returns the full relative uri
		/// </summary>
		/// <param name="resource">Name of the file you need the path for</param>
		/// <returns>relative path including the root directory of the application</returns>
		protected string returnApplicationPath(string resource)
		{
			String path = "";

			// Builds the path from the application path, then a separating slash, then the
			// resource. Under "/TorveLia", "Login.aspx" gives "/TorveLia/Login.aspx". At the root
			// the path starts empty, so it gives "/Login.aspx".
			if (Request.ApplicationPath != "/")
			{
				path += Request.ApplicationPath;
			}

			// No slash is added before a resource starting with "http", so at the site root an
			// absolute URL comes back unchanged.
			if (!Regex.IsMatch(path, "/$") && resource.Substring(0, 4).ToLower() != "http")
				path += "/";

			path += resource;

			return path;
		}

		/// <summary>
		/// Takes in a target resource and converts it into a popup redirect
		/// </summary>
		/// <param name="popupTarget">Target resource that will open in a popup</param>
		/// <returns>A hyperlink javascript call</returns>
		public string returnPopupLink(string popupTarget)
		{

			string path = popupTarget;
			// Relative targets are resolved against the application root; targets beginning with
			// "http" are passed through as they are.
			if (path.Substring(0, 4).ToLower() != "http")
				path = returnApplicationPath(popupTarget);

			// The result is a javascript: URL, so the client must define an openPopup function.
			string link = "javascript:openPopup('" + path + "')";

			return link;

		}

		/// <summary>
		/// Takes in a target resource and converts it into a popup redirect
		/// </summary>
		/// <param name="popupTarget">Target resource that will open in a popup</param>
		/// <returns>A hyperlink javascript call</returns>
		public string returnExternalPopupLink(string popupTarget)
		{
			// Wraps the target without any path resolution, for addresses that are already
			// complete.
			string link = "javascript:openPopup('" + popupTarget + "')";
			return link;
		}

		#endregion

		protected void cph_PreRender(object sender, EventArgs e)
		{

			// Bind Tooltips to elements on the aspx page with the tooltip attribute set
			ToolTipHelper.BindTooltip(cph.Controls);

		}

		protected void ScriptManager_AsyncPostBackError(object sender, AsyncPostBackErrorEventArgs e)
		{
			// The exception's own message is appended to the text the client receives for failed
			// partial postbacks.
			ScriptManager1.AsyncPostBackErrorMessage = "An error occurred: " + e.Exception.Message;
		}

        private void GetIRWINDetails()
        {
            // Only the token provider is supplied; this service is used here just for the
            // configuration check, the connection check and status messages.
            var irwinService = new IRWINTestConnectionService(new ApplicationTokenProvider(), null, null, null, null);
            var cacheUtility = new CacheUtility();

            //See if Irwin is configured
            bool isIRWINConfigured = irwinService.IsIRWINConfigured();
            // Nothing is shown when IRWIN is not configured. Otherwise the panel appears with
            // either the success label or the error label.
            if (isIRWINConfigured == true)
            {
                //See if a connection can be made to IRWIN
                ConnectivityStatus testConnectionStatus = irwinService.CheckConnection();
                pnlIRWIN.Visible = true;
                if (testConnectionStatus == ConnectivityStatus.Successful)
                {
                    lblIrwinConnectionSuccess.Visible = true;
                    
                    //See if there is cache for errors
                    if (cacheUtility.CacheContain(CacheTypes.HangfireStatus)
                        && Session["RoleName"] != null
                        && Session["RoleName"].ToString() == "Manager")
                    {
                        pnlIRWINBatch.Visible = true;
                        HangfireStatus status = (HangfireStatus)cacheUtility.GetCache(CacheTypes.HangfireStatus);
                        int count = status.BackgroundErrorCount;
                        if (count > 0)
                        {
                            lblIRWINBatchErrorCount.Visible = true;
                            lblIRWINBatchProcessingError.Visible = true;
                            lblIRWINBatchErrorCount.Text = "(" + count.ToString() + " errors)";
                            lnkBatchLogs.Visible = true;
                        }
                        else
                        {
                            lblIRWINBatchProcessingSuccess.Visible = true;
                        }
                    }
                }
                else
                {
                    lblIrwinConnectionError.Visible = true;
                    string statusMessage = irwinService.GetConnectivityStatusMessage(testConnectionStatus);
                    // The status message is appended to the label's existing text.
                    lblIrwinConnectionError.Text = lblIrwinConnectionError.Text + " " + statusMessage;
                }

            }
        }

	}
}
