using System;
using System.Data;

namespace TorveLia
{
    /// <summary>
    /// A type to encapsulate the main purpose of this page.
    /// </summary>
	public class DispatchOrgs: ReferenceGroup
	{
        /// <summary>
        /// The abstract class requires this property.
        /// </summary>
		protected override string MyGroupName { get { return "Dispatch" ; } }
        /// <summary>
        /// The abstract class requires this property.
        /// </summary>
        public override string PageTitle { get { return "Home Dispatch Orgs"; } }

        /// <summary>
        /// Option method to get the primary key for a single record using the dispatch code.
        /// </summary>
        /// <param name="hdcode">Must be unique among rows.</param>
        /// <returns></returns>
        public string GetKeyForCode(string hdcode)
        {
            // Doubling single quotes keeps the code inside the Select filter literal, and null is
            // searched as empty. With repeated codes the first matching row wins; with no match
            // the method returns null.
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
