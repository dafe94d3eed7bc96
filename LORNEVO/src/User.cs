/*
 * Runs user-record operations through ConfigWebService. Fetch loads rows into the inherited
 * dataset, filtered by the DeletedUsers flag. Insert and Update turn the htUser table into XML and
 * send it, while Delete and Restore act on the record named by DeletedUserID. Each write builds a
 * parameter list, calls UpdateData with a command name and the "User" entity, and hands the
 * results to ProcessReturnValues. When the needed input is missing, a write makes no call and sets
 * error code 99 with a message instead, so callers must set the properties before calling a
 * method.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using SelraLin;

namespace LORNEVO
{
    public class User : Root
    {
        /// <summary>
        /// Table that setUserInfo passes to BuildXML; if it is null or empty, Insert and Update
        /// fail with code 99.
        /// </summary>
        private Hashtable _pvtHTUser;
        /// <summary>
        /// Id of the record that Delete and Restore act on; it must be above zero or no call is
        /// made.
        /// </summary>
        private int _pvtDeletedUserID;
        private string _pvtUserName;
        private string _pvtMode;
        private bool _deletedUsers = false;


        public User() { }

        public Hashtable htUser { set { _pvtHTUser = value; } get { return _pvtHTUser; } }
        public int DeletedUserID { set { _pvtDeletedUserID = value; } get { return _pvtDeletedUserID; } }
        public string UserName { set { _pvtUserName = value; } get { return _pvtUserName; } }
        public string Mode { set { _pvtMode = value; } get { return _pvtMode; } }
        public bool DeletedUsers { set { _deletedUsers = value; } get { return _deletedUsers; } }

        public void Fetch()
        {
            List<Parameter> lstParam = new List<Parameter>();
            // The flag is sent as its string form, "True" or "False", because every parameter
            // value here is passed as a string.
            lstParam.Add(setParam("@DeletedUsers", DbType.Boolean, ParameterDirection.Input, DeletedUsers.ToString()));
            // Parameters are gathered in a list so optional ones can be added, then copied into an
            // array, which is what GetData and UpdateData take.
            Parameter[] sParam = new Parameter[lstParam.Count];
            ConfigWebService webService = new ConfigWebService();
            lstParam.CopyTo(sParam);
            // The fetched result replaces the inherited dataset.
            setDataSet = webService.GetData("FETCH", "User", sParam);
        }

        public void Update()
        {
            // Update and Insert share one path and differ only in the command name sent to the
            // service.
            setUserInfo("UPDATE");
        }

        public void Insert()
        {
            setUserInfo("INSERT");
        }

        public void Restore()
        {
            if (DeletedUserID > 0)
            {
                List<Parameter> lstParam = new List<Parameter>();
                lstParam.Add(setParam("@nDeletedUserID", DbType.Int32, ParameterDirection.Input, DeletedUserID.ToString()));
                // The acting user's id is sent only when UserID is positive; otherwise the
                // parameter is left out.
                if (UserID > 0)
                    lstParam.Add(setParam("@nRestoringUserID", DbType.Int32, ParameterDirection.Input, UserID.ToString()));
                // RetValue and RetMessage are output parameters, so their values come back in the
                // array that UpdateData returns.
                lstParam.Add(setParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
                lstParam.Add(setParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

                Parameter[] sParam = new Parameter[lstParam.Count];
                lstParam.CopyTo(sParam);

                ConfigWebService webService = new ConfigWebService();

                StructRetVal[] sValues = webService.UpdateData("RESTORE", "User", sParam);

                ProcessReturnValues(sValues);
            }
            else
            {
                // Code 99 marks missing input; no service call is made.
                _pvtErrorCode = 99;
                _pvtErrorMessage = "Nothing to Restore.";
            }


        }


        /// <summary>
        /// Shared by Insert and Update. sCommandName selects the service command, and the whole
        /// htUser table travels as one XML string parameter.
        /// </summary>
        private void setUserInfo(string sCommandName)
        {
            if (htUser != null && htUser.Count > 0)
            {
                string sXMLIn = BuildXML(htUser, "User");

                List<Parameter> lstParam = new List<Parameter>();
                lstParam.Add(setParam("@ptxtXMLIn", DbType.String, ParameterDirection.Input, sXMLIn));
                // With no positive UserID, the XML is sent without a user id.
                if (UserID > 0)
                    lstParam.Add(setParam("@nUserID", DbType.Int32, ParameterDirection.Input, UserID.ToString()));
                lstParam.Add(setParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
                lstParam.Add(setParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

                Parameter[] sParam = new Parameter[lstParam.Count];
                lstParam.CopyTo(sParam);

                ConfigWebService webService = new ConfigWebService();

                StructRetVal[] sValues = webService.UpdateData(sCommandName, "User", sParam);

                ProcessReturnValues(sValues);

            }
            else
            {
                _pvtErrorCode = 99;
                _pvtErrorMessage = "Nothing to Add/Update.";
            }

        }

        public void Delete()
        {
            if (DeletedUserID > 0)
            {
                List<Parameter> lstParam = new List<Parameter>();
                lstParam.Add(setParam("@nDeletedUserID", DbType.Int32, ParameterDirection.Input, DeletedUserID.ToString()));
                // As in Restore, the acting user's id is optional.
                if (UserID > 0)
                    lstParam.Add(setParam("@nDeletingUserID", DbType.Int32, ParameterDirection.Input, UserID.ToString()));
                lstParam.Add(setParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
                lstParam.Add(setParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

                Parameter[] sParam = new Parameter[lstParam.Count];
                lstParam.CopyTo(sParam);

                ConfigWebService webService = new ConfigWebService();

                StructRetVal[] sValues = webService.UpdateData("DELETE", "User", sParam);
                ProcessReturnValues(sValues);
            }
            else
            {
                // Same code 99 as the other guards; only the message differs.
                _pvtErrorCode = 99;
                _pvtErrorMessage = "Nothing to Delete.";
            }
        }
    }
}
