/*
 * Holds one course prerequisite of a job, builds the JobPrereqCourse parameters for saving it, and
 * writes the course, prerequisite type and standard level back into a cached row. Each of the
 * three lookup objects is used in FillRow without a null check, so all must be set before it runs.
 */
using System;
using System.Data;
using System.Collections.Generic;
using SelraLin;

namespace TorveLia
{
    /// <summary>
    /// Saves one course prerequisite of a job, with its prerequisite type.
    /// </summary>
    public class JobPrereqCourse : ItemEditor
    {
        /// <summary>
        /// Master key of the JobPrereqCourses list; sent on save but never written by FillRow.
        /// </summary>
        private string _JobID;
        private string _CourseID;
        private string _PrereqTypeID;
        private string _StandardLevelID;
        private Courses _Courses;
        private PrereqTypes _PrereqTypes;
        private StandardLevels _StandardLevels;

        protected override string MySourceName
        {
            // Singular name, shared with JobPrereqCourses, so the editor and the list address the
            // same source.
            get { return "JobPrereqCourse"; }
        }
        protected override string MyIDParameter
        {
            get { return "@JobPrereqCourseID"; }
        }
        public string JobID
        {
            set { _JobID = value; }
        }
        public string CourseID
        {
            set { _CourseID = value; }
        }
        public Courses CoursesObj
        {
            set { _Courses = value; }
        }
        public string PrereqTypeID
        {
            set { _PrereqTypeID = value; }
        }
        public PrereqTypes PrereqTypesObj
        {
            set { _PrereqTypes = value; }
        }
        public string StandardLevelID
        {
            set { _StandardLevelID = value; }
        }
        public StandardLevels StandardLevelsObj
        {
            set { _StandardLevels = value; }
        }

        protected override List<Parameter> SetUpdateParameters()
        {
            List<Parameter> Params = new List<Parameter>();
            Params.Add(SetParam("@JobPrereqCourseID", DbType.Int32, ParameterDirection.Input, _ItemID));
            Params.Add(SetParam("@JobID", DbType.Int32, ParameterDirection.Input, _JobID));
            Params.Add(SetParam("@CourseID", DbType.Int32, ParameterDirection.Input, _CourseID));
            Params.Add(SetParam("@PrereqTypeID", DbType.Int32, ParameterDirection.Input, _PrereqTypeID));
            Params.Add(SetParam("@StandardLevelID", DbType.Int32, ParameterDirection.Input, _StandardLevelID));
            Params.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            Params.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return Params;
        }

        public override void FillRow(DataRow row)
        {
            row["CourseID"] = _CourseID;
            // The course title comes from the Courses list by ID. JobPrereqCourses builds the same
            // column from CourseCode, HazardAbbr and Title when it loads, so both should yield the
            // same text.
            row["CourseHazardTitle"] = _Courses.CourseHazardTitle(_CourseID);
            row["PrereqTypeID"] = _PrereqTypeID;
            // Abbreviation and description are both copied from the same PrereqTypes entry.
            row["PrereqAbbr"] = _PrereqTypes.Abbreviation(_PrereqTypeID);
            row["PrereqType"] = _PrereqTypes.Description(_PrereqTypeID);
            row["StandardLevelID"] = _StandardLevelID;
            row["StandardAbbr"] = _StandardLevels.Abbreviation(_StandardLevelID);
            row["StandardLevel"] = _StandardLevels.Description(_StandardLevelID);
        }
    }
}
