/*
 * Exposes one person's ROSS-related record as string properties read from a DetailListSource table
 * named RossPersonData, keyed on PersonID. Every property goes through GetPropertyValue, which
 * reads one column from the single row returned. It yields null when the table has zero rows or
 * several. The three RossXName properties choose between the ROSS-side name columns and the local
 * name columns, based on the RegisteredNeverCreated flag.
 */
namespace TorveLia
{
    using System;

    public class RossPersonData : DetailListSource
    {
        /// <summary>
        /// These overrides give the DetailListSource base its source name, key column and master
        /// key parameter.
        /// </summary>
        protected override string MySourceName { get { return "RossPersonData"; } }
        protected override string MyKeyColumn { get { return "PersonID"; } }
        protected override string MyMasterKeyParameter { get { return "@PersonID"; } }
        public String LastName { get { return GetPropertyValue("LastName"); } }
        public String FirstName { get { return GetPropertyValue("FirstName"); } }
        public String MiddleName { get { return GetPropertyValue("MiddleName"); } }
        public String GUID { get { return GetPropertyValue("GUID"); } }
        public String RCID { get { return GetPropertyValue("ClearinghouseID"); } }
        /// <summary>
        /// Only the exact text "False" selects RossLastName; "True", null or any other value falls
        /// back to LastName, and the same rule applies to the first and middle names below.
        /// </summary>
        public String RossLastName { get { if (GetPropertyValue("RegisteredNeverCreated") == "False"){ return GetPropertyValue("RossLastName"); }  else{ return GetPropertyValue("LastName"); }} }
        public String RossFirstName { get { if (GetPropertyValue("RegisteredNeverCreated") == "False"){ return GetPropertyValue("RossFirstName"); }  else{ return GetPropertyValue("FirstName"); }} }
        public String RossMiddleName { get { if (GetPropertyValue("RegisteredNeverCreated") == "False"){ return GetPropertyValue("RossMiddleName"); }  else{ return GetPropertyValue("MiddleName"); }} }
        public String HomeDispatchID { get { return GetPropertyValue("HomeDispatchID"); } }
        public String HomeDispatchCode { get { return GetPropertyValue("HomeDispatchCode"); } }
        public String ProviderUnitID { get { return GetPropertyValue("ProviderUnitID"); } }
        public String ProviderUnitCode { get { return GetPropertyValue("ProviderUnitCode"); } }
        public String HasRossRecord { get { return GetPropertyValue("HasRossRecord"); } }
        public String NeedsRossUpdate { get { return GetPropertyValue("NeedsRossUpdate"); } }
        public String ReplaceRossQuals { get { return GetPropertyValue("ReplaceRossQuals"); } }
        public String EmploymentStatusCode { get { return GetPropertyValue("EmploymentStatusCode"); } }
        public String JetPortCode { get { return GetPropertyValue("JetPortCode"); } }
        public String FitnessLevelCode { get { return GetPropertyValue("FitnessLevelCode"); } }
        /// <summary>
        /// Unlike the other members, this one is a method that takes an id and delegates to the
        /// base GetItemDateValue.
        /// </summary>
        public String FitnessExpirationDate(String id) { return GetItemDateValue(id, "FitnessExpirationDate"); }
        public String WorkPhone1 { get { return GetPropertyValue("WorkPhone1"); } }
        public String WorkPhone2 { get { return GetPropertyValue("WorkPhone2"); } }
        public String CellPhone { get { return GetPropertyValue("CellPhone"); } }
        public String Pager { get { return GetPropertyValue("Pager"); } }
        public String Fax { get { return GetPropertyValue("Fax"); } }
        public String HomePhone { get { return GetPropertyValue("HomePhone"); } }
        public String Email { get { return GetPropertyValue("Email"); } }
        /// <summary>
        /// Gender reads the column named Sex.
        /// </summary>
        public String Gender { get { return GetPropertyValue("Sex"); } }
        public String PersonWeight { get { return GetPropertyValue("PersonWeight"); } }

        private String GetPropertyValue(String fld)
        {
            // The table is fetched again on each property access.
            System.Data.DataTable tbl = GetDataTable();

            // Requires exactly one row; for zero rows or several, every property returns null.
            if (tbl.Rows.Count == 1)
            {
                // A DBNull column converts to an empty string, so a null column value comes back
                // as "" rather than null; a column name not in the table throws.
                return tbl.Rows[0][fld].ToString();
            }
            else
            {
                return null;
            }
        }
    }
}
