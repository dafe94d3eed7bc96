/*
 * Loads rows from the IRWINPendingRequest source, keyed by RequestID and narrowed by a date range,
 * search text and a request id. Callers set filters through write-only properties. SetParameters
 * turns those that carry a value into input parameters and adds them after the base ones.
 * FetchDataTable returns the base table as is. Each getter reads one named column of the row whose
 * key equals the given id through GetItemPropertyValue.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using SelraLin;
using LORNEVO;

namespace TorveLia
{
    /// <summary>
    /// Pending request list. Unlike the log lists it has no success flag: only the dates, search
    /// text and request id narrow it.
    /// </summary>
    public class IRWINPendingRequest : ListSource
    {
        /// <summary>
        /// Lower bound until StartDate is set. The setter stores only parsed text or this same
        /// default, so the field is never empty.
        /// </summary>
        private string _StartDate = "1/1/2000";
        /// <summary>
        /// Until EndDate is set, the end bound is today's date, without the extra day the setter
        /// adds.
        /// </summary>
        private string _EndDate = DateTime.Now.ToShortDateString();
        private string _SearchText = null;
        private int _RequestId = 0;
        protected override string MySourceName
        {
            get { return "IRWINPendingRequest"; }
        }
        protected override string MyKeyColumn
        {
            get { return "RequestID"; }
        }
        public string StartDate
        {
            set
            {
                DateTime myDateTime;
                // Text that parses is kept exactly as given. Anything else, including null or
                // empty text, falls back to 1/1/2000.
                if (DateTime.TryParse(value, out myDateTime))
                {
                    // Stored unchanged rather than reformatted, so the sent text keeps the
                    // caller's format. Only EndDate is rewritten with ToShortDateString.
                    _StartDate = value; 
                }
                else
                {
                    _StartDate = "1/1/2000";
                }
            }
        }
        public string EndDate
        {
            set
            {
                DateTime myDateTime;
                // One day is added, so an end of 3/5/2022 is sent as 3/6/2022. Text that does not
                // parse becomes tomorrow's date.
                if (DateTime.TryParse(value, out myDateTime))
                {
                    _EndDate = myDateTime.AddDays(1).ToShortDateString();
                }
                else
                {
                    _EndDate = DateTime.Now.AddDays(1).ToShortDateString();
                }
            }
        }
        /// <summary>
        /// The last value set wins, and setting 0 again removes the filter.
        /// </summary>
        public int RequestId
        {
            set { _RequestId = value; }
        }
        public string SearchText
        {
            set
            {
                _SearchText = value;
            }
        }

        /// <summary>
        /// No columns are added or changed.
        /// </summary>
        protected override DataTable  FetchDataTable()
        {
            DataTable dtMain = base.FetchDataTable();
            return dtMain;
	    }

        protected override List<Parameter> SetParameters()
        {
            List<Parameter> l = base.SetParameters();
            // Both date checks always pass, because the fields start non-empty and their setters
            // store only non-empty strings, so the date range is sent on every call.
            if(_StartDate != null && _StartDate.Length > 0)
            {
                l.Add(SetParam("@StartDate", System.Data.DbType.DateTime, System.Data.ParameterDirection.Input, _StartDate));
            }
            if (_EndDate != null && _EndDate.Length > 0)
            {
                l.Add(SetParam("@EndDate", System.Data.DbType.DateTime, System.Data.ParameterDirection.Input, _EndDate));
            }
            if (_SearchText != null && _SearchText.Length > 0)
            {
                l.Add(SetParam("@SearchText", System.Data.DbType.String, System.Data.ParameterDirection.Input, _SearchText));
            }
            // Zero or a negative value means no request id filter.
            if (_RequestId > 0)
            {
                // The id goes as text with DbType.Int32, so 42 is passed as "42".
                l.Add(SetParam("@RequestID", System.Data.DbType.Int32, System.Data.ParameterDirection.Input, _RequestId.ToString()));
            }
            return l;
        }

        /// <summary>
        /// Every getter returns, as a string, the value GetItemPropertyValue reports for the named
        /// column. Flag columns such as IsQuarantined, IsValid and IsError come back as text, not
        /// bool.
        /// </summary>
        public string RequestDate(string id)
        {
            return GetItemPropertyValue(id, "RequestDate");
        }
        public string IsQuarantined(string id)
        {
            return GetItemPropertyValue(id, "IsQuarantined");
        }
        public string IsValid(string id)
        {
            return GetItemPropertyValue(id, "IsValid");
        }
        public string ConflictParentIRWINRID(string id)
        {
            return GetItemPropertyValue(id, "ConflictParentIRWINRID");
        }
        public string JobInfo(string id)
        {
            return GetItemPropertyValue(id, "JobInfo");
        }
        public string UserName(string id)
        {
            return GetItemPropertyValue(id, "UserName");
        }
        public string Outcome(string id)
        {
            return GetItemPropertyValue(id, "Outcome");
        }
        public string PId(string id)
        {
            return GetItemPropertyValue(id, "PId");
        }
        public string QualificationID(string id)
        {
            return GetItemPropertyValue(id, "QualificationID");
        }
        public string RequestArea(string id)
        {
            return GetItemPropertyValue(id, "RequestArea");
        }
        public string PersonName(string id)
        {
            return GetItemPropertyValue(id, "PersonName");
        }
        public string RequestType(string id)
        {
            return GetItemPropertyValue(id, "RequestType");
        }
        public string IsError(string id)
        {
            return GetItemPropertyValue(id, "IsError");
        }
        public string Orgs(string id)
        {
            return GetItemPropertyValue(id, "Orgs");
        }
        /// <summary>
        /// Reads the LogID column of the pending request row, which is a separate column from the
        /// RequestID key.
        /// </summary>
        public string LogID(string id)
        {
            return GetItemPropertyValue(id, "LogID");
        }   

    }
}
