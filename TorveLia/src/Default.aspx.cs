/*
 * Lists persons for the signed-in user and hands its grid, paging and filter controls to the
 * OneGridPage base class through property overrides. The base class then drives those controls. On
 * first load the page clears its lists, sends "Qual Card" users who arrive from the login page to
 * a reports page, and sets up the organization filters. A search stores a DataView row-filter
 * string in FilterExpression. RefreshGrid then fetches the list narrowed by the six dropdowns,
 * applies the sort and the filter, and shows or hides the search, grid and paging panels. Row
 * binding turns each row's alert codes into icons and points its links at per-person pages by
 * PersonID.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.Caching;
using AjaxControlToolkit;


namespace TorveLia
{
    public partial class Default : OneGridPage
    {
        #region Abstract Properties

        protected override string MyListSource
        {
            // Name of the cached list; GetGridListSource passes it to GetCacheFilteredList
            // together with the dropdown selections.
            get { return "MyPersons"; }
        }

        protected override ItemEditor MyItemEditor
        {
            // A new editor is returned on each read, but this page never edits: SetProperties is
            // empty.
            get { return new ScheduledCourse(); }
        }

        protected override GridView MyGridView
        {
            get { return gvMyPersons; }
        }

        protected override string MyKeyColumn
        {
            // Key column of the person rows; each row's lblPersonID carries its value into the
            // link URLs.
            get { return "PersonID"; }
        }

        protected override string MySortColumn
        {
            get { return "FullName"; }
        }

        protected override Panel MyPagingPanel
        {
            get { return pnlPaging; }
        }

        protected override LinkButton MyPrevious
        {
            get { return lnkPrevious; }
        }

        protected override LinkButton MyNext
        {
            get { return lnkNext; }
        }

        protected override DropDownList MyPageList
        {
            get { return ddlPage; }
        }

        protected override DropDownList MyPageSize
        {
            get { return ddlPageSize; }
        }

        protected override Label MyPages
        {
            get { return lblPages; }
        }

        protected override DropDownList MyNWCGFilter
        {
            get { return ddlNWCGFilter; }
        }

        protected override DropDownList MyOrgFilter1
        {
            get { return ddlOrgFilter1; }
        }

        protected override DropDownList MyOrgFilter2
        {
            get { return ddlOrgFilter2; }
        }

        protected override DropDownList MyOrgFilter3
        {
            get { return ddlOrgFilter3; }
        }

        protected override DropDownList MyOrgFilter4
        {
            get { return ddlOrgFilter4; }
        }

        protected override DropDownList MyOrgFilter5
        {
            get { return ddlOrgFilter5; }
        }
        #endregion

        #region Abstract Methods

        /// <summary>
        /// The referrer must end exactly in "login.aspx", in any case, so ".../Login.aspx" matches
        /// but ".../login.aspx?x=1" does not.
        /// </summary>
        protected override void Page_Init(Object sender, EventArgs e)
        {
            // go to the QualCard profile for qual cards?
            if (Request.UrlReferrer != null && Regex.IsMatch(Request.UrlReferrer.ToString(), "login.aspx$",
                    RegexOptions.IgnoreCase) && SessionRoleName != null)
            {
                if (SessionRoleName == "Qual Card")
                {
                    Response.Redirect("~/wfr/wfReportsMain.aspx?RFID=2&RC=IQC");
                    return;
                }
                
            }

            // Reached only when no redirect was issued above.
            base.Page_Init(sender, e);
        }

        protected override void Page_Load(Object sender, EventArgs e)
        {
            // All setup happens once; postbacks rely on view state and the event handlers.
            if (!Page.IsPostBack)
            {
                // clear the page
                RemoveAllLists();

                // go to the QualCard profile for qual cards?
                if (Request.UrlReferrer != null && Regex.IsMatch(Request.UrlReferrer.ToString(), "login.aspx$",
                        RegexOptions.IgnoreCase) && SessionRoleName != null)
                {
                    if (SessionRoleName == "Qual Card")
                    {
                        Response.Redirect("~/wfr/wfReportsMain.aspx?RFID=2&RC=IQC");
                        return;
                    }

                }

                // first update the organization filters
                SetupOrgFilters();

                // If SetupOrgFilters left the NWCG filter empty, the Ross checkbox is disabled and
                // the paging panel is hidden.
                if (MyNWCGFilter.Items.Count == 0)
                {
                    chkRoss.Enabled = false;
                    pnlPaging.Visible = false;
                }

                // set search box focus
                txtSearch.Focus();
            }
        }

        /// <summary>
        /// Hides the same three panels as RefreshGrid does when the source list has no rows.
        /// </summary>
        protected override void ClearFilteredValues()
        {
            pnlSearch.Visible = false;
            gvMyPersons.Visible = false;
            pnlPaging.Visible = false;
        }

        protected override void GridView1_RowCreated(Object sender, GridViewRowEventArgs e)
        {
            base.GridView1_RowCreated(sender, e);
        }

        /// <summary>
        /// Only data rows carry these controls. Header, footer and pager rows are skipped because
        /// FindControl would find nothing there.
        /// </summary>
        protected void gvMyPersons_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Each hidden alert label holds a one-letter code that ShowAlert turns into an
                // icon for that category.
                Label lblAlertF = (Label)e.Row.FindControl("lblAlertF");
                Image imgAlertF = (Image)e.Row.FindControl("imgAlertF");
                ShowAlert(lblAlertF, imgAlertF, "Fitness");

                Label lblAlertRT = (Label)e.Row.FindControl("lblAlertRT");
                Image imgAlertRT = (Image)e.Row.FindControl("imgAlertRT");
                ShowAlert(lblAlertRT, imgAlertRT, "Refresher Training");

                Label lblAlertQ = (Label)e.Row.FindControl("lblAlertQ");
                Image imgAlertQ = (Image)e.Row.FindControl("imgAlertQ");
                ShowAlert(lblAlertQ, imgAlertQ, "Qualification");

                Label lblPersonID = (Label)e.Row.FindControl("lblPersonID");

                LinkButton lnk = (LinkButton)e.Row.FindControl("lnkName");
                // The person's ID is appended to every link, so each link opens that person's
                // record.
                lnk.PostBackUrl = "~/wfn/wfPersonOrg.aspx?I=" + lblPersonID.Text;

                LinkButton lnkQuals = (LinkButton)e.Row.FindControl("lnkQuals");
                // The T values 0–4 here match the tab numbers GridView1_RowCommand stores in
                // SessionLastCertsTab for the same link.
                lnkQuals.PostBackUrl = "~/wfn/wfCertifications.aspx?T=0&I=" + lblPersonID.Text;

                LinkButton lnkTraining = (LinkButton)e.Row.FindControl("lnkTraining");
                lnkTraining.PostBackUrl = "~/wfn/wfCertifications.aspx?T=1&I=" + lblPersonID.Text;

                LinkButton lnkExperience = (LinkButton)e.Row.FindControl("lnkExperience");
                lnkExperience.PostBackUrl = "~/wfn/wfCertifications.aspx?T=2&I=" + lblPersonID.Text;

                LinkButton lnkTargets = (LinkButton)e.Row.FindControl("lnkTargets");
                lnkTargets.PostBackUrl = "~/wfn/wfCertifications.aspx?T=3&I=" + lblPersonID.Text;

                LinkButton lnkTaskBooks = (LinkButton)e.Row.FindControl("lnkTaskBooks");
                lnkTaskBooks.PostBackUrl = "~/wfn/wfCertifications.aspx?T=4&I=" + lblPersonID.Text;

            }
        }
        
        /// <summary>
        /// Maps the code "A" to an expired icon, "W" to a warning icon and anything else to a blank
        /// image. For example, "W" with txt "Fitness" gives the tooltip "Fitness Warning". If the
        /// label is missing, the image is left untouched.
        /// </summary>
        private void ShowAlert(Label lbl, Image img, string txt)
        {
            if (lbl != null)
            {
                if (lbl.Text == "A")
                {
                    img.ImageUrl = "~/images/Alert.GIF";
                    img.AlternateText = txt + " Expired";
                    img.ToolTip = txt + " Expired";
                }
                else if (lbl.Text == "W")
                {
                    img.ImageUrl = "~/images/yeloalert.GIF";
                    img.AlternateText = txt + " Warning";
                    img.ToolTip = txt + " Warning";
                }
                else
                {
                    img.ImageUrl = "~/images/Blank.GIF";
                    img.AlternateText = "Empty";
                }
            }
        }
        #endregion

        #region EventHandlers

        protected void txtSearch_Go(object sender, EventArgs e)
        {
            // The raw text goes through ReplaceSpecialCharacters before it is placed inside the
            // LIKE patterns below.
            string search_text = ReplaceSpecialCharacters(txtSearch.Text);

            // When chkRoss is checked, every filter is prefixed with "IsRossPerson = True", so
            // only those rows can match.
            if (chkRoss.Checked)
            {
                // Ross Persons only
                if (String.IsNullOrEmpty(search_text))
                {
                    // With no search text, only the Ross condition applies.
                    FilterExpression = "IsRossPerson = True";
                }
                else
                {
                    if (ddlSearchField.Text == "Name")
                    {
                        // Example: field "Name" and text "smith" give "IsRossPerson = True AND
                        // FullName LIKE '%smith%'".
                        FilterExpression = String.Format("IsRossPerson = True AND FullName LIKE '%{0}%'", search_text);
                    }
                    else if (ddlSearchField.Text == "Team/Crew")
                    {
                        FilterExpression = String.Format("IsRossPerson = True AND TeamCrew LIKE '%{0}%'", search_text);
                    }
                    else if (ddlSearchField.Text == "OrgPath")
                    {
                        FilterExpression = String.Format("IsRossPerson = True AND OrgPath LIKE '%{0}%'", search_text);
                    }
                    else
                    {
                        // Any other field choice searches both FullName and OrgPath.
                        FilterExpression = String.Format("IsRossPerson = True AND (FullName LIKE '%{0}%' OR OrgPath LIKE '%{0}%') ", 
                            search_text, search_text);
                    }
                }
            }
            else
            {
                if (String.IsNullOrEmpty(search_text))
                {
                    // A null filter lets RefreshGrid show every person in the dropdown-filtered
                    // list.
                    FilterExpression = null;     // all Persons
                }
                else
                {
                    if (ddlSearchField.Text == "Name")
                    {
                        FilterExpression = String.Format("FullName LIKE '%{0}%'", search_text);
                    }
                    else if (ddlSearchField.Text == "Team/Crew")
                    {
                        FilterExpression = String.Format("TeamCrew LIKE '%{0}%'", search_text);
                    }
                    else if (ddlSearchField.Text == "OrgPath")
                    {
                        FilterExpression = String.Format("OrgPath LIKE '%{0}%'", search_text);
                    }
                    else
                    {
                        FilterExpression = String.Format("(FullName LIKE '%{0}%') OR (OrgPath LIKE '%{0}%') ", search_text, search_text);
                    }
                }
            }

            // Rebuilds the grid so the new filter takes effect at once.
            RefreshGrid();
        }

        // events resulting from row commands on the Edit Panel
        protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // save last item on Cert tab
            switch (e.CommandName)
            {
                // Each command stores the same tab number as that link's T parameter. Any other
                // command leaves the stored tab unchanged.
                case "Quals":
                    SessionLastCertsTab = 0;
                    break;
                case "Training":
                    SessionLastCertsTab = 1;
                    break;
                case "Experience":
                    SessionLastCertsTab = 2;
                    break;
                case "Targets":
                    SessionLastCertsTab = 3;
                    break;
                case "TaskBooks":
                    SessionLastCertsTab = 4;
                    break;
            }
        }
        #endregion

        #region Worker Methods

        /// <summary>
        /// Must be overridden to satisfy the base class. Nothing is copied because this grid is
        /// read-only.
        /// </summary>
        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
            // no editing here, but need to override this method
        }

        protected override void RefreshGrid()
        {
            // The source is fetched again on each refresh, so changes to the six dropdowns are
            // picked up.
            ListSource results = GetGridListSource();
            DataTable dt = results.GetDataTable();
            DataView dv = results.GetDataView();

            // The direction is joined with no separator. It must therefore carry its own leading
            // space, as in "FullName" + " ASC".
            dv.Sort = (SortExpression + SortDirection);
            dv.RowFilter = FilterExpression;

            // An empty unfiltered table hides everything, including the search panel, because
            // nothing could match.
            if (dt.Rows.Count == 0)
            {
                pnlSearch.Visible = false;
                gvMyPersons.Visible = false;
                pnlPaging.Visible = false;
            }
            else if (dv.Count == 0)
            {
                // Rows exist but the filter matched none. The search panel stays visible so the
                // user can change the search.
                pnlSearch.Visible = true;
                gvMyPersons.Visible = false;
                pnlPaging.Visible = false;
            }
            else
            {
                pnlSearch.Visible = true;

                // filling the grid
                gvMyPersons.DataSource = dv;
                gvMyPersons.DataBind();
                gvMyPersons.Visible = true;

                // Paging is set up only after binding, once the view holds the rows to be paged.
                SetupPaging();
            }
        }

        protected override ListSource GetGridListSource()
        {
            // Each selected value, including any default selection, is passed on as is to narrow
            // the cached list.
            string strNWCG = ddlNWCGFilter.SelectedValue;
            string strOrg1 = ddlOrgFilter1.SelectedValue;
            string strOrg2 = ddlOrgFilter2.SelectedValue;
            string strOrg3 = ddlOrgFilter3.SelectedValue;
            string strOrg4 = ddlOrgFilter4.SelectedValue;
            string strOrg5 = ddlOrgFilter5.SelectedValue;

            return GetCacheFilteredList(MyListSource, strNWCG, strOrg1, strOrg2, strOrg3, strOrg4, strOrg5);
        }
        #endregion
    }
}
