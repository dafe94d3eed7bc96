/*
 * Reads and writes person-related records: qualifications, target jobs, training, experiences,
 * task books, outside students, ID cleanups and organisation assignments. The editor classes
 * collect values through setters, and most optional setters ignore an empty string, so the field
 * stays null. Their SetUpdateParameters builds a parameter list that leaves out null optional
 * fields and ends with the @RetValue and @RetMessage output pair. The list classes take the table
 * that base.FetchDataTable returns and add display columns built by joining existing columns row
 * by row. CleanupEditor, PersonOrgs.Archive and Qualification.UpdateQualsUpdated build their own
 * parameters and call PassData.UpdateData directly, and the first two copy its ErrorCode and
 * ErrorMessage into the return fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LORNEVO;
using SelraLin;

namespace TorveLia
{
    /// <summary>
    /// Editor for one qualification: it checks the Skill and integration rule before saving, and
    /// after a save it runs a person-level follow-up call.
    /// </summary>
    public class Qualification : ItemEditor
    {
        /// <summary>
        /// Also passed to UpdateQualsUpdated after a successful Update, so it must be set before
        /// Update is called.
        /// </summary>
        private string _PersonID;
        /// <summary>
        /// These required fields start null and are sent by SetUpdateParameters whether or not a
        /// setter ran.
        /// </summary>
        private string _JobID;
        private string _JobHazardTitle;
        private string _QualTypeID;
        private string _QualType;
        private string _EffectiveDate;
        private string _CertPeriod;
        private string _ExpirationDate;
        /// <summary>
        /// From here on, null means "not supplied": SetUpdateParameters omits the matching
        /// parameter while the field is still null.
        /// </summary>
        private string _CertifierID = null;
        private string _CertifierName = null;
        private string _PositionPriority = null;
        private string _DispatchLevelID = null;
        private string _DispatchLevel = null;
        private string _IsRossQual = null;
        private string _NonRedCard = null;
        private string _NonRoss = null;
        private string _Comments = null;
        private string _IRWINGlobalID = null;
        private Jobs _Jobs;
        private QualTypes _QualTypes;
        private Certifiers _Certifiers;

        /// <summary>
        /// The source name is overridden per class; PersonOrgs.Archive shows it being passed as the
        /// second UpdateData argument.
        /// </summary>
        protected override string MySourceName
        {
            get { return "Qualifications"; }
        }
        /// <summary>
        /// Matches the parameter name that SetUpdateParameters uses for _ItemID.
        /// </summary>
        protected override string MyIDParameter
        {
            get { return "@QualificationID"; }
        }
        public string PersonID
        {
            get { return _PersonID; }
            set { _PersonID = value; }
        }
        public string JobID
        {
            set { _JobID = value; }
        }
        public string JobHazardTitle
        {
            set { _JobHazardTitle = value; }
        }
        public string QualTypeID
        {
            set { _QualTypeID = value; }
        }
        public string QualType
        {
            set { _QualType = value; }
        }
        public string EffectiveDate
        {
            set { _EffectiveDate = value; }
        }
        public string CertPeriod
        {
            set { _CertPeriod = value; }
        }
        public string ExpirationDate
        {
            set { _ExpirationDate = value; }
        }
        public string CertifierID
        {
            set
            {
                if (value != "")
                    _CertifierID = value;
            }
        }
        public string CertifierName
        {
            set
            {
                if (value != "")
                    _CertifierName = value;
            }
        }
        /// <summary>
        /// Unlike the other setters, this one trims before testing, so "   " is ignored as well; a
        /// value that is kept is stored untrimmed.
        /// </summary>
        public string PositionPriority
        {
            set
            {
                if (value.Trim() != "")
                    _PositionPriority = value;
            }
        }
        public string DispatchLevelID
        {
            set
            {
                if (value != "")
                    _DispatchLevelID = value;
            }
        }
        public string DispatchLevel
        {
            set
            {
                if (value != "")
                    _DispatchLevel = value;
            }
        }
        public string NonRedCard
        {
            set
            {
                if (value != "")
                    _NonRedCard = value;
            }
        }
        public string NonRoss
        {
            set
            {
                if (value != "")
                    _NonRoss = value;
            }
        }
        /// <summary>
        /// Update compares this against "True" exactly, so only that spelling and case triggers the
        /// Skill check.
        /// </summary>
        public string IsRossQual
        {
            set
            {
                if (value != "")
                    _IsRossQual = value;
            }
        }
        public string Comments
        {
            set
            {
                if (value != "")
                    _Comments = value;
            }
        }
        public string IRWINGlobalID
        {
            set
            {
                if (!String.IsNullOrWhiteSpace(value))
                    _IRWINGlobalID = value;
            }
        }
        public Jobs JobsObj
        {
            set { _Jobs = value; }
        }
        public QualTypes QualTypesObj
        {
            set { _QualTypes = value; }
        }
        public Certifiers CertifiersObj
        {
            set { _Certifiers = value; }
        }

        /// <summary>
        /// The Skill rule is checked before anything is saved: a rejected record sets code -1 and a
        /// message and never reaches base.Update. Otherwise the save runs first and, unless it
        /// reports -1, the person follow-up runs with flagRoss true. For example, QualType "Skill"
        /// with IsRossQual "true" in lower case fails the exact comparison and is saved.
        /// </summary>
        public override void Update()
        {
            if ((_QualType == "Skill") && (_IsRossQual == "True"))
            {
                _ReturnCode = -1;
                _ReturnMessage = "A Skill cannot be an Integration Qualification.";
            }
            else
            {
                base.Update();
                // Any return code other than -1 counts as success here; Delete tests for exactly 1
                // instead.
                if (_ReturnCode != -1)
                {
                    UpdateQualsUpdated(_PersonID, true);
                }
            }
        }
        protected override List<SelraLin.Parameter> SetUpdateParameters()
        {
            List<SelraLin.Parameter> parm = new List<SelraLin.Parameter>();
            parm.Add(SetParam("@QualificationID", DbType.Int32, ParameterDirection.Input, _ItemID));
            if (_UserID != null)
                parm.Add(SetParam("@UserID", DbType.Int32, ParameterDirection.Input, _UserID));
            parm.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, _PersonID));
            parm.Add(SetParam("@JobID", DbType.Int32, ParameterDirection.Input, _JobID));
            parm.Add(SetParam("@QualTypeID", DbType.Int32, ParameterDirection.Input, _QualTypeID));
            // The dates are held as strings and passed with DbType.DateTime; no parsing happens in
            // this class.
            parm.Add(SetParam("@EffectiveDate", DbType.DateTime, ParameterDirection.Input, _EffectiveDate));
            parm.Add(SetParam("@ExpirationDate", DbType.DateTime, ParameterDirection.Input, _ExpirationDate));
            if (_CertifierID != null)
                parm.Add(SetParam("@CertifierID", DbType.Int32, ParameterDirection.Input, _CertifierID));
            if (_PositionPriority != null)
                parm.Add(SetParam("@PositionPriority", DbType.Byte, ParameterDirection.Input, _PositionPriority));
            if (_DispatchLevelID != null)
                parm.Add(SetParam("@DispatchLevelID", DbType.Int32, ParameterDirection.Input, _DispatchLevelID));
            if (_IsRossQual != null)
                parm.Add(SetParam("@IsRossQual", DbType.Boolean, ParameterDirection.Input, _IsRossQual));
            if (_Comments != null)
                parm.Add(SetParam("@Comments", DbType.String, ParameterDirection.Input, _Comments));
            if (_IRWINGlobalID != null)
                parm.Add(SetParam("@IRWINGlobalID", DbType.String, ParameterDirection.Input, _IRWINGlobalID));

            // @RetValue starts as "0" and @RetMessage is sized to 100 characters; both are outputs
            // the stored procedure fills.
            parm.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            parm.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return parm;
        }

        public override void FillRow(DataRow row)
        {
        }
        /// <summary>
        /// qid identifies the qualification to delete and pid the person whose follow-up runs. The
        /// follow-up runs only when the delete reports exactly 1.
        /// </summary>
        public void Delete(string qid, string pid)
        {
            base.Delete(qid);
            if (_ReturnCode == 1)
            {
                UpdateQualsUpdated(pid, true);
            }
        }
        public void UpdateQualsUpdated(string pid, bool flagRoss)
        {
            List<SelraLin.Parameter> parm = new List<SelraLin.Parameter>();
            parm.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, pid));
            // The two opposite tests add exactly one @ReplaceRossQuals parameter, as the string
            // "True" or "False".
            if (flagRoss)
            {
                parm.Add(SetParam("@ReplaceRossQuals", DbType.Boolean, ParameterDirection.Input, "True"));
            }
            if (!flagRoss)
            {
                parm.Add(SetParam("@ReplaceRossQuals", DbType.Boolean, ParameterDirection.Input, "False"));
            }

            PassData data = new PassData();
            data.UpdateData("UPDATE", "UpdatePersonUpdated", parm);
        }
    }

    public class PersonTrainings : DetailListSource
    {
        protected override string MySourceName
        {
            get { return "Training"; }
        }
        protected override string MyKeyColumn
        {
            get { return "TrainingID"; }
        }
        protected override string MyMasterKeyParameter
        {
            get { return "@PersonID"; }
        }

        /// <summary>
        /// Adds CourseHazardTitle by joining three columns with " - ". For example, "S-1", "Fire"
        /// and "Intro" give "S-1 - Fire - Intro". A DBNull value joins as an empty string, so a
        /// missing HazardType gives "S-1 -  - Intro".
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();

            dt.Columns.Add("CourseHazardTitle", typeof(System.String));

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dt.Rows[i]["CourseHazardTitle"] = dt.Rows[i]["CourseCode"] + " - "
                    + dt.Rows[i]["HazardType"] + " - "
                    + dt.Rows[i]["Title"];
            }

            return dt;
        }
    }
    public class PersonExperiences : DetailListSource
    {
        protected override string MySourceName
        {
            get { return "Experiences"; }
        }
        protected override string MyKeyColumn
        {
            get { return "ExperienceID"; }
        }
        protected override string MyMasterKeyParameter
        {
            get { return "@PersonID"; }
        }

        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();

            AddJobHazardTitle(dt);

            // Both display columns are added after AddJobHazardTitle, and both are filled in the
            // loop below.
            dt.Columns.Add("Incident", typeof(System.String));
            dt.Columns.Add("NumberNameDate", typeof(System.String));

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Incident must be filled before NumberNameDate, because NumberNameDate reads it
                // back from the same row.
                dt.Rows[i]["Incident"] = dt.Rows[i]["IncidentNumber"] + "  " + dt.Rows[i]["IncidentName"];
                // The (DateTime) cast requires ExperienceDate to be a non-null DateTime in every
                // row. For example, number "123", name "Ridge" and 5 June 2020 give "123  Ridge
                // 6/5/2020" under a US culture, because ToShortDateString follows the current
                // culture.
                dt.Rows[i]["NumberNameDate"] = dt.Rows[i]["Incident"] + "  " + ((DateTime)dt.Rows[i]["ExperienceDate"]).ToShortDateString();
            }

            return dt;
        }
    }

    public class PersonTargets : DetailListSource
    {
        protected override string MySourceName
        {
            get { return "TargetJobs"; }
        }
        protected override string MyKeyColumn
        {
            get { return "TargetID"; }
        }
        protected override string MyMasterKeyParameter
        {
            get { return "@PersonID"; }
        }

        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();

            AddJobHazardTitle(dt);

            return dt;
        }

        /// <summary>
        /// Returns the JobID column for the target row whose key is id.
        /// </summary>
        public string JobID(string id)
        {
            return GetItemPropertyValue(id, "JobID");
        }
    }
    /// <summary>
    /// Editor for one target job of a person; FillRow needs JobsObj to be set first.
    /// </summary>
    public class TargetJob : ItemEditor
    {
        private string _PersonID;
        private string _JobID;
        private string _TargetPriority = null;
        private string _TargetCreatedDate = null;
        private string _Comments = null;
        private Jobs _Jobs;

        protected override string MySourceName
        {
            get { return "TargetJobs"; }
        }
        protected override string MyIDParameter
        {
            get { return "@TargetID"; }
        }
        public string PersonID
        {
            get { return _PersonID; }
            set { _PersonID = value; }
        }
        public string JobID
        {
            set { _JobID = value; }
        }
        public string TargetPriority
        {
            set
            {
                if (value != "")
                    _TargetPriority = value;
            }
        }
        public string TargetCreatedDate
        {
            set { _TargetCreatedDate = value; }
        }
        public string Comments
        {
            set
            {
                if (value != "")
                    _Comments = value;
            }
        }
        public Jobs JobsObj
        {
            set { _Jobs = value; }
        }

        protected override List<SelraLin.Parameter> SetUpdateParameters()
        {
            List<SelraLin.Parameter> parm = new List<SelraLin.Parameter>();
            parm.Add(SetParam("@TargetID", DbType.Int32, ParameterDirection.Input, _ItemID));
            parm.Add(SetParam("@UserID", DbType.Int32, ParameterDirection.Input, _UserID));
            parm.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, _PersonID));
            parm.Add(SetParam("@JobID", DbType.Int32, ParameterDirection.Input, _JobID));
            if ((_TargetPriority != null))
                parm.Add(SetParam("@TargetPriority", DbType.Byte, ParameterDirection.Input, _TargetPriority));
            parm.Add(SetParam("@TargetCreatedDate", DbType.DateTime, ParameterDirection.Input, _TargetCreatedDate));
            if ((_Comments != null))
                parm.Add(SetParam("@Comments", DbType.String, ParameterDirection.Input, _Comments));

            parm.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            parm.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return parm;
        }

        /// <summary>
        /// Copies the edited values into an existing row. Optional columns are overwritten only
        /// when non-null, so their earlier values remain otherwise.
        /// </summary>
        public override void FillRow(DataRow row)
        {
            row["JobID"] = _JobID;
            // _Jobs comes from JobsObj and is used to look up the display title for the job.
            row["JobHazardTitle"] = _Jobs.JobHazardTitle(_JobID);
            if ((_TargetPriority != null))
                row["TargetPriority"] = _TargetPriority;
            row["TargetCreatedDate"] = _TargetCreatedDate;
            if ((_Comments != null))
                row["Comments"] = _Comments;
        }

    }
    public class TargetTrainings : DetailListSource
    {
        protected override string MySourceName
        {
            get { return "TargetPrereqTraining"; }
        }
        protected override string MyKeyColumn
        {
            get { return "TrainingID"; }
        }
        protected override string MyMasterKeyParameter
        {
            get { return "@TargetID"; }
        }

        /// <summary>
        /// Builds a display title, then thins out repeated course codes. sTemp holds the code of
        /// the current run of rows, so only adjacent rows with the same code count as repeats, and
        /// the row order returned by the fetch decides which row is kept.
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();
            string sTemp = "";

            dt.Columns.Add("CourseHazardEquivTitle", typeof(System.String));

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Only CourseCode is followed by a separator; HazardAbbr, Equiv and Title are
                // joined directly, so "A", "B", "C", "D" give "A-BCD".
                dt.Rows[i]["CourseHazardEquivTitle"] = dt.Rows[i]["CourseCode"] + "-"
                    + dt.Rows[i]["HazardAbbr"] 
                    + dt.Rows[i]["Equiv"]
                    + dt.Rows[i]["Title"];

                // Remove multiple refreshers just leave the current one
                if (dt.Rows[i]["CourseCode"].ToString() == sTemp)
                {
                    // A repeated refresher row survives only when it has a PlannedDate and no
                    // CompletedDate. For example, a run of one first row, one completed refresher
                    // and one planned refresher keeps the first row and the planned one. A
                    // repeated row that is not a refresher is always removed.
                    if (dt.Rows[i]["IsRefresher"].ToString() == "True")
                    {
                        if ((string)dt.Rows[i]["CompletedDate"].ToString() != ""
                            || (string)dt.Rows[i]["PlannedDate"].ToString() == "")
                        {
                            dt.Rows[i].Delete();
                        }
                    }
                    else
                    {
                        dt.Rows[i].Delete();
                    }
                }
                else
                {
                    // The first row of a new code is kept whatever its refresher or date values,
                    // and it starts the new run.
                    sTemp = dt.Rows[i]["CourseCode"].ToString();
                }
            }

            return dt;
        }
    }
    /// <summary>
    /// Training editor that also fills the target-specific title and prerequisite columns.
    /// </summary>
    public class TargetTraining: Training
    {
        protected string _CourseHazardTitle;
        protected string _PrereqAbbr;

        protected override string MySourceName
        {
            get { return "Training"; }
        }
        public string CourseHazardTitle
        {
            set { _CourseHazardTitle = value; }
        }
        public string PrereqAbbr
        {
            set { _PrereqAbbr = value; }
        }
        /// <summary>
        /// Writes its own two columns first and then calls base.FillRow, so the base fill runs
        /// after them.
        /// </summary>
        public override void FillRow(DataRow row)
        {
            row["CourseHazardTitle"] = _CourseHazardTitle;
            row["PrereqAbbr"] = _PrereqAbbr;

            base.FillRow(row);
        }

    }
    public class TargetExperiences : DetailListSource
    {
        protected override string MySourceName
        {
            get { return "TargetPrereqExperience"; }
        }
        protected override string MyKeyColumn
        {
            get { return "JobPrereqExperienceID"; }
        }
        protected override string MyMasterKeyParameter
        {
            get { return "@TargetID"; }
        }

        /// <summary>
        /// When the grid holds exactly one row and that row's key reads "-1", the row is set
        /// unchecked whatever its SatisfiedDate.
        /// </summary>
        public override DataTable GetGridDataTable()
        {
            DataTable dt = base.GetGridDataTable();
            if (dt.Rows.Count == 1)
                if (dt.Rows[0][MyKeyColumn].ToString() == "-1")
                    dt.Rows[0]["IsChecked"] = false;

            return dt;
        }

        /// <summary>
        /// Adds two titles and the IsChecked flag that GetGridDataTable relies on.
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();

            dt.Columns.Add("JobHazardTitle", typeof(System.String));
            dt.Columns.Add("GroupJobHazardTypeTitle", typeof(System.String));
            dt.Columns.Add("IsChecked", typeof(System.Boolean));

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dt.Rows[i]["JobHazardTitle"] = dt.Rows[i]["JobHazard"] + " - "
                    + dt.Rows[i]["Title"];

                // The "00" format pads a numeric group to two digits, so 3 becomes "03" and 12
                // stays "12". With JobHazard "J", ExperienceAbbr "E" and Title "T", the grouped
                // title is "(03) J - E - T".
                string gp = string.Format("{0:00}", dt.Rows[i]["PrereqGroup"]);

                dt.Rows[i]["GroupJobHazardTypeTitle"] = "(" + gp + ") "
                    + dt.Rows[i]["JobHazard"] + " - "
                    + dt.Rows[i]["ExperienceAbbr"] + " - "
                    + dt.Rows[i]["Title"];

                // A DBNull SatisfiedDate turns into "", so rows without a date are unchecked and
                // rows with any date are checked.
                if (dt.Rows[i]["SatisfiedDate"].ToString() == "")
                    dt.Rows[i]["IsChecked"] = false;
                else
                    dt.Rows[i]["IsChecked"] = true;
            }

            return dt;
        }

    }
    public class PersonTaskBooks : DetailListSource
    {
        protected override string MySourceName
        {
            get { return "TaskBooks"; }
        }
        protected override string MyKeyColumn
        {
            get { return "TaskBookID"; }
        }
        protected override string MyMasterKeyParameter
        {
            get { return "@PersonID"; }
        }

        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();

            AddJobHazardTitle(dt);

            return dt;
        }
    }
    public class RefresherTrainings : FilteredDetailListSource
    {
        protected override string MySourceName
        {
            get { return "RefresherTraining"; }
        }
        protected override string MyKeyColumn
        {
            get { return "TrainingID"; }
        }
        protected override string MyMasterKeyParameter
        {
            get { return "@CourseID"; }
        }

        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();

            AddFullNameTag(dt);

            return dt;
        }
    }
    /// <summary>
    /// Editor for a student added to a scheduled course by hand, or copied from an existing
    /// scheduled student.
    /// </summary>
    public class OutsideStudent : ItemEditor
    {
        /// <summary>
        /// Together with LastName, this is sent on every save, even when null.
        /// </summary>
        private string _ScheduledCourseID;
        private string _LastName;
        private string _FirstName = null;
        private string _MiddleName = null;
        private string _Email = null;
        private string _Phone = null;
        private string _CompletedDate = null;
        private string _Score = null;
        private string _PlannedDate = null;
        private string _Priority = null;
        private string _LocationID = null;
        private string _AgencyID = null;
        private string _InstructorID = null;
        private string _Comments = null;
        private string _JobTitle = null;

        protected override string MySourceName
        {
            get { return "OutsideStudent"; }
        }
        protected override string MyIDParameter
        {
            get { return "@OutsideStudentID"; }
        }
        public string ScheduledCourseID
        {
            get { return _ScheduledCourseID; }
            set { _ScheduledCourseID = value; }
        }
        public string LastName
        {
            set { _LastName = value; }
        }
        public string FirstName
        {
            set
            {
                if (value != "")
                    _FirstName = value;
            }
        }
        public string MiddleName
        {
            set
            {
                if (value != "")
                    _MiddleName = value;
            }
        }
        public string Email
        {
            set
            {
                if (value != "")
                    _Email = value;
            }
        }
        public string Phone
        {
            set
            {
                if (value != "")
                    _Phone = value;
            }
        }
        public string JobTitle
        {
            set
            {
                if (value != "")
                 
                    _JobTitle = value; 
            }
        }
        public string Priority
        {
            set
            {
                if (value != "")
                    _Priority = value;
            }
        }
        public string PlannedDate
        {
            set
            {
                if (value != "")
                    _PlannedDate = value;
            }
        }
        public string LocationID
        {
            set
            {
                if (value != "")
                    _LocationID = value;
            }
        }
        public string AgencyID
        {
            set
            {
                if (value != "")
                    _AgencyID = value;
            }
        }
        public string InstructorID
        {
            set
            {
                if (value != "")
                    _InstructorID = value;
            }
        }
        public string CompletedDate
        {
            set
            {
                if (value != "")
                    _CompletedDate = value;
            }
        }
        public string Score
        {
            set
            {
                if (value != "")
                    _Score = value;
            }
        }

        public string Comments
        {
            set
            {
                if (value != "")
                    _Comments = value;
            }
        }

        private string _UpdateType = null;

        public string UpdateType
        {
            set
            {
                if (value != "")
                    _UpdateType = value;
            }
        }


        protected override List<SelraLin.Parameter> SetUpdateParameters()
        {
            List<SelraLin.Parameter> parm = new List<SelraLin.Parameter>();
            parm.Add(SetParam("@OutsideStudentID", DbType.Int32, ParameterDirection.Input, _ItemID));
            parm.Add(SetParam("@ScheduledCourseID", DbType.Int32, ParameterDirection.Input, _ScheduledCourseID));
            parm.Add(SetParam("@LastName", DbType.String, ParameterDirection.Input, _LastName));
            if ((_FirstName != null))
                parm.Add(SetParam("@FirstName", DbType.String, ParameterDirection.Input, _FirstName));
            if ((_MiddleName != null))
                parm.Add(SetParam("@MiddleName", DbType.String, ParameterDirection.Input, _MiddleName));
            if ((_Email != null))
                parm.Add(SetParam("@Email", DbType.String, ParameterDirection.Input, _Email));
            if ((_Phone != null))
                parm.Add(SetParam("@Phone", DbType.String, ParameterDirection.Input, _Phone));
             if ((_JobTitle != null))
                parm.Add(SetParam("@JobTitle", DbType.String, ParameterDirection.Input, _JobTitle));
           if ((_Priority != null))
                parm.Add(SetParam("@Priority", DbType.Int32, ParameterDirection.Input, _Priority));
           if ((_Comments != null))
                parm.Add(SetParam("@Comments", DbType.String, ParameterDirection.Input, _Comments));
            if ((_PlannedDate != null))
            {
                parm.Add(SetParam("@PlannedDate", DbType.DateTime, ParameterDirection.Input, _PlannedDate));
            }
            if ((_CompletedDate != null))
            {
                parm.Add(SetParam("@CompletedDate", DbType.DateTime, ParameterDirection.Input, _CompletedDate));
            }
            if ((_Score != null))
            {
                parm.Add(SetParam("@Score", DbType.String, ParameterDirection.Input, _Score));
            }

            if ((_LocationID != null))
            {
                parm.Add(SetParam("@LocationID", DbType.String, ParameterDirection.Input, _LocationID));
            }
            if ((_AgencyID != null))
            {
                parm.Add(SetParam("@AgencyID", DbType.String, ParameterDirection.Input, _AgencyID));
            }
            if ((_InstructorID != null))
            {
                parm.Add(SetParam("@InstructorID", DbType.String, ParameterDirection.Input, _InstructorID));
            }
            if ((_UpdateType != null))
            {
                parm.Add(SetParam("@UpdateType", DbType.String, ParameterDirection.Input, _UpdateType));
            }
            
            parm.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            parm.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return parm;
        }

        /// <summary>
        /// Copies one scheduled student's details into this editor and saves it. MasterKey has to
        /// be set to scid before the lookups, which read from that course's list.
        /// _ScheduledCourseID and _ItemID are not changed here, so whatever values they already
        /// hold decide where the copy is saved.
        /// </summary>
        public void CopyOutsideStudent(string stuid, string scid)
        {
            ScheduledStudents stu = new ScheduledStudents();
            stu.MasterKey = scid;
            // The fields are assigned directly and bypass the setters, so an empty string from a
            // lookup is stored and sent as a parameter instead of being left null and omitted.
            _LastName = stu.LastName(stuid);
            _FirstName = stu.FirstName(stuid);
            _MiddleName = stu.MiddleName(stuid);
            _Email = stu.Email(stuid);
            _Phone = stu.Phone(stuid);
            _AgencyID = stu.AgencyID(stuid);
            _JobTitle = stu.JobTitle(stuid);

            Update();
        }

        /// <summary>
        /// Writes every field into the row, null ones included; StudentID receives the editor's
        /// _ItemID.
        /// </summary>
        public override void FillRow(DataRow row)
        {
            row["StudentID"] = _ItemID; 
            row["ScheduledCourseID"] = _ScheduledCourseID;
            row["LastName"] = _LastName;
            row["FirstName"] = _FirstName;
            row["MiddleName"] = _MiddleName;
            row["Email"] = _Email;
            row["Phone"] = _Phone;
            row["AgencyID"] = _AgencyID;
            row["CompletedDate"] = _CompletedDate;
            row["Score"] = _Score;
            row["PlannedDate"] = _PlannedDate;
            row["Priority"] = _Priority;
            row["Comments"] = _Comments;
            row["LocationID"] = _LocationID;
            row["AgencyID"] = _AgencyID;
            row["InstructorID"] = _InstructorID;
            row["JobTitle"] = _JobTitle;
   
        }

    }

    /// <summary>
    /// Replaces an old ID with a new one within a category, and deletes single entries of a
    /// category through a category-specific ID parameter.
    /// </summary>
    public class CleanupEditor : ItemEditor
    {
        private string _NewID;
        private string _Category;
        private string _Level;

        protected override string MySourceName
        {
            get { return "Cleanup"; }
        }
        protected override string MyIDParameter
        {
            get { return "@OldID"; }
        }

        public string NewID
        {
            set { _NewID = value; }
        }
        public string Category
        {
            set { _Category = value; }
        }
        public string Level
        {
            set { _Level = value; }
        }

        public override void Update()
        {
            List<SelraLin.Parameter> parm = new List<SelraLin.Parameter>();
            if (_Category == "Orgs")
            {
                parm.Add(SetParam("@OldID", DbType.String, ParameterDirection.Input, _ItemID));
                parm.Add(SetParam("@NewID", DbType.String, ParameterDirection.Input, _NewID));
                if (_Level == "0")
                {
                    parm.Add(SetParam("@Fieldname", DbType.String, ParameterDirection.Input, "StateNWCGID"));
                }
                else
                {
                    parm.Add(SetParam("@Fieldname", DbType.String, ParameterDirection.Input, "OrgLevel" + _Level + "ID"));
                }
            }
            else
            {
                parm.Add(SetParam("@OldID", DbType.Int32, ParameterDirection.Input, _ItemID));
                parm.Add(SetParam("@NewID", DbType.Int32, ParameterDirection.Input, _NewID));
            }
            parm.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            parm.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            PassData data = new PassData();
            data.UpdateData(_Category, "Cleanup", parm);

            // Copying the data call's result is the only way a caller sees the outcome of this
            // Update.
            _ReturnCode = data.ErrorCode;
            _ReturnMessage = data.ErrorMessage;
        }

        /// <summary>
        /// A null or empty id skips the data call and reports code 99. Otherwise the category
        /// itself is the data source under "DELETE", and the ID parameter name comes from
        /// GetIDParameterForCategory.
        /// </summary>
        public override void Delete(string id)
        {
            if (!String.IsNullOrEmpty(id))
            {
                string idparam = GetIDParameterForCategory();
                List<SelraLin.Parameter> parm = new List<SelraLin.Parameter>();
                parm.Add(SetParam(idparam, DbType.String, ParameterDirection.Input, id));
                parm.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
                parm.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

                PassData data = new PassData();
                data.UpdateData("DELETE", _Category, parm);
                _ReturnCode = data.ErrorCode;
                _ReturnMessage = data.ErrorMessage;
            }
            else
            {
                _ReturnCode = 99;
                _ReturnMessage = "Nothing to Delete.";
            }
        }

        /// <summary>
        /// Maps each listed category to its ID parameter name. Any other category, "Orgs" included,
        /// gets an empty string.
        /// </summary>
        private string GetIDParameterForCategory()
        {
            switch (_Category)
            {
                case "Agencies":
                    return "@AgencyID";
                case "Certifiers":
                    return "@CertifierID";
                case "Incidents":
                    return "@IncidentID";
                case "Instructors":
                    return "@InstructorID";
                case "Issuers":
                    return "@IssuerID";
                case "Stations":
                    return "@StationID";
                case "TrainingLocations":
                    return "@LocationID";
                default:
                    return "";
            }
        }

        public override void FillRow(DataRow row)
        {
        }
    }
    /// <summary>
    /// Saves and archives the organisation assignment of one person. _ItemID is the person ID, as
    /// MyIDParameter shows.
    /// </summary>
    public class PersonOrgs : ItemEditor
    {
        private string _StateNWCGID;
        private string _OrgLevel1ID;
        private string _OrgLevel2ID;
        private string _OrgLevel3ID;
        private string _OrgLevel4ID;
        private string _OrgLevel5ID;

        protected override string MySourceName
        {
            get { return "PersonOrgs"; }
        }
        protected override string MyIDParameter
        {
            get { return "@PersonID"; }
        }
        public string StateNWCGID
        {
            set { _StateNWCGID = value; }
        }
        public string OrgLevel1ID
        {
            set { _OrgLevel1ID = value; }
        }
        public string OrgLevel2ID
        {
            set { _OrgLevel2ID = value; }
        }
        public string OrgLevel3ID
        {
            set { _OrgLevel3ID = value; }
        }
        public string OrgLevel4ID
        {
            set { _OrgLevel4ID = value; }
        }
        public string OrgLevel5ID
        {
            set { _OrgLevel5ID = value; }
        }

        /// <summary>
        /// The state ID and all five level IDs are sent as Int32 every time, even when null; no
        /// parameter here is optional.
        /// </summary>
        protected override List<SelraLin.Parameter> SetUpdateParameters()
        {
            List<SelraLin.Parameter> parm = new List<SelraLin.Parameter>();
            parm.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, _ItemID));
            parm.Add(SetParam("@StateNWCGID", DbType.Int32, ParameterDirection.Input, _StateNWCGID));
            parm.Add(SetParam("@OrgLevel1ID", DbType.Int32, ParameterDirection.Input, _OrgLevel1ID));
            parm.Add(SetParam("@OrgLevel2ID", DbType.Int32, ParameterDirection.Input, _OrgLevel2ID));
            parm.Add(SetParam("@OrgLevel3ID", DbType.Int32, ParameterDirection.Input, _OrgLevel3ID));
            parm.Add(SetParam("@OrgLevel4ID", DbType.Int32, ParameterDirection.Input, _OrgLevel4ID));
            parm.Add(SetParam("@OrgLevel5ID", DbType.Int32, ParameterDirection.Input, _OrgLevel5ID));
            parm.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            parm.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return parm;
        }

        /// <summary>
        /// Runs under "ARCHIVE" against this class's source name and copies the result into the
        /// return fields, with no follow-up call.
        /// </summary>
        public void Archive()
        {
            List<SelraLin.Parameter> parm = SetArchiveParameters();
            PassData data = new PassData();
            data.UpdateData("ARCHIVE", MySourceName, parm);
            _ReturnCode = data.ErrorCode;
            _ReturnMessage = data.ErrorMessage;
        }
        /// <summary>
        /// Only the person, the user and the output pair are needed for an archive; the
        /// organisation fields are not sent.
        /// </summary>
        protected List<SelraLin.Parameter> SetArchiveParameters()
        {
            List<SelraLin.Parameter> parm = new List<SelraLin.Parameter>();
            parm.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, _ItemID));
            parm.Add(SetParam("@UserID", DbType.Int32, ParameterDirection.Input, _UserID));
            parm.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            parm.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return parm;
        }

        public override void FillRow(DataRow row)
        {
        }
    }

}
