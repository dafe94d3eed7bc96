/*
 * Reads users and their organisation assignments, and edits single assignments. Users looks up
 * fields of one user by id. UserOlas holds the assignment rows for one @UserID master key, where
 * each row names an organisation at levels 0 to 5; it adds a semicolon-joined OrgPath of their
 * abbreviations and tracks which row is the default. UserOla writes one assignment back and needs
 * an OrgsBase set through OrgObj before FillRow, so that IDs can be turned into abbreviations. An
 * ID of 1 at a level stands for any organisation there.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TorveLia
{
    public class Users : ListSource
    {
        #region Overrides

        protected override string MySourceName
        {
            get { return "Users"; }
        }

        protected override string MyKeyColumn
        {
            get { return "UserID"; }
        }

        #endregion

        #region Methods

        public string RoleID(string id)
        {
            return GetItemPropertyValue(id, "RoleID");
        }

        public string ContactInfo(string id)
        {
            // Builds text such as "Name: A Phone: B Email: C". A phone or email that is null or
            // empty is dropped together with its label, but the name part is always present, even
            // when empty.
            string name = GetItemPropertyValue(id, "Name");
            string phone = GetItemPropertyValue(id, "ContactPhone");
            string email = GetItemPropertyValue(id, "EmailAddress");
            string info = "Name: " + name;
            if (phone != null && phone != "") info += " Phone: " + phone;
            if (email != null && email != "") info += " Email: " + email;
            return info;
        }

        #endregion
    }

    public class UserOlas : DetailListSource
    {
        #region Overrides

        protected override string MySourceName
        {
            get { return "UserOlas"; }
        }

        protected override string MyKeyColumn
        {
            get { return "UserOlaID"; }
        }

        protected override string MyMasterKeyParameter
        {
            get { return "@UserID"; }
        }

        public override DataTable GetGridDataTable()
        {
            // Marks a default in the returned grid table without saving it. A single row becomes
            // the default. With two rows where the first has key -1, the second row becomes the
            // default. Any other row count is left unchanged.
            DataTable table = base.GetGridDataTable();
            if (table.Rows.Count == 1)
            {
                table.Rows[0]["IsDefault"] = "true";
            }
            else if (table.Rows.Count == 2 && table.Rows[0][MyKeyColumn].ToString() == "-1")
            {
                table.Rows[1]["IsDefault"] = "true";
            }
            return table;
        }

        protected override DataTable FetchDataTable()
        {
            // Adds OrgPath to every fetched row by joining the six abbreviations with semicolons.
            // Empty abbreviations become empty text, so abbreviations S, A and B with levels 3 to
            // 5 empty give "S;A;B;;;".
            DataTable table = base.FetchDataTable();
            table.Columns.Add("OrgPath",typeof(string));
            for (int i = 0; i < table.Rows.Count; i++)
            {
                table.Rows[i]["OrgPath"] = table.Rows[i]["NWCGAbbr"] + ";" + 
                    table.Rows[i]["Level1Abbr"] + ";" +
                    table.Rows[i]["Level2Abbr"] + ";" +
                    table.Rows[i]["Level3Abbr"] + ";" +
                    table.Rows[i]["Level4Abbr"] + ";" +
                    table.Rows[i]["Level5Abbr"];
            }
            return table;
        }

        /// <summary>
        /// Checks the raw fetched rows, without OrgPath, for an assignment that covers the path
        /// lvl1 to lvl5. A row with StateNWCGID 1 covers everything. When there are no rows, the
        /// result is false.
        /// </summary>
        public bool CanArchive(string lvl1, string lvl2, string lvl3, string lvl4, string lvl5)
        {
            DataTable table = base.FetchDataTable();
            for (int i = 0; i < table.Rows.Count; i++)
            {
                if (table.Rows[i]["StateNWCGID"].ToString() == "1") return true;
                // Otherwise the row must sit under the ARCHIV state entry. Then, level by level
                // from 1 downward, it must either hold 1, which ends the check as a match, or
                // equal the given ID. For example, a row with level1 equal to lvl1 and level2
                // equal to 1 returns true whatever lvl3 to lvl5 are.
                if (table.Rows[i]["NWCGAbbr"].ToString() == "ARCHIV" &&
                    (table.Rows[i]["OrgLevel1ID"].ToString() == "1" ||
                    (table.Rows[i]["OrgLevel1ID"].ToString() == lvl1 &&
                    (table.Rows[i]["OrgLevel2ID"].ToString() == "1" ||
                    (table.Rows[i]["OrgLevel2ID"].ToString() == lvl2 &&
                    (table.Rows[i]["OrgLevel3ID"].ToString() == "1" ||
                    (table.Rows[i]["OrgLevel3ID"].ToString() == lvl3 &&
                    (table.Rows[i]["OrgLevel4ID"].ToString() == "1" ||
                    (table.Rows[i]["OrgLevel4ID"].ToString() == lvl4 &&
                    (table.Rows[i]["OrgLevel5ID"].ToString() == "1" ||
                     table.Rows[i]["OrgLevel5ID"].ToString() == lvl5))))))))))
                    return true;
            }
            return false;
        }

        #endregion

        #region Methods

        public string DefaultID
        {
            set
            {
                // The setter clears IsDefault on every row, then sets it on the row whose
                // UserOlaID equals value; an unknown id leaves no row as default. The getter
                // returns the first default row's id, or null when none is marked.
                string filter;
                foreach (DataRow row in GetDataTable().Rows)
                {
                    row["IsDefault"] = "false";
                }
                filter = "UserOlaID = " + value;
                DataRow[] rows = GetDataTable().Select(filter);
                if (rows != null && rows.Length > 0)
                {
                    rows[0]["IsDefault"] = "true";
                }
            }
            get
            {
                string filter = "IsDefault = true";
                DataRow[] rows = GetDataTable().Select(filter);
                if (rows != null && rows.Length > 0)
                {
                    return rows[0]["UserOlaID"].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string DefaultOrgLevelID(string lvl)
        {
            // lvl is a column name such as "OrgLevel3ID". Returns that column from the first
            // default row, or null when no row is marked default.
            string filter = "IsDefault = true";
            DataRow[] rows = GetDataTable().Select(filter);
            if (rows != null && rows.Length > 0)
            {
                return rows[0][lvl].ToString();
            }
            else
            {
                return null;
            }
        }

        public string OrgID(string id, string lvl)
        {
            // id is placed unquoted into the filter; when no assignment matches, rows[0] throws
            // IndexOutOfRangeException.
            string filter = "UserOlaID = " + id;
            DataRow[] rows = GetDataTable().Select(filter);
            DataRow row = rows[0];
            return row[lvl].ToString();
        }

        #endregion


    }

    public class UserOla : ItemEditor
    {
        /// <summary>
        /// The IDs and flag are kept as text and typed only when passed to SetParam as Int32 or
        /// Boolean.
        /// </summary>
        private string _IsDefault;
        private string _StateNWCGID;
        private string _OrgLevel1ID;
        private string _OrgLevel2ID;
        private string _OrgLevel3ID;
        private string _OrgLevel4ID;
        private string _OrgLevel5ID;
        /// <summary>
        /// Used only by FillRow, to turn each level ID into its abbreviation.
        /// </summary>
        private OrgsBase _OrgObj;

        protected override string MySourceName
        {
            get { return "UserOlas"; }
        }

        protected override string MyIDParameter
        {
            get { return "@UserOlaID"; }
        }

        #region Property Members

        public string IsDefault
        {
            get { return _IsDefault; }
            set { _IsDefault = value; }
        }
        public string StateNWCGID
        {
            set { _StateNWCGID = value; }
        }

        public string OrgLevel1ID
        {
            set { _OrgLevel1ID = value; }
        }

        public string OrgLevel2ID
        {
            set { _OrgLevel2ID = value; }
        }

        public string OrgLevel3ID
        {
            set { _OrgLevel3ID = value; }
        }

        public string OrgLevel4ID
        {
            set { _OrgLevel4ID = value; }
        }

        public string OrgLevel5ID
        {
            set { _OrgLevel5ID = value; }
        }

        public OrgsBase OrgObj
        {
            set { _OrgObj = value; }
        }

        #endregion

        protected override System.Collections.Generic.List<SelraLin.Parameter> SetUpdateParameters()
        {
            
            List<SelraLin.Parameter> parms = new List<SelraLin.Parameter>();

            parms.Add(SetParam("@UserOlaID", DbType.Int32, ParameterDirection.Input, _ItemID));
            // _UserID is inherited, and the owning user is sent along with each assignment.
            parms.Add(SetParam("@UserID", DbType.Int32, ParameterDirection.Input, _UserID));
            parms.Add(SetParam("@IsDefault", DbType.Boolean, ParameterDirection.Input, _IsDefault));
            parms.Add(SetParam("@StateNWCGID", DbType.Int32, ParameterDirection.Input, _StateNWCGID));
            parms.Add(SetParam("@OrgLevel1ID", DbType.Int32, ParameterDirection.Input, _OrgLevel1ID));
            parms.Add(SetParam("@OrgLevel2ID", DbType.Int32, ParameterDirection.Input, _OrgLevel2ID));
            parms.Add(SetParam("@OrgLevel3ID", DbType.Int32, ParameterDirection.Input, _OrgLevel3ID));
            parms.Add(SetParam("@OrgLevel4ID", DbType.Int32, ParameterDirection.Input, _OrgLevel4ID));
            parms.Add(SetParam("@OrgLevel5ID", DbType.Int32, ParameterDirection.Input, _OrgLevel5ID));
            parms.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            parms.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "",100));

            return parms;
        }

        public override void FillRow(DataRow row)
        {
            row["IsDefault"] = _IsDefault;
            row["StateNWCGID"] = _StateNWCGID;
            // _OrgObj must be set first. Each Abbreviation lookup throws if that ID is not among
            // the organisations.
            row["NWCGAbbr"] = _OrgObj.Abbreviation(_StateNWCGID);
            row["OrgLevel1ID"] = _OrgLevel1ID;
            row["Level1Abbr"] = _OrgObj.Abbreviation(_OrgLevel1ID);
            row["OrgLevel2ID"] = _OrgLevel2ID;
            row["Level2Abbr"] = _OrgObj.Abbreviation(_OrgLevel2ID);
            row["OrgLevel3ID"] = _OrgLevel3ID;
            row["Level3Abbr"] = _OrgObj.Abbreviation(_OrgLevel3ID);
            row["OrgLevel4ID"] = _OrgLevel4ID;
            row["Level4Abbr"] = _OrgObj.Abbreviation(_OrgLevel4ID);
            row["OrgLevel5ID"] = _OrgLevel5ID;
            row["Level5Abbr"] = _OrgObj.Abbreviation(_OrgLevel5ID);
            // Uses the same semicolon format as UserOlas.FetchDataTable, so a filled row matches
            // freshly fetched ones.
            row["OrgPath"] = row["NWCGAbbr"] + ";" + 
                    row["Level1Abbr"] + ";" +
                    row["Level2Abbr"] + ";" +
                    row["Level3Abbr"] + ";" +
                    row["Level4Abbr"] + ";" +
                    row["Level5Abbr"];
            }

        public void ChangeDefault()
        {
            // Sends only the assignment ID and user ID, under the "CHANGEDEFAULT" action for
            // MySourceName.
            List<SelraLin.Parameter> parms = new List<SelraLin.Parameter>();

            parms.Add(SetParam("@UserOlaID", DbType.Int32, ParameterDirection.Input, _ItemID));
            parms.Add(SetParam("@UserID", DbType.Int32, ParameterDirection.Input, _UserID));
            parms.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            parms.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "",100));

            LORNEVO.PassData pd = new LORNEVO.PassData();

            pd.UpdateData("CHANGEDEFAULT", MySourceName, parms);

            // The error code and message from PassData are kept in _ReturnCode and _ReturnMessage
            // for the caller to check after the call.
            _ReturnCode = pd.ErrorCode;

            _ReturnMessage = pd.ErrorMessage;

        }
    }

    public class OlaFilters1 : OlaFilters0
    {
        /// <summary>
        /// Fixes the level at 1 for the OlaFilters0 behaviour.
        /// </summary>
        protected override int MyOrgLevel
        {
            get { return 1; }
        }

        protected override List<SelraLin.Parameter> SetParameters()
        {
            List<SelraLin.Parameter> parms = new List<SelraLin.Parameter>();
            // The query is keyed by the inherited MasterKey and StateNWCGID values.
            parms.Add(SetParam(MyMasterKeyParameter, DbType.Int32, ParameterDirection.Input, MasterKey));
            parms.Add(SetParam("@StateNWCGID", DbType.Int32, ParameterDirection.Input, StateNWCGID));
            return parms;
        }

    }

}
