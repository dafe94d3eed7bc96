/*
 * Defines data sources that load a DataTable through their base classes and add derived columns
 * before returning it. WorkForceOrgPaths numbers organization path rows and joins their level IDs
 * into one comma-separated value. RossPersons builds a queue of person updates. It drops anyone
 * who already has a row in RossRequests and splits update type 7 into types 4 and 3. RossPerson
 * and RossPersonQuals load a person's qualification rows, and UpdateSender sends one request and
 * writes a tracking row. Each RossList helper adds a new column, so it can run only once per
 * table: a second DataTable.Columns.Add with the same name throws DuplicateNameException.
 */
using SelraLin;
using LORNEVO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Caching;

namespace TorveLia
{
    /// <summary>
    /// Source of organization path rows, keyed by a row number it assigns itself rather than by any
    /// column from the fetched data.
    /// </summary>
    public class WorkForceOrgPaths : ListSource
    {

        protected override string MySourceName { get { return "WorkForceOrgPaths"; } }

        /// <summary>
        /// PathID does not come from the fetched rows; it exists only because FetchDataTable below
        /// adds and fills it, so that column must stay in place for this key to mean anything.
        /// </summary>
        protected override string MyKeyColumn
        {
            get { return "PathID"; }
        }

        /// <summary>
        /// Calls the base fetch and then adds two derived columns to the same table, so the caller
        /// gets the fetched columns plus PathID and ConcatLevelID.
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();

            // Define the Path ID for comparisons
            dt.Columns.Add("PathID", typeof(int));
   
            // Define the Concatenated ID filter field
            dt.Columns.Add("ConcatLevelID", typeof(string));

            // PathID is one-based and follows row order, so the third row gets 3; the numbers hold
            // only as long as the base fetch returns rows in the same order. ConcatLevelID joins
            // six values with commas, and a DBNull value turns into an empty segment: a row with
            // state 5, levels 10 and 20 and no lower levels gives "5,10,20,,,". The StateNWCGID
            // and OrgLevel1ID to OrgLevel5ID columns must exist in the fetched table, or the
            // indexer throws.
            for (int c = 0; c < dt.Rows.Count; c++)
            {
                // Assign the Path ID
                dt.Rows[c]["PathID"] = c + 1;

                // Assign the Concatenated ID value
                dt.Rows[c]["ConcatLevelID"] = dt.Rows[c]["StateNWCGID"] + "," + dt.Rows[c]["OrgLevel1ID"] + "," + dt.Rows[c]["OrgLevel2ID"] +
                    "," + dt.Rows[c]["OrgLevel3ID"] + "," + dt.Rows[c]["OrgLevel4ID"] + "," + dt.Rows[c]["OrgLevel5ID"];
            }

            // Return the DataTable
            return dt;
        }

