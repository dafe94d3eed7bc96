/*
 * Sends one person's update to the ROSS service and records the request and its effects in the
 * local database. A caller sets the credentials, PersonID, UpdateTypeID and ReqTimeStamp, then
 * calls SendUpdate. SendUpdate checks the person's data, gathers qualifications for update types 2
 * and 4, copies fields into a RossService call, and maps the reply to an outcome ID plus Status,
 * Description and Instructions. Only when the service accepts the message does SendUpdate call
 * Insert and UpdateRossData, which write the request row and the person and qualification flags
 * through PassData. RossRequestQuals lists the qualifications stored for a request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LORNEVO;
using SelraLin;

namespace TorveLia
{
    /// <summary>
    /// Holds one request's inputs and results; the base class supplies SetParam, _ReturnCode and
    /// _ReturnMessage, which the database writers below use.
    /// </summary>
    public class RossRequest : ItemEditor
    {
        private string _SystemID;
        private string _RossUsername;
        private string _RossUserPassword;
        private string _ManagerContactInfo;
        private string _PersonID;
        private string _UpdateTypeID;
        private DateTime _ReqTimeStamp;
        private string _DistributionID;
        private string _Status;
        private string _Description;
        private string _Instructions;
        /// <summary>
        /// Created with the request and keyed through the PersonID setter, so PersonID must be set
        /// before SendUpdate reads any person field.
        /// </summary>
        private RossPersonData _PersonObj = new RossPersonData();
        /// <summary>
        /// Only filled for update types 2 and 4 in SendUpdate, and the type 2 branch of
        /// UpdateRossData reuses it.
        /// </summary>
        private RossPersonQuals _Quals;
        /// <summary>
        /// Starts empty because the "-1" branch of SendUpdate appends every code and message pair
        /// to it.
        /// </summary>
        private string _RossErrorMessage = "";

        /// <summary>
        /// Source name and ID parameter the base class uses for its own data access.
        /// </summary>
        protected override string MySourceName
        {
            get { return "RossRequests"; }
        }

        protected override string MyIDParameter
        {
            get { return "@RequestID"; }
        }

        public string SystemID
        {
            set { _SystemID = value; }
        }

        public string RossUsername
        {
            set { _RossUsername = value; }
        }

        public string RossUserPassword
        {
            set { _RossUserPassword = value; }
        }

        public string ManagerContactInfo
        {
            set { _ManagerContactInfo = value; }
        }

        public string PersonID
        {
            get { return _PersonID; }
            // Setting the ID also sets _PersonObj.MasterKey, which keeps the person record and the
            // request on the same person.
            set { _PersonID = value; _PersonObj.MasterKey = value; }
        }

        public string UpdateTypeID
        {
            get { return _UpdateTypeID; }
            set { _UpdateTypeID = value; }
        }

        public DateTime ReqTimeStamp
        {
            get { return _ReqTimeStamp; }
            set { _ReqTimeStamp = value; }
        }

        public string Status
        {
            get { return _Status; }
        }

        public string Description
        {
            get { return _Description; }
        }

        public string Instructions
        {
            get { return _Instructions; }
        }

        public string RossErrorMessage
        {
            get { return _RossErrorMessage; }
        }

        /// <summary>
        /// Returns "0" when the data is rejected locally, or otherwise an outcome ID from
        /// RossOutcomes, after setting Status, Description and, for service replies, Instructions.
        /// </summary>
        public string SendUpdate()
        {
            // Bad Data Checks
            // 1.  Home unit, Provider unit, Employment Status and JetPort are mandatory
            string employmentStatusCode = _PersonObj.EmploymentStatusCode;

            // Dispatch and provider codes shorter than three characters count as missing, the same
            // as an empty employment status or JetPort.
            if (_PersonObj.HomeDispatchCode.Length < 3
                || _PersonObj.ProviderUnitCode.Length < 3
                || string.IsNullOrEmpty(employmentStatusCode)
                || string.IsNullOrEmpty(_PersonObj.JetPortCode))
            {
                _Status = "Missing Data";
                _Description = "Missing Home Dispatch Unit, Provider Unit, Employment Status, or JetPort.";
                // "0" here means nothing was sent and nothing is written to the database.
                return "0";
            }
            // 2.  No National Employment Status
            if (employmentStatusCode.Contains("/"))
            {
                _Status = "Invalid Data";
                _Description = "Employment Status is not valid for ROSS.";
                return "0";
            }

            RossService svc = new RossService();

            // Only full updates (2) and qualification updates (4) send qualifications.
            if (_UpdateTypeID == "2" || _UpdateTypeID == "4")
            {
                // set quals
                _Quals = new RossPersonQuals();
                _Quals.MasterKey = _PersonID;
                DataTable dt = _Quals.GetDataTable();
                for (int dtr = 0; dtr < dt.Rows.Count; dtr++)
                {
                    // Only rows whose IsRossQual text is "True" are sent; other rows are skipped
                    // here.
                    if (dt.Rows[dtr]["IsRossQual"].ToString() == "True")
                    {
                        // Skills are allowed components of quals, but not valid ROSS Quals
                        if (dt.Rows[dtr]["QualType"].ToString() == "Skill")
                        {
                            _Status = "Skill Qual";
                            _Description = "Skills are not valid ROSS qualifications";
                            return "0";
                        }

                            RossQual q = new RossQual();
                            q.QualCode = dt.Rows[dtr]["JobCode"].ToString();
                            q.QualType = dt.Rows[dtr]["QualType"].ToString();
                            q.ExpirationDate = dt.Rows[dtr]["ExpirationDate"].ToString();
                            svc.AddQualification(q);
                        
                    }
                }
            }

            // Credentials, names, IDs and unit codes are sent for every update type; the branches
            // below add type-specific fields.
            svc.SystemID = _SystemID;
            svc.RossUsername = _RossUsername;
            svc.RossUserPassword = _RossUserPassword;
            svc.ResourceManagerContactInfo = _ManagerContactInfo;

            svc.LastName = _PersonObj.LastName;
            svc.FirstName = _PersonObj.FirstName;
            svc.MiddleName = _PersonObj.MiddleName;
            svc.RossLastName = _PersonObj.RossLastName;
            svc.RossFirstName = _PersonObj.RossFirstName;
            svc.RossMiddleName = _PersonObj.RossMiddleName;
            svc.GUID = _PersonObj.GUID;
            svc.RCID = _PersonObj.RCID;
            svc.ProviderUnitCode = _PersonObj.ProviderUnitCode;
            svc.HomeDispatchCode = _PersonObj.HomeDispatchCode;
            // int.Parse maps the type number straight onto the enum, so a non-numeric ID throws
            // FormatException here; type 6 is then replaced by DeletePerson.
            svc.UpdateType = (RossService.UpdateTypeEnum)int.Parse(_UpdateTypeID);
            if (_UpdateTypeID == "6")
            {
                svc.UpdateType = RossService.UpdateTypeEnum.DeletePerson;
            }

            // Appended fields
            if (_UpdateTypeID == "1")
            {
                // Get contact info
                string info = "";
                // Each non-empty contact field adds a labelled part ending in two spaces, e.g. a
                // work phone and an email give "Work phone: W  Email: E  ", which Trim cuts back
                // to "Work phone: W  Email: E".
                if (!string.IsNullOrEmpty(_PersonObj.WorkPhone1)) info = info + "Work phone: " + _PersonObj.WorkPhone1 + "  ";
                if (!string.IsNullOrEmpty(_PersonObj.CellPhone)) info = info + "Cell phone: " + _PersonObj.CellPhone + "  ";
                if (!string.IsNullOrEmpty(_PersonObj.HomePhone)) info = info + "Home phone: " + _PersonObj.HomePhone + "  ";
                if (!string.IsNullOrEmpty(_PersonObj.Email)) info = info + "Email: " + _PersonObj.Email + "  ";

                // With no contact fields at all, ResourceContactInfo is left unset.
                if (!string.IsNullOrEmpty(info)) svc.ResourceContactInfo = info.Trim();
            }
            else if (_UpdateTypeID == "2" || _UpdateTypeID == "3")
            {
                // Types 2 and 3 send the full profile; the fitness expiration is looked up again
                // by person ID.
                svc.EmploymentStatusCode = _PersonObj.EmploymentStatusCode;
                svc.FitnessCode = _PersonObj.FitnessLevelCode;
                svc.FitnessExpirationDate = _PersonObj.FitnessExpirationDate(_PersonID);
                svc.WorkPhone1 = _PersonObj.WorkPhone1;
                svc.WorkPhone2 = _PersonObj.WorkPhone2;
                svc.CellPhone = _PersonObj.CellPhone;
                svc.Pager = _PersonObj.Pager;
                svc.Fax = _PersonObj.Fax;
                svc.HomePhone = _PersonObj.HomePhone;
                svc.Email = _PersonObj.Email;
                svc.JetPortCode = _PersonObj.JetPortCode;
                svc.Gender = _PersonObj.Gender;
                svc.PersonWeight = _PersonObj.PersonWeight;
            }

            // "0" means accepted, "-1" means the service returned response codes, and any other
            // value is passed to IdForException as an exception code.
            string res = svc.SendUpdate();
            if (res == "0")
            {
                _Status = "Update Pending";
                _Description = "Message was received by ROSS and is being processed.";
                _Instructions = "Go to Retrieve Results tab to complete the two-step process.";
                // DistributionID must be taken from the service before Insert, because Insert
                // writes it into the request row.
                _DistributionID = svc.DistributionID;

                // The request row is written first, then the person and qualification flags that
                // follow from this update type.
                Insert();
                UpdateRossData();

                RossOutcomes OC = new RossOutcomes();
                return OC.IdForOutcome("ACK");
            }
            else if (res == "-1")
            {
                RossOutcomes OC = new RossOutcomes();
                // The first response code and message alone pick the outcome; the loop below keeps
                // every pair for display.
                string retval = OC.IdForRossCode(svc.ResponseCode[0], svc.ResponseMessage[0]);
                _Status = OC.OutcomeName(retval);
                _Description = OC.OutcomeDescription(retval);
                _Instructions = OC.Instructions(retval);
                for (int i = 0; i < svc.ResponseCode.Count; i++)
                {
                    // Pairs are joined as "code: message" with three spaces after each, e.g. "A: x
                    // B: y   ".
                    _RossErrorMessage = _RossErrorMessage + svc.ResponseCode[i] + ": " + svc.ResponseMessage[i] + "   ";
                }
                return retval;
            }
            else
            {
                RossOutcomes OC = new RossOutcomes();
                // The exception code and the first message pick the outcome, and that message
                // becomes the error text.
                string retval = OC.IdForException(res, svc.ResponseMessage[0]);
                _Status = OC.OutcomeName(retval);
                _Description = OC.OutcomeDescription(retval);
                _Instructions = OC.Instructions(retval);
                _RossErrorMessage = svc.ResponseMessage[0];
                return retval;
            }
        }

        /// <summary>
        /// Writes the request row through the "INSERT" action on RossRequests, using the person,
        /// type, timestamp and distribution ID set before SendUpdate called it.
        /// </summary>
        public override void Insert()
        {
            List<Parameter> parms = new List<Parameter>();
            parms.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, _PersonID));
            parms.Add(SetParam("@RequestTypeID", DbType.Int32, ParameterDirection.Input, _UpdateTypeID));
            // The timestamp is sent as text with a 24-hour clock and six fractional-second digits,
            // so sub-second order between requests is kept.
            parms.Add(SetParam("@RequestDate", DbType.DateTime, ParameterDirection.Input, _ReqTimeStamp.ToString("M/d/yyyy H:mm:ss.ffffff")));
            parms.Add(SetParam("@DistributionID", DbType.String, ParameterDirection.Input, _DistributionID));
            // Output parameters carry the stored procedure's result code and message back, up to
            // 100 characters for the message.
            parms.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            parms.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            PassData pass = new PassData();
            pass.UpdateData("INSERT", "RossRequests", parms);

            // The PassData result is copied into the base-class fields for callers to inspect.
            _ReturnCode = pass.ErrorCode;
            _ReturnMessage = pass.ErrorMessage;
        }

        private void UpdateRossData()
        {
            // Update types other than 2, 3 and 4 leave the person and qualification flags
            // unchanged.
            switch (_UpdateTypeID)
            {
                case "2":
                    // Full Update:
                    //   - flag person as HasRecord
                    //   - no profile update required
                    //   - remove any replace quals flag
                    //   - Save Ross names in IQS database
                    //   - flag/unflag all quals that are sent
                    UpdateRossPersonFlags("true", "false", "false");
                    SaveRossNames();
                    // Reuses the qualification table SendUpdate fetched, so every row sent or
                    // skipped there gets its status updated here.
                    DataTable dt = _Quals.GetDataTable();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // The first letter of QualType becomes the status; UpdateRossQualStatus
                        // only passes it on when it is J or T.
                        UpdateRossQualStatus(dt.Rows[i]["QualificationID"].ToString(),dt.Rows[i]["QualType"].ToString().Substring(0,1));
                    }
                    break;
                case "3":
                    // Clear Quals:
                    //   - mark person as has record and no profile update required
                    //   - If ReplaceRossQuals flag is on, mark person as having untransmitted qual changes
                    //     and leave Ross Data flags alone
                    if (_PersonObj.ReplaceRossQuals == "True")
                    {
                        UpdateRossPersonFlags("true", "false", "true");
                    }
                    else
                    {
                        UpdateRossPersonFlags("true", "false", "false");
                    }
                    break;
                case "4":
                    // Quals Update:
                    //   - mark person as has record, no profile update required, remove any replace quals flag
                    //   - Set "Non Ross" flag on all person quals
                    //   - unset "Non Ross" flag for transmitted qualifications
                    if (_PersonObj.NeedsRossUpdate == "True")
                        UpdateRossPersonFlags("true", "true", "false");
                    else
                        UpdateRossPersonFlags("true", "false", "false");

                    // All of the person's qualifications are loaded here, not only the ones sent,
                    // so every one is marked either sent or not.
                    PersonQuals quals = new PersonQuals();
                    quals.MasterKey = _PersonID;
                    DataTable pdt = quals.GetDataTable();
                    for (int i = 0; i < pdt.Rows.Count; i++)
                    {
                        // An empty ExpirationDate means the qual does not expire. DateTime.Parse
                        // throws on an unparsable one, which stops the loop after earlier quals
                        // have already been updated.
                        string expText = pdt.Rows[i]["ExpirationDate"].ToString();
                        DateTime expDate = expText == "" ? DateTime.MaxValue.Date : DateTime.Parse(expText).Date;
                        // A qualification counts as sent only if flagged for ROSS, not yet expired
                        // and with an empty NonRoss value; one expiring today gives a Compare
                        // result of 0 and is marked "N".
                        if (pdt.Rows[i]["IsRossQual"].ToString() == "True" && DateTime.Compare(expDate, DateTime.Now.Date) > 0 && pdt.Rows[i]["NonRoss"].ToString() == "")
                        {
                            UpdateRossQualStatus(pdt.Rows[i]["QualificationID"].ToString(), pdt.Rows[i]["QualType"].ToString().Substring(0, 1));
                        }
                        else
                        {
                            // "N" is not J or T, so UpdateRossQualStatus calls UPDATEQUAL without
                            // a RossStatus value.
                            UpdateRossQualStatus(pdt.Rows[i]["QualificationID"].ToString(), "N");
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The three flags are passed as "true" or "false" text and typed as Boolean parameters.
        /// </summary>
        private void UpdateRossPersonFlags(string bRecord, string bProfile, string bReplace)
        {
            List<Parameter> parms = new List<Parameter>();
            parms.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, _PersonID));
            parms.Add(SetParam("@HasRossRecord", DbType.Boolean, ParameterDirection.Input, bRecord));
            parms.Add(SetParam("@NeedsRossUpdate", DbType.Boolean, ParameterDirection.Input, bProfile));
            parms.Add(SetParam("@ReplaceRossQuals", DbType.Boolean, ParameterDirection.Input, bReplace));
            parms.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            parms.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            PassData pass = new PassData();
            pass.UpdateData("UPDATEPERSON", "CompleteRossRequest", parms);

            // Each call overwrites _ReturnCode and _ReturnMessage, so after UpdateRossData only
            // the last write's result remains.
            _ReturnCode = pass.ErrorCode;
            _ReturnMessage = pass.ErrorMessage;
        }

        private void UpdateRossQualStatus(string qid, string qType)
        {
            List<Parameter> parms = new List<Parameter>();
            parms.Add(SetParam("@QualificationID", DbType.Int32, ParameterDirection.Input, qid));
            // Only J and T are passed as RossStatus; any other letter leaves that parameter out of
            // the call.
            if (qType == "J" || qType == "T")
            {
                parms.Add(SetParam("@RossStatus", DbType.String, ParameterDirection.Input, qType));
            }
            parms.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            parms.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            PassData pass = new PassData();
            pass.UpdateData("UPDATEQUAL", "CompleteRossRequest", parms);

            _ReturnCode = pass.ErrorCode;
            _ReturnMessage = pass.ErrorMessage;
        }

        private void SaveRossNames()
        {
            // Stores the person's own last, first and middle names as the ROSS names, together
            // with the home dispatch and provider unit IDs rather than their codes.
            UpdateRossRegData(_PersonObj.RCID, _PersonObj.LastName
                             , _PersonObj.FirstName, _PersonObj.MiddleName, _PersonObj.HomeDispatchID
                             , _PersonObj.ProviderUnitID);
        }

        /// <summary>
        /// Writes the clearinghouse ID, names and unit IDs for _PersonID through the "UPDATE"
        /// action on RossPersonData.
        /// </summary>
        private void UpdateRossRegData(string rcid, string lname, string fname, string mname,
                                       string hdid, string puid)
        {
            List<Parameter> parms = new List<Parameter>();
            parms.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, _PersonID));
            parms.Add(SetParam("@ClearinghouseID", DbType.String, ParameterDirection.Input, rcid));
            parms.Add(SetParam("@RossLastName", DbType.String, ParameterDirection.Input, lname));
            parms.Add(SetParam("@RossFirstName", DbType.String, ParameterDirection.Input, fname));
            parms.Add(SetParam("@RossMiddleName", DbType.String, ParameterDirection.Input, mname));
            parms.Add(SetParam("@HomeDispatchID", DbType.Int32, ParameterDirection.Input, hdid));
            parms.Add(SetParam("@ProviderUnitID", DbType.Int32, ParameterDirection.Input, puid));
            parms.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            parms.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            PassData pass = new PassData();
            pass.UpdateData("UPDATE", "RossPersonData", parms);
        }

        public override void FillRow(DataRow row)
        {

        }
    }

    public class RossRequestQuals : DetailListSource
    {
        protected override string MySourceName
        {
            get { return "RossRequestQuals"; }
        }

        protected override string MyKeyColumn
        {
            get { return "QualificationID"; }
        }

        protected override string MyMasterKeyParameter
        {
            get { return "@RequestID"; }
        }

        protected override DataTable FetchDataTable()
        {
            // After the base fetch, AddJobHazardTitle adds job hazard title data to the table
            // before it is returned.
            DataTable dt = base.FetchDataTable();
            AddJobHazardTitle(dt);
            return dt;
        }

        public string QualType(string id)
        {
            // The ID is placed into a DataTable filter expression, so "12" gives "QualificationID
            // = 12"; with several matches the first one is used, and with none the result is "N".
            string filter = "QualificationID = " + id;
            DataRow[] rows = GetDataTable().Select(filter);
            if (rows.Length > 0) return rows[0]["QualType"].ToString();
            else return "N";
        }
    }

}
