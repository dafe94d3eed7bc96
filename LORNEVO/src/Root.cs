using System;
using System.Collections;
using System.Data;
using System.Security;
using SelraLin;

namespace LORNEVO
{
    /// <summary>
    /// Base of the LORNEVO business objects: the acting user, the fetched data set, the return
    /// code and message of the last update, and the helpers that build parameters and XML.
    /// </summary>
    public abstract class Root
    {
        protected int _pvtErrorCode;
        protected string _pvtErrorMessage;
        private int _pvtUserID;
        private DataSet _pvtDataSet;

        public int UserID { set { _pvtUserID = value; } get { return _pvtUserID; } }
        public int ErrorCode { get { return _pvtErrorCode; } }
        public string ErrorMessage { get { return _pvtErrorMessage; } }
        public DataSet setDataSet { set { _pvtDataSet = value; } }
        public DataSet GetResults { get { return _pvtDataSet; } }

        protected Parameter setParam(string sName, DbType oType, ParameterDirection oDirection, string sValue)
        {
            return setParam(sName, oType, oDirection, sValue, 0);
        }

        protected Parameter setParam(string sName, DbType oType, ParameterDirection oDirection, string sValue, int iSize)
        {
            Parameter oParam = new Parameter();
            oParam.ParameterName = sName;
            oParam.ParameterType = oType;
            oParam.ParamDirection = oDirection;
            oParam.ParameterValue = sValue;
            oParam.ParameterSize = iSize;
            return oParam;
        }

        /// <summary>
        /// One element per entry under the root, e.g. &lt;User&gt;&lt;Name&gt;x&lt;/Name&gt;&lt;/User&gt;.
        /// </summary>
        protected string BuildXML(Hashtable htValues, string sRootName)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder("<" + sRootName + ">");
            foreach (DictionaryEntry de in htValues)
                sb.Append("<" + de.Key + ">" + SecurityElement.Escape(Convert.ToString(de.Value)) + "</" + de.Key + ">");
            return sb.Append("</" + sRootName + ">").ToString();
        }

        /// <summary>
        /// Copies RetValue and RetMessage into the error code and message.
        /// </summary>
        protected void ProcessReturnValues(StructRetVal[] sValues)
        {
            foreach (StructRetVal rv in sValues)
            {
                if (rv.RetKey == "RetValue")
                    _pvtErrorCode = String.IsNullOrEmpty(rv.RetValue) ? 0 : Convert.ToInt32(rv.RetValue);
                else if (rv.RetKey == "RetMessage")
                    _pvtErrorMessage = rv.RetValue;
            }
        }
    }
}
