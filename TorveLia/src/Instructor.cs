/*
 * Edits one instructor record for the "Instructors" source. Optional contact fields stay null
 * until given a non-empty value; only then are they sent in the save parameters and copied into a
 * display row by FillRow. FillRow also builds a comma-separated full name and, whenever an
 * AgencyID is set, looks up the agency name through the Agencies object passed in via AgenciesObj.
 * MakeInstructor is a separate call that sends a person ID with the MAKEINSTRUCTOR action and
 * stores the outcome in the base return code and message.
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
    /// Summary description for Instructor
    /// </summary>
    public class Instructor : ItemEditor
	{
        protected override string MySourceName { get { return "Instructors"; } }
        protected override string MyIDParameter { get { return "@InstructorID"; } }

        private string _LastName;
        private string _FirstName = null;
        private string _MiddleInitial = null;
        private string _AgencyID = null;
        private string _WorkPhone = null;
        private string _CellPhone = null;
        private string _Fax = null;
        private string _Email = null;
        private string _InactiveDate = null;
        /// <summary>
        /// Not created here. FillRow dereferences it whenever _AgencyID is set, so AgenciesObj must
        /// be assigned before that call.
        /// </summary>
        private Agencies _Agencies;

        public string LastName { set { _LastName = value; } }
        /// <summary>
        /// Blank strings are ignored, so an untouched form field stays null and is neither sent nor
        /// written to the row.
        /// </summary>
        public string FirstName { set { if (value != "") _FirstName = value; } }
        public string MiddleInitial { set { if (value != "") _MiddleInitial = value; } }
        public string AgencyID { set { if (value != "") _AgencyID = value; } }
        public string WorkPhone { set { if (value != "") _WorkPhone = value; } }
        public string CellPhone { set { if (value != "") _CellPhone = value; } }
        public string Fax { set { if (value != "") _Fax = value; } }
        public string Email { set { if (value != "") _Email = value; } }
        public string InactiveDate { get { return _InactiveDate; } set { if (value != "") _InactiveDate = value; } }
        public Agencies AgenciesObj { set { _Agencies = value; } }

        protected override List<Parameter> SetUpdateParameters()
        {
            var parms = new List<Parameter>();
            parms.Add(SetParam("@InstructorID", DbType.Int32, ParameterDirection.Input, _ItemID));
            parms.Add(SetParam("@LastName", DbType.String, ParameterDirection.Input, _LastName));
            if (_FirstName != null) parms.Add(SetParam("@FirstName", DbType.String, ParameterDirection.Input, _FirstName));
            if (_MiddleInitial != null) parms.Add(SetParam("@MiddleInitial", DbType.String, ParameterDirection.Input, _MiddleInitial));
            // The agency ID is sent as a string parameter, unlike the Int32 instructor ID.
            if (_AgencyID != null) parms.Add(SetParam("@AgencyID", DbType.String, ParameterDirection.Input, _AgencyID));
            if (_WorkPhone != null) parms.Add(SetParam("@WorkPhone", DbType.String, ParameterDirection.Input, _WorkPhone));
            if (_CellPhone != null) parms.Add(SetParam("@CellPhone", DbType.String, ParameterDirection.Input, _CellPhone));
            if (_Fax != null) parms.Add(SetParam("@Fax", DbType.String, ParameterDirection.Input, _Fax));
            if (_Email != null) parms.Add(SetParam("@Email", DbType.String, ParameterDirection.Input, _Email));
            if (_InactiveDate != null) parms.Add(SetParam("@InactiveDate", DbType.DateTime, ParameterDirection.Input, _InactiveDate));

            parms.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            parms.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return parms;
        }

        public override void FillRow(DataRow row)
        {
            row["LastName"] = _LastName;
            if (_FirstName != null) row["FirstName"] = _FirstName;
            if (_MiddleInitial != null) row["MiddleInitial"] = _MiddleInitial;
            // Built from the raw fields, so a null part becomes empty text. Last name X with only
            // first name Y gives "X, Y " with a trailing space.
            row["FullName"] = _LastName + ", " + _FirstName + " " + _MiddleInitial;
            if (_AgencyID != null)
            {
                row["AgencyID"] = _AgencyID;
                // The Agency column is refilled from the lookup on each call that has an AgencyID.
                row["Agency"] = _Agencies.AgencyName(_AgencyID);
            }
            if (_WorkPhone != null) row["WorkPhone"] = _WorkPhone;
            if (_CellPhone != null) row["CellPhone"] = _CellPhone;
            if (_Fax != null) row["Fax"] = _Fax;
            if (_Email != null) row["Email"] = _Email;
            if (_InactiveDate != null) row["InactiveDate"] = _InactiveDate;
        }
        /// <summary>
        /// Takes a person ID rather than _ItemID and does not use SetUpdateParameters. After the
        /// call, the outcome is read from _ReturnCode and _ReturnMessage.
        /// </summary>
        public void MakeInstructor(string id)
        {
            var parms = new List<Parameter>();
            parms.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, id));

            parms.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            parms.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            var dataSvc = new LORNEVO.PassData();
            dataSvc.UpdateData("MAKEINSTRUCTOR", MySourceName, parms);
            _ReturnCode = dataSvc.ErrorCode;
            _ReturnMessage = dataSvc.ErrorMessage;
        }
    }
}
