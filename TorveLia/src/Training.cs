/*
 * Links one person to a scheduled course by gathering the caller's values and turning them into
 * stored procedure parameters for the "Training" source. Callers assign properties first, then
 * SetUpdateParameters reads the fields to build the list. Some values are always sent, while
 * optional ones go only when set. The list ends with two output parameters for the procedure's
 * result code and message. The fields are protected, so derived editors can read and change the
 * same state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SelraLin;
using Parameter = SelraLin.Parameter;

namespace TorveLia
{
    #region Training
    /// <summary>
    /// used to connect someone to a scheduled course
    /// </summary>
    public class Training : ItemEditor
    {
        protected override string MySourceName
        {
            // Links a person to a scheduled course. FillRow does nothing, so this editor is not
            // used to refresh a cached list.
            get { return "Training"; }
        }
        protected override string MyIDParameter
        {
            get { return "@TrainingID"; }
        }

        /// <summary>
        /// These four keep whatever is assigned, including "", because their setters have no
        /// empty-string check, unlike the optional fields below.
        /// </summary>
        protected string _PersonID;
        protected string _CourseID;
        protected string _ScheduledCourseID;
        protected string _PlannedDate;
        /// <summary>
        /// Optional fields stay null until given a non-empty value, and only non-null ones become
        /// parameters, so left-out ones can take the procedure's defaults.
        /// </summary>
        protected string _Priority = null;
        protected string _CompletedDate = null;
        protected string _Score = null;
        protected string _InstructorID = null;
        protected string _LocationID = null;
        protected string _Location = null;
        protected string _Hours = null;
        protected string _AgencyID = null;
        protected string _Comments = null;

        /// <summary>
        /// PersonID and CourseID are the only properties here with a getter; every other value can
        /// only be written from outside.
        /// </summary>
        public string PersonID
        {
            get { return _PersonID; }
            set { _PersonID = value; }
        }
        public string CourseID
        {
            get { return _CourseID; }
            set { _CourseID = value; }
        }
        public string ScheduledCourseID
        {
            set { _ScheduledCourseID = value; }
        }
        public string PlannedDate
        {
            set { _PlannedDate = value; }
        }
        public string Priority
        {
            // Setting "" keeps the earlier value; a field that has been set cannot be cleared back
            // to null.
            set { if (value != "") _Priority = value; }
        }
        public string CompletedDate
        {
            set { if (value != "") _CompletedDate = value; }
        }
        public string Score
        {
            set { if (value != "") _Score = value; }
        }
        public string InstructorID
        {
            set { if (value != "") _InstructorID = value; }
        }
        public string LocationID
        {
            set { if (value != "") _LocationID = value; }
        }
        public string Location
        {
            set { if (value != "") _Location = value; }
        }
        public string Hours
        {
            set { if (value != "") _Hours = value; }
        }
        public string AgencyID
        {
            set { if (value != "") _AgencyID = value; }
        }
        public string Comments
        {
            set { if (value != "") _Comments = value; }
        }

        /// <summary>
        /// Parameters are built in a fixed order: the id, then the user and the person, course and
        /// date keys, then each non-null optional field, and finally the two output parameters.
        /// </summary>
        protected override List<Parameter> SetUpdateParameters()
        {
            // An empty id counts as new, the same as "0".
            if (_ItemID == "")
                _ItemID = "0";
            List<Parameter> paramList = new List<Parameter>();

            // After the check above, a new record sends "0" here; a null _ItemID is not equal to
            // "" and so goes out unchanged.
            paramList.Add(SetParam("@TrainingID",
                DbType.Int32, ParameterDirection.Input, _ItemID));

            // @UserID is sent only when it has been set.
            if (_UserID != null)
            {
                paramList.Add(SetParam("@UserID",
                    DbType.Int32, ParameterDirection.Input, _UserID));
            }

            // PersonID, CourseID and PlannedDate are always sent, as null if never set.
            paramList.Add(SetParam("@PersonID",
                DbType.Int32, ParameterDirection.Input, _PersonID));
            paramList.Add(SetParam("@CourseID",
                DbType.Int32, ParameterDirection.Input, _CourseID));

            // Because this setter does not filter "", an assigned empty string is still sent as a
            // parameter; only null leaves it out.
            if (_ScheduledCourseID != null)
            {
                paramList.Add(SetParam("@ScheduledCourseID",
                    DbType.Int32, ParameterDirection.Input, _ScheduledCourseID));
            }

            paramList.Add(SetParam("@PlannedDate",
                DbType.DateTime, ParameterDirection.Input, _PlannedDate));

            if (_Priority != null)
                paramList.Add(SetParam("@Priority",
                    DbType.Int32, ParameterDirection.Input, _Priority));

            if (_CompletedDate != null)
            {
                paramList.Add(SetParam("@CompletedDate",
                    DbType.DateTime, ParameterDirection.Input, _CompletedDate));
            }

            // Score is sent as a string, while Hours below is typed as Double.
            if (_Score != null)
            {
                paramList.Add(SetParam("@Score",
                    DbType.String, ParameterDirection.Input, _Score));
            }

            if (_InstructorID != null)
            {
                paramList.Add(SetParam("@InstructorID",
                    DbType.Int32, ParameterDirection.Input, _InstructorID));
            }

            if (_LocationID != null)
            {
                // LocationID goes out as a string, while other ids use Int32.
                paramList.Add(SetParam("@LocationID",
                    DbType.String, ParameterDirection.Input, _LocationID));
            }

            if (_Location != null)
            {
                paramList.Add(SetParam("@Location",
                    DbType.String, ParameterDirection.Input, _Location));
            }

            if (_Hours != null)
            {
                paramList.Add(SetParam("@Hours",
                    DbType.Double, ParameterDirection.Input, _Hours));
            }

            if (_AgencyID != null)
            {
                paramList.Add(SetParam("@AgencyID",
                    DbType.Int32, ParameterDirection.Input, _AgencyID));
            }

            if (_Comments != null)
            {
                paramList.Add(SetParam("@Comments",
                    DbType.String, ParameterDirection.Input, _Comments));
            }

            // @RetValue is seeded with "0" and @RetMessage with an empty string and a size of 100;
            // the procedure fills both on return.
            paramList.Add(SetParam("@RetValue",
                DbType.Int32, ParameterDirection.Output, "0"));
            paramList.Add(SetParam("@RetMessage",
                DbType.String, ParameterDirection.Output, "", 100));
            // A new list is made on each call, but the change of _ItemID from "" to "0" stays on
            // the object after this returns.
            return paramList;
        }
        public override void FillRow(DataRow row)
        {
        }
    }
    #endregion Training
}
