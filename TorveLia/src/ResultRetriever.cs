/*
 * Collects rows picked on a web grid into an in-memory table, then fetches each row's processing
 * result from a remote service in bounded chunks, so a page can refresh between calls. AddRow is
 * called once per selected GridViewRow before any retrieval starts. RetrieveResults is then called
 * repeatedly; each call resumes at _RetrievedCount and writes Status, OutcomeDescription,
 * Instructions and ErrorMessage back into each row it handles. The table and counters persist
 * across calls, so one instance must live for the whole run, and the accessors read results back
 * by row index.
 */
using System;

using System.Linq;
using System.Web;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using LORNEVO;

namespace TorveLia
{
    public class ResultRetriever
    {
        /// <summary>
        /// Upper bound on rows handled by one RetrieveResults call; the 12-second check can end a
        /// chunk sooner.
        /// </summary>
        private const int RESULTS_PER_REFRESH = 5;

        private string _SystemID;
        private string _Username;
        private string _Password;
        private DataTable _DataTable;
        private PersonsRossData _PersonsRossData;
        private DateTime _Start;
        private TimeSpan _Elapsed;
        private int _RowCount = 0;
        /// <summary>
        /// _RetrievedCount is both the progress counter and the index of the next row to process,
        /// and it only grows for rows that did not hit a credential failure.
        /// </summary>
        private int _RetrievedCount = 0;
        private int _ErrorCount = 0;
        /// <summary>
        /// _Min starts at 100 seconds and _Max at zero, so the first timed row replaces whichever
        /// bound it crosses; a row slower than 100 seconds leaves _Min at 100 seconds.
        /// </summary>
        private TimeSpan _Min = TimeSpan.FromSeconds(100);
        private TimeSpan _Max = TimeSpan.FromSeconds(0);
        /// <summary>
        /// Running total of per-row seconds, added to once for each row counted in _RetrievedCount.
        /// </summary>
        private double _Sum = 0;

        public ResultRetriever(string sysid, string usr, string pswd, PersonsRossData src)
        {
            // The clock starts at construction, so ElapsedTime also covers the time spent adding
            // rows.
            _Start = DateTime.Now;

            _SystemID = sysid;
            _Username = usr;
            _Password = pswd;
            _PersonsRossData = src;

            // The first ten columns are filled by AddRow; Status, OutcomeDescription, Instructions
            // and ErrorMessage stay empty until RetrieveResultForRow writes them.
            _DataTable = new DataTable();
            _DataTable.Columns.Add("UpdateID", typeof(int));
            _DataTable.Columns.Add("PersonID", typeof(int));
            _DataTable.Columns.Add("FullName", typeof(string));
            _DataTable.Columns.Add("ClearinghouseID", typeof(string));
            _DataTable.Columns.Add("GUID", typeof(string));
            _DataTable.Columns.Add("UpdateTypeID", typeof(int));
            _DataTable.Columns.Add("UpdateType", typeof(string));
            _DataTable.Columns.Add("RetrieveTime", typeof(string));
            _DataTable.Columns.Add("DistributionID", typeof(string));
            _DataTable.Columns.Add("Status", typeof(string));
            _DataTable.Columns.Add("OutcomeDescription", typeof(string));
            _DataTable.Columns.Add("Instructions", typeof(string));
            _DataTable.Columns.Add("ErrorMessage", typeof(string));
        }

        public void AddRow(GridViewRow gvr)
        {
            DataRow row = _DataTable.NewRow();
            // The hidden-field values are strings, and assigning them to the int columns makes the
            // DataTable convert them, so a non-numeric value fails here.
            row["UpdateID"] = ((HiddenField)gvr.FindControl("hfUpdateID")).Value;
            string personid = ((HiddenField)gvr.FindControl("hfPersonID")).Value;
            row["PersonID"] = personid;
            row["FullName"] = ((Label)gvr.FindControl("lblName")).Text;
            // Clearinghouse ID and GUID come from the shared PersonsRossData lookup by person ID,
            // not from the grid row.
            row["ClearinghouseID"] = _PersonsRossData.RCID(personid);
            row["GUID"] = _PersonsRossData.GUID(personid);
            row["DistributionID"] = ((HiddenField)gvr.FindControl("hfDistributionID")).Value;
            row["UpdateTypeID"] = ((HiddenField)gvr.FindControl("hfUpdateTypeID")).Value;
            row["UpdateType"] = ((Label)gvr.FindControl("lblType")).Text;
            // %K appends the local UTC offset, giving a long time followed by something like "
            // (-07:00)".
            row["RetrieveTime"] = DateTime.Now.ToLongTimeString() + "  ("+DateTime.Now.ToString("%K")+")";
            _DataTable.Rows.Add(row);
            _RowCount++;
        }

