/*
 * Lists scheduled courses, passing a cutoff date to the source, and offers per-item lookups by
 * ScheduledCourseID. The constructor sets the cutoff to one month before now, and SetParameters
 * sends it as @HideBeforeDate. FetchDataTable extends the fetched rows with a course-hazard-title
 * label and a one-line description built from truncated fields. The lookup methods read single
 * columns, mostly through GetItemPropertyValue. The date lookups format with the current culture's
 * short date pattern.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using SelraLin;
using PELRENIX;

namespace TorveLia
{
    public class ScheduledCourses : ListSource
    {
        protected override string MySourceName
        {
            get { return "ScheduledCourses"; }
        }
        protected override string MyKeyColumn
        {
            get
            {
                return "ScheduledCourseID";
            }
        }

        protected string _HideBeforeDate;
        public string HideBeforeDate
        {
            // A value set here replaces the constructor's default. It is sent as DateTime, so it
            // must be date text.
            set { _HideBeforeDate = value; }
        }

        protected override List<Parameter> SetParameters()
        {
            List<Parameter> Params = new List<Parameter>();
            Params.Add(SetParam("@HideBeforeDate", DbType.DateTime, ParameterDirection.Input, _HideBeforeDate));
            return Params;
        }

        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();

            dt.Columns.Add("CourseHazardTitle", typeof(string));
            string desc;
            // sess is reset at the top of each pass, so a session number from one row never
            // appears on a later row that has none.
            string sess = "";
            dt.Columns.Add("FullDescription", typeof(string));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sess = "";
                dt.Rows[i]["CourseHazardTitle"] =
                        dt.Rows[i]["CourseCode"] + " - " +
                        dt.Rows[i]["HazardAbbr"] + " - " +
                        dt.Rows[i]["Title"];
                // Title is cut to its first 40 characters for the description only. The full title
                // stays in CourseHazardTitle.
                if (dt.Rows[i]["Title"].ToString().Length > 40)
                {
                    desc = dt.Rows[i]["Title"].ToString().Substring(0, 40);
                }
                else
                {
                    desc = dt.Rows[i]["Title"].ToString();
                }
                if (dt.Rows[i]["SessionNumber"].ToString() != "")
                {
                    sess = " " + dt.Rows[i]["SessionNumber"].ToString();
                }
                string loc;
                string inst;
                string Agency;
                // Facility, instructor and agency names are each cut to 25 characters. A DBNull
                // value becomes "" and leaves its slot empty.
                if (dt.Rows[i]["FacilityName"].ToString().Length > 25)
                {
                    loc = dt.Rows[i]["FacilityName"].ToString().Substring(0, 25);
                }
                else
                {
                    loc = dt.Rows[i]["FacilityName"].ToString();
                }
                if (dt.Rows[i]["InstructorName"].ToString().Length > 25)
                {
                    inst = dt.Rows[i]["InstructorName"].ToString().Substring(0, 25);
                }
                else
                {
                    inst = dt.Rows[i]["InstructorName"].ToString();
                }
                if (dt.Rows[i]["Agency"].ToString().Length > 25)
                {
                    Agency = dt.Rows[i]["Agency"].ToString().Substring(0, 25);
                }
                else
                {
                    Agency = dt.Rows[i]["Agency"].ToString();
                }

                // The layout is code, title, optional session, dates, place, instructor and
                // agency. For example, code "C1", title "Safety" and session "2" give "C1 Safety
                // 2; on <start> - <end>; at <place>; by <name>; <agency>". StartDate and EndDate
                // must be non-null, or the DateTime casts throw.
                dt.Rows[i]["FullDescription"] =
                        dt.Rows[i]["CourseCode"] + " " + desc + sess + "; " +
                        "on " + ((DateTime)dt.Rows[i]["StartDate"]).ToShortDateString() + " - " +
                        ((DateTime)dt.Rows[i]["EndDate"]).ToShortDateString() + "; at " +
                        loc + "; " +
                        "by " + inst + "; " +
                        Agency;
            }

            
            return dt;
        }
        public string CourseID(string id)
        {
            return GetItemPropertyValue(id, "CourseID");
        }
        public string CourseHazardTitle(string id)
        {
            return GetItemPropertyValue(id, "CourseHazardTitle");
        }
        public string StartDate(string id)
        {
            // The id goes into the filter text, so it must be numeric. With no matching row,
            // Rows[0] throws IndexOutOfRangeException.
            string filter = "ScheduledCourseID = " + id;
            DataRow[] Rows = GetDataTable().Select(filter);
            DataRow row = Rows[0];
            return ((DateTime)row["StartDate"]).ToShortDateString();
        }
        public string EndDate(string id)
        {
            string filter = "ScheduledCourseID = " + id;
            DataRow[] Rows = GetDataTable().Select(filter);
            DataRow row = Rows[0];
            return ((DateTime)row["EndDate"]).ToShortDateString();
        }
        public string InstructorID(string id)
        {
            return GetItemPropertyValue(id, "InstructorID");
        }
        public string InstructorName(string id)
        {
            return GetItemPropertyValue(id, "InstructorName");
        }
        public string Hours(string id)
        {
            // An empty value is returned as "". Otherwise the text is parsed with the current
            // culture and shown with at most one decimal, so 7.56 gives "7.6" and 7.0 gives "7".
            string val = GetItemPropertyValue(id, "Hours");
            if (val == "")
            {
                return "";
            }
            else
            {
                double retval = double.Parse(val);
                return String.Format("{0:#.#}", retval);
            }
        }
        public string LocationID(string id)
        {
            return GetItemPropertyValue(id, "LocationID");
        }
        public string FacilityName(string id)
        {
            return GetItemPropertyValue(id, "FacilityName");
        }
        public string AgencyID(string id)
        {
            return GetItemPropertyValue(id, "AgencyID");
        }
        public string AgencyName(string id)
        {
            return GetItemPropertyValue(id, "Agency");
        }
        public string StudentCount(string id)
        {
            return GetItemPropertyValue(id, "StudentCount");
        }
        public string Size(string id)
        {
            return GetItemPropertyValue(id, "Size");
        }
        public ScheduledCourses()
        {
            // AddMonths keeps the date valid, so a run on the 31st lands on the last day of a
            // shorter previous month. ToShortDateString then drops the time of day.
            DateTime hideDate = DateTime.Now;
            hideDate = hideDate.AddMonths(-1);  // default: hide last month and before
            _HideBeforeDate = hideDate.ToShortDateString();

        }
    }
}
