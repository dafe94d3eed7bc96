/*
 * Keeps a person's qualification and target job for one job in step with a task book. Statuses are
 * built as strings: the book's Deleting, Initiated or Certified state is joined to the
 * qualification state or to the target state, so values like InitiatedNone or CertifiedExists
 * decide what Update and Delete do. Qualification and target lists for _PersonID are created on
 * first use and searched by _JobID. Each write copies its return code and message into _ReturnCode
 * and _ReturnMessage, and a code of -1 stops the remaining steps.
 */
using System;
using System.Data;
using SelraLin;
using TorveLia;
using TorveLia.IRWIN.Services;

namespace TorveLia
{
    public class TaskBook : TaskBookBase
    {
        private string _PositionPriority = null;
        private string _DispatchLevelID = null;
        private string _IsRossQual = null;
        private bool _Deleting = false;
        private bool _TargetChecked = false;

        private PersonQuals _Quals = null;
        private PersonTargets _Targets = null;
        private bool _QualChanged = false;


        /// <summary>
        /// As with PositionPriority and IsRossQual, an empty string is ignored, leaving the field
        /// null so that UpdateQual does not copy it onto the qualification.
        /// </summary>
        public string DispatchLevelID
        {
            set
            { if (value != "") _DispatchLevelID = value; }
        }


        public string PositionPriority
        {
            set
            { if (value != "") _PositionPriority = value; }
        }


        public string IsRossQual
        {
            get { return _IsRossQual; }
            set
            { if (value != "") _IsRossQual = value; }
        }


        public bool Deleting
        {
            get { return _Deleting; }
            set 
            {
                _Deleting = value;
            }
        }


        public bool TargetChecked
        {
            set { _TargetChecked = value; }
        }


        /// <summary>
        /// Creates the qualification list keyed by the person; FetchTargets does the same for
        /// targets. Callers create these lists on first use and keep them for later lookups.
        /// </summary>
        private void FetchQuals()
        {
            _Quals = new PersonQuals();
            _Quals.MasterKey = _PersonID;
        }


        private void FetchTargets()
        {
            _Targets = new PersonTargets();
            _Targets.MasterKey = _PersonID;
        }


        /// <summary>
        /// Joins the task book status to the qualification status, giving values such as
        /// InitiatedTRNCurrent or InitiatedJOBExpired, which GetQualComments compares against.
        /// </summary>
        public string TaskBookQualStatus
        {
            get
            {
                return (TaskBookStatus + QualStatus);
            }
        }


        public string TaskBookTargetStatus
        {
            get
            {
                return (TaskBookStatus + TargetStatus);
            }
        }


        /// <summary>
        /// Deleting takes precedence; otherwise a missing certification date means the book is only
        /// initiated.
        /// </summary>
        public string TaskBookStatus
        {
            get
            {
                if (_Deleting)
                    return "Deleting";
                else if (String.IsNullOrEmpty(_CertificationDate))
                    return "Initiated";
                else
                    return "Certified";
            }
        }


        public string QualStatus
        {
            get
            {
                if (_Quals == null)
                    FetchQuals();

                string qualStatus = QualTypeStatus;
                if (qualStatus == "None")
                    return "None";
                
                DataTable dt = _Quals.GetDataTable();
                // The job ID is placed in the filter without quotes, so it is compared as a
                // number, and only the first matching row is used.
                DataRow[] rows = dt.Select("JobID = " + _JobID);
                // Only reached when a row exists, since "None" returned above; a qualification is
                // still current on its expiration day, and one without an expiration date does not expire.
                string expText = rows[0]["ExpirationDate"].ToString();
                DateTime expDate = expText == "" ? DateTime.MaxValue : DateTime.Parse(expText);
                if (DateTime.Compare(DateTime.Now.Date, expDate) > 0)
                    return (qualStatus + "Expired");
                return (qualStatus + "Current");
            }
        }

        
        public string QualTypeStatus
        {
            get
            {
                if (_Quals == null)
                    FetchQuals();

                DataTable dt = _Quals.GetDataTable();
                DataRow[] rows = dt.Select("JobID = " + _JobID);
                if (rows.Length == 0)
                    return "None";
                else
                {
                    // Any qualification type other than TRN, compared without regard to case, is
                    // reported as JOB.
                    if (rows[0]["QualType"].ToString().ToUpper() == "TRN")
                        return "TRN";
                    else
                        return "JOB";
                }
            }
        }


