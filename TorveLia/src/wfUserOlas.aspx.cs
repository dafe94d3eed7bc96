/*
 * Lets an administrator pick a user from ddlUser and maintain that user's UserOlas rows in a paged
 * grid. Each row stores a state ID, five org-level IDs and a default flag. The list is cached per
 * selected user. After a successful insert or update, session filter slots "0" to "5" are loaded
 * from the default row's org levels. The org dropdowns in each row get tooltips from the cached
 * OrgFilters views, with '(Placeholder)' entries left out.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxControlToolkit;


namespace TorveLia
{
    public partial class wfUserOlas : OneGridPage
    {
        protected override string MyListSource { get { return "UserOlas"; } }
        protected override ItemEditor MyItemEditor
        {
            get
            {
                return new UserOla();
            }
        }
        protected override GridView MyGridView { get { return GridView1; } }
        protected override string MyKeyColumn { get { return "UserOlaID"; } }
        protected override string MySortColumn { get { return "NWCGAbbr"; } }
        protected override Panel MyPagingPanel { get { return pnlPaging; } }
        protected override LinkButton MyPrevious { get { return lnkPrevious; } }
        protected override LinkButton MyNext { get { return lnkNext; } }
        protected override DropDownList MyPageList { get { return ddlPage; } }
        protected override DropDownList MyPageSize { get { return ddlPageSize; } }
        protected override Label MyPages { get { return lblPages; } }

        /// <summary>
        /// On the first request, fills the user list and, when SessionUserID is not "0", selects
        /// that user and binds the grid. Focus then goes to the user list.
        /// </summary>
        protected override void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Users list = new Users();
                ddlUser.DataSource = list.GetDataView();
                ddlUser.DataBind();
 
                if (ddlUser.Items.Count > 0 && SessionUserID != "0")
                {
                    ddlUser.SelectedValue = SessionUserID;
                    // The handler ignores its arguments, so passing nulls simply rebinds the grid
                    // for the selected user.
                    ddlUser_Selected(null, null);
                }
                ddlUser.Focus();
            }
        }

        /// <summary>
        /// The grid's source is keyed by ddlUser.SelectedValue, so rebinding shows the newly chosen
        /// user's rows.
        /// </summary>
        protected void ddlUser_Selected(object sender, EventArgs e)
        {
            RefreshGrid();
        }

        /// <summary>
        /// Takes the state-level view from the cached OrgFilters and drops '(Placeholder)' rows
        /// before AddFilterToolTips uses it for the dropdown raising the event. The level 1 to 5
        /// handlers below repeat this with GetDataView1 to GetDataView5.
        /// </summary>
        protected void ddlNWCG_PreRender(object sender, EventArgs e) 
        {
            DropDownList ddl = (DropDownList)sender;
            OrgFilters list = (OrgFilters)GetCacheList("OrgFilters");
            DataView dv = list.GetDataView0();
            dv.RowFilter = "Abbreviation <> '(Placeholder)'";
            AddFilterToolTips(ddl, dv);
        }
        
        /// <summary>
        /// Same as ddlNWCG_PreRender, using the level 1 view.
        /// </summary>
        protected void ddlLevel1_PreRender(object sender, EventArgs e)
        {
            DropDownList ddl = (DropDownList)sender;
            OrgFilters list = (OrgFilters)GetCacheList("OrgFilters");
            DataView dv = list.GetDataView1();
            dv.RowFilter = "Abbreviation <> '(Placeholder)'";
            AddFilterToolTips(ddl, dv);
        }
        
        protected void ddlLevel2_PreRender(object sender, EventArgs e)
        {
            DropDownList ddl = (DropDownList)sender;
            OrgFilters list = (OrgFilters)GetCacheList("OrgFilters");
            DataView dv = list.GetDataView2();
            dv.RowFilter = "Abbreviation <> '(Placeholder)'";
            AddFilterToolTips(ddl, dv);
        }

        protected void ddlLevel3_PreRender(object sender, EventArgs e)
        {
            DropDownList ddl = (DropDownList)sender;
            OrgFilters list = (OrgFilters)GetCacheList("OrgFilters");
            DataView dv = list.GetDataView3();
            dv.RowFilter = "Abbreviation <> '(Placeholder)'";
            AddFilterToolTips(ddl, dv);
        }
        
        /// <summary>
        /// Same as ddlNWCG_PreRender, using the level 4 view.
        /// </summary>
        protected void ddlLevel4_PreRender(object sender, EventArgs e)
        {
            DropDownList ddl = (DropDownList)sender;
            OrgFilters list = (OrgFilters)GetCacheList("OrgFilters");
            DataView dv = list.GetDataView4();
            dv.RowFilter = "Abbreviation <> '(Placeholder)'";
            AddFilterToolTips(ddl, dv);
        }
        
        protected void ddlLevel5_PreRender(object sender, EventArgs e)
        {
            DropDownList ddl = (DropDownList)sender;
            OrgFilters list = (OrgFilters)GetCacheList("OrgFilters");
            DataView dv = list.GetDataView5();
            dv.RowFilter = "Abbreviation <> '(Placeholder)'";
            AddFilterToolTips(ddl, dv);
        }
        /// <summary>
        /// Prepares the insert footer. Its default box is pre-checked when the grid has no keys or
        /// its first key is -1, and focus goes to that box.
        /// </summary>
        protected override void SetupFooterRow()
        {
            base.SetupFooterRow();
            CheckBox opt = (CheckBox)GridView1.FooterRow.FindControl("optDefault");
            if (GridView1.DataKeys.Count == 0 || Convert.ToInt32(GridView1.DataKeys[0].Value) == -1) opt.Checked = true; // first row always default
            opt.Focus();
        }
        /// <summary>
        /// Inserts the footer row. On success, it hides the footer, rebinds, and then refreshes the
        /// session filters from the cached list's default row. On failure, it shows the message and
        /// the footer stays open.
        /// </summary>
        protected override void GridView1_RowInserting(Object sender, EventArgs e)
        {
            ItemEditor ed = MyItemEditor;
            GridViewRow gvr = MyGridView.FooterRow;
            SetProperties(ed, gvr);
            string msg = InsertRow(ed);
            if (msg == null)
            {
                MyGridView.ShowFooter = false;
                RefreshGrid();
                // This reads the same cached list that SetProperties marked with the new
                // DefaultID, so the filters follow the row just saved as default.
                UserOlas olas = (UserOlas)GetGridListSource();
                SetSessionFilterID("0", olas.DefaultOrgLevelID("StateNWCGID"));
                SetSessionFilterID("1", olas.DefaultOrgLevelID("OrgLevel1ID"));
                SetSessionFilterID("2", olas.DefaultOrgLevelID("OrgLevel2ID"));
                SetSessionFilterID("3", olas.DefaultOrgLevelID("OrgLevel3ID"));
                SetSessionFilterID("4", olas.DefaultOrgLevelID("OrgLevel4ID"));
                SetSessionFilterID("5", olas.DefaultOrgLevelID("OrgLevel5ID"));

            }
            else
            {
                CreateNotificationAlert(msg);
            }
        }
        /// <summary>
        /// After the base sets up the edit row, focus goes to that row's default box.
        /// </summary>
        protected override void SetupEditRow()
        {
            base.SetupEditRow();
            CheckBox opt = (CheckBox)MyGridView.Rows[MyGridView.EditIndex].FindControl("optDefault");
            opt.Focus();
        }
        /// <summary>
        /// Follows the same flow as inserting, except the item ID comes from the row's data key and
        /// success ends edit mode.
        /// </summary>
        protected override void GridView1_RowUpdating(Object sender, GridViewUpdateEventArgs e)
        {
            ItemEditor ed = MyItemEditor;
            ed.ItemID = MyGridView.DataKeys[e.RowIndex].Value.ToString();
            GridViewRow gvr = MyGridView.Rows[e.RowIndex];
            SetProperties(ed, gvr);
            string msg = UpdateRow(ed);
            if (msg == null)
            {
                MyGridView.EditIndex = -1;
                RefreshGrid();
                UserOlas olas = (UserOlas)GetGridListSource();
                SetSessionFilterID("0", olas.DefaultOrgLevelID("StateNWCGID"));
                SetSessionFilterID("1", olas.DefaultOrgLevelID("OrgLevel1ID"));
                SetSessionFilterID("2", olas.DefaultOrgLevelID("OrgLevel2ID"));
                SetSessionFilterID("3", olas.DefaultOrgLevelID("OrgLevel3ID"));
                SetSessionFilterID("4", olas.DefaultOrgLevelID("OrgLevel4ID"));
                SetSessionFilterID("5", olas.DefaultOrgLevelID("OrgLevel5ID"));
            }
            else
            {
                CreateNotificationAlert(msg);
            }
        }

        /// <summary>
        /// Copies the selected user and the six dropdown values from the row. When the default box
        /// is checked, ChangeDefault runs now, before InsertRow or UpdateRow, and the cached list's
        /// DefaultID is set to this item.
        /// </summary>
        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
            UserOla ed = (UserOla)ited;
            ed.UserID = ddlUser.SelectedValue;
            if (((CheckBox)gvr.FindControl("optDefault")).Checked)
            {
                ed.IsDefault = "true";
                ed.ChangeDefault();
                UserOlas olas = (UserOlas)GetGridListSource();
                olas.DefaultID = ed.ItemID;
            }
            else ed.IsDefault = "false";
            ed.StateNWCGID = ((DropDownList)gvr.FindControl("ddlNWCG")).SelectedValue;
            ed.OrgLevel1ID = ((DropDownList)gvr.FindControl("ddlLevel1")).SelectedValue;
            ed.OrgLevel2ID = ((DropDownList)gvr.FindControl("ddlLevel2")).SelectedValue;
            ed.OrgLevel3ID = ((DropDownList)gvr.FindControl("ddlLevel3")).SelectedValue;
            ed.OrgLevel4ID = ((DropDownList)gvr.FindControl("ddlLevel4")).SelectedValue;
            ed.OrgLevel5ID = ((DropDownList)gvr.FindControl("ddlLevel5")).SelectedValue;
            // The editor gets the cached OrgFilters together with the six selected IDs.
            ed.OrgObj = (OrgFilters)GetCacheList("OrgFilters");
        }

        protected override ListSource GetGridListSource() { return GetCacheDetailList("UserOlas", MyParentKey); }

        /// <summary>
        /// The cache key is the user chosen in the dropdown, not the session user, so each user's
        /// rows are cached separately.
        /// </summary>
        protected string MyParentKey { get { return ddlUser.SelectedValue; } }
    }
}
