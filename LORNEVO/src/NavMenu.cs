using System.Data;
using SelraLin;

namespace LORNEVO
{
    /// <summary>
    /// The menu rows the user's role may see.
    /// </summary>
    public class NavMenu : Root
    {
        public void Fetch()
        {
            Parameter[] sParam = { setParam("@nUserID", DbType.Int32, ParameterDirection.Input, UserID.ToString()) };
            ConfigWebService webService = new ConfigWebService();
            setDataSet = webService.GetData("FETCH", "NavMenu", sParam);
        }
    }
}