        public string TargetStatus
        {
            get
            {
                if (_Targets == null)
                    FetchTargets();

                DataTable dt = _Targets.GetDataTable();
                DataRow[] rows = dt.Select("JobID = " + _JobID);
                if (rows.Length == 0)
                    return "None";
                else
                    return "Exists";
            }
        }


        public bool bQualChanged
        {
            get { return _QualChanged; }
        }


        /// <summary>
        /// Writes the qualification first and stops if its return code is -1. After that, and only
        /// when the target box was checked, an initiated book without a target gets one and a
        /// certified book drops its existing target. base.Update runs last, and only if no step
        /// returned -1.
        /// </summary>
        public void Update(IControlService controlService, bool updateQualInIrwin)
        {
            int qualID = UpdateQual();
            if (_ReturnCode != -1)
            {
                if (updateQualInIrwin)
                {
                    // The IRWIN service receives the existing qualification ID or, for a new
                    // qualification, the return code that UpdateQual returns in its place.
                    string codeIRWIN = controlService.UpdateQualificationsForIRWIN(qualID);
                }

                if (TaskBookTargetStatus == "InitiatedNone" && _TargetChecked)
                    UpdateTarget();
                else if (TaskBookTargetStatus == "CertifiedExists" && _TargetChecked)
                    DeleteTarget();

                if (_ReturnCode != -1)
                    base.Update();
            }
        }


        /// <summary>
        /// Mirrors Update: the trainee qualification is removed first, then the target if the box
        /// was checked, and base.Delete runs only while no step has set the return code to -1.
        /// </summary>
        public override void Delete(string id)
        {
            DeleteQualIfTrainee();
            if (_ReturnCode != -1)
            {
                if (_TargetChecked) 
                    DeleteTarget();

                if (_ReturnCode != -1)
                    base.Delete(id);
            }
        }


        /// <summary>
        /// Fills a Qualification from the task book and saves it; qid is 0 when the person has no
        /// qualification for this job. The effective date is the certification date, or the
        /// initiated date while the book is uncertified. An explicit certifier wins; otherwise an
        /// existing qualification keeps its stored certifier.
        /// </summary>
        private int UpdateQual()
        {
            if (_Quals == null)
                FetchQuals();

            TorveLia.Qualification qual = new TorveLia.Qualification();
            string qid = GetQualID();
            qual.ItemID = qid;
            qual.UserID = _UserID;
            qual.PersonID = _PersonID;
            qual.JobID = _JobID;
            qual.QualTypeID = GetQualTypeID();
            if (String.IsNullOrEmpty(_CertificationDate))
                qual.EffectiveDate = _InitiatedDate;
            else
                qual.EffectiveDate = _CertificationDate;

            qual.ExpirationDate = GetQualExpirationDate();
            if (qid != "0")
            {
                if (!String.IsNullOrEmpty(_CertifierID))
                    qual.CertifierID = _CertifierID;
                else if (!String.IsNullOrEmpty(_Quals.CertifierID(qid)))
                    qual.CertifierID = _Quals.CertifierID(qid);
            }
            else
            {
                if (!String.IsNullOrEmpty(_CertifierID))
                    qual.CertifierID = _CertifierID;
            }

            if (!String.IsNullOrEmpty(_PositionPriority))
                qual.PositionPriority = _PositionPriority;
            if (!String.IsNullOrEmpty(_DispatchLevelID))
                qual.DispatchLevelID = _DispatchLevelID;
            if (!String.IsNullOrEmpty(_IsRossQual))
                qual.IsRossQual = _IsRossQual;

            qual.Comments = GetQualComments(qid);

            qual.Update();
            // Marks the person's qualifications as updated and records the change for
            // bQualChanged.
            qual.UpdateQualsUpdated(_PersonID, true);
            _QualChanged = true;
            _ReturnCode = qual.ReturnCode;
            _ReturnMessage = qual.ErrorMessage;
            qual = null;

            // An existing qualification returns its own ID; for a new one the save's return code
            // is returned in its place.
            if (qid != "0")
                return Convert.ToInt32(qid);
            else
                return Convert.ToInt32(_ReturnCode);
        }

