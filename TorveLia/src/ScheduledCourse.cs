/*
 * Holds the field values of one scheduled course, turns them into the parameter list for saving,
 * and copies them into a DataRow for display. Callers set the fields as strings. They also set the
 * Courses, TrainingLocations and Agencies lookups that FillRow uses to fill the derived name
 * columns. Required fields are always sent and written. Optional ones are skipped while null, and
 * their setters treat an empty string as not given. SetUpdateParameters and FillRow read the same
 * private fields, so both reflect whatever the setters last stored.
 */
using System;
using System.Data;
using System.Collections.Generic;
using SelraLin;
using PELRENIX;

namespace TorveLia
{
    public class ScheduledCourse : ItemEditor
    {
        protected override string MySourceName
        {
            get { return "ScheduledCourses"; }
        }
        protected override string MyIDParameter
        {
            get { return "@ScheduledCourseID"; }
        }
        /// <summary>
        /// CourseID is the only field with a getter. The rest are write-only and are read back only
        /// through the parameter list and FillRow.
        /// </summary>
        private string _CourseID;
        public string CourseID
        {
            get { return _CourseID; }
            set { _CourseID = value; }
        }
        /// <summary>
        /// Unlike the optional fields below, SessionNumber keeps an empty string, which is then
        /// sent and written as "". Only null leaves it out.
        /// </summary>
        private string _SessionNumber;
        public string SessionNumber
        {
            set { _SessionNumber = value; }
        }
        private string _StartDate;
        public string StartDate
        {
            set { _StartDate = value; }
        }
        private string _EndDate;
        public string EndDate
        {
            set { _EndDate = value; }
        }
        private string _LocationID;
        public string LocationID
        {
            set { _LocationID = value; }
        }
        /// <summary>
        /// Each optional field starts null. The setter drops "", so a blank input never overwrites
        /// a stored value and never creates an empty parameter.
        /// </summary>
        private string _Size = null;
        public string Size
        {
            set { if (value != "") _Size = value; }
        }
        private string _AgencyID = null;
        public string AgencyID
        {
            set { if (value != "") _AgencyID = value; }
        }
        private string _StartTime = null;
        public string StartTime
        {
            set { if (value != "") _StartTime = value; }
        }
        private string _EndTime = null;
        public string EndTime
        {
            set { if (value != "") _EndTime = value; }
        }
        private string _Hours = null;
        public string Hours
        {
            set { if (value != "") _Hours = value; }
        }
        private string _Tuition = null;
        public string Tuition
        {
            set { if (value != "") _Tuition = value; }
        }
        private string _Priority = null;
        public string Priority
        {
            set { if (value != "") _Priority = value; }
        }
        private string _Comments = null;
        public string Comments
        {
            set { if (value != "") _Comments = value; }
        }
        private string _NominationDueDate = null;
        public string NominationDueDate
        {
            set { if (value != "") _NominationDueDate = value; }
        }
        private string _TotalTrainingCosts = null;
        public string TotalTrainingCosts
        {
            set { if (value != "") _TotalTrainingCosts = value; }
        }

