/*
 * Loads rows from the IRWINLog source, keyed by LogID and narrowed by filters that callers set
 * through write-only properties. The setters store each filter as text or an int. SetParameters
 * adds to the base list only the filters that carry a value, so unset text and ids of zero or less
 * drop out. FetchDataTable passes the base table through unchanged. Each per-row getter asks
 * GetItemPropertyValue for one named column of the item whose key is the given id.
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
    /// Operation log list. With no filters set it covers everything from 1/1/2000 through today,
    /// successes included.
    /// </summary>
    public class IRWINLog : ListSource
    {
        /// <summary>
        /// Default lower bound, used until StartDate is set. The StartDate setter never stores
        /// empty text, so this field always holds a date string.
        /// </summary>
        private string _StartDate = "1/1/2000";
        /// <summary>
        /// Until EndDate is set, the end bound is today's date, without the extra day the setter
        /// adds.
        /// </summary>
        private string _EndDate = DateTime.Now.ToShortDateString();
        /// <summary>
        /// Held as the text "True" or "False" because SetParam takes every value as a string, and
        /// the ExcludeSuccess setter writes only those two values.
        /// </summary>
        private string _ExcludeSuccess = "False";
        private string _SearchText = null;
        private int _LogId = 0;
        private int _HFLogId = 0;
        protected override string MySourceName
        {
            get { return "IRWINLog"; }
        }
        protected override string MyKeyColumn
        {
            get { return "LogID"; }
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
                    // The caller's text is stored as is, not reformatted, so "2022-03-05" is
                    // passed on in that form, while EndDate is rewritten through
                    // ToShortDateString.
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
        public bool ExcludeSuccess
        {
            set{ 
                // Mirrors the bool as text, so setting false clears an earlier true.
                if(value) _ExcludeSuccess = "True"; else _ExcludeSuccess = "False";
            }
        }
        public int LogId
        {
            set { _LogId = value; }
        }
        public int HFLogId
        {
            set { _HFLogId = value; }
        }
        public string SearchText
        {
            set
            {
                _SearchText = value;
            }
        }

        /// <summary>
        /// Adds no columns, unlike IRWINHFLog, which appends DisplayJobName.
        /// </summary>
        protected override DataTable  FetchDataTable()
        {
            DataTable dtMain = base.FetchDataTable();
 	        return dtMain;
	    }

        protected override List<Parameter> SetParameters()
        {
            List<Parameter> l = base.SetParameters();
            // Both date fields always hold non-empty text, so @StartDate and @EndDate are added on
            // every call.
            if(_StartDate != null && _StartDate.Length > 0)
            {
                l.Add(SetParam("@StartDate", System.Data.DbType.DateTime, System.Data.ParameterDirection.Input, _StartDate));
            }
            if (_EndDate != null && _EndDate.Length > 0)
            {
                l.Add(SetParam("@EndDate", System.Data.DbType.DateTime, System.Data.ParameterDirection.Input, _EndDate));
            }
            // Sent on every call. If ExcludeSuccess was never set, the value is "False".
            l.Add(SetParam("@ExcludeSuccess", System.Data.DbType.Boolean, System.Data.ParameterDirection.Input, _ExcludeSuccess));
            // Whitespace-only text such as " " has a length above zero and is sent as given.
            if (_SearchText != null && _SearchText.Length > 0)
            {
                l.Add(SetParam("@SearchText", System.Data.DbType.String, System.Data.ParameterDirection.Input, _SearchText));
            }
            // Zero or a negative value leaves this filter out. The same rule holds for HFLogId
            // below.
            if (_LogId > 0)
            {
                l.Add(SetParam("@LogID", System.Data.DbType.Int32, System.Data.ParameterDirection.Input, _LogId.ToString()));
            }
            if (_HFLogId > 0)
            {
                l.Add(SetParam("@HFLogID", System.Data.DbType.Int32, System.Data.ParameterDirection.Input, _HFLogId.ToString()));
            }
            // The list holds the base parameters first, then these in the order they were added.
            return l;
        }

        /// <summary>
        /// Each getter below returns whatever GetItemPropertyValue gives for the key passed as id
        /// and the column named by its string literal.
        /// </summary>
        public string OperationDate(string id)
        {
            return GetItemPropertyValue(id, "OperationDate");
        }
        public string Url(string id)
        {
            return GetItemPropertyValue(id, "Url");
        }
        public string Payload(string id)
        {
            return GetItemPropertyValue(id, "Payload");
        }
        public string Exception(string id)
        {
            return GetItemPropertyValue(id, "Exception");
        }
        public string StackTrace(string id)
        {
            return GetItemPropertyValue(id, "StackTrace");
        }
        public string UserName(string id)
        {
            return GetItemPropertyValue(id, "UserName");
        }
        public string Outcome(string id)
        {
            return GetItemPropertyValue(id, "Outcome");
        }
        public string IdForLog(string id)
        {
            return GetItemPropertyValue(id, "IdForLog");
        }
        public string PersonId(string id)
        {
            return GetItemPropertyValue(id, "PersonId");
        }
        public string IRWINArea(string id)
        {
            return GetItemPropertyValue(id, "IRWINArea");
        }
        public string PersonName(string id)
        {
            return GetItemPropertyValue(id, "PersonName");
        }
        public string JobInfo(string id)
        {
            return GetItemPropertyValue(id, "JobInfo");
        }
        public string IRWINAction(string id)
        {
            return GetItemPropertyValue(id, "IRWINAction");
        }
        public string GlobalID(string id)
        {
            return GetItemPropertyValue(id, "GlobalID");
        }
    }
}
