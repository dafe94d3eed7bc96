using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Security;
using SelraLin;

namespace LORNEVO
{
    /// <summary>
    /// Fetches the data of a report class; the filters of ReportParamHT travel as one XML
    /// document with root "Params", and no parameter at all is sent when there are none.
    /// </summary>
    public class ReportData : Root
    {
        private string _pvtClassName;
        private Hashtable _pvtReportParamHT;

        public string ClassName { set { _pvtClassName = value; } get { return _pvtClassName; } }
        public Hashtable ReportParamHT { set { _pvtReportParamHT = value; } get { return _pvtReportParamHT; } }

        public void Fetch()
        {
            List<Parameter> lstParam = new List<Parameter>();
            if (ReportParamHT != null)
                lstParam.Add(setParam("@ptxtXMLIn", DbType.String, ParameterDirection.Input, BuildXML(ReportParamHT, "Params")));
            ConfigWebService webService = new ConfigWebService();
            setDataSet = webService.GetData("FETCH", ClassName, lstParam.ToArray());
        }

        /// <summary>
        /// One element per item, e.g. &lt;PersonID&gt;5&lt;/PersonID&gt;&lt;PersonID&gt;7&lt;/PersonID&gt;.
        /// </summary>
        public static string BuildXMLforList(ArrayList alItems, string sElementName)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (object o in alItems)
                sb.Append("<" + sElementName + ">" + SecurityElement.Escape(Convert.ToString(o)) + "</" + sElementName + ">");
            return sb.ToString();
        }
    }
}
