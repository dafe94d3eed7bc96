/*
 * Serves person rows from the "RossOrgs" source through the FilteredListSource base, keyed by
 * PersonID, and adds a FullNameTag column after each fetch. Reverse lookups turn a GUID or
 * ClearinghouseID into a PersonID and return "0" on no match. One-line accessors return a single
 * column for a given PersonID. SetReplaceRossQuals marks one row in the table returned by
 * GetDataTable.
 */
using System;
using System.Linq;
using System.Data;
using LORNEVO;
using SelraLin;

namespace TorveLia
{
    /// <summary>
    /// ROSS data for people, keyed by PersonID, with a FullNameTag column added when the data is
    /// fetched.
    /// </summary>
    public class PersonsRossData : FilteredListSource
    {
        protected override string MySourceName { get { return "RossOrgs"; } }
        /// <summary>
        /// PersonID is the column that GetItemPropertyValue and SetReplaceRossQuals filter on, so
        /// every id passed to the accessors must be a PersonID value.
        /// </summary>
        protected override string MyKeyColumn { get { return "PersonID"; } }
            
        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();
            // The FullNameTag accessor reads a column that exists only because this step runs
            // after the base fetch.
            AddFullNameTag(dt);        
            return dt;
        }

        /// <summary>
        /// Returns "0", not null, when no row has this GUID.
        /// </summary>
        public string GetPersonIDFromGUID(string guid)
        {
            // A null GUID becomes empty, and single quotes are doubled so the value stays inside
            // the quoted literal, e.g. "a'b" gives GUID = 'a''b'.
            string filt = "GUID = '" + (guid ?? "").Replace("'", "''") + "'";
            DataRow[] rows = GetDataTable().Select(filt);
            if (rows.Length > 0)
            {
                // If several rows share the GUID, the first row returned by Select is used.
                DataRow row = rows[0];
                return row["PersonID"].ToString();
            }
            else
            {
                return "0";
            }
        }
        /// <summary>
        /// Looks up by ClearinghouseID; "0" means no match.
        /// </summary>
        public string GetPersonIDFromRCID(string rcid)
        {
            // Uses the same null and quote handling as the GUID lookup, and compares
            // ClearinghouseID as quoted text.
            string filt = "ClearinghouseID = '" + (rcid ?? "").Replace("'", "''") + "'";
            DataRow[] rows = GetDataTable().Select(filt);
            if (rows.Length > 0)
            {
                DataRow row = rows[0];
                return row["PersonID"].ToString();
            }
            else
            {
                return "0";
            }
        }
        /// <summary>
        /// Each accessor returns the named column for the row with this PersonID. Some names differ
        /// from their columns: RCID reads ClearinghouseID and JetPortID reads PrimaryJetPortID.
        /// </summary>
        public string FullName(string id) { return GetItemPropertyValue(id, "FullName"); }
        public string FullNameTag(string id) { return GetItemPropertyValue(id, "FullNameTag"); }
        public string RCID(string id) { return GetItemPropertyValue(id, "ClearinghouseID"); }
        public string GUID(string id) { return GetItemPropertyValue(id, "GUID"); }
        public string HomeDispatchID(string id) { return GetItemPropertyValue(id, "HomeDispatchID"); }
        public string HomeDispatchCode(string id) { return GetItemPropertyValue(id, "HomeDispatchCode"); }
        public string ProviderUnitID(string id) { return GetItemPropertyValue(id, "ProviderUnitID"); }
        public string ProviderUnitCode(string id) { return GetItemPropertyValue(id, "ProviderUnitCode"); }
        public string HomeUnitID(string id) { return GetItemPropertyValue(id, "HomeUnitID"); }
        public string HomeUnitCode(string id) { return GetItemPropertyValue(id, "HomeUnitCode"); }
        public string EmploymentStatusID(string id) { return GetItemPropertyValue(id, "EmploymentStatusID"); }
        public string EmploymentStatusCode(string id) { return GetItemPropertyValue(id, "EmploymentStatusCode"); }
        public string JetPortID(string id) { return GetItemPropertyValue(id, "PrimaryJetPortID"); }
        public string JetPortCode(string id) { return GetItemPropertyValue(id, "JetPortCode"); }
        public string IsRossPerson(string id) { return GetItemPropertyValue(id, "IsRossPerson"); }
        public string HasRossRecord(string id) { return GetItemPropertyValue(id, "HasRossRecord"); }
        public string NeedsRossUpdate(string id) { return GetItemPropertyValue(id, "NeedsRossUpdate"); }
        public string ReplaceRossQuals(string id) { return GetItemPropertyValue(id, "ReplaceRossQuals"); }
        public string RossLastName(string id) { return GetItemPropertyValue(id, "RossLastName"); }
        public string RossFirstName(string id) { return GetItemPropertyValue(id, "RossFirstName"); }
        public string RossMiddleName(string id) { return GetItemPropertyValue(id, "RossMiddleName"); }    
        public string MarkedForDeletion(string id) { return GetItemPropertyValue(id, "MarkedForDeletion"); }

        /// <summary>
        /// Changes only the cached table row and does not persist anything. The id goes into the
        /// filter unquoted, so it must be numeric.
        /// </summary>
        public void SetReplaceRossQuals(string id)
        {
            // For example, id "42" gives the filter "PersonID = 42".
            string filt = MyKeyColumn + " = " + id;
            DataRow[] rows = GetDataTable().Select(filt);
            if (rows.Length > 0)
            {
                DataRow row = rows[0];
                // The value is stored as the text "True", so ReplaceRossQuals then returns "True"
                // for this id.
                row["ReplaceRossQuals"] = "True";
            }
        }
    }
}
