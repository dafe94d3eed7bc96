/*
 * Holds the editable fields of one certifier record for the "Certifiers" source. It turns them
 * into a parameter list for saving and into values written into a DataRow. The base ItemEditor
 * supplies _ItemID, SetParam and the calls that use SetUpdateParameters and FillRow. Optional
 * fields that are still null are left out of both, so those columns are neither sent nor
 * overwritten.
 */
using System;
using System.Data;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Collections.Generic;
using SelraLin;
using Parameter = SelraLin.Parameter;

namespace TorveLia
{
    /// <summary>
    /// Summary description for Certifier
    /// </summary>
    public class Certifier : ItemEditor
	{
        protected override string MySourceName { get { return "Certifiers"; } }
        protected override string MyIDParameter { get { return "@CertifierID"; } }

        private string _CertifierName;
        private string _InactiveDate = null;
        private string _Comments = null;

        public string CertifierName { get { return _CertifierName; } set { _CertifierName = value; } }
        /// <summary>
        /// An empty string is ignored, so a blank form field leaves the field null and keeps it out
        /// of the parameters and the row. A null assignment still goes through, because null != ""
        /// is true.
        /// </summary>
        public string InactiveDate { get { return _InactiveDate; } set { if (value != "") _InactiveDate = value; } }
        public string Comments { get { return _Comments; } set { if (value != "") _Comments = value; } }

        protected override List<Parameter> SetUpdateParameters()
        {
            var parms = new List<Parameter>();
            parms.Add(SetParam("@CertifierID", DbType.Int32, ParameterDirection.Input, _ItemID));
            parms.Add(SetParam("@CertifierName", DbType.String, ParameterDirection.Input, _CertifierName));
            // The date is held as text but declared as DbType.DateTime. The parameter is omitted
            // entirely while the field is null.
            if (_InactiveDate != null) parms.Add(SetParam("@InactiveDate", DbType.DateTime, ParameterDirection.Input, _InactiveDate));
            if (_Comments != null) parms.Add(SetParam("@Comments", DbType.String, ParameterDirection.Input, _Comments));

            // The output parameters bring back a result code and message; the message is sized to
            // 100.
            parms.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            parms.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return parms;
        }

        /// <summary>
        /// Fills an existing row. An optional column is written only when its field is set, so a
        /// null field leaves whatever the row already holds.
        /// </summary>
        public override void FillRow(DataRow row)
        {
            row["CertifierName"] = _CertifierName;
            if (_InactiveDate != null) row["InactiveDate"] = _InactiveDate;
            if (_Comments != null) row["Comments"] = _Comments;
        }
    }
}
