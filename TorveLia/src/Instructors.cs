/*
 * Lists instructors from the "Instructors" source, keyed by InstructorID, and adds a computed
 * FullName column to each fetched table. GetExtraView returns the list for binding. When a given
 * ID is not in the list, it returns a copy with one extra row for that ID and name, leaving the
 * table from GetDataTable unchanged. Single-column accessors read values by ID, and most turn an
 * empty value into null.
 */
using System.Data;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using SelraLin;

namespace TorveLia
{
    /// <summary>
    /// Summary description for Instructors
    /// </summary>
    public class Instructors : ListSource
	{
        protected override string MySourceName { get { return "Instructors"; } }
        protected override string MyKeyColumn { get { return "InstructorID"; } }

        #region // Internal properties //
        protected override DataTable FetchDataTable()
        {
            // FullName is computed here rather than in the query. DBNull parts concatenate as
            // empty text, so last name X, first name Y and no middle initial give "X, Y ".
            DataTable result = base.FetchDataTable();
            result.Columns.Add("FullName",typeof(string));
            for (int r = 0; r < result.Rows.Count; r++)
            {
                result.Rows[r]["FullName"] = result.Rows[r]["LastName"] + ", "
                    + result.Rows[r]["FirstName"] + " " + result.Rows[r]["MiddleInitial"];
            }

            return result;
        }
        #endregion

        #region // Special methods //
        public virtual DataView GetExtraView(string id, string nam)
        {
            // An empty ID and an ID already in the list both return the unchanged view.
            if (id == "")
            { return GetDataTable().DefaultView; }
            else if (FoundID(id)) { return GetDataTable().DefaultView; }
            else
            {
                // Working on a copy keeps the added row out of the source table.
                DataTable dt = GetDataTable().Copy();
                DataRow row = dt.NewRow();
                row["InstructorID"] = id;
                row["FullName"] = nam;

                dt.Rows.Add(row);
                return dt.DefaultView;
            }
        }
        private bool FoundID(string id)
        {
            DataTable dt = GetDataTable();
            // The ID goes into the filter expression unquoted, so it must be numeric text for
            // Select to parse it.
            string expression = "InstructorID = " + id;
            DataRow[] foundRows = dt.Select(expression);

            if (foundRows != null && foundRows.Length > 0) return true;
            else return false;
        }
        #endregion

        #region // Properties //
        public string LastName(string id)
        {
            return GetItemPropertyValue(id, "LastName");
        }
        public string FullName(string id)
        {
            return GetItemPropertyValue(id, "FullName");
        }
        /// <summary>
        /// An empty column value comes back as null, which matches Instructor's setters that keep
        /// unset fields null.
        /// </summary>
        public string AgencyID(string id)
        {
            string result = GetItemPropertyValue(id, "AgencyID");
            if (result != "") return result;
            else return null;
        }
        public string Agency(string id)
        {
            string result = GetItemPropertyValue(id, "Agency");
            if (result != "") return result;
            else return null;
        }
        public string WorkPhone(string id)
        {
            string result = GetItemPropertyValue(id, "WorkPhone");
            if (result != "") return result;
            else return null;
        }
        public string CellPhone(string id)
        {
            string result = GetItemPropertyValue(id, "CellPhone");
            if (result != "") return result;
            else return null;
        }
        public string Fax(string id)
        {
            string result = GetItemPropertyValue(id, "Fax");
            if (result != "") return result;
            else return null;
        }
        public string Email(string id)
        {
            string result = GetItemPropertyValue(id, "Email");
            if (result != "") return result;
            else return null;
        }
        #endregion
    }
}
