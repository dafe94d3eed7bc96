/*
 * Builds the data tables behind duplicate cleanup and a national-catalog sync. The cleanup lists
 * each extend an entity list: they take the base table and add CleanupID, CleanupName, ExtraData
 * and ExtraDataShort, so every entity type offers the same four columns. DependencyList asks the
 * business layer which features use an item and reports how many rows come back. SyncChanges
 * downloads the catalog text and splits it into six sections. It hands each section to a Sync
 * object that compares it with local rows into one shared change table, then writes the queued
 * modifications and records Add and Alter rows as history. GetCatalogFile must succeed before the
 * change table is built, and differences must be checked before ApplyChanges.
 */
using System;
using SelraLin;
using LORNEVO;
using System.Collections.Generic;
using System.Data;
namespace TorveLia
{
    #region AgencyCleanupList
/// <summary>
/// Supports carrying out cleaning up of duplicates in the source.
/// </summary>
/// <remarks>
/// Differs from its base, Agencies, only in the set-up of the FetchDataTable.
/// </remarks>
    public class AgencyCleanupList : Agencies
    {
        /// <summary>
        /// Takes the base agency table and adds four string columns that share one layout across
        /// all cleanup lists, so a single cleanup screen can bind to any entity type.
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            DataTable tblSrce = base.FetchDataTable();
            // Columns must be added before the loop, because writing to a column that does not
            // exist yet throws.
            tblSrce.Columns.Add("CleanupID", typeof(string));
            tblSrce.Columns.Add("CleanupName", typeof(string));
            tblSrce.Columns.Add("ExtraData", typeof(string));
            tblSrce.Columns.Add("ExtraDataShort", typeof(string));
            foreach (DataRow row in tblSrce.Rows)
            {
                // CleanupID and CleanupName copy the entity-specific key and display name into the
                // shared column names.
                row["CleanupID"] = row["AgencyID"];
                row["CleanupName"] = row["AgencyName"];
                // A DBNull comment gives "" from ToString, so rows with no comment leave ExtraData
                // as DBNull.
                if (!string.IsNullOrEmpty(row["Comments"].ToString())) { row["ExtraData"] = "Comments: " + row["Comments"]; };
                // ShortString from the base gets the full ExtraData text and the limit 80; a
                // DBNull ExtraData reaches it as "".
                row["ExtraDataShort"] = ShortString(row["ExtraData"].ToString(), 80);
            }
            return tblSrce;
        }
    }
    #endregion

    #region CertifierCleanupList
/// <summary>
/// Supports carrying out cleaning up of duplicates in the source.
/// </summary>
/// <remarks>
/// Differs from its base, Certifiers, only in the set-up of the FetchDataTable.
/// </remarks>
    public class CertifierCleanupList : Certifiers
    {
        /// <summary>
        /// Same four-column layout as the agency list; ExtraData joins an optional inactive date
        /// and optional comments.
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            DataTable tblSrce = base.FetchDataTable();
            tblSrce.Columns.Add("CleanupID", typeof(string));
            tblSrce.Columns.Add("CleanupName", typeof(string));
            tblSrce.Columns.Add("ExtraData", typeof(string));
            tblSrce.Columns.Add("ExtraDataShort", typeof(string));
            foreach (DataRow row in tblSrce.Rows)
            {
                row["CleanupID"] = row["CertifierID"];
                row["CleanupName"] = row["CertifierName"];
                // The cast needs InactiveDate to hold a DateTime whenever it is not DBNull; the
                // date is shown in the current culture's short format.
                if (!string.IsNullOrEmpty(row["InactiveDate"].ToString())) { row["ExtraData"] = "Inactive Date: " + ((DateTime)row["InactiveDate"]).ToShortDateString(); };
                // With no inactive date, ExtraData is still DBNull, which adds as "", so the text
                // starts with the three spaces before "Comments:".
                if (!string.IsNullOrEmpty(row["Comments"].ToString())) { row["ExtraData"] = row["ExtraData"] + "   Comments: " + row["Comments"]; };
                row["ExtraDataShort"] = ShortString(row["ExtraData"].ToString(), 80);

            }
            return tblSrce;
        }
    }
    #endregion

    #region DependencyList
