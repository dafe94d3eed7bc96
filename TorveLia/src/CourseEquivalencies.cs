/*
 * Loads the course equivalency list and builds the save parameters for one equivalency, which
 * pairs a course with an equivalent course at a standard level. CourseEquivalencies takes the
 * table from its base source and appends two display columns, one for each side of the pairing.
 * CourseEquivalency collects its field values as strings through setters. It hands them to the
 * base editor as typed stored-procedure parameters, followed by two output parameters.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using SelraLin;
using PELRENIX;

namespace TorveLia
{
    public class CourseEquivalencies : ListSource
    {
        protected override string MySourceName
        {
            get { return "CourseEquivalencies"; }
        }
        protected override string MyKeyColumn
        {
            get
            {
                return "CourseEquivalencyID";
            }
        }
        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();
            // Both columns are added before the loop fills them. The base table must already hold
            // CourseCode, HazardCode, Title and their Equivalent counterparts, or the row indexers
            // below throw ArgumentException.
            dt.Columns.Add("CourseHazardTitle1", typeof(string));
            dt.Columns.Add("CourseHazardTitle2", typeof(string));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each side joins code, hazard code and title with " - ": CourseCode "A1",
                // HazardCode "H" and Title "Intro" give "A1 - H - Intro". A DBNull part becomes an
                // empty string in the join.
                dt.Rows[i]["CourseHazardTitle1"] =
                    dt.Rows[i]["CourseCode"] + " - " + dt.Rows[i]["HazardCode"] + " - " +
                    dt.Rows[i]["Title"];
                dt.Rows[i]["CourseHazardTitle2"] =
                    dt.Rows[i]["EquivalentCourseCode"] + " - " + dt.Rows[i]["EquivalentHazardCode"] + " - " +
                    dt.Rows[i]["EquivalentTitle"];
            }

            return dt;
        }
    }
    public class CourseEquivalency : ItemEditor
    {
        private string _CourseID;
        private string _EquivalentCourseID;
        private string _StandardLevelID;

        protected override string MySourceName
        {
            get { return "CourseEquivalencies"; }
        }
        protected override string MyIDParameter
        {
            get { return "@CourseEquivalencyID"; }
        }
        public string CourseID
        {
            get { return _CourseID; }
            set { _CourseID = value; }
        }
        public string EquivalentCourseID
        {
            set { _EquivalentCourseID = value; }
        }
        public string StandardLevelID
        {
            set { _StandardLevelID = value; }
        }
        protected override List<Parameter> SetUpdateParameters()
        {
            List<Parameter> Params = new List<Parameter>();
            // Every ID is sent as a string tagged Int32, so the setters must receive numeric text.
            Params.Add(SetParam("@CourseEquivalencyID", DbType.Int32, ParameterDirection.Input, _ItemID));
            Params.Add(SetParam("@CourseID", DbType.Int32, ParameterDirection.Input, _CourseID));
            Params.Add(SetParam("@EquivalentCourseID", DbType.Int32, ParameterDirection.Input, _EquivalentCourseID));
            Params.Add(SetParam("@StandardLevelID", DbType.Int32, ParameterDirection.Input, _StandardLevelID));

            Params.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            Params.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return Params;
        }

        public override void FillRow(DataRow row)
        {

        }
    }
}
