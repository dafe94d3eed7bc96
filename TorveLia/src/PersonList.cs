/*
 * Provides three person data sources built on inherited list machinery: a list that can be viewed
 * sorted by name tag, the detail record of one person, and a list source that sends an extra
 * @PersonId parameter when one is set. Each overrides FetchDataTable to run the base fetch, and
 * the first two then append derived display columns that their lookups and properties read
 * afterwards. Per-person values come either from GetItemPropertyValue, given an id and a column
 * name, or, for the single-person source, from the first row of its table. The single-person
 * source also turns text flags into booleans and serialises its row into a hand-built JSON string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SelraLin;


namespace TorveLia
{
    /// <summary>
    /// 'EligibleTransferPersons' datasource
    /// </summary>
    public class EligibleTransferPersons : TorveLia.FilteredListSource
    {
        /// <summary>
        /// Supplies the source name and the PersonID key column to the inherited filtered-list
        /// fetch and lookups.
        /// </summary>
        protected override string MySourceName { get { return "EligibleTransferPersons"; } }
        protected override string MyKeyColumn { get { return "PersonID"; } }

        /// <summary>
        /// Returns the table's DefaultView, so the sort set here also applies to anyone else using
        /// that view.
        /// </summary>
        public DataView GetNameDataView()
        {
            DataTable dt = GetDataTable();
            DataView dv = dt.DefaultView;
            // A DataView sort on a column the table lacks throws, so this depends on
            // FetchDataTable having added FullNameTag.
            dv.Sort = "FullNameTag ASC";
            return dv;
        }

        /// <summary>
        /// Derived name and path columns are added after the fetch so lookups such as FullNameTag
        /// and ShortOrgPath can read them.
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            // The derived columns are built from the rows the base fetch returned, so the Add
            // calls must come after it.
            DataTable dt = base.FetchDataTable();
            // Only the tag and short path are derived here; the FullName and OrgPath lookups below
            // read columns of those names from the table as fetched.
            AddFullNameTag(dt);
            AddShortOrgPath(dt);
            return dt;
        }

        /// <summary>
        /// Each lookup hands the id and one column name to the inherited GetItemPropertyValue, so
        /// its result for an unknown id is whatever that method returns.
        /// </summary>
        public string FullName(string id)
        {
            return GetItemPropertyValue(id, "FullName");
        }

        public string FullNameTag(string id)
        {
            return GetItemPropertyValue(id, "FullNameTag");
        }

        public string OrgPath(string id)
        {
            return GetItemPropertyValue(id, "OrgPath");
        }

        public string ShortOrgPath(string id)
        {
            return GetItemPropertyValue(id, "ShortOrgPath");
        }
    }


	/// <summary>
	/// 'PersonDetails' datasource for one person
	/// </summary>
    public class OnePersonDetails : TorveLia.DetailListSource
	{
		protected override string MySourceName { get { return "PersonDetails"; } }
        protected override string MyKeyColumn { get { return "PersonID"; } }
        protected override string MyMasterKeyParameter { get { return "@PersonID"; } }
         
        /// <summary>
        /// Adds display columns for the single person; dates that are null come out as "(none)".
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            // All four derived name and path columns are added because the FullNameTag, OrgPath
            // and ShortOrgPath properties read them from the row.
            DataTable dt = base.FetchDataTable();
            AddFullName(dt);
            AddFullNameTag(dt);
            AddOrgPath(dt);
            AddShortOrgPath(dt);

            // The two display columns must exist before the loop, because assigning a value to a
            // column name the table lacks throws an ArgumentException.
            dt.Columns.Add("FitnessExpireString", typeof(System.String));
            dt.Columns.Add("QualsUpdatedString", typeof(System.String));
            foreach (DataRow row in dt.Rows) 
            {
                // A DBNull value gives an empty string from ToString, so this test catches nulls
                // before the DateTime cast.
                if (String.IsNullOrEmpty(row["ExpirationDate"].ToString()))
                    row["FitnessExpireString"] = "(none)";
                else
                    row["FitnessExpireString"] = ((DateTime)row["ExpirationDate"]).ToShortDateString();

                // Same null test for the qualifications date; a present date is written in the
                // server culture's short date pattern.
                if (String.IsNullOrEmpty(row["QualsUpdatedDate"].ToString()))
                    row["QualsUpdatedString"] = "(none)";
                else
                    row["QualsUpdatedString"] = ((DateTime)row["QualsUpdatedDate"]).ToShortDateString();
            }
            return dt;
        }

        /// <summary>
        /// Assumes the fetch returned at least one row; an empty result throws here.
        /// </summary>
        public DataRow PersonDataRow
        {
            // Every property below goes through this getter, so each read calls GetDataTable again
            // rather than keeping its own copy of the row.
            get { return GetDataTable().Rows[0]; }
        }

        public string FullNameTag
        {
            get
            {
                // ToString turns a DBNull value into an empty string, so these text properties
                // return "" for a null column instead of throwing.
                return PersonDataRow["FullNameTag"].ToString();
            }
        }

        public string GUID
        {
            get
            {
                return PersonDataRow["GUID"].ToString();
            }
        }

        public string FitnessAbbr
        {
            get
            {
                return PersonDataRow["FitnessAbbr"].ToString();
            }
        }

        public string FitnessLevel
        {
            get
            {
                return PersonDataRow["FitnessLevel"].ToString();
            }
        }

        public string FitnessSequence
        {
            get
            {
                return PersonDataRow["FitnessSequence"].ToString();
            }
        }

        public string FitnessExpireString
        {
            get
            {
                // Returns the display text built in FetchDataTable, so a missing date reads
                // "(none)" rather than an empty string.
                return PersonDataRow["FitnessExpireString"].ToString();
            }
        }

        /// <summary>
        /// A missing expiration date counts as expired; the date stays valid through the day before
        /// it, so on the expiration day itself this returns true.
        /// </summary>
        public bool IsFitnessExpired
        {
            get 
            {
                if (String.IsNullOrEmpty(PersonDataRow["ExpirationDate"].ToString()))
                    return true;
                
                // Unboxing DBNull to DateTime would throw InvalidCastException, which is why the
                // null case returns before this cast.
                DateTime expDate = (DateTime)PersonDataRow["ExpirationDate"];
                // DateTime.Now.Date drops the time of day. Example: with expDate at midnight of
                // day D, a check on day D-1 gives a negative Compare and returns false, while on
                // day D the result is 0 and the method returns true.
                if (DateTime.Compare(DateTime.Now.Date, expDate) < 0)
                    return false;
                return true;
            }
        }
 
        public string OrgPath
        {
            get
            {
                return PersonDataRow["OrgPath"].ToString();
            }
        }

        public string ShortOrgPath
        {
            get
            {
                return PersonDataRow["ShortOrgPath"].ToString();
            }
        }

        public bool IsRossPerson
        {
            get 
            {
                // The flag is compared as text; a null column gives "" and reads as false.
                return (PersonDataRow["IsRossPerson"].ToString() == "True");
            }
        }

        public bool IsQuarantined
        {
            get
            {
                // Same text test as IsRossPerson: a Boolean column's ToString gives "True" or
                // "False", and a null gives "", which reads as false.
                return (PersonDataRow["IsQuarantined"].ToString() == "True");
            }
        }

        public bool IsIRWINActive
        {
            get
            {
                return (PersonDataRow["IsIRWINActive"].ToString() == "True");
            }
        }

        /// <summary>
        /// True when the person is quarantined or flagged with an error.
        /// </summary>
        public bool IsIrwinAlert
        {
            get
            {
                // Example: IsErrorPR "False" and IsQuarantined "True" gives true, while both
                // columns null give "" for each and so false.
                return (PersonDataRow["IsErrorPR"].ToString() == "True" || PersonDataRow["IsQuarantined"].ToString() == "True");
            }
        }

        public string IRWINGlobalID
        {
            get
            {
                return PersonDataRow["IRWINGlobalID"].ToString();
            }
        }

        public string QualsUpdatedString
        {
            get
            {
                return PersonDataRow["QualsUpdatedString"].ToString();
            }
        }

        public string EmailAddress
        {
            get
            {
                return PersonDataRow["Email"].ToString();
            }
        }

        /// <summary>
        /// Quarantine overrides both active flags.
        /// </summary>
        public bool IsActiveInIrwin()
        {
            if (IsQuarantined)
                return false;

            // Example: not quarantined, IsIRWINActive false and IsRossPerson true gives true,
            // because either active flag alone is enough.
            return (IsIRWINActive || IsRossPerson);
        }

        /// <summary>
        /// Built by hand, so only fields passed through JSONizeString have quotes and newlines
        /// escaped; dates use the server's short date format.
        /// </summary>
        public string JSONstring
        {
            get
            {
                //notice we are fetching only one row
                DataRow row = GetDataTable().Rows[0];

                // Every value, including ids, counts and the True/False flags, is written as a
                // JSON string, and a null column becomes an empty string, so a reader must convert
                // types itself. The irwinalert field carries IsErrorPR alone, whereas the
                // IsIrwinAlert property also counts quarantine; quarantine is sent separately as
                // isquarantined. Renaming a key changes the output every reader of this string
                // sees.
                return
                "{\"name\":\"" + row["FullNameTag"].ToString() +
                  "\",\"lname\":\"" + row["LastName"].ToString() +
                  "\",\"fname\":\"" + row["FirstName"].ToString() +
                  "\",\"mname\":\"" + row["MiddleName"].ToString() +
                  "\",\"tag\":\"" + JSONizeString(row, "Tag") +
                  "\",\"guid\":\"" + row["GUID"].ToString() +
                  "\",\"iqsid\":\"" + row["IQSID"].ToString() +
                  "\",\"chid\":\"" + row["ClearingHouseID"].ToString() +
                  "\",\"bross\":\"" + row["IsRossPerson"].ToString() +
                  "\",\"dispid\":\"" + row["HomeDispatchID"].ToString() +
                  "\",\"dispcode\":\"" + row["HomeDispatchCode"].ToString() +
                  "\",\"dispname\":\"" + row["HomeDispatchName"].ToString() +
                  "\",\"provid\":\"" + row["ProviderUnitID"].ToString() +
                  "\",\"provcode\":\"" + row["ProviderUnitCode"].ToString() +
                  "\",\"provname\":\"" + row["ProviderUnitName"].ToString() +
                  "\",\"huid\":\"" + row["HomeUnitID"].ToString() +
                  "\",\"hucode\":\"" + row["HomeUnitCode"].ToString() +
                  "\",\"huname\":\"" + row["HomeUnitName"].ToString() +
                  "\",\"qualsdate\":\"" + GetDateString(row, "QualsUpdatedDate") +
                  "\",\"reviewdate\":\"" + GetDateString(row, "ReviewDate") +
                  "\",\"jobtitle\":\"" + row["JobTitle"].ToString() +
                  "\",\"empid\":\"" + row["EmploymentStatusID"].ToString() +
                  "\",\"empstatus\":\"" + row["EmploymentStatus"].ToString() +
                  "\",\"sepdate\":\"" + GetDateString(row, "AntSeparationDate") +
                  "\",\"fitid\":\"" + row["FitnessLevelID"].ToString() +
                  "\",\"fitlevel\":\"" + row["FitnessLevel"].ToString() +
                  "\",\"certid\":\"" + row["CertifierID"].ToString() +
                  "\",\"certname\":\"" + JSONizeString(row, "CertifierName") +
                  "\",\"effdate\":\"" + GetDateString(row, "EffectiveDate") +
                  "\",\"expdate\":\"" + GetDateString(row, "ExpirationDate") +
                  "\",\"fitcomments\":\"" + JSONizeString(row, "FitnessComments") +
                  "\",\"nwcgid\":\"" + row["StateNWCGID"].ToString() +
                  "\",\"nwcg\":\"" + row["NWCGAbbr"].ToString() +
                  "\",\"org1id\":\"" + row["OrgLevel1ID"].ToString() +
                  "\",\"org1\":\"" + row["Org1Abbr"].ToString() +
                  "\",\"org2id\":\"" + row["OrgLevel2ID"].ToString() +
                  "\",\"org2\":\"" + row["Org2Abbr"].ToString() +
                  "\",\"org3id\":\"" + row["OrgLevel3ID"].ToString() +
                  "\",\"org3\":\"" + row["Org3Abbr"].ToString() +
                  "\",\"org4id\":\"" + row["OrgLevel4ID"].ToString() +
                  "\",\"org4\":\"" + row["Org4Abbr"].ToString() +
                  "\",\"org5id\":\"" + row["OrgLevel5ID"].ToString() +
                  "\",\"org5\":\"" + row["Org5Abbr"].ToString() +
                  "\",\"stationid\":\"" + row["StationID"].ToString() +
                  "\",\"station\":\"" + JSONizeString(row, "StationName")+
                  "\",\"stadd1\":\"" + JSONizeString(row, "StationAddressLine1") +
                  "\",\"stadd2\":\"" + JSONizeString(row, "StationAddressLine2") +
                  "\",\"stacity\":\"" + JSONizeString(row, "StationCity") +
                  "\",\"stastate\":\"" + row["StationState"].ToString() +
                  "\",\"stazip\":\"" + row["StationZip"].ToString() +
                  "\",\"hmaddr\":\"" + JSONizeString(row, "HomeAddressLine") +
                  "\",\"hmcity\":\"" + JSONizeString(row, "HomeCity") +
                  "\",\"hmstate\":\"" + row["HomeState"].ToString() +
                  "\",\"hmzip\":\"" + row["HomeZip"].ToString() +
                  "\",\"email\":\"" + row["Email"].ToString() +
                  "\",\"wkphn1\":\"" + row["WorkPhone1"].ToString() +
                  "\",\"wkphn2\":\"" + row["WorkPhone2"].ToString() +
                  "\",\"cellphn\":\"" + row["CellPhone"].ToString() +
                  "\",\"pager\":\"" + row["Pager"].ToString() +
                  "\",\"fax\":\"" + row["Fax"].ToString() +
                  "\",\"hmphn\":\"" + row["HomePhone"].ToString() +
                  "\",\"bmdFormatted\":\"" + row["BmdFormatted"].ToString() +
                  "\",\"bmd\":\"" + row["BirthMonthDay"].ToString() +
                  "\",\"sex\":\"" + row["Sex"].ToString() +
                  "\",\"hgt\":\"" + JSONizeString(row, "PersonHeight") +
                  "\",\"wgt\":\"" + row["PersonWeight"].ToString() +
                  "\",\"allerg\":\"" + JSONizeString(row, "Allergies") +
                  "\",\"meds\":\"" + JSONizeString(row, "Medications") +
                  "\",\"clsize\":\"" + JSONizeString(row, "ClothingSize") +
                  "\",\"contact\":\"" + JSONizeString(row, "EmergencyContact") +
                  "\",\"teamid\":\"" + JSONizeString(row, "TeamCrewID") +
                  "\",\"team\":\"" + JSONizeString(row, "TeamCrew") +
                  "\",\"port1id\":\"" + row["PrimaryJetPortID"].ToString() +
                  "\",\"port1\":\"" + row["JetPort1Abbr"].ToString() +
                  "\",\"port2id\":\"" + row["SecondaryJetPortID"].ToString() +
                  "\",\"port2\":\"" + row["JetPort2Abbr"].ToString() +
                  "\",\"cmmnt\":\"" + JSONizeString(row, "AvailabilityComment") +
                  "\",\"updatedbyid\":\"" + row["UpdatedByID"].ToString() +
                  "\",\"updatedbyname\":\"" + JSONizeString(row, "UpdatedByName") +
                  "\",\"updateddate\":\"" + GetDateString(row, "UpdatedDate") +
                  "\",\"createdbyid\":\"" + row["CreatedByID"].ToString() +
                  "\",\"createdbyname\":\"" + JSONizeString(row, "CreatedByName") +
                  "\",\"createddate\":\"" + GetDateString(row, "CreatedDate") +
                  "\",\"attachmentCount\":\"" + row["AttachmentCount"].ToString() +
                  "\",\"irwinrid\":\"" + row["IRWINGlobalID"].ToString() +
                  "\",\"isquarantined\":\"" + row["IsQuarantined"].ToString() +
                  "\",\"irwinalert\":\"" + row["IsErrorPR"].ToString() +
                  "\"}";
            }
        }
 
        /// <summary>
        /// Escapes backslashes, line breaks and double quotes so free-text fields do not break the JSON string;
        /// null gives "".
        /// </summary>
        private string JSONizeString(DataRow dr, string fld)
        {
            // DBNull.ToString gives "", so a null field returns "" before any replacement runs.
            if (string.IsNullOrEmpty(dr[fld].ToString()))
                return "";
            else
            {
                // Backslashes are doubled first, because if this ran later, the backslashes added
                // for line breaks and quotes would be doubled again. Example: the text say "hi"
                // becomes say \"hi\", and a carriage return followed by a line feed becomes \r\n
                // as four visible characters.
                string ret = dr[fld].ToString().Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
                return ret.Replace("\"", "\\\"");
            }
        }

        /// <summary>
        /// Null dates become "" so the JSON field is empty rather than failing the cast.
        /// </summary>
        private string GetDateString(DataRow dr, string fld)
        {
            // The cast requires a DateTime-typed column, and the text follows the server culture's
            // short date pattern, so the same date can read differently on servers with other
            // cultures.
            if (string.IsNullOrEmpty(dr[fld].ToString()))
                return "";
            else 
                return ((DateTime)dr[fld]).ToShortDateString();
        }
	}


	public class PersonConflicts : TorveLia.ListSource
	{
        private int _PersonId = 0;

		protected override string MySourceName { get { return "PersonConflicts"; } }
		protected override string MyKeyColumn { get { return "PersonID"; } }

        public int PersonId
        {
            set { _PersonId = value; }
        }

        /// <summary>
        /// Returns the base table unchanged; unlike the two sources above, no derived columns are
        /// added.
        /// </summary>
        protected override System.Data.DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();
            return dt;
        }

        protected override List<SelraLin.Parameter> SetParameters()
        {
            // Keeps every inherited parameter and only appends to it; a positive id such as 42 is
            // sent as the text "42", typed as Int32.
            List<SelraLin.Parameter> parms = base.SetParameters();
            if (_PersonId > 0)
            {
                parms.Add(SetParam("@PersonId", DbType.Int32, ParameterDirection.Input, _PersonId.ToString()));
            }
            return parms;
        }
 
        /// <summary>
        /// Each lookup reads one named column for the given id through GetItemPropertyValue;
        /// IsQuarantined here returns the raw text, such as "True", rather than a bool.
        /// </summary>
        public string IRWINRID(string id)
        {
            return GetItemPropertyValue(id, "IRWINRID");
        }

        public string PersonName(string id)
        {
            return GetItemPropertyValue(id, "PersonName");
        }

        public string FirstName(string id)
        {
            return GetItemPropertyValue(id, "FirstName");
        }

        public string LastName(string id)
        {
            return GetItemPropertyValue(id, "LastName");
        }

        public string MiddleName(string id)
        {
            return GetItemPropertyValue(id, "MiddleName");
        }

        public string BirthMonthDay(string id)
        {
            return GetItemPropertyValue(id, "BirthMonthDay");
        }

        public string DispatchUnit(string id)
        {
            return GetItemPropertyValue(id, "DispatchUnit");
        }

        public string ProviderUnit(string id)
        {
            return GetItemPropertyValue(id, "ProviderUnit");
        }

        public string HomeUnit(string id)
        {
            return GetItemPropertyValue(id, "HomeUnit");
        }

        public string IsQuarantined(string id)
        {
            return GetItemPropertyValue(id, "IsQuarantined");
        }

    }
}
