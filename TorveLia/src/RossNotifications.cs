/*
 * Pulls pending notifications from the ROSS service, applies each one to local records and builds
 * a display table with one row per notification. Set SystemID, RossUsername and RossUserPassword
 * before calling RetrieveNotifications, and read DataView only after that call, because the table
 * is created there. A switch picks the handler for each notification: accepted registrations store
 * a clearinghouse ID, rejected ones clear the ROSS flag, and organization updates resolve or
 * create dispatch and provider codes. Each handler writes a RossTracker entry, and the
 * registration handlers read _ReturnCode and _ReturnMessage, which DeleteUnresolvedUpdate sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using SelraLin;

namespace TorveLia
{
    public class RossNotifications : BaseObject
    {
        /// <summary>
        /// Created in RetrieveNotifications and reused by UpdateRossOrgs, so the supporting methods
        /// depend on it being set before they run.
        /// </summary>
        private PersonsRossData _PersonsObj;
        private List<RossNotification> _Notifications = new List<RossNotification>();
        private DispatchOrgs _DispatchOrgs = new DispatchOrgs();
        private Providers _Providers = new Providers();

        private string _SystemID;
        private string _RossUsername;
        private string _RossUserPassword;

        //display table
        private DataTable _DataTable;
        /// <summary>
        /// Holds the outcome of the last DeleteUnresolvedUpdate call. That is either the PassData
        /// error code and message, or 99 with "Nothing to Delete." when the person had no pending
        /// request.
        /// </summary>
        private int _ReturnCode;
        private string _ReturnMessage;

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

        public DataView DataView
        {
            // Usable only after RetrieveNotifications has run, because _DataTable is null until
            // then.
            get { return _DataTable.DefaultView; }
        }

        public bool RetrieveNotifications()
        {
            //set data object - done here because we need a universal scope for processing
            _PersonsObj = new PersonsRossData();
            // RossRequests receives the same six IDs in DeleteUnresolvedUpdate before its lookup.
            _PersonsObj.StateNWCGID = "1";
            _PersonsObj.OrgLevel1ID = "1";
            _PersonsObj.OrgLevel2ID = "1";
            _PersonsObj.OrgLevel3ID = "1";
            _PersonsObj.OrgLevel4ID = "1";
            _PersonsObj.OrgLevel5ID = "1";

            //initialize datatable
            _DataTable = new DataTable();
            _DataTable.Columns.Add("NotificationType", typeof(string));
            _DataTable.Columns.Add("RCID", typeof(string));
            _DataTable.Columns.Add("GUID", typeof(string));
            _DataTable.Columns.Add("PersonID", typeof(string));
            _DataTable.Columns.Add("FullNameTag", typeof(string));
            _DataTable.Columns.Add("Action", typeof(string));
            _DataTable.Columns.Add("Status", typeof(string));

            RossService rs = new RossService();

            rs.SystemID = _SystemID;
            rs.RossUsername = _RossUsername;
            rs.RossUserPassword = _RossUserPassword;

            // When GetNotifications fails the method returns false. The table already exists with
            // its columns, so DataView still binds and shows no rows.
            if(rs.GetNotifications())
            {
                // Every case below assigns myRCID and myPID before the row is built from them.
                string myGUID = "";
                string myRCID = "";
                string myPID = "";
                string myNotificationType;
                string myNotificationResult;
                string myDispatchCode;
                string myProviderCode;
                // A single RossOutcomes instance turns outcome codes such as NtAccept into the IDs
                // that TrackNotification stores.
                RossOutcomes ossout = new RossOutcomes();
                
                foreach(RossNotification rn in rs.Notifications)
                {
                    switch(rn.NotificationType)
                    {
                        case RossNotificationType.RegisterPersonResourceAccepted:
                            myRCID = rn.ClearinghouseId;
                            myGUID = rn.GUID;
                            // The person is found by the notification's GUID, and
                            // CompleteRegistration then stores the notification's ClearinghouseId
                            // as that person's RCID.
                            myPID = _PersonsObj.GetPersonIDFromGUID(myGUID);
                            myNotificationType = "Registration accepted";
                            myNotificationResult = CompleteRegistration(myPID, myRCID);
                            TrackNotification(myPID, ossout.IdForOutcome("NtAccept"));
                            break;
                        case RossNotificationType.RegisterPersonResourceRejected:
                            // A rejected registration carries no clearinghouse ID, so the row
                            // shows an empty RCID.
                            myRCID = "";
                            myGUID = rn.GUID;
                            myPID = _PersonsObj.GetPersonIDFromGUID(myGUID);
                            myNotificationType = "Duplicate registration rejected";
                            myNotificationResult = RejectRegistration(myPID);
                            TrackNotification(myPID, ossout.IdForOutcome("NtReject"));
                            break;
                        case RossNotificationType.UpdateResourceOrganization:
                            myRCID = rn.ClearinghouseId;
                            // Organization updates identify the person by RCID, not by GUID.
                            myPID = _PersonsObj.GetPersonIDFromRCID(myRCID);
                            myDispatchCode = rn.DispatchUnitCode;
                            if(!string.IsNullOrEmpty(myDispatchCode))
                            {
                                myNotificationType = "Dispatch = " + myDispatchCode;
                                TrackNotification(myPID, ossout.IdForOutcome("NtDispatch"));
                            }
                            else
                            {
                                myNotificationType = "";
                            }
                            myProviderCode = rn.ProviderUnitCode;
                            if (!string.IsNullOrEmpty(myProviderCode))
                            {
                                // The Action text joins whichever codes arrived. Dispatch ABC with
                                // provider XYZ gives "Dispatch = ABC; Provider = XYZ", provider
                                // alone gives "Provider = XYZ", and neither leaves it empty. Each
                                // code that is present writes its own tracker entry, so one
                                // notification can log two.
                                if (myNotificationType == "")
                                {
                                    myNotificationType = "Provider = " + myProviderCode;
                                }
                                else
                                {
                                    myNotificationType = myNotificationType + "; Provider = " + myProviderCode;
                                }

                                TrackNotification(myPID, ossout.IdForOutcome("NtProvider"));
                            }

                            // Called whatever codes arrived. An empty code skips the CodeRef
                            // creation inside GetDispatchID and GetProviderID.
                            myNotificationResult = UpdateRossOrgs(myPID, myDispatchCode, myProviderCode);
                            break;
                        default:
                            myRCID = "";
                            myPID = "";
                            myNotificationType = "Unrecognized Notification";
                            myNotificationResult = "No action taken. Please contact ROSS Helpdesk.";
                            // Unknown types are tracked against person ID "0", while the row shows
                            // an empty PersonID.
                            TrackNotification("0", ossout.IdForOutcome("NtUnknown"));
                            break;
                    }

                    DataRow newRow = _DataTable.NewRow();
                    newRow["RCID"] = myRCID;
                    newRow["PersonID"] = myPID;
                    // FullNameTag stays DBNull when there is no person ID, as in the default case.
                    if (myPID != "")
                    {
                        newRow["FullNameTag"] = _PersonsObj.FullNameTag(myPID);
                    }
                    newRow["Action"] = myNotificationType;
                    newRow["Status"] = myNotificationResult;
                    _DataTable.Rows.Add(newRow);
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        //*** Supporting methods
        private string CompleteRegistration(string pid, string rcid)
        {
            // Stores rcid as the person's clearinghouse ID through the ClearinghouseID update,
            // where an ErrorCode of -1 marks failure. After a successful write it removes any
            // pending ROSS request for the person, and the status text returned depends on the
            // _ReturnCode that DeleteUnresolvedUpdate has just set.
            List<Parameter> myParams = new List<Parameter>();
            myParams.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, pid));
            myParams.Add(SetParam("@ClearinghouseID", DbType.String, ParameterDirection.Input, rcid));
            myParams.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            myParams.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            LORNEVO.PassData pd = new LORNEVO.PassData();
            pd.UpdateData("UPDATE", "ClearinghouseID", myParams);

            if (pd.ErrorCode != -1)
            {
                DeleteUnresolvedUpdate(pid);
                if (_ReturnCode != -1)
                {
                    return "ClearinghouseID assigned";
                }
                else
                {
                    return pd.ErrorMessage;
                }
            }
            else
            {
                return _ReturnMessage;
            }
        }

        private string RejectRegistration(string pid)
        {
            // Sets the person's IsRossPerson flag to False through the CompleteRossRequest
            // UPDATEFLAG action. It then follows the same pending-request cleanup and status logic
            // as CompleteRegistration.
            List<Parameter> myParams = new List<Parameter>();
            myParams.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, pid));
            myParams.Add(SetParam("@IsRossPerson", DbType.Boolean, ParameterDirection.Input, "False"));
            myParams.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            myParams.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            LORNEVO.PassData pd = new LORNEVO.PassData();
            pd.UpdateData("UPDATEFLAG", "CompleteRossRequest", myParams);

            if (pd.ErrorCode != -1)
            {
                DeleteUnresolvedUpdate(pid);
                // As in CompleteRegistration, 99 (no request was pending) still counts as success.
                if (_ReturnCode != -1)
                {
                    return "Person no longer marked as ROSS resource";
                }
                else
                {
                    return pd.ErrorMessage;
                }
            }
            else
            {
                return _ReturnMessage;
            }
        }

        private string UpdateRossOrgs(string pid, string hdcode, string pucode)
        {
            // PersonRossOrgs does the write. FromRoss and the shared _PersonsObj are set before
            // Update, and a ReturnCode of -1 makes its ErrorMessage the row status.
            PersonRossOrgs pro = new PersonRossOrgs();
            pro.ItemID = pid;
            pro.FromRoss = true;
            pro.PersonsObj = _PersonsObj;
            pro.HomeDispatchID = GetDispatchID(hdcode);
            pro.ProviderID = GetProviderID(pucode);
            pro.Update();

            int retcode = pro.ReturnCode;
            string retmsg = pro.ErrorMessage;

            if (retcode != -1)
            {
                return "Changes made in IQS";
            }
            else
            {
                return retmsg;
            }

        }

        private string GetDispatchID(string hdcode)
        {
            // Looks up the dispatch key for the code. If there is no key and the code is
            // non-empty, a new Dispatch code reference is created and its ReturnCode is used as
            // the key: an unknown "XYZ" whose CodeRef update reports 42 returns "42", and a
            // reported -1 returns null. An empty code returns whatever the lookup gave.
            string homeid = _DispatchOrgs.GetKeyForCode(hdcode);
            if (string.IsNullOrEmpty(homeid) && !string.IsNullOrEmpty(hdcode))
            {
                CodeRef myref = new CodeRef();
                myref.CodeGroup = "Dispatch";
                myref.Abbreviation = hdcode;
                myref.Description = "Created by Notification from ROSS";
                myref.Update();
                int retcode = myref.ReturnCode;
                if (retcode != -1)
                {
                    return retcode.ToString();
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return homeid;
            }
        }

        private string GetProviderID(string pcode)
        {
            // Follows the same pattern as GetDispatchID, using the Provider code group and
            // _Providers.
            string provid = _Providers.GetKeyForCode(pcode);
            if (string.IsNullOrEmpty(provid) && !string.IsNullOrEmpty(pcode))
            {
                CodeRef myref = new CodeRef();
                myref.CodeGroup = "Provider";
                myref.Abbreviation = pcode;
                myref.Description = "Created by Notification from ROSS";
                myref.Update();
                int retcode = myref.ReturnCode;
                if (retcode != -1)
                {
                    return retcode.ToString();
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return provid;
            }
        }

        private void DeleteUnresolvedUpdate(string pid)
        {
            //get outcome request
            RossRequests rr = new RossRequests();
            rr.StateNWCGID = "1";
            rr.OrgLevel1ID = "1";
            rr.OrgLevel2ID = "1";
            rr.OrgLevel3ID = "1";
            rr.OrgLevel4ID = "1";
            rr.OrgLevel5ID = "1";
            // Finds the ID of the person's pending ROSS request, if there is one.
            string rid = rr.PendingUpdateForPerson(pid);

            if (!string.IsNullOrEmpty(rid))
            {

                List<Parameter> myParams = new List<Parameter>();
                myParams.Add(SetParam("@RequestID", DbType.String, ParameterDirection.Input, rid));
                myParams.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
                myParams.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

                LORNEVO.PassData pd = new LORNEVO.PassData();
                pd.UpdateData("DELETE", "RossRequests", myParams);
                // The results are kept in fields rather than returned, and CompleteRegistration
                // and RejectRegistration read them right after this call.
                _ReturnCode = pd.ErrorCode;
                _ReturnMessage = pd.ErrorMessage;
            }
            else
            {
                _ReturnCode = 99;
                _ReturnMessage = "Nothing to Delete.";
            }
        }

        private void TrackNotification(string pid, string oid)
        {
            List<Parameter> myParams = new List<Parameter>();
            // Inserts a RossTracker row stamped with the current local time, update type 9 and
            // user 0. Nothing from the insert feeds back into the display row.
            myParams.Add(SetParam("@RequestDate", DbType.DateTime, ParameterDirection.Input, DateTime.Now.ToString()));
            myParams.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, pid));
            myParams.Add(SetParam("@UpdateType", DbType.Byte, ParameterDirection.Input, "9"));
            myParams.Add(SetParam("@UserID", DbType.Int32, ParameterDirection.Input, "0"));
            myParams.Add(SetParam("@OutcomeID", DbType.Int32, ParameterDirection.Input, oid));

            LORNEVO.PassData pd = new LORNEVO.PassData();
            pd.UpdateData("INSERT", "RossTracker", myParams);
        }
    }
}
