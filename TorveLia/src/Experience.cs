/*
 * Records one experience entry for a person and, once it is saved, uses it to keep the person's
 * qualifications current. SetUpdateParameters builds the save call from write-only properties and
 * adds optional values only when they are set. MaintainQuals fetches the rows tied to the
 * experience ID and checks the first row matching the job and experience type. If that
 * qualification is still current, it calls UpdateQualDates for each JOB row whose expiration lies
 * within one certification period of its experience date. Results are HTML-formatted messages, or
 * null when nothing went wrong.
 */
using System;
using System.Data;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Collections.Generic;
using SelraLin;
using Parameter = SelraLin.Parameter;

namespace TorveLia
{
    /// <summary>
    /// Summary description for Experience
    /// </summary>
    public class Experience : ItemEditor
    {
        protected override string MySourceName { get { return "Experiences"; } }
        protected override string MyIDParameter { get { return "@ExperienceID"; } }

        private string _PersonID;
        private string _JobID;
        private string _ExperienceTypeID;
        /// <summary>
        /// Starts as an empty string, not null. MaintainQuals treats empty as "not supplied" and
        /// looks the abbreviation up from _ExperienceTypeID.
        /// </summary>
        private string _ExperienceType = "";
        private string _IncidentID;
        private string _ExperienceDate;
        private string _OperationalPeriods = null;
        private string _EvaluationID;
        private string _Quality = null;
        private string _Comments = null;
        private string _RequestID = null;
        /// <summary>
        /// Nullable, so "no ID" can be told apart from a value. The setter ignores a null
        /// assignment, so once set the ID cannot be cleared.
        /// </summary>
        private Guid? _IRWINGlobalID = null;
        /// <summary>
        /// Lookup lists that MaintainQuals uses to turn IDs into abbreviations; each instance
        /// creates its own.
        /// </summary>
        private ExperienceTypes _ExperienceTypes = new ExperienceTypes();
        private EvaluationTypes _EvaluationTypes = new EvaluationTypes();

        #region // Properties //
        public string PersonID { get { return _PersonID; } set { _PersonID = value; } }
        /// <summary>
        /// Most properties are write-only. Their values leave only through the save parameters and
        /// MaintainQuals.
        /// </summary>
        public string JobID { set { _JobID = value; } }
        public string ExperienceTypeID { set { _ExperienceTypeID = value; } }
        public string ExperienceType { set { _ExperienceType = value; } }
        public string IncidentID { set { _IncidentID = value; } }
        public string ExperienceDate { set { _ExperienceDate = value; } }
        public string OperationalPeriods { set { if (value != "") _OperationalPeriods = value; } }
        public string EvaluationID { set { _EvaluationID = value; } }
        public string Quality { set { if (value != "") _Quality = value; } }
        public string Comments { set { if (value != "") _Comments = value; } }
        public string RequestID { set { if (value != "") _RequestID = value; } }

        public Guid? IRWINGlobalID { set { if (value.HasValue) _IRWINGlobalID = value; } }
        #endregion

        protected override List<Parameter> SetUpdateParameters()
        {
            var parms = new List<Parameter>();
            parms.Add(SetParam("@ExperienceID", DbType.Int32, ParameterDirection.Input, _ItemID));
            if (_UserID != null) // If there is a value, then set active the attribute
            {
                parms.Add(SetParam("@UserID", DbType.Int32, ParameterDirection.Input, _UserID));
            }
            parms.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, _PersonID));
            parms.Add(SetParam("@ExperienceTypeID", DbType.Int32, ParameterDirection.Input, _ExperienceTypeID));
            parms.Add(SetParam("@JobID", DbType.Int32, ParameterDirection.Input, _JobID));
            parms.Add(SetParam("@IncidentID", DbType.Int32, ParameterDirection.Input, _IncidentID));
            parms.Add(SetParam("@ExperienceDate", DbType.DateTime, ParameterDirection.Input, _ExperienceDate));
            if (_OperationalPeriods != null)
            {
                parms.Add(SetParam("@OperationalPeriods", DbType.Int32, ParameterDirection.Input, _OperationalPeriods));
            }
            parms.Add(SetParam("@EvaluationID", DbType.Int32, ParameterDirection.Input, _EvaluationID));
            if (_Quality != null)
            {
                parms.Add(SetParam("@Quality", DbType.String, ParameterDirection.Input, _Quality));
            }
            if (_Comments != null)
            {
                parms.Add(SetParam("@Comments", DbType.String, ParameterDirection.Input, _Comments));
            }

            // Checked with IsNullOrEmpty, while the other optional fields are checked only for
            // null.
            if (!string.IsNullOrEmpty(_RequestID))
            {
                parms.Add(SetParam("@RequestID", DbType.Int32, ParameterDirection.Input, _RequestID));
            }

            if (_IRWINGlobalID.HasValue)
            {
                parms.Add(SetParam("@IRWINGlobalID", DbType.Guid, ParameterDirection.Input, _IRWINGlobalID));
            }

