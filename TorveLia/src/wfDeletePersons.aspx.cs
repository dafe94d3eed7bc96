/*
 * Lets a user pick persons and delete them in bulk. The NWCG drop-down and five org drop-downs
 * select a cached 'EligibleTransferPersons' list, an optional name search narrows it further, and
 * the result fills lstFiltered. Highlighted entries move to lstSelected, and every refresh strips
 * entries already in lstSelected from lstFiltered. btnDelete_Click deletes each selected person
 * through PersonDetails, gathers the failures into one alert, and empties the selection.
 */
using LORNEVO;
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Web.UI.WebControls;

namespace TorveLia
{
    public partial class wfDeletePersons : BasePage
    {
        /// <summary>
        /// Overrides that hand this page's filter drop-downs to BasePage.
        /// </summary>
        protected override DropDownList MyNWCGFilter
        { get { return ddlNWCGFilter; } }
        protected override DropDownList MyOrgFilter1
        { get { return ddlOrgFilter1; } }
        protected override DropDownList MyOrgFilter2
        { get { return ddlOrgFilter2; } }
        protected override DropDownList MyOrgFilter3
        { get { return ddlOrgFilter3; } }
        protected override DropDownList MyOrgFilter4
        { get { return ddlOrgFilter4; } }
        protected override DropDownList MyOrgFilter5
        { get { return ddlOrgFilter5; } }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Runs on the first request only, with RemoveAllLists called before
                // SetupOrgFilters.
                RemoveAllLists();
                SetupOrgFilters();
                ( (Label) Master.FindControl("lblPageTitle") ).Text = Page.Title;
            }
        }

        protected override void FinishFiltering()
        {
            lstFiltered.Focus();
        }

        /// <summary>
        /// BasePage hook that rebuilds lstFiltered from the cache using the current filter values.
        /// </summary>
        protected override void ApplyOrgFilter()
        {
            RefreshFilteredPersonsList();
        }

        protected override void ClearFilteredValues()
        {
            lstFiltered.Items.Clear();
        }

        protected void searchPersons(Object sender, EventArgs e)
        {
            // An empty box clears the filter. Otherwise names containing the text match; for
            // example, O'Ha% becomes (FullName LIKE '%O''Ha[%]%').
            if (String.IsNullOrEmpty(txtSearchPersons.Text))
                FilterExpression = null;
            else
                FilterExpression = String.Format("(FullName LIKE '%{0}%') ", EscapeLikeValue(txtSearchPersons.Text));
            RefreshFilteredPersonsList();
        }

        private static string EscapeLikeValue(string value)
        {
            // Escapes text for DataView RowFilter syntax. Wildcard and bracket characters are
            // wrapped in brackets so they match literally, and a single quote is doubled so it
            // cannot end the string literal.
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '[':
                    case ']':
                    case '%':
                    case '*':
                        sb.Append('[').Append(c).Append(']');
                        break;
                    case '\'':
                        sb.Append("''");
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        protected void clearSearch(Object sender, EventArgs e)
        {
            txtSearchPersons.Text = "";
            FilterExpression = null;
            RefreshFilteredPersonsList();
        }

        protected void btnSelectAllFiltered_Click(object sender, EventArgs e)
        {
            SelectAllInListBox(lstFiltered);
        }

        protected void btnAddPerson_Click(object sender, EventArgs e)
        {
            EligibleTransferPersons ep = (EligibleTransferPersons)GetIqsPersonsUpdates();
            string other = "";
            ArrayList al = new ArrayList();
            // Move highlighted items from the lstFiltered to the lstSelected for transfer
            foreach (ListItem item in lstFiltered.Items)
            {
                if (item.Selected)
                {
                    string value = item.Value;
                    // The same ListItem object is added to lstSelected, keeping its Selected flag
                    // until the loop below clears it.
                    lstSelected.Items.Add(item);
                    al.Add(item);
                }
            }

            // Selected items are collected first and removed in this second loop, because removing
            // from lstFiltered.Items while enumerating it would break the foreach.
            foreach (ListItem item in al)
            {
                lstFiltered.Items.Remove(item);
            }

            // Clears highlighting in lstSelected, including the items just moved.
            foreach (ListItem item in lstSelected.Items)
            {
                item.Selected = false; // Unselect
            }
            if (other != "")
                CreateNotificationAlert(other);
        }

        protected void btnSelectAllSelected_Click(object sender, EventArgs e)
        {
            SelectAllInListBox(lstSelected);
        }

        protected void btnRemoveSelected_Click(object sender, EventArgs e)
        {
            ArrayList al = new ArrayList();
            // Move highlighted items from the lstSelected back to the lstFiltered.
            foreach (ListItem item in lstSelected.Items)
            {
                if (item.Selected)
                {
                    al.Add(item);
                }
            }
            foreach (ListItem item in al)
            {
                lstSelected.Items.Remove(item);
            }
            // Rebinding lstFiltered from the cache brings the removed persons back if they still
            // match the filters and search.
            ApplyOrgFilter();
        }

        private void SelectAllInListBox(ListBox lst)
        {
            foreach (ListItem item in lst.Items)
            {
                item.Selected = true; // Select
            }
        }

        private void RefreshFilteredPersonsList()
        {
            FilteredListSource fls = GetIqsPersonsUpdates();
                               
            DataView dv = fls.GetDataView();
            dv.Sort = "FullName ASC";
            // A null FilterExpression shows every person in the filtered cache list.
            dv.RowFilter = FilterExpression;
            lstFiltered.DataSource = dv;
            lstFiltered.DataBind();

            // Needed after each rebind, because binding refills lstFiltered with everyone who
            // matches, including persons already chosen.
            RemoveSelectedPersonsFromFilteredList();
        }

        private FilteredListSource GetIqsPersonsUpdates()
        {
            string source = "EligibleTransferPersons";
            string nwcg = ddlNWCGFilter.SelectedValue;
            string org1 = ddlOrgFilter1.SelectedValue;
            string org2 = ddlOrgFilter2.SelectedValue;
            string org3 = ddlOrgFilter3.SelectedValue;
            string org4 = ddlOrgFilter4.SelectedValue;
            string org5 = ddlOrgFilter5.SelectedValue;
            // The cached list is chosen by the source name together with the current values of all
            // six drop-downs.
            return GetCacheFilteredList(source, nwcg, org1, org2, org3, org4, org5);
        }

        private void RemoveSelectedPersonsFromFilteredList()
        {
            // Don't re-list things already selected
            foreach (ListItem item in lstSelected.Items)
            {
                // ListItemCollection.Contains compares items by text and value, so freshly bound
                // items match the ones moved earlier.
                if (lstFiltered.Items.Contains(item))
                {
                    lstFiltered.Items.Remove(item);
                }
            }
        }

        protected void FlagPendingUpdates(ListBox lst, DataView dv)
        {
            // Decorate the list items that are pending NWCG network sync.
            for (int i = 0; i < dv.Count; i++)
            {
                // Relies on lst.Items and the dv rows being in the same order, item i for row i.
                if (!String.IsNullOrEmpty(dv[i]["PendingRossUpdate"].ToString()))
                    lst.Items[i].Attributes.Add("style", "color:red"); // Red Text 
            }
        }

        protected void lstFiltered_PreRender(object sender, EventArgs e)
        {
            if (lstFiltered.Items.Count > 0)
            {
                FilteredListSource fls = GetIqsPersonsUpdates();
                DataView dv = fls.GetDataView();
            }
        }

        protected void btnDelete_Click(object sender, EventArgs e)
        {
            string other = "";
            foreach (ListItem item in lstSelected.Items)
            {
                PersonDetails pd = new PersonDetails();
                pd.Delete(item.Value);
                // Any ReturnCode other than 1 counts as a failure, and the loop carries on with
                // the remaining persons.
                if (pd.ReturnCode != 1)
                    other = other + item.Text + ": " + pd.ErrorMessage + "  ";
            }
            // Cleared whether or not every delete succeeded, so persons that failed must be
            // selected again to retry.
            lstSelected.Items.Clear();
            if (other != "")
                CreateNotificationAlert("Not all persons were deleted:  " + other);
        }

    }
}
