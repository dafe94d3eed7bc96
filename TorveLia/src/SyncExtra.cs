/*
 * Performs one action on a single synced item and logs it to the sync history. Setting TableName
 * maps a change row's display name to a short table id. Setting Action either prepares per-table
 * editors for a delete or, for any other value, resolves a standard level and the update text.
 * DeleteItem then dispatches on the table id to the matching editor, copies its return code and
 * message, and inserts a history record. SetUpdateParameters supplies the parameters for the
 * inherited update path.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Web;

using TorveLia;
using SelraLin;
using LORNEVO;

namespace TorveLia
{
    public class SyncExtra : ItemEditor
    {
        protected override string MySourceName { get { return "SyncExtra"; } }
        protected override string MyIDParameter { get { return "@ItemID"; } }

        private string _TableID;
        /// <summary>
        /// Accepts the TableName strings the sync classes write into change rows; for example "Job
        /// Currency" gives "JC". An unrecognised name leaves _TableID as it was, null if never set,
        /// and DeleteItem then takes its default branch.
        /// </summary>
        public string TableName
        {
            set
            {
                switch (value)
                {
                    case "Course":
                        _TableID = "C";
                        break;
                    case "Equivalency":
                        _TableID = "CE";
                        break;
                    case "Job":
                        _TableID = "J";
                        break;
                    case "Job Currency":
                        _TableID = "JC";
                        break;
                    case "Prereq Course":
                        _TableID = "PC";
                        break;
                    case "Prereq Experience":
                        _TableID = "PE";
                        break;
                    default:
                        break;
                }
            }
        }
        private string _ItemDescription;
        private string _StandardLevelID;

        /// <summary>
        /// Setting "Delete" creates the six editors DeleteItem calls, so it must be set before
        /// DeleteItem or the matching case reaches a null editor. Any other value is taken as a
        /// standard level name. For example, "National" makes _UpdateDescription "Standard to
        /// National", the same text the sync classes put in their Alter rows.
        /// </summary>
        public string Action
        {
            set
            {
                if (value == "Delete")
                {
                    edCourse = new Course();
                    edEquiv = new CourseEquivalency();
                    edJob = new Job();
                    edCurrency = new JobCurrency();
                    edPrereqCourse = new JobPrereqCourse();
                    edPrereqExp = new JobPrereqExperience();
                }
                else
                {
                    StandardLevels levels = new StandardLevels();
                    _StandardLevelID = levels.GetIdForLevel(value);
                    _UpdateDescription = "Standard to " + value;
                }
            }
        }
        public string ItemDescription { set { _ItemDescription = value; } }
        /// <summary>
        /// Stays "Deleted" unless Action receives a level name.
        /// </summary>
        private string _UpdateDescription = "Deleted";

        protected override List<Parameter> SetUpdateParameters()
        {
            List<Parameter> param = new List<Parameter>();
            param.Add(SetParam("@ItemID", DbType.Int32, ParameterDirection.Input, _ItemID));
            param.Add(SetParam("@TableID", DbType.String, ParameterDirection.Input, _TableID));
            param.Add(SetParam("@ItemDescription", DbType.String, ParameterDirection.Input, _ItemDescription));
            param.Add(SetParam("@StandardLevelID", DbType.Int32, ParameterDirection.Input, _StandardLevelID));
            param.Add(SetParam("@UpdateDescription", DbType.String, ParameterDirection.Input, _UpdateDescription));

            param.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            param.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return param;

        }

        public override void FillRow(DataRow row)
        {
        }
        /// <summary>
        /// Each case calls Delete on one editor and takes its ReturnCode and ErrorMessage. An
        /// unknown or unset table id gives code 99 and a message naming the item description.
        /// </summary>
        public virtual void DeleteItem()
        {
            switch (_TableID)
            {
                case "C":
                    edCourse.Delete(_ItemID);
                    _ReturnCode = edCourse.ReturnCode;
                    _ReturnMessage = edCourse.ErrorMessage;
                    break;
                case "CE":
                    edEquiv.Delete(_ItemID);
                    _ReturnCode = edEquiv.ReturnCode;
                    _ReturnMessage = edEquiv.ErrorMessage;
                    break;
                case "J":
                    edJob.Delete(_ItemID);
                    _ReturnCode = edJob.ReturnCode;
                    _ReturnMessage = edJob.ErrorMessage;
                    break;
                case "JC":
                    edCurrency.Delete(_ItemID);
                    _ReturnCode = edCurrency.ReturnCode;
                    _ReturnMessage = edCurrency.ErrorMessage;
                    break;
                case "PC":
                    edPrereqCourse.Delete(_ItemID);
                    _ReturnCode = edPrereqCourse.ReturnCode;
                    _ReturnMessage = edPrereqCourse.ErrorMessage;
                    break;
                case "PE":
                    edPrereqExp.Delete(_ItemID);
                    _ReturnCode = edPrereqExp.ReturnCode;
                    _ReturnMessage = edPrereqExp.ErrorMessage;
                    break;
                default:
                    _ReturnCode = 99;
                    _ReturnMessage = "Unable to Delete " + _ItemDescription;
                    break;
            }
            // The SyncHistory insert runs after every branch, whatever return code the delete
            // produced. It records the change type, table id and description.
            List<Parameter> param = new List<Parameter>();
            param.Add(SetParam("@ChangeType", DbType.String, ParameterDirection.Input, "Delete"));
            param.Add(SetParam("@TableID", DbType.String, ParameterDirection.Input, _TableID));
            param.Add(SetParam("@ItemDescription", DbType.String, ParameterDirection.Input, _ItemDescription));

            PassData pd = new PassData();
            pd.UpdateData("INSERT", "SyncHistory", param);
        }

        /// <summary>
        /// These editors are created only by the Action setter on "Delete"; each serves one TableID
        /// case in DeleteItem.
        /// </summary>
        private Course edCourse;
        private CourseEquivalency edEquiv;
        private Job edJob;
        private JobCurrency edCurrency;
        private JobPrereqCourse edPrereqCourse;
        private JobPrereqExperience edPrereqExp;
    }
}