/// <summary>
/// Support for the Organizations and Courses objects, identifies in which features of the system a specific organization or course is already in use.
/// </summary>
/// <remarks>
/// Differs from its base, ListSource, via the setting of the properties and especially the parameters
/// passed to the business layer.
/// </remarks>
    public class DependencyList : ListSource
    {
        /// <summary>
        /// Passed to the business layer as the data source name in FetchDataTable.
        /// </summary>
        protected override string MySourceName
        {
            get { return "Dependencies"; }
        }
        /// <summary>
        /// The key column name given to the ListSource base.
        /// </summary>
        protected override string MyKeyColumn
        {
            get { return "ItemID"; }
        }
        /// <summary>
        /// Category, Fieldname and ItemID can only be set and must be set before the table is
        /// fetched, since FetchDataTable reads them.
        /// </summary>
        private string _Category;
        public string Category
        {
            set { _Category = value; }
        }
        private string _Fieldname;
        public string Fieldname
        {
            set { _Fieldname = value; }
        }
        private string _ItemID;
        public string ItemID
        {
            set { _ItemID = value; }
        }
        /// <summary>
        /// Builds the parameter list from the set properties and returns the first table of the
        /// DataSet the business layer sends back.
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            List<Parameter> lstParams = new List<Parameter>();
            lstParams.Add(SetParam("@ItemID", DbType.String, ParameterDirection.Input, _ItemID));
            // @Fieldname is sent only for the "Orgs" category; for "Courses", as HandleExtra uses
            // it, @ItemID is the sole parameter.
            if (_Category == "Orgs")
            {
                lstParams.Add(SetParam("@Fieldname", DbType.String, ParameterDirection.Input, _Fieldname));
            }
            LORNEVO.PassData mPS = new LORNEVO.PassData();
            // The category is the first argument to GetData, so it picks the data area as well as
            // shaping the parameters.
            DataSet dsOut = mPS.GetData(_Category, MySourceName, lstParams);
            return dsOut.Tables[0];
        }
        /// <summary>
        /// Property to give the ListProvider knowledge of how many rows are in the underlying table
        /// </summary>
        public int DependencyCount
        {
            // Counts the rows of the table from GetDataTable, so reading this property fetches the
            // dependency rows.
            get 
            {
                int iCount = GetDataTable().Rows.Count;
                return iCount;
            }
        }    
    }
    #endregion

    #region IncidentCleanupList
/// <summary>
/// Supports carrying out cleaning up of duplicates in the source.
/// </summary>
/// <remarks>
/// Differs from its base, Incidents, only in the set-up of the FetchDataTable.
/// </remarks>
    public class IncidentCleanupList : Incidents
    {
        /// <summary>
        /// Same four-column layout; incidents show NumberNameDate as the name, and ExtraData joins
        /// fuel, size and management abbreviations when present.
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            DataTable tblSrce = base.FetchDataTable();
            tblSrce.Columns.Add("CleanupID", typeof(string));
            tblSrce.Columns.Add("CleanupName", typeof(string));
            tblSrce.Columns.Add("ExtraData", typeof(string));
            tblSrce.Columns.Add("ExtraDataShort", typeof(string));
            foreach (DataRow row in tblSrce.Rows)
            {
                row["CleanupID"] = row["IncidentID"];
                row["CleanupName"] = row["NumberNameDate"];
                if (!string.IsNullOrEmpty(row["FuelAbbr"].ToString())) { row["ExtraData"] = "Fuel: " + row["FuelAbbr"]; };
                // Each part appends to whatever came before, so if fuel is empty the text begins
                // with the two spaces before "Size:".
                if (!string.IsNullOrEmpty(row["SizeAbbr"].ToString())) { row["ExtraData"] = row["ExtraData"] + "  Size: " + row["SizeAbbr"]; };
                if (!string.IsNullOrEmpty(row["ManagementAbbr"].ToString())) { row["ExtraData"] = row["ExtraData"] + "  Mgmt: " + row["ManagementAbbr"]; };
                row["ExtraDataShort"] = ShortString(row["ExtraData"].ToString(), 80);
            }
            return tblSrce;
        }
    }
    #endregion

    #region InstructorCleanupList
/// <summary>
/// Supports carrying out cleaning up of duplicates in the source.
/// </summary>
/// <remarks>
/// Differs from its base, Instructors, only in the set-up of the FetchDataTable.
/// </remarks>
    public class InstructorCleanupList : Instructors
    {
        /// <summary>
        /// Same four-column layout; instructors show FullName, and ExtraData lists whichever of
        /// work, cell, fax and email are filled in.
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            DataTable tblSrce = base.FetchDataTable();
            tblSrce.Columns.Add("CleanupID", typeof(string));
            tblSrce.Columns.Add("CleanupName", typeof(string));
            tblSrce.Columns.Add("ExtraData", typeof(string));
            tblSrce.Columns.Add("ExtraDataShort", typeof(string));
            foreach (DataRow row in tblSrce.Rows)
            {
                row["CleanupID"] = row["InstructorID"];
                row["CleanupName"] = row["FullName"];
                if (!string.IsNullOrEmpty(row["WorkPhone"].ToString())) { row["ExtraData"] = "Work: " + row["WorkPhone"]; };
                // Appending to a DBNull ExtraData gives "", so a missing work phone leaves a
                // leading space before "Cell:".
                if (!string.IsNullOrEmpty(row["CellPhone"].ToString())) { row["ExtraData"] = row["ExtraData"] + " Cell: " + row["CellPhone"]; };
                if (!string.IsNullOrEmpty(row["Fax"].ToString())) { row["ExtraData"] = row["ExtraData"] + " Fax: " + row["Fax"]; };
                if (!string.IsNullOrEmpty(row["Email"].ToString())) { row["ExtraData"] = row["ExtraData"] + " Email: " + row["Email"]; };
                row["ExtraDataShort"] = ShortString(row["ExtraData"].ToString(), 80);
            }
            return tblSrce;
        }
    }
    #endregion

    #region IssuerCleanupList
