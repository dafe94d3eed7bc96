using System;
using System.Data;

namespace TorveLia
{
    /// <summary>
    /// A type to encapsulate the main purpose of this page.
    /// </summary>
    public class HomeUnits : ReferenceGroup
    {
        /// <summary>
        /// The abstract class requires this property.
        /// </summary>
        protected override string MyGroupName
        {
            get { return "HomeUnit"; }
        }
        /// <summary>
        /// The abstract class requires this property.
        /// </summary>
        public override string PageTitle
        {
            get { return "Home Units"; }
        }

        /// <summary>
        /// Option method to get the primary key for a single record using the "home unit" code.
        /// </summary>
        /// <param name="hdcode">Must be unique among rows.</param>
        /// <returns></returns>
        public string GetKeyForCode(string hdcode)
        {
            // Single quotes are doubled so the code can sit inside the DataTable.Select string
            // literal, and a null code is searched as empty. If codes repeat, only the first match
            // is returned; if none match, null is returned.
            string Select = "CodeAbbrev = '" + (hdcode ?? "").Replace("'", "''") + "'";
            DataRow[] rows = this.GetDataTable().Select(Select);
            if (rows.Length > 0)
            {
                DataRow r = rows[0];
                return r["CodeID"].ToString();
            }
            else
                return null;
        }
    }
}
