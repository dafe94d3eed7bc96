// Report launcher helpers: filter lists and grids, person pickers, parameter cleaning, agency grid sorting and the Persons Qualified CSV.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace TorveLia
{
    public partial class wfReportsMain : BasePage
    {
        /// <summary>
        /// Column the grid asked to sort on, kept in ViewState across postbacks; an empty string
        /// means no sort.
        /// </summary>
        protected string GridViewSortExpression
        {
            get { return ViewState["GridViewSortExpression"] as string ?? ""; }
            set { ViewState["GridViewSortExpression"] = value; }
        }

        /// <summary>
        /// Current direction, either "ASC" or "DESC"; it defaults to "ASC" before the first sort.
        /// </summary>
        private string GridViewSortDirection
        {
            get { return ViewState["GridViewSortDirection"] as string ?? "ASC"; }
            set { ViewState["GridViewSortDirection"] = value; }
        }

        /// <summary>
        /// Column that was sorted last, which SortDataTable compares with the requested one to
        /// decide whether to flip the direction.
        /// </summary>
        private string GridViewSortedExpression
        {
            get { return ViewState["GridViewSortedExpression"] as string ?? ""; }
            set { ViewState["GridViewSortedExpression"] = value; }
        }

        /// <summary>
        /// Returns a view over the table, sorted by the requested column, and updates the sort
        /// state unless the call only comes from paging.
        /// </summary>
        protected object SortDataTable(DataTable dataTable, bool isPageIndexChanging)
        {
            DataView view = new DataView(dataTable);
            string expression = GridViewSortExpression;
            // With no requested column, the view keeps the table's order and the stored direction
            // is not touched.
            if (string.IsNullOrEmpty(expression))
                return view;
            if (!isPageIndexChanging)
            {
                // A repeated click toggles the direction and a new column starts at ASC. For
                // example, Name on the first click gives ASC, Name again gives DESC, Name a third
                // time gives ASC, then Date gives ASC. Paging skips this step, so the page keeps
                // its direction.
                GridViewSortDirection = expression == GridViewSortedExpression && GridViewSortDirection == "ASC" ? "DESC" : "ASC";
                GridViewSortedExpression = expression;
            }
            // The expression is used as a column name, so something like "Name DESC" is the
            // result.
            view.Sort = expression + " " + GridViewSortDirection;
            return view;
        }

        /// <summary>
        /// Returns the first CheckBox found, with cells searched left to right; a row without one
        /// gives null.
        /// </summary>
        private CheckBox getCheckBox(GridViewRow row)
        {
            foreach (TableCell cell in row.Cells)
            {
                CheckBox box = findCheckBox(cell);
                if (box != null)
                    return box;
            }
            return null;
        }

        private static CheckBox findCheckBox(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                // Tests the child itself before searching its descendants, so the search is
                // depth-first and the first match wins.
                CheckBox box = child as CheckBox ?? findCheckBox(child);
                if (box != null)
                    return box;
            }
            return null;
        }

        /// <summary>
        /// Collects the values of the selected items in list order; if nothing is selected, the
        /// list is empty.
        /// </summary>
        private ArrayList getList(ListBox lb)
        {
            ArrayList list = new ArrayList();
            foreach (ListItem item in lb.Items)
            {
                if (item.Selected)
                    list.Add(item.Value);
            }
            return list;
        }

        /// <summary>
        /// Compares counts only, so an empty list on an empty list box counts as all selected.
        /// </summary>
        private bool isAllSelected(ArrayList list, ListBox lb)
        {
            return list.Count == lb.Items.Count;
        }

        private string cleanOrgParam(DropDownList ddlOrg)
        {
            return cleanOrgParam(ddlOrg.SelectedValue);
        }

        /// <summary>
        /// Turns the WILDCARD selection into an empty string and passes any other ID through
        /// unchanged.
        /// </summary>
        private string cleanOrgParam(string orgId)
        {
            return orgId == WILDCARD ? "" : orgId;
        }

        /// <summary>
        /// Only these three groups are known; any other name throws an ArgumentException instead of
        /// binding an empty list.
        /// </summary>
        private DataView codeView(string codeGroup)
        {
            string listName;
            switch (codeGroup)
            {
                case "EmploymentStatus": listName = "EmploymentStatuses"; break;
                case "TeamCrew": listName = "TeamsCrews"; break;
                case "StandardLevel": listName = "StandardLevels"; break;
                default: throw new ArgumentException("Unknown code group " + codeGroup);
            }
            return GetCacheList(listName).GetDataView();
        }

        private void populateCodeLB(string codeGroup, ListBox lb)
        {
            lb.DataSource = codeView(codeGroup);
            lb.DataTextField = "AbbrDesc";
            lb.DataValueField = "CodeID";
            lb.DataBind();
        }

        private void populateCodeDDL(string codeGroup, DropDownList ddl)
        {
            ddl.DataSource = codeView(codeGroup);
            ddl.DataTextField = "AbbrDesc";
            ddl.DataValueField = "CodeID";
            ddl.DataBind();
            // The blank item is inserted after DataBind, because binding would otherwise clear it.
            // Being first, it is the default selection.
            ddl.Items.Insert(0, new ListItem("", ""));
        }

        private void populateJobs(GridView grid)
        {
            grid.DataSource = keyedView(GetCacheList("Jobs").GetDataTable(), "JobId", "JobHazardTitle ASC");
            grid.DataBind();
        }

        private void populateCourses(GridView grid)
        {
            grid.DataSource = keyedView(GetCacheList("Courses").GetDataTable(), "CourseId", "CourseCode ASC");
            grid.DataBind();
        }

        private void populateCourses(DropDownList ddl)
        {
            // A DropDownList reads its value through DataValueField, so this view uses the cached
            // table directly, without keyedView.
            ddl.DataSource = new DataView(GetCacheList("Courses").GetDataTable(), "", "CourseCode ASC", DataViewRowState.CurrentRows);
            ddl.DataTextField = "CourseHazardTitle";
            ddl.DataValueField = "CourseID";
            ddl.DataBind();
            ddl.Items.Insert(0, new ListItem("", ""));
        }

        private void populateScheduledCourses(GridView grid)
        {
            // A fresh ScheduledCourses object is used rather than a cached list, and a hide date
            // is applied only when the session holds one.
            ScheduledCourses courses = new ScheduledCourses();
            if (Session["ScheduledCourseHideDate"] != null)
                courses.HideBeforeDate = Session["ScheduledCourseHideDate"].ToString();
            grid.DataSource = keyedView(courses.GetDataTable(), "ScheduledCourseId", "StartDate DESC");
            grid.DataBind();
        }

        private void populateAgencies(GridView grid)
        {
            // Rebinding reuses the last column and direction chosen through SortDataTable, so the
            // agency grid keeps its sort. Before any sort, it falls back to AgencyName ASC.
            string sort = string.IsNullOrEmpty(GridViewSortedExpression) ? "AgencyName ASC" : GridViewSortedExpression + " " + GridViewSortDirection;
            grid.DataSource = keyedView(GetCacheList("Agencies").GetDataTable(), "AgencyId", sort);
            grid.DataBind();
        }

        // Mono's GridView keys DataKeys by the column's own spelling, so the key column is renamed to the one the code reads.
        private static DataView keyedView(DataTable table, string keyName, string sort)
        {
            // Copies the table so the cached table keeps its own column names.
            DataTable copy = table.Copy();
            // DataColumnCollection falls back to a case-insensitive match, so "JobId" finds a
            // column spelled "JobID" and renames it to "JobId".
            copy.Columns[keyName].ColumnName = keyName;
            return new DataView(copy, "", sort, DataViewRowState.CurrentRows);
        }

        private void populateWorkforceOrgPaths(DropDownList ddl)
        {
            DataTable orgs = GetCacheList("OrgNames").GetDataTable();
            string[] levelColumns = { "StateNWCGID", "OrgLevel1ID", "OrgLevel2ID", "OrgLevel3ID", "OrgLevel4ID", "OrgLevel5ID" };
            ddl.Items.Clear();
            // Each path row gives six level IDs and a combined ConcatLevelID, which becomes the
            // item's value.
            foreach (DataRowView path in GetOlaFilteredWorkForceOrgPaths())
            {
                // Each level ID becomes its org abbreviation, and the six results are joined with
                // semicolons.
                string text = string.Join(";", levelColumns.Select(c => orgAbbreviation(orgs, path[c].ToString())));
                ddl.Items.Add(new ListItem(text.Replace("(Placeholder)", ""), path["ConcatLevelID"].ToString()));
            }
        }

        /// <summary>
        /// Returns the Abbreviation for a numeric org ID, or the input unchanged if it is not an
        /// integer or no row matches.
        /// </summary>
        private static string orgAbbreviation(DataTable orgs, string orgId)
        {
            int id;
            if (!int.TryParse(orgId, out id))
                return orgId;
            // Only a parsed integer reaches the filter expression, formatted invariantly, as in
            // "OrgID = 42".
            DataRow[] rows = orgs.Select("OrgID = " + id.ToString(CultureInfo.InvariantCulture));
            return rows.Length > 0 ? rows[0]["Abbreviation"].ToString() : orgId;
        }

        private void populateWorkForceNeeds(GridView grid)
        {
            // The selected value must hold at least six comma-separated IDs; parts past the sixth
            // are ignored.
            string[] levels = ddlView12OrgPath.SelectedValue.Split(',');
            if (levels.Length < 6)
            {
                // An empty selection splits into a single part, so the grid is bound to null and
                // shows no rows.
                grid.DataSource = null;
                grid.DataBind();
                return;
            }
            Needs needs = new Needs();
            needs.StateNWCGID = levels[0];
            needs.OrgLevel1ID = levels[1];
            needs.OrgLevel2ID = levels[2];
            needs.OrgLevel3ID = levels[3];
            needs.OrgLevel4ID = levels[4];
            needs.OrgLevel5ID = levels[5];
            grid.DataSource = new DataView(needs.GetDataTable(), "", "JobHazardFunctionTitle ASC", DataViewRowState.CurrentRows);
            grid.DataBind();
        }

        /// <summary>
        /// Runs only while View2 is active. A click on the clear button empties the search box
        /// before the list is rebuilt.
        /// </summary>
        protected void filterPersons(object sender, EventArgs e)
        {
            if (mvFilter.GetActiveView() != View2)
                return;
            // The cast to object makes this a reference comparison with the button.
            if (sender == (object)btnClearSearch)
                txtSearchPersons.Text = "";
            fillPersonList(lbPersons, lbSelectedPersons, txtSearchPersons.Text, cbView2RossPersons.Checked,
                ddlStateNWCG, ddlOrgLevel1, ddlOrgLevel2, ddlOrgLevel3, ddlOrgLevel4, ddlOrgLevel5);
            lblTotalPersons.Text = lbPersons.Items.Count.ToString(CultureInfo.InvariantCulture);
            lblSelectedPersons.Text = lbSelectedPersons.Items.Count.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same as filterPersons for View8, except that the ROSS-only filter is always off.
        /// </summary>
        protected void filterView8Persons(object sender, EventArgs e)
        {
            if (mvFilter.GetActiveView() != View8)
                return;
            if (sender == (object)btnView8ClearSearch)
                txtView8SearchPersons.Text = "";
            fillPersonList(lbView8AvailablePersons, lbView8SelectedPersons, txtView8SearchPersons.Text, false,
                ddlView8StateNWCG, ddlView8Org1, ddlView8Org2, ddlView8Org3, ddlView8Org4, ddlView8Org5);
            lblView8TotalPersons.Text = lbView8AvailablePersons.Items.Count.ToString(CultureInfo.InvariantCulture);
            lblView8SelectedPersons.Text = lbView8SelectedPersons.Items.Count.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The sender picks which pair of list boxes and count labels is used; any sender other
        /// than the View8 button uses the View2 pair.
        /// </summary>
        protected void addPersons(object sender, EventArgs e)
        {
            if (sender == (object)btnView8AddPerson)
                movePersons(lbView8AvailablePersons, lbView8SelectedPersons, lblView8TotalPersons, lblView8SelectedPersons);
            else
                movePersons(lbPersons, lbSelectedPersons, lblTotalPersons, lblSelectedPersons);
        }

        protected void removePersons(object sender, EventArgs e)
        {
            if (sender == (object)btnView8RemovePerson)
                movePersons(lbView8SelectedPersons, lbView8AvailablePersons, lblView8SelectedPersons, lblView8TotalPersons);
            else
                movePersons(lbSelectedPersons, lbPersons, lblSelectedPersons, lblTotalPersons);
        }

        /// <summary>
        /// Moves the selected items from one list box to the other and refreshes both counts.
        /// </summary>
        private static void movePersons(ListBox from, ListBox to, Label fromCount, Label toCount)
        {
            // ToList takes a snapshot first, because removing items while enumerating the live
            // collection would fail.
            foreach (ListItem item in from.Items.Cast<ListItem>().Where(i => i.Selected).ToList())
            {
                from.Items.Remove(item);
                // Clears the selection so that moved items do not arrive selected in the target
                // box.
                item.Selected = false;
                to.Items.Add(item);
            }
            fromCount.Text = from.Items.Count.ToString(CultureInfo.InvariantCulture);
            toCount.Text = to.Items.Count.ToString(CultureInfo.InvariantCulture);
        }

        protected void ddlView16Courses_SelectedIndexChanged(object sender, EventArgs e)
        {
            int courseId;
            // The blank item does not parse, so selecting it loads nothing.
            if (int.TryParse(ddlView16Courses.SelectedValue, out courseId))
                populateHistoricalClasses(courseId);
        }

        /// <summary>
        /// Refills the available list from the cached person list for the chosen orgs, using ROSS
        /// and name filters, and leaves out anyone already in the selected box.
        /// </summary>
        private void fillPersonList(ListBox available, ListBox selected, string search, bool rossOnly,
            DropDownList ddlNWCG, DropDownList ddlOrg1, DropDownList ddlOrg2, DropDownList ddlOrg3, DropDownList ddlOrg4, DropDownList ddlOrg5)
        {
            // A blank org drop-down is sent as WILDCARD, which is the reverse of what
            // cleanOrgParam does.
            FilteredListSource persons = GetCacheFilteredList("MyPersons", orgFilterID(ddlNWCG), orgFilterID(ddlOrg1),
                orgFilterID(ddlOrg2), orgFilterID(ddlOrg3), orgFilterID(ddlOrg4), orgFilterID(ddlOrg5));
            List<string> filters = new List<string>();
            if (rossOnly)
                filters.Add("IsRossPerson = True");
            // A search that is only whitespace adds no name filter.
            if (!string.IsNullOrEmpty(search) && search.Trim().Length > 0)
                filters.Add("FullName LIKE '%" + escapeLikeValue(search.Trim()) + "%'");
            // With no filters, the RowFilter is empty and every person in the org list is shown,
            // sorted by name.
            DataView view = new DataView(persons.GetDataTable(), string.Join(" AND ", filters), "FullName ASC", DataViewRowState.CurrentRows);
            available.Items.Clear();
            foreach (DataRowView row in view)
            {
                string personId = row["PersonID"].ToString();
                // Skipping IDs that are already selected keeps a person from appearing in both
                // boxes.
                if (selected.Items.FindByValue(personId) == null)
                    available.Items.Add(new ListItem(row["FullName"].ToString(), personId));
            }
        }

        private static string orgFilterID(DropDownList ddl)
        {
            return string.IsNullOrEmpty(ddl.SelectedValue) ? WILDCARD : ddl.SelectedValue;
        }

        /// <summary>
        /// Brackets make the LIKE filter match [, ], % and * literally, and a doubled quote keeps
        /// an apostrophe inside the string literal. For example, "50%" becomes "50[%]" and "O'Neil"
        /// becomes "O''Neil".
        /// </summary>
        private static string escapeLikeValue(string value)
        {
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (c == '[' || c == ']' || c == '%' || c == '*')
                    sb.Append('[').Append(c).Append(']');
                else if (c == '\'')
                    sb.Append("''");
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Builds one CSV text with a row per person from the three person tables, each row
        /// preceded by its status and the matching job's columns.
        /// </summary>
        private string writePersonsQualifiedCSVFile(DataSet ds)
        {
            string[] personTables = { "PersonsQualified", "PersonsTraining", "PersonsSkill" };
            DataTable jobs = ds.Tables["Jobs"];
            List<string> personColumns = new List<string>();
            // The person columns are the union of all three tables' columns, in first-seen order,
            // with no duplicates.
            foreach (string tableName in personTables)
            {
                foreach (DataColumn column in ds.Tables[tableName].Columns)
                {
                    if (!personColumns.Contains(column.ColumnName))
                        personColumns.Add(column.ColumnName);
                }
            }
            // Job columns exclude any name already among the person columns and any Persons…Count
            // column.
            List<string> jobColumns = jobs.Columns.Cast<DataColumn>().Select(c => c.ColumnName)
                .Where(c => !personColumns.Contains(c) && !(c.StartsWith("Persons") && c.EndsWith("Count"))).ToList();

            // Starts with a byte order mark character ahead of the header row.
            StringBuilder csv = new StringBuilder("\uFEFF");
            csv.Append(string.Join(DELIMITER, new[] { "Status" }.Concat(jobColumns).Concat(personColumns).Select(csvValue))).Append("\r\n");
            foreach (string tableName in personTables)
            {
                DataTable persons = ds.Tables[tableName];
                // The status is the table name without "Persons": Qualified, Training or Skill.
                string status = tableName.Substring("Persons".Length);
                foreach (DataRow person in persons.Rows)
                {
                    // Finds the job by comparing JobID as text. With no match, the job columns are
                    // left blank.
                    DataRow job = jobs.Rows.Cast<DataRow>().FirstOrDefault(j => j["JobID"].ToString() == person["JobID"].ToString());
                    IEnumerable<string> values = new[] { status }
                        .Concat(jobColumns.Select(c => job == null ? "" : csvText(job[c])))
                        .Concat(personColumns.Select(c => persons.Columns.Contains(c) ? csvText(person[c]) : ""));
                    csv.Append(string.Join(DELIMITER, values.Select(csvValue))).Append("\r\n");
                }
            }
            return csv.ToString();
        }

        private static string csvText(object value)
        {
            // Null and DBNull both become an empty field.
            if (value == null || value == DBNull.Value)
                return "";
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                // A date at exactly midnight is written as a short date only; otherwise the full
                // date and time are written, both in the current culture.
                return date.TimeOfDay == TimeSpan.Zero ? date.ToShortDateString() : date.ToString();
            }
            return value.ToString();
        }

        private static string csvValue(string text)
        {
            // Only the first character of DELIMITER is checked. For example, say "hi" becomes "say
            // ""hi""" wrapped in quotes.
            if (text.IndexOfAny(new[] { DELIMITER[0], '"', '\r', '\n' }) < 0)
                return text;
            return "\"" + text.Replace("\"", "\"\"") + "\"";
        }
    }
}