            parms.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            parms.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return parms;
        }

        public override void FillRow(DataRow row)
        {
        }

        /// <summary>
        /// Meant to run after the experience has been saved, because a new record's ID is taken
        /// from the return code of that save.
        /// </summary>
        public string MaintainQuals()
        {
            string evalType = _EvaluationTypes.Abbreviation(_EvaluationID);
            if (_ExperienceType == "")
            {
                _ExperienceType = _ExperienceTypes.Abbreviation(_ExperienceTypeID);
            }
            // The comparison is case-insensitive through ToUpper. OJT entries return a message at
            // once and query nothing.
            if (_ExperienceType.ToUpper() == "OJT")
            {
                return "On-the-job-training does not maintain currency.<br />No qualification expiration dates have been changed.";
            }
            else
            {
                var parms = new List<Parameter>();

                // With no ID, or "0", the experience ID is taken from _ReturnCode, so whatever the
                // base last stored there is what gets sent.
                if (string.IsNullOrEmpty(_ItemID) || _ItemID == "0")
                {
                    _ItemID = this._ReturnCode.ToString();
                }

                parms.Add(SetParam("@ExperienceID", DbType.Int32, ParameterDirection.Input, _ItemID));

                var dataSvc = new LORNEVO.PassData();
                // Only the first table of the result is read.
                DataSet ds = dataSvc.GetData("FETCH", "MaintainQuals", parms);
                DataTable dt = ds.Tables[0];

                bool found = false;
                bool expired = false;
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // Both values are compared as exact strings. Unlike the JOB check below,
                        // QualType is not upper-cased here. The first row that matches decides the
                        // outcome, and the break ignores any later match. An experience dated on
                        // or before that row's expiration sets found; one dated after it sets
                        // expired.
                        if (row["JobID"].ToString() == this._JobID
                            && row["QualType"].ToString() == this._ExperienceType)
                        {
                            if (DateTime.Parse(row["ExperienceDate"].ToString()) <= DateTime.Parse(row["ExpirationDate"].ToString()))
                            { found = true; }
                            else { expired = true; }
                            break;
                        }
                    }
                }

                // When no current match was found, either outcome returns a message and updates
                // nothing.
                if (!found)
                {
                    if (expired)
                    {
                        return "Person's qualification for this position has expired.<br />No qualification expiration dates have been changed.";
                    }
                    else
                    {
                        return "Person is not qualified for this position.<br />No qualification expiration dates have been changed.";
                    }
                }
                else
                {
                    string result = "";
                    DateTime expDate;
                    DateTime expDate1;
                    int yrs;
                    string job;
                    // Checks every JOB row in the result, not only the row matched above.
                    foreach (DataRow row in dt.Rows)
                    {
                        if (row["QualType"].ToString().ToUpper() == "JOB")
                        {
                            expDate = DateTime.Parse(row["ExperienceDate"].ToString());
                            expDate1 = DateTime.Parse(row["ExpirationDate"].ToString());
                            yrs = int.Parse(row["CertPeriod"].ToString());
                            job = row["JobCode"].ToString();
                            // Extends only when the expiration is not before the experience date
                            // and is earlier than experience date plus CertPeriod years. For
                            // example, with an experience in year N, a 3-year period and an
                            // expiration in year N+2, the row is updated to year N+3. An
                            // expiration already at or after N+3 is left alone.
                            if (expDate1 >= expDate && expDate.AddYears(yrs) > expDate1)
                            {
                                // Failures add an HTML line each; a success adds an empty string.
                                result += UpdateQualDates(row["QualificationID"].ToString(), job, expDate, yrs);
                            }
                        }
                    }

                    if (result != "")
                    {
                        return "Issues updating Qual Expiration Dates:<br />" + result;
                    }
                    else
                    {
                        // Null, not an empty string, is returned when every update succeeded or
                        // none was due.
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// The new expiration is the experience date plus yrs years. It is formatted with the
        /// current culture's short date pattern and then sent as a DateTime parameter. A negative
        /// ErrorCode is turned into one HTML line that names the job.
        /// </summary>
        private string UpdateQualDates(string id, string job, DateTime dat1, int yrs)
        {
            string newDate = dat1.AddYears(yrs).ToShortDateString();
            var parms = new List<Parameter>();

            parms.Add(SetParam("@QualificationID", DbType.Int32, ParameterDirection.Input, id));
            parms.Add(SetParam("@ExpirationDate", DbType.DateTime, ParameterDirection.Input, newDate));

            parms.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            parms.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            var dataSvc = new LORNEVO.PassData();
            dataSvc.UpdateData("UPDATE", "MaintainQuals", parms);
            if (dataSvc.ErrorCode < 0)
            {
                return "  " + job + ": " + dataSvc.ErrorMessage + "<br />";
            }
            else
            {

                Qualification qual = new Qualification();
                // Runs once for each successful row, so several extended qualifications call it
                // several times for the same person.
                qual.UpdateQualsUpdated(_PersonID,true);
                return "";
            }
        }
    }
}
