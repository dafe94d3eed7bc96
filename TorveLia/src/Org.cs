/*
 * Reads and edits organisation records of the "Orgs" source, which form a hierarchy of six levels:
 * level 0 carries the code "StateNWCG" and levels 1 to 5 carry "OrgLevel1" to "OrgLevel5".
 * OrgsBase supplies lookups by OrgID and the mapping from level index to code. OrgNames,
 * OrgFilters and OrgOptions each copy the matching rows of the table from GetDataTable into a
 * fresh clone and hand it out as a view sorted by Abbreviation. OrgID 1 is treated as the
 * match-any choice, both in the filter lists and in a user's assignments. Org packs one record
 * into update parameters or a DataRow.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TorveLia
{
    /// <summary>
    /// Returns display labels for the six levels in level order, so list positions 0 to 5 line up
    /// with the idx values that OrgCode takes.
    /// </summary>
    internal class OrgLevels
    {
        public List<string> GetLevels()
        {
            List<string> Levels = new List<string>();
            
            Levels.Add("State-NWCG");
            Levels.Add("Org Level 1");
            Levels.Add("Org Level 2");
            Levels.Add("Org Level 3");
            Levels.Add("Org Level 4");
            Levels.Add("Org Level 5");

            return Levels;
        }
    }

    public class OrgsBase : ListSource
    {
        #region Overrides

        protected override string MySourceName
        {
            get { return "Orgs"; }
        }

        protected override string MyKeyColumn
        {
            get { return "OrgID"; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Maps a level index to the OrgCode stored on each row. For example, 0 gives "StateNWCG"
        /// and 3 gives "OrgLevel3".
        /// </summary>
        protected string OrgCode(int idx)
        {
            //idx == level 0-5
            if (idx == 0) return "StateNWCG";
            else return "OrgLevel" + idx.ToString();
        }

        /// <summary>
        /// Takes the first row whose OrgID equals id, which is placed unquoted into the filter as a
        /// number. When no row matches, rows[0] throws IndexOutOfRangeException.
        /// </summary>
        public string Abbreviation(string id)
        {
            string filter = "OrgID = " + id;
            DataRow[] rows = GetDataTable().Select(filter);
            DataRow row = rows[0];
            return row["Abbreviation"].ToString();
        }

        /// <summary>
        /// Same lookup as Abbreviation, but returns the Description column.
        /// </summary>
        public string Title(string id)
        {
            string filter = "OrgID = " + id;
            DataRow[] rows = GetDataTable().Select(filter);
            DataRow row = rows[0];
            return row["Description"].ToString();
        }

        #endregion
    }

    public class OrgNames : OrgsBase
    {
        public DataView GetOrgNamesDataView(string lvl)
        {
            DataView view = GetOrgNamesTable(lvl).DefaultView;

            // The sort lives only on the view; the table behind it keeps its import order.
            view.Sort = "Abbreviation";

            return view;
        }

        /// <summary>
        /// lvl goes unquoted into a filter on the OrgLevel column, so "2" selects every level-2
        /// row. Clone copies only the schema, so the imported rows are copies, and later changes to
        /// them leave the source table alone.
        /// </summary>
        private DataTable GetOrgNamesTable(string lvl)
        {
            DataTable src = GetDataTable();
            DataTable table = src.Clone();
            string filter = "OrgLevel = " + lvl;
                
            DataRow[] rows = src.Select(filter);
            if (rows != null && rows.Length > 0)
            {
                for (int i = 0; i < rows.Length; i++)
                {
                    table.ImportRow(rows[i]);
                }
            }
            else
            {
                // When the level has no rows, a single placeholder row is added with key -1 and
                // every other column empty, so callers always get at least one row back.
                DataRow row = table.NewRow();
                row[MyKeyColumn] = -1;
                table.Rows.Add(row);
            }

            // AddFullOrgName runs on the copy only, after the placeholder row if one was added.
            AddFullOrgName(table);

            return table;
        }
    }

    public class OrgFilters : OrgsBase
    {
        public DataView GetDataView0()
        {
            // Each GetDataViewN is a fixed-index wrapper over GetFilterView, one for each level
            // from 0 to 5.
            return GetFilterView(0);
        }

        public DataView GetDataView1()
        {
            return GetFilterView(1);
        }

        public DataView GetDataView2()
        {
            return GetFilterView(2);
        }

        public DataView GetDataView3()
        {
            return GetFilterView(3);
        }

        public DataView GetDataView4()
        {
            return GetFilterView(4);
        }

        public DataView GetDataView5()
        {
            return GetFilterView(5);
        }

        

        public DataTable GetDataTable0()
        {
            // Returns the table behind the view. The Abbreviation sort applies only to the view,
            // so rows come back in insert order with the wildcard row first.
            return (GetDataView0().Table);
        }

        public DataTable GetDataTable1()
        {
            return (GetDataView1().Table);
        }

        public DataTable GetDataTable2()
        {
            return (GetDataView2().Table);
        }

        public DataTable GetDataTable3()
        {
            return (GetDataView3().Table);
        }

        public DataTable GetDataTable4()
        {
            return (GetDataView4().Table);
        }

        public DataTable GetDataTable5()
        {
            return (GetDataView5().Table);
        }

        public DataView GetFilterView(int idx)
        {
            DataView view = GetOrgFiltersTable(idx).DefaultView;

            view.Sort = "Abbreviation ASC";

            return view;
        }

        public DataTable GetOrgFiltersTable(int idx)
        {
            DataTable src = GetDataTable();
            DataTable table = src.Clone();
            // The match-any row with OrgID 1 is inserted before the level's rows, so the list
            // holds it even when the level has none. Its other columns stay empty.
            DataRow row = table.NewRow();
            row["OrgID"] = 1;
            row["Abbreviation"] = "( Wildcard )";
            row["Description"] = "Match any value";
            table.Rows.Add(row);

            // OrgCode is a text column, so its value is quoted here, unlike the numeric OrgLevel
            // filter in OrgNames.
            string filter = "OrgCode = '" + OrgCode(idx) + "'";
            DataRow[] rows = src.Select(filter);
            if (rows != null && rows.Length > 0)
            {
                for (int i = 0; i < rows.Length; i++)
                {
                    table.ImportRow(rows[i]);
                }
            }

            AddFullOrgName(table);

            return table;
        }

        public DataView GetOlaView(int idx, string uoID, UserOlas uo)
        {
                // Builds the choices that one user assignment allows at level idx, sorted by
                // Abbreviation.
                DataView view = GetOlaTable(idx, uoID, uo).DefaultView;

                view.Sort = "Abbreviation ASC";

                return view;
            
        }

        private DataTable GetOlaTable(int idx, string uoID, UserOlas uo)
        {
            string id;
            // The level index becomes the assignment's column name. For example, 0 gives
            // "StateNWCGID" and 2 gives "OrgLevel2ID".
            if (idx == 0) id = "StateNWCGID";
            else id = "OrgLevel" + idx.ToString() + "ID";
            // uo.OrgID throws if uoID matches no assignment. An assignment of 1 at this level
            // means any organisation, so the whole filter list, wildcard row included, is returned
            // instead.
            string orgID = uo.OrgID(uoID, id);
            if (orgID == "1") return GetOrgFiltersTable(idx);

            DataTable src = GetDataTable();
            DataTable table = src.Clone();
            // Otherwise the list holds only the single assigned organisation. It gets no wildcard
            // row, and AddFullOrgName is not applied.
            string filter = "OrgID = " + orgID;

             DataRow[] rows = src.Select(filter);
             if (rows != null && rows.Length > 0)
             {
                 for (int i = 0; i < rows.Length; i++)
                 {
                     table.ImportRow(rows[i]);
                 }
             }

             return table;
        }
    }

    public class OrgOptions : OrgsBase
    {
        public DataView GetDataView0()
        {
            return GetOptionView(0);
        }

        public DataView GetDataView1()
        {
            return GetOptionView(1);
        }

        public DataView GetDataView2()
        {
            return GetOptionView(2);
        }

        public DataView GetDataView3()
        {
            return GetOptionView(3);
        }

        public DataView GetDataView4()
        {
            return GetOptionView(4);
        }

        public DataView GetDataView5()
        {
            return GetOptionView(5);
        }

        public DataView GetOptionView(int idx)
        {
            // Unlike the filter views, option views carry no wildcard row.
            DataView view = GetOrgOptionsTable(idx).DefaultView;

            view.Sort = "Abbreviation ASC";

            return view;
        }

        /// <summary>
        /// Works like GetOrgFiltersTable but without the wildcard row and without AddFullOrgName,
        /// so a level with no rows yields an empty table.
        /// </summary>
        private DataTable GetOrgOptionsTable(int idx)
        {
            DataTable src = GetDataTable();
            DataTable table = src.Clone();

            string filter = "OrgCode = '" + OrgCode(idx) + "'";
            DataRow[] rows = src.Select(filter);
            if (rows != null && rows.Length > 0)
            {
                for (int i = 0; i < rows.Length; i++)
                {
                    table.ImportRow(rows[i]);
                }
            }

            return table;
        }
    }

    public class Org : ItemEditor
    {
        /// <summary>
        /// Holds the level as text; it decides both the OrgCode written and whether GeographicArea
        /// is used.
        /// </summary>
        private string _OrgLevel;
        private string _Abbreviation;
        private string _Description;
        private string _GeographicArea = null;
        private string _ContactName = null;
        private string _ContactPhone = null;
        private string _ContactEmail = null;

        #region Overrides

        protected override string MySourceName
        {
            get { return "Orgs"; }
        }

        protected override string MyIDParameter
        {
            get { return "@OrgID"; }
        }

        #endregion

        #region Property Members

        public string OrgLevel
        {
            get { return _OrgLevel; }
            set { _OrgLevel = value; }
        }

        public string Abbreviation
        {
            set { _Abbreviation = value; }
        }

        public string Description
        {
            set { _Description = value; }
        }

        public string GeographicArea
        {
            // Empty strings are ignored here and in the contact setters, so these fields stay null
            // until a real value is assigned.
            set { if (value != "") _GeographicArea = value; }
        }

        public string ContactName
        {
            set { if (value != "") _ContactName = value; }
        }

        public string ContactPhone
        {
            set { if (value != "") _ContactPhone = value; }
        }

        public string ContactEmail
        {
            set { if (value != "") _ContactEmail = value; }
        }

        #endregion

        #region Methods

        protected override System.Collections.Generic.List<SelraLin.Parameter> SetUpdateParameters()
        {
            List<SelraLin.Parameter> parms = new List<SelraLin.Parameter>();

            parms.Add(SetParam("@OrgID", DbType.Int32, ParameterDirection.Input, _ItemID));
            parms.Add(SetParam("@OrgLevel", DbType.Int32, ParameterDirection.Input, _OrgLevel));
            // The code is derived from the level rather than set on its own, so the level and code
            // sent always agree.
            parms.Add(SetParam("@OrgCode", DbType.String, ParameterDirection.Input, OrgCode(_OrgLevel)));
            parms.Add(SetParam("@Abbreviation", DbType.String, ParameterDirection.Input, _Abbreviation));
            parms.Add(SetParam("@Description", DbType.String, ParameterDirection.Input, _Description));
            // GeographicArea is sent only for level-0 records; for other levels the parameter is
            // left out entirely.
            if (_OrgLevel == "0")
            {
                parms.Add(SetParam("@GeographicArea", DbType.String, ParameterDirection.Input, _GeographicArea));
            }
            // Unlike Issuer, the contact fields are always sent, even when never set.
            parms.Add(SetParam("@ContactName", DbType.String, ParameterDirection.Input, _ContactName));
            parms.Add(SetParam("@ContactPhone", DbType.String, ParameterDirection.Input, _ContactPhone));
            parms.Add(SetParam("@ContactEmail", DbType.String, ParameterDirection.Input, _ContactEmail));
            parms.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            parms.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "",100));

            return parms;
        }

        public override void FillRow(DataRow row)
        {
            row["OrgLevel"] = _OrgLevel;
            row["OrgCode"] = OrgCode(_OrgLevel);
            row["Abbreviation"] = _Abbreviation;
            row["Description"] = _Description;
            // Only level-0 rows get a GeographicArea value; for other levels the column keeps
            // whatever it held before.
            if (_OrgLevel == "0")
            {
                row["GeographicArea"] = _GeographicArea;
            }
            row["ContactName"] = _ContactName;
            row["ContactPhone"] = _ContactPhone;
            row["ContactEmail"] = _ContactEmail;
        }

        /// <summary>
        /// String form of OrgsBase.OrgCode, needed because Org does not derive from OrgsBase. For
        /// example, "0" gives "StateNWCG" and "4" gives "OrgLevel4".
        /// </summary>
        protected string OrgCode(string idx)
        {
            //idx == level 0-5
            if (idx == "0") return "StateNWCG";
            else return "OrgLevel" + idx;
        }

        #endregion
    }
}
