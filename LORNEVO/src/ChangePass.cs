/*
 * Sends the user's ID with the old and new passwords to the data service as an "UPDATE" of
 * "ChangePass" and passes the reply to ProcessReturnValues. OldPassword and NewPassword must be
 * set before Update is called.
 */
using System.Collections.Generic;
using System.Data;
using SelraLin;

namespace LORNEVO
{
    /// <summary>
    /// Changes a user's password when the old one matches; ErrorMessage tells the outcome.
    /// </summary>
    public class ChangePass : Root
    {
        private string _pvtOldPassword;
        private string _pvtNewPassword;

        public string OldPassword { set { _pvtOldPassword = value; } get { return _pvtOldPassword; } }
        public string NewPassword { set { _pvtNewPassword = value; } get { return _pvtNewPassword; } }

        public void Update()
        {
            List<Parameter> lstParam = new List<Parameter>();
            // UserID comes from Root and is passed as text, with DbType.Int32 giving its type.
            lstParam.Add(setParam("@nUserID", DbType.Int32, ParameterDirection.Input, UserID.ToString()));
            lstParam.Add(setParam("@sOldPassword", DbType.String, ParameterDirection.Input, OldPassword));
            lstParam.Add(setParam("@sNewPassword", DbType.String, ParameterDirection.Input, NewPassword));
            // The two output parameters bring back the code and the message of the update. Only
            // the string one gets the extra argument 100.
            lstParam.Add(setParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            lstParam.Add(setParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));
            ConfigWebService webService = new ConfigWebService();
            ProcessReturnValues(webService.UpdateData("UPDATE", "ChangePass", lstParam.ToArray()));
        }
    }
}