/// <summary>
/// Supports carrying out cleaning up of duplicates in the source.
/// </summary>
/// <remarks>
/// Differs from its base, Issuers, only in the set-up of the FetchDataTable.
/// </remarks>
    public class IssuerCleanupList : Issuers
    {
        /// <summary>
        /// Same layout and ExtraData rule as the certifier list: optional inactive date followed by
        /// optional comments.
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            DataTable tblSrce = base.FetchDataTable();
            tblSrce.Columns.Add("CleanupID", typeof(string));
            tblSrce.Columns.Add("CleanupName", typeof(string));
            tblSrce.Columns.Add("ExtraData", typeof(string));
            tblSrce.Columns.Add("ExtraDataShort", typeof(string));
            foreach (DataRow row in tblSrce.Rows)
            {
                row["CleanupID"] = row["IssuerID"];
                row["CleanupName"] = row["IssuerName"];
                if (!string.IsNullOrEmpty(row["InactiveDate"].ToString())) { row["ExtraData"] = "Inactive Date: " + ((DateTime)row["InactiveDate"]).ToShortDateString(); };
                if (!string.IsNullOrEmpty(row["Comments"].ToString())) { row["ExtraData"] = row["ExtraData"] + "   Comments: " + row["Comments"]; };
                row["ExtraDataShort"] = ShortString(row["ExtraData"].ToString(), 80);

            }
            return tblSrce;
        }
    }
    #endregion

    #region LocationCleanupList
/// <summary>
/// Supports carrying out cleaning up of duplicates in the source.
/// </summary>
/// <remarks>
/// Differs from its base, TrainingLocations, only in the set-up of the FetchDataTable.
/// </remarks>
    public class LocationCleanupList : TrainingLocations
    {
        /// <summary>
        /// Same four-column layout; a location's ExtraData can join address, agency, facility
        /// information and a contact block.
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            DataTable tblSrce = base.FetchDataTable();
            tblSrce.Columns.Add("CleanupID", typeof(string));
            tblSrce.Columns.Add("CleanupName", typeof(string));
            tblSrce.Columns.Add("ExtraData", typeof(string));
            tblSrce.Columns.Add("ExtraDataShort", typeof(string));
            foreach (DataRow row in tblSrce.Rows)
            {
                row["CleanupID"] = row["LocationID"];
                row["CleanupName"] = row["FacilityName"];
                if (!string.IsNullOrEmpty(row["Address"].ToString())) { row["ExtraData"] = "Address: " + row["Address"]; };
                if (!string.IsNullOrEmpty(row["AgencyName"].ToString())) { row["ExtraData"] = row["ExtraData"] + "   Agency: " + row["AgencyName"]; };
                if (!string.IsNullOrEmpty(row["FacilityInformation"].ToString())) { row["ExtraData"] = row["ExtraData"] + "   Information: " + row["FacilityInformation"]; };
                // The four contact fields are joined before the empty test, so the contact block
                // appears when any one of them has text and prints all four, blanks included.
                if (!string.IsNullOrEmpty(row["ContactName"].ToString() + row["ContactPhone"].ToString() + row["ContactFax"].ToString() + row["ContactEmail"].ToString()))
                { row["ExtraData"] = row["ExtraData"] + "   Contact: " + row["ContactName"] + "  " + row["ContactPhone"] + "  " + row["ContactFax"] + "  " + row["ContactEmail"]; };
                row["ExtraDataShort"] = ShortString(row["ExtraData"].ToString(), 80);
            }
            return tblSrce;
        }
    }
    #endregion

    #region StationCleanupList