        private void DeleteQualIfTrainee()
        {
            // Only trainee qualifications are removed, so a JOB qualification stays when its task
            // book is deleted.
            if (QualTypeStatus == "TRN")
            {
                TorveLia.Qualification qual = new TorveLia.Qualification();
                qual.Delete(GetQualID());
                qual.UpdateQualsUpdated(_PersonID, true);
                _QualChanged = true;
                _ReturnCode = qual.ReturnCode;
                _ReturnMessage = qual.ErrorMessage;
                qual = null;
            }
        }


        private string GetQualID()
        {
            if (_Quals == null)
                FetchQuals();

            DataTable dt = _Quals.GetDataTable();
            DataRow[] rows = dt.Select("JobID = " + _JobID);
            if (rows.Length == 0)
                return "0";
            else
                return rows[0]["QualificationID"].ToString();
        }


        /// <summary>
        /// Initiated books get the TRN code and every other status gets the JOB code, looked up by
        /// CodeAbbrev in the qualification types; a matching row must exist.
        /// </summary>
        private string GetQualTypeID()
        {
            string qualType;
            if (TaskBookStatus == "Initiated")
                qualType = "CodeAbbrev = 'TRN'";
            else //Certified
                qualType = "CodeAbbrev = 'JOB'";

            TorveLia.QualTypes qt = new TorveLia.QualTypes();
            DataTable dt = qt.GetDataTable();
            DataRow[] rows = dt.Select(qualType);

            return rows[0]["CodeID"].ToString();
        }


        /// <summary>
        /// Certified books expire CertPeriod years after the certification date, so a period of 2
        /// gives a date two years later. CertPeriod is parsed as an integer even for initiated
        /// books, and the result uses the current culture's short date format.
        /// </summary>
        private string GetQualExpirationDate()
        {
            Jobs job = new Jobs();
            int certPeriod = Int32.Parse(job.CertPeriod(_JobID));
            DateTime expDate;
            if (TaskBookStatus == "Initiated")
            {
                expDate = DateTime.Parse(_InitiatedDate);
                expDate = expDate.AddYears(3); //initiated trn expires in 3 years
                return expDate.ToShortDateString();
            }
            else //Certified
            {
                expDate = DateTime.Parse(_CertificationDate);
                expDate = expDate.AddYears(certPeriod);
                return expDate.ToShortDateString();
            }
        }


        private string GetQualComments(string qid)
        {
            // An initiated book whose JOB qualification has expired gets the comment Expired;
            // otherwise existing comments are kept, and null is returned when there are none.
            if (TaskBookQualStatus == "InitiatedJOBExpired")
                return "Expired";
            else if (!String.IsNullOrEmpty(_Quals.Comments(qid)))
                return _Quals.Comments(qid);
            else
                return null;
        }


        /// <summary>
        /// Saves the target for this job with the initiated date as its creation date; GetTargetID
        /// gives 0 when no target exists yet.
        /// </summary>
        private void UpdateTarget()
        {
            TargetJob tj = new TargetJob();
            tj.ItemID = GetTargetID();
            tj.UserID = _UserID;
            tj.PersonID = _PersonID;
            tj.JobID = _JobID;
            tj.TargetCreatedDate = _InitiatedDate;
            tj.Update();
            _ReturnCode = tj.ReturnCode;
            _ReturnMessage = tj.ErrorMessage;
            tj = null;
        }


        private void DeleteTarget()
        {
            TargetJob tj = new TargetJob();
            tj.Delete(GetTargetID());
            _ReturnCode = tj.ReturnCode;
            _ReturnMessage = tj.ErrorMessage;
            tj = null;
        }


        /// <summary>
        /// Like GetQualID, this returns 0 when the person has no target row for the job.
        /// </summary>
        private string GetTargetID()
        {
            if (_Targets == null)
                FetchTargets();

            DataTable dt = _Targets.GetDataTable();
            DataRow[] rows = dt.Select("JobID = " + _JobID);
            if (rows.Length == 0)
                return "0";
            else
                return rows[0]["TargetID"].ToString();
        }
    }
}
