using SelraLin;

namespace LORNEVO
{
    /// <summary>
    /// Clears the server-side session rows that have expired.
    /// </summary>
    public class ClearSession : Root
    {
        public void ClearAllSessions()
        {
            ConfigWebService webService = new ConfigWebService();
            ProcessReturnValues(webService.UpdateData("DELETE", "ClearSession", new Parameter[0]));
        }
    }
}