        /// <summary>
        /// These lookups are used only by FillRow. Courses and TrainingLocations are used whenever
        /// it runs; Agencies is used only when an agency ID is set.
        /// </summary>
        private Courses _Courses;
        public Courses CoursesObj
        {
            set { _Courses = value; }
        }
        private TrainingLocations _Locations;
        public TrainingLocations LocationsObj
        {
            set { _Locations = value; }
        }
        private Agencies _Agencies;
        public Agencies AgenciesObj
        {
            set { _Agencies = value; }
        }
        protected override List<Parameter> SetUpdateParameters()
        {
            List<Parameter> Params = new List<Parameter>();
            // ID, course, dates and location are always added, so they must hold text that fits
            // their DbType. That means numbers for the Int32 IDs and dates for StartDate and
            // EndDate.
            Params.Add(SetParam("@ScheduledCourseID", DbType.Int32, ParameterDirection.Input, _ItemID));
            Params.Add(SetParam("@CourseID", DbType.Int32, ParameterDirection.Input, _CourseID));
            // SessionNumber is checked for null only, so an empty session number is still sent as
            // an empty string.
            if (_SessionNumber != null)
                Params.Add(SetParam("@SessionNumber", DbType.String, ParameterDirection.Input, _SessionNumber));
            Params.Add(SetParam("@StartDate", DbType.DateTime, ParameterDirection.Input, _StartDate));
            Params.Add(SetParam("@EndDate", DbType.DateTime, ParameterDirection.Input, _EndDate));
            Params.Add(SetParam("@LocationID", DbType.Int32, ParameterDirection.Input, _LocationID));
            if (_Size != null) Params.Add(SetParam("@Size", DbType.Int32, ParameterDirection.Input, _Size));
            if (_AgencyID != null) Params.Add(SetParam("@AgencyID", DbType.Int32, ParameterDirection.Input, _AgencyID));
            if (_StartTime != null) Params.Add(SetParam("@StartTime", DbType.String, ParameterDirection.Input, _StartTime));
            if (_EndTime != null) Params.Add(SetParam("@EndTime", DbType.String, ParameterDirection.Input, _EndTime));
            // Hours and Tuition go as Double while TotalTrainingCosts goes as Decimal. StartTime
            // and EndTime stay plain strings.
            if (_Hours != null) Params.Add(SetParam("@Hours", DbType.Double, ParameterDirection.Input, _Hours));
            if (_Tuition != null) Params.Add(SetParam("@Tuition", DbType.Double, ParameterDirection.Input, _Tuition));
            if (_Priority != null) Params.Add(SetParam("@Priority", DbType.Int32, ParameterDirection.Input, _Priority));
            if (_Comments != null) Params.Add(SetParam("@Comments", DbType.String, ParameterDirection.Input, _Comments));
            if (_NominationDueDate != null)
            {
                Params.Add(SetParam("@NominationDueDate", DbType.DateTime, ParameterDirection.Input, _NominationDueDate));
            }
            if (_TotalTrainingCosts != null)
            {
                Params.Add(SetParam("@TotalTrainingCosts", DbType.Decimal, ParameterDirection.Input, _TotalTrainingCosts));
            }

            // The return value and message outputs are added last, after every input.
            Params.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            Params.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return Params;
        }

        public override void FillRow(DataRow row)
        {
            // The derived columns come from lookups keyed by the same IDs. CoursesObj and
            // LocationsObj must be set before FillRow, or these calls throw
            // NullReferenceException.
            row["CourseID"] = _CourseID;
            row["CourseCode"] = _Courses.CourseCode(_CourseID);
            row["HazardAbbr"] = _Courses.HazardAbbr(_CourseID);
            row["Title"] = _Courses.Title(_CourseID);
            row["CourseHazardTitle"] = _Courses.CourseHazardTitle(_CourseID);
            row["SessionNumber"] = _SessionNumber;
            row["StartDate"] = _StartDate;
            row["EndDate"] = _EndDate;
            row["LocationID"] = _LocationID;
            row["FacilityName"] = _Locations.FacilityName(_LocationID);
            // Optional columns are written only when set. An unset field leaves the row's current
            // value in place.
            if (_Size != null) row["Size"] = _Size;
            if (_AgencyID != null)
            {
                // AgencyID and Agency are written together. The name lookup runs only when an
                // agency is given, so AgenciesObj may stay unset otherwise.
                row["AgencyID"] = _AgencyID;
                row["Agency"] = _Agencies.AgencyName(_AgencyID);
            }
            if (_StartTime != null) row["StartTime"] = _StartTime;
            if (_EndTime != null) row["EndTime"] = _EndTime;
            if (_Hours != null) row["Hours"] = _Hours;
            if (_Tuition != null) row["Tuition"] = _Tuition;
            if (_Priority != null) row["Priority"] = _Priority;
            if (_Comments != null) row["Comments"] = _Comments;
            if (_NominationDueDate != null)
            {
                row["NominationDueDate"] = _NominationDueDate;
            }
            if (_TotalTrainingCosts != null)
            {
                row["TotalTrainingCosts"] = _TotalTrainingCosts;
            }
        }
    }
}
