using System.Data;
using SelraLin;

namespace LORNEVO
{
    /// <summary>
    /// Checks a user name and (encrypted) password; Fetch returns the account as XML with
    /// RecCount, UserID, Locked, PasswordReset, PasswordExpires, RoleName, Name, Auditor,
    /// EmailAddress and one JobID per QLA job.
    /// </summary>
    public class LoginUser : Root
    {
        private string _pvtUserName;
        private string _pvtPassword;

        public LoginUser(string sUserName, string sPassword)
        {
            _pvtUserName = sUserName;
            _pvtPassword = sPassword;
        }

        public string Fetch()
        {
            Parameter[] sParam = {
                setParam("@sUserName", DbType.String, ParameterDirection.Input, _pvtUserName),
                setParam("@sPassword", DbType.String, ParameterDirection.Input, _pvtPassword) };
            ConfigWebService webService = new ConfigWebService();
            return webService.GetXMLData("FETCH", "LoginUser", sParam);
        }
    }
}
