/*
 * Shows the session user's UserOlas rows in a grid without paging controls and lets a radio button
 * in each row pick the default row. Choosing one saves the new default, marks it in the cached
 * list, copies that row's state and five org-level IDs into session filter slots "0" to "5", and
 * then redraws the grid.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace TorveLia
{
    public partial class wfDefaultOla : OneGridPage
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
        /// <summary>
        /// All paging members return null and SetupPaging below is empty, so the grid is shown
        /// without any paging controls.
        /// </summary>
        protected override Panel MyPagingPanel { get { return null; } }
        protected override LinkButton MyPrevious { get { return null; } }
        protected override LinkButton MyNext { get { return null; } }
        protected override DropDownList MyPageList { get { return null; } }
        protected override DropDownList MyPageSize { get { return null; } }
        protected override Label MyPages { get { return null; } }

        /// <summary>
        /// Left empty because this page never edits rows through the base editor; ChangeDefault
        /// builds and fills its own UserOla instead.
        /// </summary>
        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
        }

        protected void ChangeDefault(object sender, EventArgs e)
        {
            // Called from radio button group that indicates which is the default unit
            RadioButton opt = (RadioButton)sender;
            // Only a button that is now checked acts, so an event from a button being cleared
            // changes nothing.
            if (opt.Checked)
            {
                UserOla ed = new UserOla();
                // The radio button sits inside a grid row, so its NamingContainer is that row, and
                // the row's RowIndex selects the matching data key as the item ID.
                GridViewRow gvr = (GridViewRow)opt.NamingContainer;
                ed.ItemID = GridView1.DataKeys[gvr.RowIndex].Value.ToString();
                ed.UserID = SessionUserID;
                ed.IsDefault = "true";
                ed.ChangeDefault();
                // The cached list is updated in place so DefaultOrgLevelID reads the new default;
                // for example, slot "1" receives that row's OrgLevel1ID.
                UserOlas olas = (UserOlas)GetGridListSource();
                olas.DefaultID = ed.ItemID;
                SetSessionFilterID("0", olas.DefaultOrgLevelID("StateNWCGID"));
                SetSessionFilterID("1", olas.DefaultOrgLevelID("OrgLevel1ID"));
                SetSessionFilterID("2", olas.DefaultOrgLevelID("OrgLevel2ID"));
                SetSessionFilterID("3", olas.DefaultOrgLevelID("OrgLevel3ID"));
                SetSessionFilterID("4", olas.DefaultOrgLevelID("OrgLevel4ID"));
                SetSessionFilterID("5", olas.DefaultOrgLevelID("OrgLevel5ID"));
                RefreshGrid();
            }
        }

        protected override void SetupPaging() { }

        /// <summary>
        /// The list is cached per parent key, which here is always the session user.
        /// </summary>
        protected override ListSource GetGridListSource() { return GetCacheDetailList("UserOlas", MyParentKey); }

        protected string MyParentKey { get { return SessionUserID; } }

    }
}
