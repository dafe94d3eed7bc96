/*
 * Manages the instructors assigned to a scheduled course and the instructor history entries saved
 * for completed courses. ScheduledInstructors and CompletedInstructors both select detail rows by
 * @ScheduledCourseID. Before ScheduledInstructor saves a lead-level assignment, it asks its
 * co-instructor list how many other leads that list holds. CompletedInstructor saves through the
 * InstructorHistory source with the same fields as InstructorHistory. Callers must set
 * CoInstructorsObj before Update whenever the level being saved is the lead level.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SelraLin;
using PELRENIX;

namespace TorveLia
{
    public class ScheduledInstructors : DetailListSource
    {
        protected override string MySourceName
        {
            get { return "ScheduledInstructors"; }
        }
        protected override string MyKeyColumn
        {
            get
            {
                return "ScheduledInstructorID";
            }
        }
        protected override string MyMasterKeyParameter
        {
            get { return "@ScheduledCourseID"; }
        }

        public override DataTable GetGridDataTable()
        {
            var dt = base.GetGridDataTable();
            // Only a table of exactly one row whose key is "-1" is changed, and that row gets
            // false in IsCoordinator. Any other table comes back as the base built it.
            if (dt.Rows.Count == 1) if (dt.Rows[0][MyKeyColumn].ToString() == "-1") dt.Rows[0]["IsCoordinator"] = false;
            return dt;
        }

        /// <summary>
        /// Counts rows at the lead level held by instructors other than id. With leads for
        /// instructors 5 and 8, id "5" gives 1 and id "9" gives 2. Excluding id lets an instructor
        /// who is already lead be saved again.
        /// </summary>
        public int LeadInstructorCount(InstructorLevels lvls, string id)
        {
            var dt = GetDataTable();
            int cnt = 0;
            foreach (DataRow rw in dt.Rows)
                if (rw["InstructorLevelID"].ToString() == lvls.LeadID && rw["InstructorID"].ToString() != id)
                    cnt++;
            return cnt;
        }
    }

    public class ScheduledInstructor : ItemEditor
    {
        protected override string MySourceName
        {
            get { return "ScheduledInstructors"; }
        }
        protected override string MyIDParameter
        {
            get { return "@ScheduledInstructorID"; }
        }
        private string _ScheduledCourseID;
        public string ScheduledCourseID
        {
            set { _ScheduledCourseID = value; }
        }
        private string _InstructorID;
        public string InstructorID
        {
            set { _InstructorID = value; }
        }
        private string _IsCoordinator;
        public string IsCoordinator
        {
            set { _IsCoordinator = value; }
        }
        private string _InstructorLevelID = null;
        public string InstructorLevelID
        {
            set { if (value != "") _InstructorLevelID = value; }
        }

        private ScheduledInstructors _CoInstructors;
        public ScheduledInstructors CoInstructorsObj
        {
            set { _CoInstructors = value; }
        }

        public override void Update()
        {
            // A fresh InstructorLevels object supplies LeadID on each call.
            InstructorLevels lvls = new InstructorLevels();
            // Only saves at the lead level are checked; any other level goes straight to the base
            // save.
            if (_InstructorLevelID == lvls.LeadID)
            {
                // Any other lead blocks the save: the return code becomes -1 with a message, and
                // base.Update is not called.
                if (_CoInstructors.LeadInstructorCount(lvls, _InstructorID) > 0)
                {
                    _ReturnCode = -1;
                    _ReturnMessage = "Only one Lead Instructor per scheduled course";
                }
                else
                {
                    base.Update();
                }
            }
            else
            {
                base.Update();
            }
        }

        protected override List<Parameter> SetUpdateParameters()
        {
            List<Parameter> Params = new List<Parameter>();
            Params.Add(SetParam("@ScheduledInstructorID", DbType.Int32, ParameterDirection.Input, _ItemID));
            Params.Add(SetParam("@ScheduledCourseID", DbType.Int32, ParameterDirection.Input, _ScheduledCourseID));
            Params.Add(SetParam("@InstructorID", DbType.Int32, ParameterDirection.Input, _InstructorID));
            // IsCoordinator is always sent, typed Boolean. The level is omitted when it was never
            // set to non-empty text.
            Params.Add(SetParam("@IsCoordinator", DbType.Boolean, ParameterDirection.Input, _IsCoordinator));
            if (_InstructorLevelID != null) 
                Params.Add(SetParam("@InstructorLevelID", DbType.Int32, ParameterDirection.Input, _InstructorLevelID));

            Params.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            Params.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return Params;
        }

        public override void FillRow(DataRow row)
        {

        }
    }
    public class CompletedInstructors : DetailListSource
    {
        protected override string MySourceName
        {
            get { return "CompletedInstructors"; }
        }
        protected override string MyKeyColumn
        {
            get
            {
                return "InstructorID";
            }
        }
        protected override string MyMasterKeyParameter
        {
            get { return "@ScheduledCourseID"; }
        }
    }
    /// <summary>
    /// Uses the same source name and ID parameter as InstructorHistory.
    /// </summary>
    public class CompletedInstructor : ItemEditor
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
        private string _HoursTaught = null;
        public string HoursTaught
        {
            // Empty input is ignored, so the parameter stays omitted unless an earlier non-empty
            // value was stored.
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
        protected override List<Parameter> SetUpdateParameters()
        {
            List<Parameter> Params = new List<Parameter>();
            Params.Add(SetParam("@InstructorHistoryID", DbType.Int32, ParameterDirection.Input, _ItemID));
            Params.Add(SetParam("@InstructorID", DbType.Int32, ParameterDirection.Input, _InstructorID));
            Params.Add(SetParam("@CourseID", DbType.Int32, ParameterDirection.Input, _CourseID));
            Params.Add(SetParam("@DateTaught", DbType.DateTime, ParameterDirection.Input, _DateTaught));
            if (_HoursTaught != null) 
                Params.Add(SetParam("@HoursTaught", DbType.Double, ParameterDirection.Input, _HoursTaught));
            if (_InstructorLevelID != null)
                Params.Add(SetParam("@InstructorLevelID", DbType.Int32, ParameterDirection.Input, _InstructorLevelID));
            if (_Comments != null)
                Params.Add(SetParam("@Comments", DbType.String, ParameterDirection.Input, _Comments));

            Params.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            // The message output here is declared with 255 where the other editors pass 100.
            Params.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 255));

            return Params;
        }

        public override void FillRow(DataRow row)
        {

        }
    }

}