        public string RetrieveResults()
        {
            DateTime startChunk = DateTime.Now;
            int count = 0;
            // Start where ever we left off so we can "chunk" results retrieval
            for (int i = _RetrievedCount; i < _DataTable.Rows.Count; i++)
            {
                string rv = RetrieveResultForRow(i);
                count++;
                // A credential failure ends the run at once; the failing row was not counted, so a
                // later call would start again at that same row.
                if (rv == "Invalid User")
                {
                    return "Invalid User";
                }

                TimeSpan ChunkTime = DateTime.Now.Subtract(startChunk);
                // The chunk ends after five rows or once the elapsed chunk time's Seconds value
                // passes 12, whichever comes first.
                if (count == RESULTS_PER_REFRESH || ChunkTime.Seconds > 12)
                {
                    break;
                }
            }
            _Elapsed = DateTime.Now.Subtract(_Start);
            // With no rows, the loop never runs and 0 equals 0, so the first call returns
            // Complete.
            if (_RetrievedCount == _DataTable.Rows.Count) { return "Complete"; }
            else { return "Continue"; }
        }

        private string RetrieveResultForRow(int i)
        {
            // A new RossResponse is built per row and given the shared credentials plus the row's
            // IDs.
            DataRow row = _DataTable.Rows[i];
            DateTime start = DateTime.Now;
            RossResponse svc = new RossResponse();
            svc.SystemID = _SystemID;
            svc.RossUsername = _Username;
            svc.RossUserPassword = _Password;
            svc.ItemID = row["UpdateID"].ToString();
            svc.DistributionID = row["DistributionID"].ToString();
            svc.PersonID = row["PersonID"].ToString();
            svc.PersonsObj = _PersonsRossData;
            svc.UpdateTypeID = row["UpdateTypeID"].ToString();

            svc.RetrieveResult();
            row["Status"] = svc.Status;
            row["OutcomeDescription"] = svc.Description;
            row["Instructions"] = svc.Instructions;
            row["ErrorMessage"] = svc.RossError;
            // These outcome codes count as failures of the supplied login; the method returns
            // before counting the row, although its result columns were already written above.
            if (svc.OutcomeCode == "ex_Invalid_R" || svc.OutcomeCode == "ex_Expired_R"
                || svc.OutcomeCode == "ex_Locked_R" || svc.OutcomeCode == "ex_Reset_R"
                || svc.OutcomeCode == "ex_Rules_R")
            {
                return "Invalid User";
            }
            // Any status other than "Success" counts as an error, but the row still counts as
            // retrieved.
            if (svc.Status != "Success")
            {
                _ErrorCount++;
            }
            _RetrievedCount++;
            // The timing covers building the request and the service call for this row only.
            TimeSpan elapsed = DateTime.Now.Subtract(start);
            _Sum += elapsed.TotalSeconds;
            if (elapsed.CompareTo(_Max) > 0) { _Max = elapsed; }
            if (elapsed.CompareTo(_Min) < 0) { _Min = elapsed; }
            return "";
        }

        public string Status(int i)
        {
            // Row indices follow the order in which AddRow was called.
            return _DataTable.Rows[i]["Status"].ToString();
        }

        public string Instructions(int i)
        {
            return _DataTable.Rows[i]["Instructions"].ToString();
        }

        public string ErrorMessage(int i)
        {
            return _DataTable.Rows[i]["ErrorMessage"].ToString();
        }

        public int RowCount
        {
            get { return _RowCount; }
        }

        public int RetrievedCount
        {
            get { return _RetrievedCount; }
        }

        public int ErrorCount
        {
            get { return _ErrorCount; }
        }

        public string ElapsedTime()
        {
            // Only the minutes and seconds components are shown, with seconds padded to two
            // digits: 125 seconds gives "2:05".
            TimeSpan ts = DateTime.Now.Subtract(_Start);
            return ts.Minutes.ToString() + ":" + String.Format("{0:00}", ts.Seconds);
        }
    }
}
