/*
 * Lists an instructor's teaching history and saves single history entries. InstructorHistories
 * selects its rows by the @InstructorID master key. InstructorHistory gathers an entry's fields as
 * strings through write-only setters and turns them into stored-procedure parameters when the base
 * editor asks for them. Optional fields that never received a non-empty value are left out of the
 * parameter list rather than sent empty.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using SelraLin;
using PELRENIX;

namespace TorveLia
{
    public class InstructorHistories : DetailListSource
    {
        protected override string MySourceName
        {
            get { return "InstructorHistory"; }
        }
        protected override string MyKeyColumn
        {
            get
            {
                return "InstructorHistoryID";
            }
        }
        /// <summary>
        /// The detail rows are selected by this parameter, so the list holds one instructor's
        /// history entries.
        /// </summary>
        protected override string MyMasterKeyParameter
        {
            get { return "@InstructorID"; }
        }
    }
    public class InstructorHistory : ItemEditor
    {
        protected override string MySourceName
        {
            get { return "InstructorHistory"; }
        }
        protected override string MyIDParameter
        {
            get { return "@InstructorHistoryID"; }
        }
        private string _InstructorID;
        public string InstructorID
        {
            set { _InstructorID = value; }
        }
        private string _CourseID;
        public string CourseID
        {
            set { _CourseID = value; }
        }
        private string _DateTaught;
        public string DateTaught
        {
            set { _DateTaught = value; }
        }
        /// <summary>
        /// Null means the parameter is omitted. The setter ignores "", so a later empty value keeps
        /// whatever non-empty value was stored before.
        /// </summary>
        private string _HoursTaught = null;
        public string HoursTaught
        {
            set { if (value != "") _HoursTaught = value; }
        }
        private string _InstructorLevelID = null;
        public string InstructorLevelID
        {
            set { if (value != "") _InstructorLevelID = value; }
        }
        private string _Comments = null;
        public string Comments
        {
            set { if (value != "") _Comments = value; }
        }

        private Courses _Courses;
        public Courses CoursesObj
        {
            set { _Courses = value; }
        }
        protected override List<Parameter> SetUpdateParameters()
        {
            List<Parameter> Params = new List<Parameter>();
            // ID, instructor, course and DateTaught are always sent. DateTaught is typed DateTime,
            // so it must be set to date text before a save.
            Params.Add(SetParam("@InstructorHistoryID", DbType.Int32, ParameterDirection.Input, _ItemID));
            Params.Add(SetParam("@InstructorID", DbType.Int32, ParameterDirection.Input, _InstructorID));
            Params.Add(SetParam("@CourseID", DbType.Int32, ParameterDirection.Input, _CourseID));
            Params.Add(SetParam("@DateTaught", DbType.DateTime, ParameterDirection.Input, _DateTaught));
            // HoursTaught, level and comments are added only when set to non-empty text. Otherwise
            // the call carries no value for them at all.
            if (_HoursTaught != null)
                Params.Add(SetParam("@HoursTaught", DbType.Double, ParameterDirection.Input, _HoursTaught));
            if (_InstructorLevelID != null)
                Params.Add(SetParam("@InstructorLevelID", DbType.Int32, ParameterDirection.Input, _InstructorLevelID));
            if (_Comments != null)
                Params.Add(SetParam("@Comments", DbType.String, ParameterDirection.Input, _Comments));

            // The output parameters for the return value and message are seeded with "0" and an
            // empty string and added after every input.
            Params.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            Params.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return Params;
        }

        public override void FillRow(DataRow row)
        {

        }
    }
}
