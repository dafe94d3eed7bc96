/*
 * Lists job-run log rows for the IRWIN integration through the ListSource base. Callers set
 * filters through write-only properties before the data is fetched. SetParameters turns those
 * filters into query parameters: dashboard mode sends a single flag, and the normal mode sends
 * dates, search text, success exclusion and optional job, action, area and log id filters.
 * FetchDataTable adds a readable job-name column to every row. statusString builds an HTML summary
 * of all fetched rows, and StatusInfo builds one for a single row by id. ConvertJobName is the
 * mapping from stored job names to display labels that both use.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using SelraLin;
using LORNEVO;
using System.Linq;
using TorveLia.IRWIN.Models;

namespace TorveLia
{
    public class IRWINHFLog : ListSource
    {
        /// <summary>
        /// By default the filters cover everything from a fixed early start date up to today,
        /// include successes, and restrict nothing by job, area, action, id or search text.
        /// </summary>
        private string _StartDate = "1/1/2000";
        private string _EndDate = DateTime.Now.ToShortDateString();
        /// <summary>
        /// Held as the text "True" or "False" and passed to SetParam as the value of a Boolean
        /// parameter.
        /// </summary>
        private string _ExcludeSuccess = "False";
        private string _HFJobName = "";
        private string _HFIRWINArea = "";
        private string _HFIRWINAction = "";
        /// <summary>
        /// Zero means no single-log filter, because only positive ids are sent.
        /// </summary>
        private int _HFLogId = 0;
        /// <summary>
        /// A value of 1 switches SetParameters to dashboard mode. Any other value uses the full
        /// filter set.
        /// </summary>
        private int _IsDashboard = 0;
        private string _SearchText = null;

        
        protected override string MySourceName
        {
            get { return "HFLog"; }
        }
        protected override string MyKeyColumn
        {
            get { return "HFLogID"; }
        }
        /// <summary>
        /// Keeps the caller's string unchanged when it parses as a date. Anything unparsable,
        /// including null, falls back to the fixed early default instead of throwing.
        /// </summary>
        public string StartDate
        {
            set
            {
                DateTime myDateTime;
                if (DateTime.TryParse(value, out myDateTime))
                {
                    _StartDate = value; 
                }
                else
                {
                    _StartDate = "1/1/2000";
                }
            }
        }
        /// <summary>
        /// Stores the parsed date plus one day in short-date form, so the bound sits at the start
        /// of the following day; for example, an end on the 5th is stored as the 6th. Unparsable
        /// input gives tomorrow, whereas the field's initial value is today.
        /// </summary>
        public string EndDate
        {
            set
            {
                DateTime myDateTime;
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
        public int HFLogId
        {
            set { _HFLogId = value; }
        }
        public int IsDashboard
        {
            set { _IsDashboard = value; }
        }
        public string HFJobName
        {
            set { _HFJobName = value; }
        }
        public string HFIRWINArea
        {
            set { _HFIRWINArea = value; }
        }
        public string HFIRWINAction
        {
            set { _HFIRWINAction = value; }
        }
        public bool ExcludeSuccess
        {
            set
            {
                if (value) _ExcludeSuccess = "True"; else _ExcludeSuccess = "False";
            }
        }
        public string SearchText
        {
            set
            {
                _SearchText = value;
            }
        }

        /// <summary>
        /// After the base fetch, adds a DisplayJobName column and fills it for every row through
        /// ConvertJobName, so the table carries labels next to the raw names. The fetched table
        /// must have a JobName column.
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            DataTable dtMain = base.FetchDataTable();
            dtMain.Columns.Add("DisplayJobName", typeof(string));
            foreach (DataRow r in dtMain.Rows)
            {
                r["DisplayJobName"] = ConvertJobName(r["JobName"].ToString());
            }
            return dtMain;
        }

        /// <summary>
        /// Builds one HTML entry per fetched row, each followed by &lt;p&gt;, and an empty table
        /// gives an empty string. The Add, Update and Delete actions become past-tense words, and
        /// any other action text is used as it is.
        /// </summary>
        public string statusString
        {
            get
            {
                string strMsg = "";
                DataTable dt = GetDataTable();
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        string rowStr = "";
                        string action = dr["HFIRWINAction"].ToString();
                        if (action == IRWINAction.Update.ToString()) action = "updated"; 
                        if (action == IRWINAction.Add.ToString()) action = "added"; 
                        if (action == IRWINAction.Delete.ToString()) action = "deleted"; 
                        rowStr = dr["JobName"].ToString() + " Job started on " + dr["StartDateTime"].ToString()
                            + " and finished on " + dr["EndDateTime"].ToString() + " .<br>";
                        // For example, 8 successes out of 10 with area Qualification and action
                        // Add gives "Total 8 out of 10 Integration  Qualifications were
                        // successfully added."; the area gets a plural s here, unlike in
                        // StatusInfo.
                        rowStr = rowStr + "Total " + dr["TotalSuccessRecords"].ToString() + " out of " + dr["TotalRecords"].ToString()
                            + " Integration  " + dr["HFIRWINArea"].ToString() + "s were successfully " + action + ".";

                        strMsg = strMsg + rowStr + "<p>";
                    }
                }
                return strMsg;
            }
        }

        protected override List<Parameter> SetParameters()
        {
            List<Parameter> l = base.SetParameters();
            if (_IsDashboard == 1)
            {
                l.Add(SetParam("@IsDashboard", System.Data.DbType.Int32, System.Data.ParameterDirection.Input, _IsDashboard.ToString()));
            }
            else
            {
                // Null or empty strings are skipped, so no parameter is added for them rather than
                // an empty value.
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
                // Always added, unlike the optional filters, because its field always holds "True"
                // or "False".
                l.Add(SetParam("@ExcludeSuccess", System.Data.DbType.Boolean, System.Data.ParameterDirection.Input, _ExcludeSuccess));

                if (_HFJobName != null && _HFJobName.Length > 0)
                {
                    l.Add(SetParam("@HFJobName", System.Data.DbType.String, System.Data.ParameterDirection.Input, _HFJobName));
                }
                if (_HFIRWINAction != null && _HFIRWINAction.Length > 0)
                {
                    l.Add(SetParam("@HFIRWINAction", System.Data.DbType.String, System.Data.ParameterDirection.Input, _HFIRWINAction));
                }
                if (_HFIRWINArea != null && _HFIRWINArea.Length > 0)
                {
                    l.Add(SetParam("@HFIRWINArea", System.Data.DbType.String, System.Data.ParameterDirection.Input, _HFIRWINArea));
                }
                // A zero or negative id adds no id filter.
                if (_HFLogId > 0)
                {
                    l.Add(SetParam("@HFLogID", System.Data.DbType.Int32, System.Data.ParameterDirection.Input, _HFLogId.ToString()));
                }
            }
            
            return l;
        }

        /// <summary>
        /// Per-row accessors, each of which passes the row id and one column name to
        /// GetItemPropertyValue from the base.
        /// </summary>
        public string StartDateTime(string id)
        {
            return GetItemPropertyValue(id, "StartDateTime");
        }
        public string EndDateTime(string id)
        {
            return GetItemPropertyValue(id, "EndDateTime");
        }
        public string Duration(string id)
        {
            return GetItemPropertyValue(id, "Duration");
        }
        public string JobName(string id)
        {
            return GetItemPropertyValue(id, "JobName");
        }
        /// <summary>
        /// Reuses ConvertJobName, so this label matches the DisplayJobName column that
        /// FetchDataTable builds.
        /// </summary>
        public string DisplayJobName(string id)
        {
            return ConvertJobName(JobName(id));
        }
        public string HFArea(string id)
        {
            return GetItemPropertyValue(id, "HFArea");
        }
        public string HFAction(string id)
        {
            return GetItemPropertyValue(id, "HFAction");
        }
        public string TotalRecords(string id)
        {
            return GetItemPropertyValue(id, "TotalRecords");
        }
        public string TotalSuccessRecords(string id)
        {
            return GetItemPropertyValue(id, "TotalSuccessRecords");
        }
        public string TotalErrorRecords(string id)
        {
            return GetItemPropertyValue(id, "TotalErrorRecords");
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
        /// <summary>
        /// Gives the same text as one statusString entry but for a single id. It reads the HFAction
        /// and HFArea columns, adds no plural s to the area and leaves off the trailing &lt;p&gt;.
        /// </summary>
        public string StatusInfo(string id)
        {
            string strMsg = "";
            string action = HFAction(id);
            if (action == IRWINAction.Update.ToString()) action = "updated";
            if (action == IRWINAction.Add.ToString()) action = "added";
            if (action == IRWINAction.Delete.ToString()) action = "deleted";
            strMsg = JobName(id) + " Job started on " + StartDateTime(id)
                + " and finished on " + EndDateTime(id) + " .<br>";
            strMsg = strMsg + "Total " + TotalSuccessRecords(id) + " out of " 
                + TotalRecords(id) + " Integration  " +HFArea(id) 
                + " were successfully " + action + ".";
            return strMsg;
        }

        /// <summary>
        /// Maps known stored job names to display labels. The replace-flag and the regular
        /// qualification updates share one label, and any unrecognised name, including an empty
        /// one, is returned unchanged.
        /// </summary>
        private string ConvertJobName(string jobName)
        {
            string displayJob = jobName;
            switch (jobName)
            {
                case "AddPersonsToIRWIN":
                    displayJob = "Persons Added to IRWIN";
                    break;
                case "AddQualificationsToIRWIN":
                    displayJob = "Qualifications Added to IRWIN";
                    break;
                case "DeletePersonsFromIRWIN":
                    displayJob = "Inactive Persons Removed from IRWIN";
                    break;
                case "DeleteQualificationsFromIRWIN":
                    displayJob = "Inactive Qualifications Removed from IRWIN";
                    break;
                case "ExportPersonsJob":
                    displayJob = "Export Persons";
                    break;
                case "ImportIRWINJobs":
                    displayJob = "Import Jobs from IRWIN";
                    break;
                case "UpdatePersonsToIRWIN":
                    displayJob = "Update Persons in IRWIN";
                    break;
                case "UpdateQualificationsToIRWIN":
                case "UpdateQualsReplaceFlag":
                    displayJob = "Update Qualifications in IRWIN";
                    break;
                case "ImportIRWINExperience":
                    displayJob = "Import Experience from IRWIN";
                    break;
                default:
                    break;
            }

            return displayJob;
        }
    }
}