        /// <summary>
        /// Looks up field fld of the row whose key is id, and that key is the PathID assigned
        /// above.
        /// </summary>
        public string OrgID(string id, string fld)
        {
            return base.GetItemPropertyValue(id, fld);
        }
    }

    /// <summary>
    /// Shared helpers for the update lists. Each one adds a single string column and then fills it
    /// row by row, so a table passed to the same helper twice will throw on the duplicate column
    /// name.
    /// </summary>
    public abstract class RossList : FilteredListSource
    {
        /// <summary>
        /// Turns UpdateTypeID into a short label and a longer description. The ID is compared as
        /// text, so the database value is converted with ToString first.
        /// </summary>
        protected void AddUpdateType(DataTable dt)
        {
            dt.Columns.Add("UpdateAbbr", typeof(string));
            dt.Columns.Add("UpdateType", typeof(string));
            for (int r = 0; r < dt.Rows.Count; r++)
            {
                // DBNull converts to an empty string and lands in the default branch, as does any
                // ID not listed, such as 7. RossPersons splits type 7 into types 4 and 3 before it
                // calls this helper, so those rows still get known labels.
                switch (dt.Rows[r]["UpdateTypeID"].ToString())
                {
                    case "1":
                        dt.Rows[r]["UpdateAbbr"] = "Register";
                        dt.Rows[r]["UpdateType"] = "Register this person in the Clearinghouse";
                        break;
                    case "2":
                        dt.Rows[r]["UpdateAbbr"] = "Create";
                        dt.Rows[r]["UpdateType"] = "Create a record for this person in ROSS";
                        break;
                    case "3":
                        dt.Rows[r]["UpdateAbbr"] = "Profile";
                        dt.Rows[r]["UpdateType"] = "Update person's non-qual data in ROSS";
                        break;
                    case "4":
                        dt.Rows[r]["UpdateAbbr"] = "Quals";
                        dt.Rows[r]["UpdateType"] = "Replace person's Quals in ROSS";
                        break;
                    case "5":
                        dt.Rows[r]["UpdateAbbr"] = "Remove";
                        dt.Rows[r]["UpdateType"] = "Remove person's record from ROSS";
                        break;
                    case "6":
                        dt.Rows[r]["UpdateAbbr"] = "Delete";
                        dt.Rows[r]["UpdateType"] = "Delete person's records from ROSS and IQS";
                        break;
                    case "9":
                        dt.Rows[r]["UpdateAbbr"] = "Notify";
                        dt.Rows[r]["UpdateType"] = "Notification from ROSS";
                        break;
                    default:
                        dt.Rows[r]["UpdateAbbr"] = "Unknown";
                        dt.Rows[r]["UpdateType"] = "There is an error in the database";
                        break;
                }
            }
        }

        /// <summary>
        /// Marks a row with "X" when any of the four code columns is null or empty. Rows that have
        /// all four codes keep DBNull in MissingData, not an empty string, so callers should test
        /// for "X" rather than for blank.
        /// </summary>
        protected void CheckMissingData(DataTable dt)
        {
            dt.Columns.Add("MissingData", typeof(string));
            for (int r = 0; r < dt.Rows.Count; r++)
            {
                if (String.IsNullOrEmpty(dt.Rows[r]["EmploymentStatusCode"].ToString()) || String.IsNullOrEmpty(dt.Rows[r]["ProviderUnitCode"].ToString()) || String.IsNullOrEmpty(dt.Rows[r]["HomeDispatchCode"].ToString()) || String.IsNullOrEmpty(dt.Rows[r]["JetPortCode"].ToString()))
                {
                    dt.Rows[r]["MissingData"] = "X";
                }
            }
        }

        /// <summary>
        /// Builds a display message from RossCode and RossMessage. A code of "E12" with the message
        /// "Not found" gives "E12: Not found". A null or empty code gives the message alone, with
        /// no leading colon.
        /// </summary>
        protected void AddErrorMessage(DataTable dt)
        {
            dt.Columns.Add("ErrorMessage", typeof(string));
            for (int r = 0; r < dt.Rows.Count; r++)
            {
                if (dt.Rows[r]["RossCode"].ToString() == "")
                {
                    dt.Rows[r]["ErrorMessage"] = dt.Rows[r]["RossMessage"];
                }
                else
                {
                    dt.Rows[r]["ErrorMessage"] = dt.Rows[r]["RossCode"] + ": " + dt.Rows[r]["RossMessage"];
                }
            }
        }

    }

    /// <summary>
    /// Person list keyed by PersonID, trimmed to the people who have an update type and no request
    /// already pending.
    /// </summary>
    public class RossPersons : RossList
    {
        protected override string MySourceName { get { return "RossPersons"; } }

        protected override string MyKeyColumn
        {
            get { return "PersonID"; }
        }

        /// <summary>
        /// Loads the raw person rows and copies the ones that qualify into a new table. The derived
        /// columns are then added only to that new table.
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();

            // Clone copies the schema and no rows, so the loop below can copy values by column
            // index, and both tables have the same column order.
            DataTable ndt = dt.Clone();

            // A single RossRequests instance serves the whole loop. Each row's check runs a Select
            // against its table to count that person's existing requests.
            RossRequests rr = new RossRequests();
            string pid;
            for (int r = 0; r < dt.Rows.Count; r++)
            {
                pid = dt.Rows[r]["PersonID"].ToString();
                // A row is kept only when UpdateTypeID is non-empty and the person has zero
                // requests in RossRequests. A person with any request already listed is left out
                // of the result entirely.
                if (!String.IsNullOrEmpty(dt.Rows[r]["UpdateTypeID"].ToString()) && rr.PendingUpdatesForPerson(pid) == 0)
                {
                    // Type 7 becomes two rows, a type 4 row followed by a type 3 row, with every
                    // other column copied. Both rows carry the same PersonID, so the output can
                    // hold two rows with one key value.
                    if (dt.Rows[r]["UpdateTypeID"].ToString() == "7")
                    {
                        // Create Update Type 4.
                        DataRow rq = ndt.NewRow();
                        for (int c = 0; c < dt.Columns.Count; c++)
                        {
                            rq[c] = dt.Rows[r][c];
                        }
                        rq["UpdateTypeID"] = "4";
                        ndt.Rows.Add(rq);

                        // Create Update Type 3.
                        DataRow pn = ndt.NewRow();
                        for (int c = 0; c < dt.Columns.Count; c++)
                        {
                            pn[c] = dt.Rows[r][c];
                        }
                        // The row is added first and its UpdateTypeID is set afterwards. The
                        // change still applies, because the DataRow is the same object now held in
                        // ndt.
                        ndt.Rows.Add(pn);
                        pn["UpdateTypeID"] = "3";
                    }
                    else
                    {
                        DataRow dr = ndt.NewRow();
                        for (int c = 0; c < dt.Columns.Count; c++)
                        {
                            dr[c] = dt.Rows[r][c];
                        }
                        ndt.Rows.Add(dr);
                    }
                }
            }

            // These steps run on ndt after filtering, so only rows that were kept are processed.
            // CheckMissingData needs EmploymentStatusCode, ProviderUnitCode, HomeDispatchCode and
            // JetPortCode in the fetched schema, and AddUpdateType needs the final type IDs set in
            // the loop above.
            AddFullName(ndt);
            AddFullNameTag(ndt);
            AddShortOrgPath(ndt);
            AddUpdateType(ndt);
            CheckMissingData(ndt);

           return ndt;
        }

        /// <summary>
        /// Each accessor returns one column of the row keyed by PersonID. FullName and FullNameTag
        /// read columns that FetchDataTable adds, not columns from the source data.
        /// </summary>
        public string FullName(string id)
        {
            return base.GetItemPropertyValue(id, "FullName");
        }

        public string FullNameTag(string id)
        {
            return base.GetItemPropertyValue(id, "FullNameTag");
        }

        public string GUID(string id)
        {
            return base.GetItemPropertyValue(id, "GUID");
        }

        public string RCID(string id)
        {
            return base.GetItemPropertyValue(id, "ClearinghouseID");
        }

        public string MarkedForDeletion(string id)
        {
            return base.GetItemPropertyValue(id, "MarkedForDeletion");
        }

        public string LastName(string id)
        {
            return base.GetItemPropertyValue(id, "LastName");
        }

        public string FirstName(string id)
        {
            return base.GetItemPropertyValue(id, "FirstName");
        }

        public string MiddleName(string id)
        {
            return base.GetItemPropertyValue(id, "MiddleName");
        }

        public string RossLastName(string id)
        {
            return base.GetItemPropertyValue(id, "RossLastName");
        }

        public string RossFirstName(string id)
        {
            return base.GetItemPropertyValue(id, "RossFirstName");
        }

        public string RossMiddleName(string id)
        {
            return base.GetItemPropertyValue(id, "RossMiddleName");
        }

        public string HomeDispatchID(string id)
        {
            return base.GetItemPropertyValue(id, "HomeDispatchID");
        }

        public string HomeDispatchCode(string id)
        {
            return base.GetItemPropertyValue(id, "HomeDispatchCode");
        }

        public string ProviderUnitID(string id)
        {
            return base.GetItemPropertyValue(id, "ProviderUnitID");
        }

        public string ProviderUnitCode(string id)
        {
            return base.GetItemPropertyValue(id, "ProviderUnitCode");
        }

        public string HasRossRecord(string id)
        {
            return base.GetItemPropertyValue(id, "HasRossRecord");
        }

        public string NeedsRossUpdate(string id)
        {
            return base.GetItemPropertyValue(id, "NeedsRossUpdate");
        }

        public string ReplaceRossQuals(string id)
        {
            return base.GetItemPropertyValue(id, "ReplaceRossQuals");
        }

        public string EmploymentStatusCode(string id)
        {
            return base.GetItemPropertyValue(id, "EmploymentStatusCode");
        }

        public string JetPortCode(string id)
        {
            return base.GetItemPropertyValue(id, "JetPortCode");
        }

        public string FitnessLevelCode(string id)
        {
            return base.GetItemPropertyValue(id, "FitnessLevelCode");
        }

        /// <summary>
        /// This is the only accessor here that uses GetItemDateValue rather than
        /// GetItemPropertyValue.
        /// </summary>
        public string FitnessExpirationDate(string id)
        {
            return base.GetItemDateValue(id, "FitnessExpirationDate");
        }

        public string WorkPhone1(string id)
        {
            return base.GetItemPropertyValue(id, "WorkPhone1");
        }

        public string WorkPhone2(string id)
        {
            return base.GetItemPropertyValue(id, "WorkPhone2");
        }

        public string CellPhone(string id)
        {
            return base.GetItemPropertyValue(id, "CellPhone");
        }

        public string Pager(string id)
        {
            return base.GetItemPropertyValue(id, "Pager");
        }

        public string Fax(string id)
        {
            return base.GetItemPropertyValue(id, "Fax");
        }

        public string HomePhone(string id)
        {
            return base.GetItemPropertyValue(id, "HomePhone");
        }

        public string Email(string id)
        {
            return base.GetItemPropertyValue(id, "Email");
        }

        public string BmdFormatted(string id)
        {
            return base.GetItemPropertyValue(id, "BmdFormatted");
        }

        /// <summary>
        /// Gender reads the column named Sex.
        /// </summary>
        public string Gender(string id)
        {
            return base.GetItemPropertyValue(id, "Sex");
        }

        public string PersonWeight(string id)
        {
            return base.GetItemPropertyValue(id, "PersonWeight");
        }
    }

    public class RossPerson : DetailListSource
    {
        protected override string MySourceName { get { return "PersonQuals"; } }

        protected override string MyKeyColumn
        {
            get { return "QualificationID"; }
        }

        protected override string MyMasterKeyParameter
        {
            get { return "@PersonID"; }
        }

        private DataRow _PersonDataRow;

        private Dictionary<string, RossQual> RossQualList = new Dictionary<string, RossQual>();

        /// <summary>
        /// MasterKey is taken from the row's PersonID, so the row must have that column, and the
        /// detail query is tied to this person from construction onwards.
        /// </summary>
        public RossPerson(DataRow dr)
        {
            _PersonDataRow = dr;
            MasterKey = dr["PersonID"].ToString();
        }

        /// <summary>
        /// These properties read the wrapped row each time they are called, so they show later
        /// edits to that row. DBNull comes back as an empty string.
        /// </summary>
        public string LastName
        {
            get { return _PersonDataRow["LastName"].ToString(); }
        }

        public string FirstName
        {
            get { return _PersonDataRow["FirstName"].ToString(); }
        }

        public string MiddleName
        {
            get { return _PersonDataRow["MiddleName"].ToString(); }
        }

        public string Tag
        {
            get { return _PersonDataRow["Tag"].ToString(); }
        }

        public string IqsID
        {
            get { return _PersonDataRow["IqsID"].ToString(); }
        }

        public string GUID
        {
            get { return _PersonDataRow["GUID"].ToString(); }
        }

        public string ClearinghouseID
        {
            get { return _PersonDataRow["ClearinghouseID"].ToString(); }
        }

        public string IsRossPerson
        {
            get { return _PersonDataRow["IsRossPerson"].ToString(); }
        }

        public string EmploymentStatusID
        {
            get { return _PersonDataRow["EmploymentStatusID"].ToString(); }
        }

        public string EmploymentStatus
        {
            get { return _PersonDataRow["EmploymentStatus"].ToString(); }
        }

        public string FitnessLevelID
        {
            get { return _PersonDataRow["FitnessLevelID"].ToString(); }
        }

        public string FitnessLevel
        {
            get { return _PersonDataRow["FitnessLevel"].ToString(); }
        }

        public string ExpirationDate
        {
            get { return _PersonDataRow["ExpirationDate"].ToString(); }
        }

        public string StateNWCGID
        {
            get { return _PersonDataRow["StateNWCGID"].ToString(); }
        }

        public string OrgLevel1ID
        {
            get { return _PersonDataRow["OrgLevel1ID"].ToString(); }
        }

        public string OrgLevel2ID
        {
            get { return _PersonDataRow["OrgLevel2ID"].ToString(); }
        }

        public string OrgLevel3ID
        {
            get { return _PersonDataRow["OrgLevel3ID"].ToString(); }
        }

        public string OrgLevel4ID
        {
            get { return _PersonDataRow["OrgLevel4ID"].ToString(); }
        }

        public string OrgLevel5ID
        {
            get { return _PersonDataRow["OrgLevel5ID"].ToString(); }
        }

        public string StateNWCG
        {
            get { return _PersonDataRow["StateNWCG"].ToString(); }
        }

        public string OrgLevel1
        {
            get { return _PersonDataRow["OrgLevel1"].ToString(); }
        }

        public string OrgLevel2
        {
            get { return _PersonDataRow["OrgLevel2"].ToString(); }
        }

        public string OrgLevel3
        {
            get { return _PersonDataRow["OrgLevel3"].ToString(); }
        }

        public string OrgLevel4
        {
            get { return _PersonDataRow["OrgLevel4"].ToString(); }
        }

        public string OrgLevel5
        {
            get { return _PersonDataRow["OrgLevel5"].ToString(); }
        }

        public string Email
        {
            get { return _PersonDataRow["Email"].ToString(); }
        }

        public string WorkPhone1
        {
            get { return _PersonDataRow["WorkPhone1"].ToString(); }
        }

        public string WorkPhone2
        {
            get { return _PersonDataRow["WorkPhone2"].ToString(); }
        }

        public string CellPhone
        {
            get { return _PersonDataRow["CellPhone"].ToString(); }
        }

        public string Pager
        {
            get { return _PersonDataRow["Pager"].ToString(); }
        }

        public string Fax
        {
            get { return _PersonDataRow["Fax"].ToString(); }
        }

        public string HomePhone
        {
            get { return _PersonDataRow["HomePhone"].ToString(); }
        }

        public string BmdFormatted
        {
            get { return _PersonDataRow["BmdFormatted"].ToString(); }
        }

        public string BirthMonthDay
        {
            get { return _PersonDataRow["BirthMonthDay"].ToString(); }
        }

        public string Sex
        {
            get { return _PersonDataRow["Sex"].ToString(); }
        }

        public string PersonHeight
        {
            get { return _PersonDataRow["PersonHeight"].ToString(); }
        }

        public string PersonWeight
        {
            get { return _PersonDataRow["PersonWeight"].ToString(); }
        }

        public string JetPort1ID
        {
            get { return _PersonDataRow["JetPort1ID"].ToString(); }
        }

        public string JetPort1
        {
            get { return _PersonDataRow["JetPort1"].ToString(); }
        }

        /// <summary>
        /// Adds the job hazard title column to the fetched qualification rows before returning
        /// them.
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();

            AddJobHazardTitle(dt);

            return dt;
        }

        /// <summary>
        /// Returns a new table holding only the qualification rows that count for this list. A row
        /// counts when IsRossQual converts to the text "True", or when RossStatus is "J" or "T".
        /// For example, a row with IsRossQual false and RossStatus "T" is kept.
        /// </summary>
        public DataTable RossQualsTable()
        {
            DataTable tDt = GetDataTable();
            DataTable dt = tDt.Clone();

            for( int r = 0; r < tDt.Rows.Count; r++)
            {
                if( tDt.Rows[r]["IsRossQual"].ToString() == "True" || tDt.Rows[r]["RossStatus"].ToString() == "J" || tDt.Rows[r]["RossStatus"].ToString() == "T" )
                {
                    DataRow dr = dt.NewRow();
                    // Values are copied by index into a row of the cloned schema, so the new table
                    // is separate from the cached source table.
                    for (int c = 0; c < tDt.Columns.Count; c++) dr[c] = tDt.Rows[r][c];
                    dt.Rows.Add(dr);
                }
            }

            return dt;
        }

        public bool NeedsRequest()
        {
            return true;
        }

    }

    /// <summary>
    /// Loads qualification rows for one person, as RossPerson does, but from the RossPersonQuals
    /// source and with no wrapped person row.
    /// </summary>
    public class RossPersonQuals : DetailListSource
    {
        protected override string MySourceName { get { return "RossPersonQuals"; } }

        protected override string MyKeyColumn
        {
            get { return "QualificationID"; }
        }

        protected override string MyMasterKeyParameter
        {
            get { return "@PersonID"; }
        }

        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();

            AddJobHazardTitle(dt);

            return dt;
        }
    }

    /// <summary>
    /// Sends one update request and keeps the response details in fields, which the read-only
    /// properties then expose.
    /// </summary>
    public class UpdateSender : BaseObject
    {
        private string _Status;
        private string _StatusDescription;
        private string _Description;
        private string _Instructions;
        private string _ErrorMessage;
        private string _ElapsedSeconds;

        /// <summary>
        /// Fills a RossRequest with the caller's values, sends it and copies the response into this
        /// object. It then writes a tracking row to the log. The elapsed time has to be stored
        /// before TrackRossUpdate runs, because the log reads _ElapsedSeconds. The value sent in
        /// uid goes only into the log, not onto the request.
        /// </summary>
        public string SendUpdate(string sys, string uid, string usr, string pwd, string mgr, string pid, string pname, string typid, string typ)
        {
            // Create a new Ross Request
            DateTime bgn = DateTime.Now;
            RossRequest rr = new RossRequest();
            rr.SystemID = sys;
            rr.RossUsername = usr;
            rr.RossUserPassword = pwd;
            rr.ManagerContactInfo = mgr;
            rr.PersonID = pid;
            rr.UpdateTypeID = typid;
            rr.ReqTimeStamp = bgn;

            // Execute the request
            string oid = rr.SendUpdate();

            // Retrieve the Request Response properties
            this._Status = rr.Status;
            // Joins the response description and instructions with a space between them, so when
            // both are empty the result is a single space.
            this._StatusDescription = rr.Description + " " + rr.Instructions;
            this._ErrorMessage = rr.RossErrorMessage;

            // Calculate the elapsed time in seconds for transmittal, response and processing
            TimeSpan tsElapsed = DateTime.Now.Subtract(bgn);
            // The elapsed time covers the request build, the send and the reading of the response,
            // measured from bgn.
            this._ElapsedSeconds = tsElapsed.Seconds.ToString();

            // Track the update in the log
            TrackRossUpdate(bgn, pid, typid, uid, oid);

            // Return the status
            return this._Status;
        }

        public string Status
        {
            get
            {
                return this._Status;
            }
        }

        public string StatusDescription
        {
            get
            {
                return this._StatusDescription;
            }
        }

        public string Description
        {
            get
            {
                return this._Description;
            }
        }

        public string Instructions
        {
            get
            {
                return this._Instructions;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return this._ErrorMessage;
            }
        }

        public string ElapsedSeconds
        {
            get
            {
                return this._ElapsedSeconds;
            }
        }

        /// <summary>
        /// Inserts a RossTracker row holding the request time, person, update type, user, response
        /// time and outcome. The values are passed as strings with a DbType on each one. The
        /// request date is formatted as month/day/year with a 24-hour time and six fractional
        /// digits. AckTime is declared as a Byte, so its value must fit in 0 to 255; a TimeSpan
        /// Seconds value is at most 59.
        /// </summary>
        private void TrackRossUpdate(DateTime bgn, string pid, string typ, string uid, string oid)
        {
            // Create parameter collection
            List<Parameter> pms = new List<Parameter>();
            pms.Add(SetParam("@RequestDate", DbType.DateTime, ParameterDirection.Input, bgn.ToString("M/d/yyyy H:mm:ss.ffffff")));
            pms.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, pid));
            pms.Add(SetParam("@UpdateType", DbType.Byte, ParameterDirection.Input, typ));
            pms.Add(SetParam("@UserID", DbType.Int32, ParameterDirection.Input, uid));
            pms.Add(SetParam("@AckTime", DbType.Byte, ParameterDirection.Input, this._ElapsedSeconds));
            pms.Add(SetParam("@OutcomeID", DbType.Int32, ParameterDirection.Input, oid));

            // Execute the command
            PassData pd = new PassData();
            pd.UpdateData("INSERT","RossTracker", pms);
        }

    }

    /// <summary>
    /// List of pending requests keyed by RequestID. RossPersons uses it to hold back anyone who
    /// already has a request.
    /// </summary>
    public class RossRequests : RossList
    {
        protected override string MySourceName { get { return "RossRequests"; } }

        protected override string MyKeyColumn
        {
            get { return "RequestID"; }
        }

        /// <summary>
        /// Adds the name tag and update type columns. UpdateTypeID must already be in the fetched
        /// data for AddUpdateType to read.
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();

            AddFullNameTag(dt);
            AddUpdateType(dt);

            return dt;
        }

        /// <summary>
        /// Counts the request rows for a person. The id is pasted into a DataTable filter
        /// expression, so "42" gives "PersonID = 42". An empty id leaves an incomplete expression,
        /// and Select throws on it.
        /// </summary>
        public int PendingUpdatesForPerson(string id)
        {
            string filter = "PersonID = " + id;
            DataRow[] topLevelRow = GetDataTable().Select(filter);

            return topLevelRow.Length;
        }

        /// <summary>
        /// Returns the RequestID of the first matching row, or null when the person has no request.
        /// If there are several, only the first one in Select order is used.
        /// </summary>
        public string PendingUpdateForPerson(string pid)
        {
            string filter = "PersonID = " + pid;
            DataRow[] topLevelRow = GetDataTable().Select(filter);
            if (topLevelRow.Length == 0) return null;
            else return topLevelRow[0]["RequestID"].ToString();
        }

        /// <summary>
        /// Uses the same lookup as above but returns StatusID, and null when there is no request.
        /// </summary>
        public string PendingUpdateStatusForPerson(string pid)
        {
            string filter = "PersonID = " + pid;
            DataRow[] topLevelRow = GetDataTable().Select(filter);
            if (topLevelRow.Length == 0) return null;
            else return topLevelRow[0]["StatusID"].ToString();
        }

        /// <summary>
        /// Uses the same lookup but returns UpdateTypeID, and null when there is no request.
        /// </summary>
        public string PendingUpdateTypeForPerson(string pid)
        {
            string filter = "PersonID = " + pid;
            DataRow[] topLevelRow = GetDataTable().Select(filter);
            if (topLevelRow.Length == 0) return null;
            else return topLevelRow[0]["UpdateTypeID"].ToString();
        }

        /// <summary>
        /// These accessors read one column from the row keyed by RequestID. JetPortID reads the
        /// PrimaryJetPortID column, and FullNameTag reads a column that FetchDataTable adds.
        /// </summary>
        public string FullName(string id)
        {
            return base.GetItemPropertyValue(id, "FullName");
        }

        public string FullNameTag(string id)
        {
            return base.GetItemPropertyValue(id, "FullNameTag");
        }

        public string RCID(string id)
        {
            return base.GetItemPropertyValue(id, "ClearinghouseID");
        }

        public string GUID(string id)
        {
            return base.GetItemPropertyValue(id, "GUID");
        }

        public string DistributionID(string id)
        {
            return base.GetItemPropertyValue(id, "DistributionID");
        }

        public string HomeDispatchID(string id)
        {
            return base.GetItemPropertyValue(id, "HomeDispatchID");
        }

        public string ProviderUnitID(string id)
        {
            return base.GetItemPropertyValue(id, "ProviderUnitID");
        }

        public string EmploymentStatusID(string id)
        {
            return base.GetItemPropertyValue(id, "EmploymentStatusID");
        }

        public string JetPortID(string id)
        {
            return base.GetItemPropertyValue(id, "PrimaryJetPortID");
        }

        public string OutcomeName(string id)
        {
            return base.GetItemPropertyValue(id, "OutcomeName");
        }

        public string OutcomeDescription(string id)
        {
            return base.GetItemPropertyValue(id, "OutcomeDescription");
        }

        public string Instructions(string id)
        {
            return base.GetItemPropertyValue(id, "Instructions");
        }

        public string RossError(string id)
        {
            return base.GetItemPropertyValue(id, "RossError");
        }

        public string ResolutionCode(string id)
        {
            return base.GetItemPropertyValue(id, "ResolutionCode");
        }

        public string ResponseID(string id)
        {
            return base.GetItemPropertyValue(id, "ResponseID");
        }
    }
}
