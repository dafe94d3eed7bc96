/*
 * Loads the course prerequisites of one job, selected by @JobID, and adds a CourseHazardTitle
 * column to each row.
 */
using System.Data;

namespace TorveLia
{
    /// <summary>
    /// The course prerequisites of one job, titled by the course.
    /// </summary>
    public class JobPrereqCourses : DetailListSource
    {
        protected override string MySourceName
        {
            get { return "JobPrereqCourse"; }
        }
        protected override string MyKeyColumn
        {
            get { return "JobPrereqCourseID"; }
        }
        protected override string MyMasterKeyParameter
        {
            get { return "@JobID"; }
        }

        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();

            dt.Columns.Add("CourseHazardTitle", typeof(System.String));

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Joins code, hazard and title with " - ", so "S-130", "W" and "Basic" give "S-130
                // - W - Basic"; JobPrereqCourse.FillRow fills the same column after an edit.
                dt.Rows[i]["CourseHazardTitle"] = dt.Rows[i]["CourseCode"] + " - "
                    + dt.Rows[i]["HazardAbbr"] + " - "
                    + dt.Rows[i]["Title"];
            }

            return dt;
        }
    }
}
