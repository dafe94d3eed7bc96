/*
 * Holds the editable fields of one issuer record for the "Issuers" source and turns them either
 * into update parameters or into column values of a DataRow, leaving out optional fields that were
 * never set.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TorveLia
{
    public class Issuer : ItemEditor
    {
        private string _IssuerName;
        private string _InactiveDate = null;
        private string _Comments = null;

        #region Overrides

        protected override string MySourceName
        {
            get { return "Issuers"; }
        }

        protected override string MyIDParameter
        {
            get { return "@IssuerID"; }
        }

        #endregion

        #region Property Members

        public string IssuerName
        {
            get { return _IssuerName; }
            set { _IssuerName = value; }
        }

        public string InactiveDate
        {
            get { return _InactiveDate; }
            // Assigning an empty string is ignored and keeps the earlier value, so the field stays
            // null until a real value arrives; assigning null does store null.
            set { if (value != "") _InactiveDate = value; }
        }

        public string Comments
        {
            get { return _Comments; }
            set { if (value != "") _Comments = value; }
        }

        #endregion

        #region Methods

        protected override System.Collections.Generic.List<SelraLin.Parameter> SetUpdateParameters()
        {
            List<SelraLin.Parameter> parms = new List<SelraLin.Parameter>();

            parms.Add(SetParam("@IssuerID", DbType.Int32, ParameterDirection.Input, _ItemID));
            parms.Add(SetParam("@IssuerName", DbType.String, ParameterDirection.Input, _IssuerName));
            // Optional values are added only when set, so an unset inactive date or comment is
            // never sent at all. The message output parameter is given a size of 100.
            if (_InactiveDate != null) parms.Add(SetParam("@InactiveDate", DbType.DateTime, ParameterDirection.Input, _InactiveDate));
            if (_Comments != null) parms.Add(SetParam("@Comments", DbType.String, ParameterDirection.Input, _Comments));
            parms.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            parms.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "",100));

            return parms;
        }

        public override void FillRow(DataRow row)
        {
            row["IssuerName"] = _IssuerName;
            // Columns for unset optional fields are left untouched rather than overwritten.
            if (_InactiveDate != null) row["InactiveDate"] = _InactiveDate;
            if (_Comments != null) row["Comments"] = _Comments;
        }

        #endregion
    }
}
