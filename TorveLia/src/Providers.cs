/*
 * Exposes the "Provider" reference group under the title "Providers" and looks up a provider's
 * CodeID from its abbreviation.
 */
using System;
using System.Data;
using System.Web;

namespace TorveLia
{
    public class Providers : ReferenceGroup
    {
        public Providers()
    	{
    	}

        protected override string MyGroupName
        {
            get
            {
                return "Provider";
            }
        }

        public override string PageTitle
        {
            get
            {
                return "Providers";
            }
        }

        /// <summary>
        /// Null is treated as an empty code and quotes are doubled for the filter; the first
        /// matching row wins, and no match returns null.
        /// </summary>
        public string GetKeyForCode(string pcode)
        {
            string filt = "CodeAbbrev = '" + (pcode ?? "").Replace("'", "''") + "'";
            DataRow[] rows = GetDataTable().Select(filt);
            if (rows.Length > 0)
            {
                DataRow row = rows[0];
                return row["CodeID"].ToString();
            }
            return null;
        }    
    }
}
