/*
 * Retrieves the result of one earlier ROSS update request, applies it to local person data and
 * records the outcome against the request in RossTracker. Set the service settings,
 * DistributionID, UpdateTypeID, PersonID, PersonsObj and the request ID before calling
 * RetrieveResult. Result code "0" runs the success action for the update type and deletes the
 * request, and a code starting with "ex" only records the exception. Any other code maps the first
 * ROSS response to an outcome, whose resolution code decides whether the request is deleted, left
 * alone or saved with status 2. _RequestDeleted keeps the request from being deleted twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using SelraLin;

namespace TorveLia
{
    public class RossResponse : ItemEditor
    {
        //data from service
        private string _SystemID;
        private string _RossUsername;
        private string _RossUserPassword;

        private string _PersonID;
        private PersonsRossData _PersonsObj;
        private string _UpdateTypeID;
        private string _DistributionID;
        private string _ResultCode;
        /// <summary>
        /// Starts empty because the failure branch appends every response code and message to it.
        /// </summary>
        private string _RossError = "";
        private string _Status;
        private string _Description;
        private string _Instructions;
        private string _StatusID;
        private string _ResolutionCode;
        private string _OutcomeID;
        private string _OutcomeCode;
        /// <summary>
        /// Set by DeletePersonCompletely, which deletes the request itself, so later steps skip
        /// their own Delete.
        /// </summary>
        private bool _RequestDeleted;

        private DispatchOrgs _DispatchOrgs = new DispatchOrgs();
        private Providers _Providers = new Providers();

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

        public string PersonID
        {
            get { return _PersonID; }
            set { _PersonID = value; }
        }

        public PersonsRossData PersonsObj
        {
            set { _PersonsObj = value; }
        }

        public string UpdateTypeID
        {
            get { return _UpdateTypeID; }
            set { _UpdateTypeID = value; }
        }

        public string DistributionID
        {
            set { _DistributionID = value; }
        }

        public string OutcomeCode
        {
            get { return _OutcomeCode; }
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

        public string ResolutionCode
        {
            get { return _ResolutionCode; }
        }

        public string RossError
        {
            get { return _RossError; }
        }

        public void RetrieveResult()
        {
            RossService rs = new RossService();

            rs.SystemID = _SystemID;
            rs.RossUsername = _RossUsername;
            rs.RossUserPassword = _RossUserPassword;
            // UpdateTypeID must be a numeric string. It is next parsed into the service's
            // update-type enum, where int.Parse throws on anything else, and the same string
            // selects the actions below.
            rs.DistributionID = _DistributionID;

            //set operation code
            rs.UpdateType = (RossService.UpdateTypeEnum)int.Parse(_UpdateTypeID);

            // The three branches below split the result into "0", codes beginning with "ex", and
            // any other value.
            _ResultCode = rs.RetrieveResults();
            if(_ResultCode == "0")
            {
                //update successful
                _Status  = "Success";
                _Description = "Update was completed successfully.";

                RossOutcomes outcomes = new RossOutcomes();

                _OutcomeID = outcomes.IdForOutcome("SUCCESS");
                // The history row must be written before any Delete, because UpdateRossHistory
                // keys on _ItemID.
                UpdateRossHistory(_OutcomeID);
                // Types 1, 2, 3, 5 and 6 have success actions. Any other type, such as 4, only
                // records the outcome and deletes the request.
                switch(_UpdateTypeID)
                {
                    case "1":
                        //registration
                        AssignClearinghouseID(rs.RCID);
                        break;
                    case "2":
                        //clear registered and never created
                        ClearRegisteredNeverCreated();
                        break;
                    case "3":
                        //update profile
                        UpdateRossNames(rs);
                        break;
                    case "5":
                        //remove from ROSS
                        ClearRegisteredNeverCreated();
                        // Type 5 clears RegisteredNeverCreated first. If the person was marked for
                        // deletion, MarkPersonAsNotInRoss deletes both the person and the request.
                        MarkPersonAsNotInRoss();
                        break;
                    case "6":
                        //delete entire record
                        DeletePersonCompletely();
                        break;
                }

                // Skipped when DeletePersonCompletely has already deleted the request during type
                // 5 or 6.
                if (!_RequestDeleted)
                {
                    Delete(_ItemID);
                }
            }
            else if(_ResultCode.StartsWith("ex"))
            {
                RossOutcomes outcomes = new RossOutcomes();

                // The exception code is looked up with an "_R" suffix, so "ex12" becomes "ex12_R",
                // together with the first response message. The request is neither deleted nor
                // given a new status.
                _OutcomeID = outcomes.IdForException(_ResultCode + "_R", rs.ResponseMessage[0]);
                _OutcomeCode = outcomes.OutcomeCode(_OutcomeID);
                _Status = "Results Not Retrieved: " + outcomes.OutcomeDescription(_OutcomeID);
                _Description = outcomes.OutcomeDescription(_OutcomeID);
                _Instructions = outcomes.Instructions(_OutcomeID);
                _RossError = rs.ResponseMessage[0];
                UpdateRossHistory(_OutcomeID);
            }
            else
            {
                //update was not successful - pull outcomeID from message code
                RossOutcomes outcomes = new RossOutcomes();

                // With no response codes the outcome is NoMessage, and the loop below adds
                // nothing, so _RossError stays empty.
                if (rs.ResponseCode.Count == 0)
                {
                    _OutcomeID = outcomes.IdForOutcome("NoMessage");
                }
                else
                {
                    _OutcomeID = outcomes.IdForRossCode(rs.ResponseCode[0], rs.ResponseMessage[0]);
                }
                
                //update rosstracker
                UpdateRossHistory(_OutcomeID);
                for(int x = 0; x < rs.ResponseCode.Count; x++)
                {
                    // Each pair is appended with three trailing spaces, so codes A1 and B2 give
                    // "A1: msg1   B2: msg2   ".
                    _RossError = _RossError + rs.ResponseCode[x] + ": " + rs.ResponseMessage[x] + "   ";
                }
                _Instructions = outcomes.Instructions(_OutcomeID);

                //failure codes and actions
                if (outcomes.ResolutionCode(_OutcomeID) == "Resend")
                {
                    _Status = "Update failed: " + outcomes.OutcomeDescription(_OutcomeID);
                    HandleFailure();
                    if (!_RequestDeleted) Delete(_ItemID);
                }
                else if (outcomes.ResolutionCode(_OutcomeID) == "Retrieve")
                {
                    _Status = "Result not retrieved: " + outcomes.OutcomeDescription(_OutcomeID);
                    
                }
                else if (outcomes.ResolutionCode(_OutcomeID) == "Removed")
                {
                    _Status = "No action needed: " + outcomes.OutcomeDescription(_OutcomeID);
                    if (_UpdateTypeID == "5")
                    {
                        ClearRegisteredNeverCreated();
                        MarkPersonAsNotInRoss();
                    }
                    else
                    {
                        // For every type except 5, a Removed result deletes the whole person
                        // record.
                        DeletePersonCompletely();
                    }
                    if (!_RequestDeleted) Delete(_ItemID);
                }
                else if (outcomes.ResolutionCode(_OutcomeID) == "Qual")
                {
                    //get qual from error message
                    string myQualOverload = "";

                    // Collects the bracketed part of each CATLG10000 message, brackets included,
                    // so "Qual (ABC) missing" adds "(ABC)". Several matches are joined with no
                    // separator.
                    for (int x = 0; x < rs.ResponseCode.Count; x++)
                    {
                        if (rs.ResponseCode[x] == "CATLG10000")
                        {
                            int iQstart = rs.ResponseMessage[x].IndexOf("(");
                            if (iQstart > -1)
                            {
                                int iQend = rs.ResponseMessage[x].IndexOf(")");
                                int iQlength = iQend - iQstart + 1;
                                myQualOverload = myQualOverload + rs.ResponseMessage[x].Substring(iQstart, iQlength);
                            }
                        }
                    }

                    _Status = "Error encountered: Qual not found in ROSS catalog " + myQualOverload + ".";
                    HandleFailure();
                    _StatusID = "2";
                    // Saves _StatusID, _OutcomeID and _RossError, the values SetUpdateParameters
                    // sends, against the request, which is kept.
                    Update();
                }
                else if (outcomes.ResolutionCode(_OutcomeID) == "Duplicate")
                {
                    _Status = "Unresolved result: " + outcomes.OutcomeDescription(_OutcomeID);
                    // Drops this helpdesk sentence, including its leading space and no-break
                    // space, from the assembled error text.
                    _RossError = _RossError.Replace(" \u00A0Please contact the ROSS Helpdesk.", "");
                    HandleFailure();
                    _StatusID = "2";
                    Update();
                }
                else
                {
                    _Status = "Error encountered: " + outcomes.OutcomeDescription(_OutcomeID);
                    HandleFailure();
                    _StatusID = "2";
                    Update();
                }
            }
        }

        //*** Supporting methods

        private void UpdateRossHistory(string outcomeid)
        {
            List<Parameter> myParams = new List<Parameter>();
            myParams.Add(SetParam("@RequestID", DbType.Int32, ParameterDirection.Input, _ItemID));
            // Sets the outcome on the tracker entry for this request and keeps no return code.
            myParams.Add(SetParam("@OutcomeID", DbType.Int32, ParameterDirection.Input, outcomeid));

            LORNEVO.PassData pd = new LORNEVO.PassData();
            pd.UpdateData("UPDATE", "RossTracker", myParams);
        }

        private void AssignClearinghouseID(string rcid)
        {
            List<Parameter> myParams = new List<Parameter>();
            // Stores the RCID returned by the service as the person's clearinghouse ID and leaves
            // the PassData result in _ReturnCode and _ReturnMessage.
            myParams.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, _PersonID));
            myParams.Add(SetParam("@ClearinghouseID", DbType.String, ParameterDirection.Input, rcid));
            myParams.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            myParams.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            LORNEVO.PassData pd = new LORNEVO.PassData();
            pd.UpdateData("UPDATE", "ClearinghouseID", myParams);
            _ReturnCode = pd.ErrorCode;
            _ReturnMessage = pd.ErrorMessage;
        }

        private void UpdateRossNames(RossService rs)
        {
            string rln = rs.RossLastName;
            string rfn = rs.RossFirstName;
            string rmn = rs.RossMiddleName;

            // The registration data is rewritten only when the last, first or middle name from
            // ROSS differs from the stored ROSS name. The RCID, home dispatch and provider unit
            // are read back and passed along unchanged, because the update takes all six values.
            if (_PersonsObj.RossLastName(_PersonID) != rln || _PersonsObj.RossFirstName(_PersonID) != rfn || _PersonsObj.RossMiddleName(_PersonID) != rmn)
            {
                string rcid = _PersonsObj.RCID(_PersonID);
                string hdid = _PersonsObj.HomeDispatchID(_PersonID);
                string puid = _PersonsObj.ProviderUnitID(_PersonID);
                UpdateRossRegData(rcid, rln, rfn, rmn, hdid, puid);
            }
        }

        private void DeletePersonCompletely()
        {
            //delete locally first
            Delete(_ItemID);
            // Setting the flag right after deleting the request stops RetrieveResult's later
            // Delete(_ItemID) calls from running.
            _RequestDeleted = true;

            List<Parameter> myParams = new List<Parameter>();

            // The Person delete is sent with the person ID as its only input.
            myParams.Add(SetParam("@PersonID", DbType.String, ParameterDirection.Input, _PersonID));
            myParams.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            myParams.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            LORNEVO.PassData pd = new LORNEVO.PassData();
            pd.UpdateData("DELETE", "Person", myParams);
        }

        private void HandleFailure()
        {
            // Repairs the person's ROSS flags after a failed update. UpdateRossPersonFlags takes
            // HasRossRecord, NeedsRossUpdate and ReplaceRossQuals in that order, and types other
            // than 2, 3 and 4 change nothing.
            switch (_UpdateTypeID)
            {
                case "2":
                    // For type 2, a result code of "-1" clears the person's ROSS status through
                    // MarkPersonAsNotInRoss. Any other code sets HasRossRecord and
                    // ReplaceRossQuals and clears NeedsRossUpdate.
                    if (_ResultCode == "-1")
                    {
                        MarkPersonAsNotInRoss();
                    }
                    else
                    {
                        UpdateRossPersonFlags("true", "false", "true");
                    }
                    break;
                case "3":
                    // Type 3 keeps the record and sets NeedsRossUpdate, carrying over the current
                    // ReplaceRossQuals value: "True" gives true and anything else gives false.
                    if (_PersonsObj.ReplaceRossQuals(_PersonID) == "True")
                    {
                        UpdateRossPersonFlags("true", "true", "true");
                    }
                    else
                    {
                        UpdateRossPersonFlags("true", "true", "false");
                    }
                    break;
                case "4":
                    // Type 4 first sets ReplaceRossQuals through PersonsObj and then carries over
                    // the stored NeedsRossUpdate value.
                    _PersonsObj.SetReplaceRossQuals(_PersonID);
                    if (_PersonsObj.NeedsRossUpdate(_PersonID) == "True")
                    {
                        UpdateRossPersonFlags("true", "true", "true");
                    }
                    else
                    {
                        UpdateRossPersonFlags("true", "false", "true");
                    }
                    break;
            }
        }

        private void MarkPersonAsNotInRoss()
        {
            // A person already marked for deletion is deleted outright, which also deletes the
            // request. Otherwise all three ROSS flags are cleared and each of the person's
            // qualifications is reset.
            if (_PersonsObj.MarkedForDeletion(_PersonID) == "True")
            {
                //send this to delete, as this was marked for delete and should be guaranteed not be in Ross
                DeletePersonCompletely();
            }
            else
            {
                UpdateRossPersonFlags("false", "false", "false");

                //clear quals too
                PersonQuals pq = new PersonQuals();
                pq.MasterKey = _PersonID;
                DataTable dt = pq.GetDataTable();

                foreach (DataRow row in dt.Rows)
                {
                    string qid = row["QualificationID"].ToString();
                    // With "N", no RossStatus value is sent for the qualification.
                    UpdateRossQual(qid, "N");
                }
            }

        }

        private void UpdateRossRegData(string rcid, string lname, string fname, string mname, string hdid, string puid)
        {
            List<Parameter> myParams = new List<Parameter>();
            // Writes all ROSS registration fields for the person in one RossPersonData update,
            // with hdid and puid sent as Int32 IDs.
            myParams.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, _PersonID));
            myParams.Add(SetParam("@ClearinghouseID", DbType.String, ParameterDirection.Input, rcid));
            myParams.Add(SetParam("@RossLastName", DbType.String, ParameterDirection.Input, lname));
            myParams.Add(SetParam("@RossFirstName", DbType.String, ParameterDirection.Input, fname));
            myParams.Add(SetParam("@RossMiddleName", DbType.String, ParameterDirection.Input, mname));
            myParams.Add(SetParam("@HomeDispatchID", DbType.Int32, ParameterDirection.Input, hdid));
            myParams.Add(SetParam("@ProviderUnitID", DbType.Int32, ParameterDirection.Input, puid));
            myParams.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            myParams.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            LORNEVO.PassData pd = new LORNEVO.PassData();
            pd.UpdateData("UPDATE", "RossPersonData", myParams);
        }

        private void UpdateRossPersonFlags(string bRecord, string bProfile, string bReplace)
        {
            List<Parameter> myParams = new List<Parameter>();
            myParams.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, _PersonID));
            myParams.Add(SetParam("@HasRossRecord", DbType.Boolean, ParameterDirection.Input, bRecord));
            myParams.Add(SetParam("@NeedsRossUpdate", DbType.Boolean, ParameterDirection.Input, bProfile));
            myParams.Add(SetParam("@ReplaceRossQuals", DbType.Boolean, ParameterDirection.Input, bReplace));
            myParams.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            myParams.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            LORNEVO.PassData pd = new LORNEVO.PassData();
            pd.UpdateData("UPDATEPERSON", "CompleteRossRequest", myParams);
            _ReturnCode = pd.ErrorCode;
            _ReturnMessage = pd.ErrorMessage;
        }

        private void ClearRegisteredNeverCreated()
        {
            List<Parameter> myParams = new List<Parameter>();
            // Sets RegisteredNeverCreated to False for the person through the UPDATEREGFLAG
            // action.
            myParams.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, _PersonID));
            myParams.Add(SetParam("@RegisteredNeverCreated", DbType.Boolean, ParameterDirection.Input, "False"));
            myParams.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            myParams.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            LORNEVO.PassData pd = new LORNEVO.PassData();
            pd.UpdateData("UPDATEREGFLAG", "CompleteRossRequest", myParams);
            _ReturnCode = pd.ErrorCode;
            _ReturnMessage = pd.ErrorMessage;
        }

        private void UpdateRossQual(string qid, string qType)
        {
            List<Parameter> myParams = new List<Parameter>();
            myParams.Add(SetParam("@QualificationID", DbType.Int32, ParameterDirection.Input, qid));

            // Only "J" and "T" are sent as @RossStatus. For any other qType the parameter is left
            // out of the call.
            if (qType == "J" || qType == "T")
            {
                myParams.Add(SetParam("@RossStatus", DbType.String, ParameterDirection.Input, qType));
            }
            myParams.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            myParams.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            LORNEVO.PassData pd = new LORNEVO.PassData();
            pd.UpdateData("UPDATEQUAL", "CompleteRossRequest", myParams);
            _ReturnCode = pd.ErrorCode;
            _ReturnMessage = pd.ErrorMessage;
        }


        protected override List<Parameter> SetUpdateParameters()
        {
            // Parameters for this request's update in the RossRequests source, carrying the
            // status, the outcome (typed Int16) and the assembled ROSS error text.
            List<Parameter> myParams = new List<Parameter>();
            myParams.Add(SetParam("@RequestID", DbType.Int32, ParameterDirection.Input, _ItemID));
            myParams.Add(SetParam("@StatusID", DbType.Int32, ParameterDirection.Input, _StatusID));
            myParams.Add(SetParam("@OutcomeID", DbType.Int16, ParameterDirection.Input, _OutcomeID));
            myParams.Add(SetParam("@RossError", DbType.String, ParameterDirection.Input, _RossError));
            myParams.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            myParams.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return myParams;
        }

        /// <summary>
        /// Adds nothing to the row, because this class writes its changes through parameters.
        /// </summary>
        public override void FillRow(DataRow row)
        {
        }
    }
}
