/*
 * Loads the currency rows of one maintained job, selected by @MaintainedJobID, and adds a
 * JobHazardTitle column to each.
 */
using System.Data;

namespace TorveLia
{
    /// <summary>
    /// The currencies of one maintained job, titled by the job that maintains it.
    /// </summary>
    public class JobCurrencies : DetailListSource
    {
        protected override string MySourceName
        {
            get { return "JobCurrencies"; }
        }
        protected override string MyKeyColumn
        {
            get { return "JobCurrencyID"; }
        }
        protected override string MyMasterKeyParameter
        {
            get { return "@MaintainedJobID"; }
        }

        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();

            dt.Columns.Add("JobHazardTitle", typeof(System.String));

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Uses the same "code - hazard - title" format as Job.FillRow, and it is the
                // column JobCurrency.FillRow refills after an edit. A null part becomes an empty
                // string, e.g. "FFT2 -  - Crew".
                dt.Rows[i]["JobHazardTitle"] = dt.Rows[i]["JobCode"] + " - "
                    + dt.Rows[i]["HazardAbbr"] + " - "
                    + dt.Rows[i]["Title"];
            }

            return dt;
        }
    }
}
