/*
 * Loads the experience prerequisites of one job, selected by @JobID, and adds a JobHazardTitle
 * column to each row.
 */
using System.Data;

namespace TorveLia
{
    /// <summary>
    /// The experience prerequisites of one job, titled by the prerequisite job.
    /// </summary>
    public class JobPrereqExperiences : DetailListSource
    {
        protected override string MySourceName
        {
            get { return "JobPrereqExperience"; }
        }
        protected override string MyKeyColumn
        {
            get { return "JobPrereqExperienceID"; }
        }
        protected override string MyMasterKeyParameter
        {
            get { return "@JobID"; }
        }

        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();

            dt.Columns.Add("JobHazardTitle", typeof(System.String));

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Uses the same "code - hazard - title" format as Job.FillRow, e.g. "FFT1 - W -
                // Boss"; JobPrereqExperience.FillRow refills this column for an edited row.
                dt.Rows[i]["JobHazardTitle"] = dt.Rows[i]["JobCode"] + " - "
                    + dt.Rows[i]["HazardAbbr"] + " - "
                    + dt.Rows[i]["Title"];
            }

            return dt;
        }
    }
}