/// <summary>
/// Supports carrying out cleaning up of duplicates in the source.
/// </summary>
/// <remarks>
/// Differs from its base, Stations, only in the set-up of the FetchDataTable.
/// </remarks>
    public class StationCleanupList : Stations
    {
        /// <summary>
        /// Same four-column layout; ExtraData holds just the address block.
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            DataTable tblSrce = base.FetchDataTable();
            tblSrce.Columns.Add("CleanupID", typeof(string));
            tblSrce.Columns.Add("CleanupName", typeof(string));
            tblSrce.Columns.Add("ExtraData", typeof(string));
            tblSrce.Columns.Add("ExtraDataShort", typeof(string));
            foreach (DataRow row in tblSrce.Rows)
            {
                row["CleanupID"] = row["StationID"];
                row["CleanupName"] = row["StationName"];
                // The five address parts are tested as one joined string, so a single filled part
                // is enough to print the whole block.
                if (!string.IsNullOrEmpty(row["AddressLine1"].ToString() + row["AddressLine2"].ToString() +
                    row["City"].ToString() + row["State"].ToString() + row["PostalCode"].ToString()))
                {
                    // ExtraData is still DBNull here, so the text starts with the three spaces
                    // before "Address:".
                    row["ExtraData"] = row["ExtraData"] + "   Address: " + row["AddressLine1"] + "  " + row["AddressLine2"] + "  " + row["City"] + "  " + row["State"] + "  " + row["PostalCode"];
                };
                row["ExtraDataShort"] = ShortString(row["ExtraData"].ToString(), 80);
            }
            return tblSrce;
        }
    }
    #endregion

    #region SyncChanges
    /// <summary>
    /// Drives the catalog sync: GetCatalogFile fills the six section lists, FetchDataTable lets
    /// each Sync object add its differences to one change table, and ApplyChanges writes the
    /// changes and logs them.
    /// </summary>
    public class SyncChanges : ListSource
    {
        /// <summary>
        /// One Sync object per catalog section; each keeps its own queue from CheckDifferences to
        /// ApplyChanges, so the same instances must serve both steps.
        /// </summary>
        private SyncCourses mSyncCourses = new SyncCourses();
        private SyncEquivalencies mSyncEquivalencies = new SyncEquivalencies();
        private SyncJobs mSyncJobs = new SyncJobs();
        private SyncCurrencies mSyncCurrencies = new SyncCurrencies();
        private SyncPrereqCourses mSyncPrereqCourses = new SyncPrereqCourses();
        private SyncPrereqExperiences mSyncPrereqExperiences = new SyncPrereqExperiences();
        /// <summary>
        /// Holds the last failure text from GetCatalogFile and stays "" until a step fails.
        /// </summary>
        private string errMessage = "";
        /// <summary>
        /// NOTIFY is appended to both failure messages; it contains an HTML line break, so the
        /// messages are meant to be shown as HTML.
        /// </summary>
        private const string NOTIFY = "<br /> Please notify your regional IQS representative and try again later.";
        private const string NO_ACCESS = "Unable to access the National IQS Catalog." + NOTIFY;
        private const string CORRUPT = "The National IQS Catalog file appears to be corrupt." + NOTIFY;
        /// <summary>
        /// The section lists stay null until GetCatalogFile parses the catalog.
        /// </summary>
        private List<string> lstCourses;
        private List<string> lstEquivalencies;
        private List<string> lstJobs;
        private List<string> lstPrereqCourses;
        private List<string> lstPrereqExperiences;
        private List<string> lstCurrencies;

        /// <summary>
        /// Empty because FetchDataTable builds its table in memory rather than asking the business
        /// layer by source name.
        /// </summary>
        protected override string MySourceName
        {
            get { return ""; }
        }

        protected override string MyKeyColumn
        {
            get { return "ChangeId"; }
        }

        public string ErrorMessage
        {
            get { return errMessage; }
        }

        /// <summary>
        /// Downloads the catalog from the path IqsProperties gives and splits it into six sections,
        /// returning false with ErrorMessage set when either the download or the parsing fails.
        /// </summary>
        internal bool GetCatalogFile()
        {
            string sCatContent = "";
            // Any exception during the download, whatever its kind, becomes the NO_ACCESS message.
            try
            {
                IqsProperties mIP = new IqsProperties();
                string sCatPath = mIP.FullCatalogPath;
                System.Net.WebClient wbClient = new System.Net.WebClient();
                sCatContent = wbClient.DownloadString(sCatPath);
            }
            catch { errMessage = NO_ACCESS; return false; }
            try
            {
                // Each section is a header line ending in a count, followed by that many data
                // lines; the parser steps from header to header by adding each count plus one.
                string[] strArr = sCatContent.Split('\n');
                // The count is the header text after the first 8 characters; a header with too few
                // characters, or non-numeric text there, throws and is reported as CORRUPT.
                int idx = Int32.Parse(strArr[0].Substring(8));
                string[] strCourses = new string[idx];
                Array.Copy(strArr, 1, strCourses, 0, idx);
                lstCourses = new List<string>(strCourses);
                // Example: with 3 courses the lines at indexes 1 to 3 are copied, and the
                // equivalency header is at index 4.
                int idx1 = idx + 1;
                int idx2 = Int32.Parse(strArr[idx1].Substring(14));
                string[] strEquivs = new string[idx2];
                Array.Copy(strArr, idx1 + 1, strEquivs, 0, idx2);
                lstEquivalencies = new List<string>(strEquivs);
                // Continuing the example, 2 equivalencies sit at indexes 5 and 6 and put the jobs
                // header at 4 + 2 + 1 = 7.
                int idx3 = idx1 + idx2 + 1;
                int idx4 = Int32.Parse(strArr[idx3].Substring(5));
                string[] strJobs = new string[idx4];
                Array.Copy(strArr, idx3 + 1, strJobs, 0, idx4);
                lstJobs = new List<string>(strJobs);
                int idx5 = idx3 + idx4 + 1;
                int idx6 = Int32.Parse(strArr[idx5].Substring(11));
                string[] strPreC = new string[idx6];
                Array.Copy(strArr, idx5 + 1, strPreC, 0, idx6);
                lstPrereqCourses = new List<string>(strPreC);
                int idx7 = idx5 + idx6 + 1;
                int idx8 = Int32.Parse(strArr[idx7].Substring(11));
                string[] strPreE = new string[idx8];
                Array.Copy(strArr, idx7 + 1, strPreE, 0, idx8);
                lstPrereqExperiences = new List<string>(strPreE);
                int idx9 = idx7 + idx8 + 1;
                // Currencies come last in the file, after both prerequisite sections, although
                // FetchDataTable checks them before the prerequisites.
                int idx10 = Int32.Parse(strArr[idx9].Substring(11));
                string[] strCurr = new string[idx10];
                Array.Copy(strArr, idx9 + 1, strCurr, 0, idx10);
                lstCurrencies = new List<string>(strCurr);
                // If a later section fails, the lists already parsed keep their new values, but
                // the method still returns false.
                return true;
            }
            catch { errMessage = CORRUPT; return false; }
        }

        /// <summary>
        /// Creates the change table columns and has each Sync object append its rows to it;
        /// ChangeId numbers continue across sections because they all share this table.
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            DataTable tblChg = new DataTable();
            tblChg.Columns.Add("ChangeId", typeof(int));
            tblChg.Columns.Add("ChangeType", typeof(string));
            tblChg.Columns.Add("TableID", typeof(string));
            tblChg.Columns.Add("TableName", typeof(string));
            tblChg.Columns.Add("ItemID", typeof(int));
            tblChg.Columns.Add("ItemDescription", typeof(string));
            tblChg.Columns.Add("UpdateDescription", typeof(string));
            tblChg.Columns.Add("Dependencies", typeof(int));
            // GetCatalogFile must have succeeded first, or these lists are null.
            mSyncCourses.CheckDifferences(lstCourses, tblChg);
            mSyncEquivalencies.CheckDifferences(lstEquivalencies, tblChg);
            mSyncJobs.CheckDifferences(lstJobs, tblChg);
            mSyncCurrencies.CheckDifferences(lstCurrencies, tblChg);
            mSyncPrereqCourses.CheckDifferences(lstPrereqCourses, tblChg);
            mSyncPrereqExperiences.CheckDifferences(lstPrereqExperiences, tblChg);
            return tblChg;
        }

        /// <summary>
        /// Runs every section's queued modifications, then writes a SyncHistory record for each Add
        /// or Alter row in the change table.
        /// </summary>
        internal void ApplyChanges()
        {
            // The change table is read before any section applies its changes.
            DataTable tblChg = GetDataTable();
            mSyncCourses.ApplyChanges();
            mSyncEquivalencies.ApplyChanges();
            mSyncJobs.ApplyChanges();
            mSyncCurrencies.ApplyChanges();
            mSyncPrereqCourses.ApplyChanges();
            mSyncPrereqExperiences.ApplyChanges();
            LORNEVO.PassData mPS = new LORNEVO.PassData();
            // A single PassData object serves every history insert in this loop.
            foreach (DataRow row in tblChg.Rows)
            {
                // Extra and Delete rows are passed over here, so they get no history record.
                if (row["ChangeType"].ToString() == "Add" || row["ChangeType"].ToString() == "Alter")
                {
                    List<Parameter> lstParam = new List<Parameter>();
                    lstParam.Add(SetParam("@ChangeType", DbType.String, ParameterDirection.Input, row["ChangeType"].ToString()));
                    lstParam.Add(SetParam("@TableID", DbType.String, ParameterDirection.Input, row["TableID"].ToString()));
                    lstParam.Add(SetParam("@ItemDescription", DbType.String, ParameterDirection.Input, row["ItemDescription"].ToString()));
                    // Rows from HandleAdd have no UpdateDescription; DBNull gives "", so
                    // @UpdateDescription is left out of the parameters for them.
                    if (row["UpdateDescription"].ToString() != "")
                    {
                        lstParam.Add(SetParam("@UpdateDescription", DbType.String, ParameterDirection.Input, row["UpdateDescription"].ToString()));
                    }
                    mPS.UpdateData("INSERT", "SyncHistory", lstParam);
                }
            }
        }
    }

    /// <summary>
    /// Compares catalog course lines with local courses using a code-and-hazard key, records Add,
    /// Alter and Extra rows, and queues catalog lines for ApplyChanges.
    /// </summary>
    public class SyncCourses : BaseObject
    {
        /// <summary>
        /// Works in three passes: index local rows by key, walk the catalog lines matching or
        /// adding, then walk the local rows again to find keys the catalog lacks.
        /// </summary>
        internal DataTable CheckDifferences(List<string> lstCatCourses, DataTable dtchg)
        {
            Courses cr = new Courses();
            DataTable dtloc = cr.GetDataTable();
            // The string columns hold local values in text form so they can be compared directly
            // with the catalog's text fields.
            dtloc.Columns.Add("HoursString", typeof(string));
            dtloc.Columns.Add("ActiveDateString", typeof(string));
            dtloc.Columns.Add("InactiveDateString", typeof(string));
            Dictionary<string, DataRow> dicLoc = new Dictionary<string, DataRow>();
            Dictionary<string, string[]> dicCat = new Dictionary<string, string[]>();
            foreach (DataRow row in dtloc.Rows)
            {
                // The "0.#" format keeps at most one decimal, so 2.50 becomes "2.5" and 3.00
                // becomes "3"; catalog hours must be written the same way to match.
                if (row["Hours"].ToString() != "") { row["HoursString"] = ((decimal)row["Hours"]).ToString("0.#"); }
                if (row["ActiveDate"].ToString() != "") { row["ActiveDateString"] = ((DateTime)row["ActiveDate"]).ToShortDateString(); }
                if (row["InactiveDate"].ToString() != "") { row["InactiveDateString"] = ((DateTime)row["InactiveDate"]).ToShortDateString(); }
                // The key is upper-cased on both sides, so matching ignores case, while the field
                // comparisons in HandleMatch do not.
                string sKey = row["CourseCode"].ToString().ToUpper() + "|" + row["HazardAbbr"].ToString().ToUpper();
                // Dictionary.Add throws ArgumentException on a repeated key, so two local courses
                // with the same code and hazard stop the check; the same holds for catalog lines
                // at dicCat.Add.
                dicLoc.Add(sKey, row);
            }
            foreach (string str in lstCatCourses)
            {
                // Lines split on '\n' can still end in '\r'; turning it into a tab yields a
                // trailing empty field, so "A\tB\r" splits into "A", "B" and "".
                string[] strArr = str.Replace('\r', '\t').Split('\t');
                string sKey = strArr[0].ToUpper() + "|" + strArr[1].ToUpper();
                dicCat.Add(sKey, strArr);
                // A matched line is queued only when HandleMatch found a difference, while a new
                // line is always queued.
                if (dicLoc.ContainsKey(sKey))
                {
                    if (HandleMatch(strArr, dicLoc[sKey], dtchg)) { lstModify.Add(str); }
                }
                else
                {
                    this.HandleAdd(strArr, dtchg);
                    lstModify.Add(str);
                }
            }
            // The second pass needs the finished dicCat to see which local courses are missing
            // from the catalog.
            foreach (DataRow row in dtloc.Rows)
            {
                string sKey = row["CourseCode"].ToString().ToUpper() + "|" + row["HazardAbbr"].ToString().ToUpper();
                if (!dicCat.ContainsKey(sKey)) { HandleExtra(row, dtchg); }
            }
            return dtchg;
        }

        /// <summary>
        /// Compares the catalog fields, by index from 2 (title) to 8 (standard), with the local row
        /// and adds one Alter row per differing field, so two differences give two change rows.
        /// </summary>
        private bool HandleMatch(string[] row, DataRow drloc, DataTable dtchg)
        {
            bool bMod = false;
            // The comparison is exact text, so a title differing only in case still counts as a
            // change.
            if (drloc["Title"].ToString() != row[2]) { DataRow drow = AddUpdateRow(dtchg, row); drow["UpdateDescription"] = "Title to " + row[2]; bMod = true; }
            if (drloc["HoursString"].ToString() != row[3]) { DataRow drow = AddUpdateRow(dtchg, row); drow["UpdateDescription"] = "Hours to " + row[3]; bMod = true; }
            if (drloc["CourseAbbr"].ToString() != row[4]) { DataRow drow = AddUpdateRow(dtchg, row); drow["UpdateDescription"] = "Course Type to " + row[4]; bMod = true; }
            // RefresherPeriod is compared as raw text without formatting, unlike hours and dates.
            if (drloc["RefresherPeriod"].ToString() != row[5])
            {
                DataRow drow = AddUpdateRow(dtchg, row);
                // A catalog period of "0" or empty is shown as turning the refresher off, which
                // matches SetModifyParameters leaving out both refresher parameters.
                if (row[5].ToString() == "0" || row[5].ToString() == "") { drow["UpdateDescription"] = "Is Refresher to No"; }
                else { drow["UpdateDescription"] = "Refresher Period to " + row[5]; }
                bMod = true;
            }
            // Dates compare as short-date strings in the current culture, so the catalog dates
            // must use that same format to match.
            if (drloc["ActiveDateString"].ToString() != row[6]) { DataRow drow = AddUpdateRow(dtchg, row); drow["UpdateDescription"] = "Active Date to " + row[6]; bMod = true; }
            if (drloc["InactiveDateString"].ToString() != row[7]) { DataRow drow = AddUpdateRow(dtchg, row); drow["UpdateDescription"] = "Inactive Date to " + row[7]; bMod = true; }
            if (drloc["StandardAbbr"].ToString() != row[8]) { DataRow drow = AddUpdateRow(dtchg, row); drow["UpdateDescription"] = "Standard to " + row[8]; bMod = true; }
            return bMod;
        }

        /// <summary>
        /// Reuses AddUpdateRow, which sets "Alter", then overwrites the type with "Add".
        /// </summary>
        private void HandleAdd(string[] row, DataTable dtchg)
        {
            DataRow drow = AddUpdateRow(dtchg, row);
            drow["ChangeType"] = "Add";
        }

        /// <summary>
        /// ChangeId is the row count before the add, so ids run 0, 1, 2 across the shared table; an
        /// empty table gives the first row 0.
        /// </summary>
        private DataRow AddUpdateRow(DataTable dtchg, string[] row)
        {
            DataRow drow = dtchg.NewRow();
            drow["ChangeId"] = dtchg.Rows.Count; drow["ChangeType"] = "Alter"; drow["TableID"] = "C"; drow["TableName"] = "Course";
            drow["ItemDescription"] = row[0] + " - " + row[1] + " - " + row[2];
            dtchg.Rows.Add(drow);
            return drow;
        }

        /// <summary>
        /// Only a local course whose standard is "National" is reported when the catalog lacks it;
        /// it is listed with its dependency count and is not queued for modification.
        /// </summary>
        private void HandleExtra(DataRow drloc, DataTable dtchg)
        {
            if (drloc["StandardAbbr"].ToString() == "National")
            {
                DependencyList dl = new DependencyList();
                dl.Category = "Courses"; dl.ItemID = drloc["CourseID"].ToString();
                DataRow drow = dtchg.NewRow();
                drow["ChangeId"] = dtchg.Rows.Count; drow["ChangeType"] = "Extra"; drow["TableName"] = "Course";
                drow["ItemID"] = drloc["CourseID"];
                drow["ItemDescription"] = drloc["CourseCode"] + " - " + drloc["HazardAbbr"] + " - " + drloc["Title"];
                drow["UpdateDescription"] = "Extra Course found; no action will be taken.";
                // Reading DependencyCount queries the course's dependencies through the business
                // layer for each reported extra course.
                drow["Dependencies"] = dl.DependencyCount;
                dtchg.Rows.Add(drow);
            }
        }

        /// <summary>
        /// Sends one MODIFY call per queued catalog line, re-splitting it the same way
        /// CheckDifferences did.
        /// </summary>
        internal void ApplyChanges()
        {
            foreach (string str in lstModify)
            {
                string[] strArr = str.Replace('\r', '\t').Split('\t');
                List<Parameter> lstParam = SetModifyParameters(strArr);
                LORNEVO.PassData mPS = new LORNEVO.PassData();
                mPS.UpdateData("MODIFY", "Courses", lstParam);
            }
        }

        /// <summary>
        /// Filled by CheckDifferences with raw catalog lines and read by ApplyChanges; it is never
        /// cleared, so a second check on the same object queues lines again.
        /// </summary>
        private List<string> lstModify = new List<string>();
 
        /// <summary>
        /// Maps catalog fields to procedure parameters; empty hours or dates leave their parameters
        /// out rather than sending empty values.
        /// </summary>
        private List<Parameter> SetModifyParameters(string[] row)
        {
            List<Parameter> lstParam = new List<Parameter>();
            lstParam.Add(SetParam("@CourseCode", DbType.String, ParameterDirection.Input, row[0]));
            lstParam.Add(SetParam("@HazardCode", DbType.String, ParameterDirection.Input, row[1]));
            lstParam.Add(SetParam("@Title", DbType.String, ParameterDirection.Input, row[2]));
            if (row[3] != "") { lstParam.Add(SetParam("@Hours", DbType.Decimal, ParameterDirection.Input, row[3])); }
            lstParam.Add(SetParam("@CourseTypeCode", DbType.String, ParameterDirection.Input, row[4]));
            // Example: a period of "12" sends @IsRefresher 1 and @RefresherPeriod 12, while "0" or
            // "" sends neither.
            if (row[5] != "" && row[5] != "0")
            { lstParam.Add(SetParam("@IsRefresher", DbType.Int32, ParameterDirection.Input, "1"));
              lstParam.Add(SetParam("@RefresherPeriod", DbType.Int32, ParameterDirection.Input, row[5])); }
            if (row[6] != "") { lstParam.Add(SetParam("@ActiveDate", DbType.DateTime, ParameterDirection.Input, row[6])); }
            if (row[7] != "") { lstParam.Add(SetParam("@InactiveDate", DbType.DateTime, ParameterDirection.Input, row[7])); }
            lstParam.Add(SetParam("@StandardCode", DbType.String, ParameterDirection.Input, row[8]));
            return lstParam;
        }
    }

    /// <summary>
    /// Does the course-equivalency part of the sync, with the same three-pass shape as SyncCourses
    /// but keyed on four codes.
    /// </summary>
    public class SyncEquivalencies : BaseObject
    {
        internal DataTable CheckDifferences(List<string> lstCatEquivs, DataTable dtchg)
        {
            CourseEquivalencies cr = new CourseEquivalencies();
            DataTable dtloc = cr.GetDataTable();
            Dictionary<string, DataRow> dicLoc = new Dictionary<string, DataRow>();
            Dictionary<string, string[]> dicCat = new Dictionary<string, string[]>();
            foreach (DataRow row in dtloc.Rows)
            {
                // The key joins course, hazard, equivalent course and equivalent hazard codes,
                // upper-cased, so matching ignores case in all four.
                string sKey = row["CourseCode"].ToString().ToUpper() + "|" + row["HazardCode"].ToString().ToUpper() + "|" + 
                              row["EquivalentCourseCode"].ToString().ToUpper() + "|" + row["EquivalentHazardCode"].ToString().ToUpper();
                dicLoc.Add(sKey, row);
            }
            foreach (string str in lstCatEquivs)
            {
                string[] strArr = str.Replace('\r', '\t').Split('\t');
                string sKey = strArr[0].ToUpper() + "|" + strArr[1].ToUpper() + "|" + strArr[2].ToUpper() + "|" + strArr[3].ToUpper();
                // A repeated catalog key makes Dictionary.Add throw, as with local keys above.
                dicCat.Add(sKey, strArr);
                if (dicLoc.ContainsKey(sKey))
                {
                    if (HandleMatch(strArr, dicLoc[sKey], dtchg)) { lstModify.Add(str); }
                }
                else
                {
                    this.HandleAdd(strArr, dtchg);
                    lstModify.Add(str);
                }
            }
            foreach (DataRow row in dtloc.Rows)
            {
                string sKey = row["CourseCode"].ToString().ToUpper() + "|" + row["HazardCode"].ToString().ToUpper() + "|" + 
                              row["EquivalentCourseCode"].ToString().ToUpper() + "|" + row["EquivalentHazardCode"].ToString().ToUpper();
                if (!dicCat.ContainsKey(sKey)) { HandleExtra(row, dtchg); }
            }
            return dtchg;
        }

        /// <summary>
        /// The standard code at index 4 is the one field compared; a difference gives a single
        /// Alter row.
        /// </summary>
        private bool HandleMatch(string[] row, DataRow drloc, DataTable dtchg)
        {
            bool bMod = false;
            if (drloc["StandardCode"].ToString() != row[4])
            {
                DataRow drow = dtchg.NewRow();
                drow["ChangeId"] = dtchg.Rows.Count; drow["ChangeType"] = "Alter"; drow["TableID"] = "CE"; drow["TableName"] = "Equivalency";
                drow["ItemDescription"] = row[0] + " - " + row[1] + " = " + row[2] + " - " + row[3];
                drow["UpdateDescription"] = "Standard to " + row[4];
                dtchg.Rows.Add(drow);
                bMod = true;
            };
            return bMod;
        }

        private void HandleAdd(string[] row, DataTable dtchg)
        {
            DataRow drow = dtchg.NewRow();
            drow["ChangeId"] = dtchg.Rows.Count; drow["ChangeType"] = "Add"; drow["TableID"] = "CE"; drow["TableName"] = "Equivalency";
            drow["ItemDescription"] = row[0] + " - " + row[1] + " = " + row[2] + " - " + row[3];
            dtchg.Rows.Add(drow);
        }

        /// <summary>
        /// A local "National" equivalency missing from the catalog gets a "Delete" row carrying its
        /// ID and a dependency count of 0.
        /// </summary>
        private void HandleExtra(DataRow drloc, DataTable dtchg)
        {
            if (drloc["StandardCode"].ToString() == "National")
            {
                DataRow drow = dtchg.NewRow();
                drow["ChangeId"] = dtchg.Rows.Count; drow["ChangeType"] = "Delete"; drow["TableName"] = "Equivalency";
                drow["ItemID"] = drloc["CourseEquivalencyID"];
                drow["ItemDescription"] = drloc["CourseCode"] + " - " + drloc["HazardCode"] + " = " + drloc["EquivalentCourseCode"] + " - " + drloc["EquivalentHazardCode"];
                // Zero is set directly here, with no DependencyList query as for courses.
                drow["Dependencies"] = 0;
                dtchg.Rows.Add(drow);
            }
        }

        /// <summary>
        /// Sends one MODIFY call per queued equivalency line, with the four codes and the standard
        /// code.
        /// </summary>
        internal void ApplyChanges()
        {
            foreach (string str in lstModify)
            {
                string[] strArr = str.Replace('\r', '\t').Split('\t');
                List<Parameter> lstParam = SetModifyParameters(strArr);
                LORNEVO.PassData mPS = new LORNEVO.PassData();
                mPS.UpdateData("MODIFY", "CourseEquivalencies", lstParam);
            }
        }

        private List<Parameter> SetModifyParameters(string[] row)
        {
            List<Parameter> lstParam = new List<Parameter>();
            lstParam.Add(SetParam("@CourseCode", DbType.String, ParameterDirection.Input, row[0]));
            lstParam.Add(SetParam("@HazardCode", DbType.String, ParameterDirection.Input, row[1]));
            lstParam.Add(SetParam("@EquivCourseCode", DbType.String, ParameterDirection.Input, row[2]));
            lstParam.Add(SetParam("@EquivHazardCode", DbType.String, ParameterDirection.Input, row[3]));
            lstParam.Add(SetParam("@StandardCode", DbType.String, ParameterDirection.Input, row[4]));
            return lstParam;
        }

        /// <summary>
        /// Queue of raw catalog lines written by CheckDifferences and read by ApplyChanges.
        /// </summary>
        private List<string> lstModify = new List<string>();
        private List<string> lstDelete = new List<string>();
    }
    #endregion
}
