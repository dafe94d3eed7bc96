using System.Data;
using SelraLin;

namespace LORNEVO
{
    /// <summary>
    /// The definition of one report code: its .rpt name, ReportData class and title, as XML.
    /// </summary>
    public class Report : Root
    {
        private string _pvtReportCode;
        private string _pvtXML;

        public string ReportCode { set { _pvtReportCode = value; } get { return _pvtReportCode; } }
        public string GetXML { get { return _pvtXML; } }

        public void Fetch()
        {
            Parameter[] sParam = { setParam("@ReportCode", DbType.String, ParameterDirection.Input, ReportCode) };
            ConfigWebService webService = new ConfigWebService();
            _pvtXML = webService.GetXMLData("FETCH", "Report", sParam);
        }
    }
}
