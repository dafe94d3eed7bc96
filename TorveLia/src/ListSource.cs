/*
 * Read side of the data layer. It fetches the first result table of the stored procedure
 * MySourceName with the action "FETCH", caches it in _DataTable, and answers lookups by
 * MyKeyColumn. SetParameters supplies the fetch inputs: DetailListSource adds a master key,
 * FilteredListSource adds state and org-level ids, and FilteredDetailListSource adds both. These
 * inputs must be set before the first GetDataTable call, because the cache is reused from then on.
 * After an ItemEditor saves, UpdateDataTable or InsertDataRow patches the cached table from the
 * editor's FillRow, so no refetch is needed.
 */
using System;
using System.Collections.Generic;
using System.Data;

using SelraLin;


namespace TorveLia
{
    public abstract class ListSource : BaseObject
    {
        /// <summary>
        /// This is the name of the stored procedure
        /// </summary>
        protected abstract string MySourceName { get; }
        /// <summary>
        /// Name of the column holding each row's id. It is used in Select filters and for the
        /// placeholder row.
        /// </summary>
        protected abstract string MyKeyColumn { get; }

        /// <summary>
        /// Null means not fetched yet. Once filled, the shown code never clears it.
        /// </summary>
        protected DataTable _DataTable = null;


        public virtual DataView GetGridDataView()
        {
            return GetGridDataTable().DefaultView;
        }

        /// <summary>
        /// An empty result is replaced by a copy holding one placeholder row whose key is -1 and
        /// whose other columns are DBNull, so a grid still gets one row. The cached table itself
        /// stays empty.
        /// </summary>
        public virtual DataTable GetGridDataTable()
        {
            DataTable originalDT = GetDataTable();

            if (originalDT.Rows.Count == 0)
            {
                DataTable emptyNewDT = originalDT.Copy();
                DataRow newRow = emptyNewDT.NewRow();
                newRow[MyKeyColumn] = -1;
                emptyNewDT.Rows.Add(newRow);
                return emptyNewDT;
            }
            else
            {
                return originalDT;
            }
        }

        public virtual DataView GetDataView()
        {
            return GetDataTable().DefaultView;
        }
        /// <summary>
        /// Lazy: only the first call runs the procedure, and later calls return the same table
        /// object even if parameters have changed.
        /// </summary>
        public DataTable GetDataTable()
        {
            if (_DataTable == null)
            {
                _DataTable = FetchDataTable();
            }

            return _DataTable;
        }
        protected virtual DataTable FetchDataTable()
        {
            List<Parameter> paramList = SetParameters();
            
            LORNEVO.PassData bl = new LORNEVO.PassData();
            DataSet ds = bl.GetData("FETCH", MySourceName, paramList);
            // Only the first result set is used; any further tables in the DataSet are ignored.
            return ds.Tables[0];
        }
        protected virtual List<Parameter> SetParameters()
        {
            // The base source sends no inputs.
            List<Parameter> paramList = new List<Parameter>();
            return paramList;
        }

        /// <summary>
        /// Update the datatable after updating the entity to maintain merge cellmappings.
        /// </summary>
        /// <returns></returns>
        public virtual void UpdateDataTable(ItemEditor ed)
        {
            // Replaces the cached row for ed.ItemID with a fresh one built by FillRow. The id is
            // placed into the filter unquoted, as in "QualificationID = 42", so it must be numeric
            // text. Only the first matching row is removed before the new one is added.
            DataTable dt = GetDataTable();
            //delete the current row
            string filter = MyKeyColumn + " = " + ed.ItemID;
            DataRow[] rows = dt.Select(filter);
            if (rows.Length > 0)
            {
                DataRow dr = rows[0];
                dt.Rows.Remove(dr);
            }
            //insert the new one
            InsertDataRow(ed.ItemID, ed);
        }
        public void InsertDataRow(string id, ItemEditor ed)
        {
            // The key is assigned before FillRow so the editor fills only the other columns. The
            // row joins the table only after it is filled, so table constraints see the complete
            // row.
            DataTable dt = GetDataTable();
            //insert the new one
            DataRow dr = dt.NewRow();
            //FillRow will populate the row with data from the editing form
            dr[MyKeyColumn] = id;
            ed.FillRow(dr);
            dt.Rows.Add(dr);            
        }

        /// <summary>
        /// Fetch the value of a property for the 
        /// object that has ID = id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="fld"></param>
        /// <returns></returns>
        public string GetItemPropertyValue(string id, string fld)
        {
            // Returns null when no row matches. A DBNull field comes back as "", so callers can
            // tell "no such item" from "empty value".
            string filter = MyKeyColumn + " = " + id;
            DataRow[] rows = GetDataTable().Select(filter);
            if (rows.Length > 0)
            {
                DataRow dr = rows[0];
                return dr[fld].ToString();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// As with GetItemPropertyValue, a missing row gives null and an empty field gives "". A
        /// non-empty field must hold a DateTime, or the cast throws InvalidCastException. The "/"
        /// in the format is the current culture's date separator.
        /// </summary>
        public string GetItemDateValue(string id, string fld)
        {
            string filter = MyKeyColumn + " = " + id;
            DataRow[] rows = GetDataTable().Select(filter);
            if (rows.Length > 0)
            {
                DataRow dr = rows[0];
                if (string.IsNullOrEmpty(dr[fld].ToString()))
                {
                    return "";
                }
                else
                {
                    return string.Format("{0:MM/dd/yyyy}", (DateTime)dr[fld]);
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Queries the procedure directly with the action "AUTOCOMPLETE" and does not touch the
        /// cache. The page size and page number are sent as text for Int32 parameters. If no table
        /// or no rows come back, the result is null rather than an empty table.
        /// </summary>
        public DataTable AutoCompleteDataTable(string searchText, int pageSize, int pageNum, string sessionUserId)
        {
            LORNEVO.PassData bl = new LORNEVO.PassData();
            List<Parameter> paramList = new List<Parameter>();

            paramList.Add(SetParam("@SearchText", DbType.String, ParameterDirection.Input, searchText));
            paramList.Add(SetParam("@RowsPerPage", DbType.Int32, ParameterDirection.Input, pageSize.ToString()));
            paramList.Add(SetParam("@PageNumber", DbType.Int32, ParameterDirection.Input, pageNum.ToString()));
            paramList.Add(SetParam("@UserID", DbType.Int32, ParameterDirection.Input, sessionUserId));

            DataSet ds = bl.GetData("AUTOCOMPLETE", MySourceName, paramList);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    return ds.Tables[0];
                }
            }
            return null;
        }
    }
    public abstract class DetailListSource : ListSource
    {
        #region properties
        /// <summary>
        /// Name of the procedure parameter that carries MasterKey.
        /// </summary>
        protected abstract string MyMasterKeyParameter { get; }

        private string _MasterKey;
        /// <summary>
        /// Must be set before the first fetch. It is sent as an Int32 parameter, so it should be
        /// numeric text.
        /// </summary>
        public string MasterKey
        {
            get { return _MasterKey; }
            set { _MasterKey = value; }
        }
#endregion

        protected override List<Parameter> SetParameters()
        {
            List<Parameter> paramList = new List<Parameter>();
            // Replaces the base list, so a detail fetch sends only the master key.
            paramList.Add(SetParam(this.MyMasterKeyParameter, DbType.Int32, ParameterDirection.Input, _MasterKey));
            return paramList;
        }
    }

    /// <summary>
    /// Simple extension that adds org unit filtering
    /// </summary>
    public abstract class FilteredListSource : ListSource
    {
        #region things
        /// <summary>
        /// Every level defaults to "1", so an unset level still sends a value.
        /// </summary>
        private string _NWCGID = "1";
        private string _Level1ID = "1";
        private string _Level2ID = "1";
        private string _Level3ID = "1";
        private string _Level4ID = "1";
        private string _Level5ID = "1";

        /// <summary>
        /// Write-only, like the other level setters; the values are read only by SetParameters.
        /// </summary>
        public string StateNWCGID
        {
            set { _NWCGID = value; }
        }
        public string OrgLevel1ID
        {
            set { _Level1ID = value; }
        }
        public string OrgLevel2ID
        {
            set { _Level2ID = value; }
        }
        public string OrgLevel3ID
        {
            set { _Level3ID = value; }
        }
        public string OrgLevel4ID
        {
            set { _Level4ID = value; }
        }
        public string OrgLevel5ID
        {
            set { _Level5ID = value; }
        }

        #endregion
        protected override List<Parameter> SetParameters()
        {
            List<Parameter> paramList = new List<Parameter>();
            paramList.Add(SetParam("@StateNWCGID", DbType.Int32, ParameterDirection.Input, _NWCGID));
            paramList.Add(SetParam("@OrgLevel1ID", DbType.Int32, ParameterDirection.Input, _Level1ID));
            paramList.Add(SetParam("@OrgLevel2ID", DbType.Int32, ParameterDirection.Input, _Level2ID));
            paramList.Add(SetParam("@OrgLevel3ID", DbType.Int32, ParameterDirection.Input, _Level3ID));
            paramList.Add(SetParam("@OrgLevel4ID", DbType.Int32, ParameterDirection.Input, _Level4ID));
            paramList.Add(SetParam("@OrgLevel5ID", DbType.Int32, ParameterDirection.Input, _Level5ID));
            return paramList;
        }

    }

    /// <summary>
    /// Simple extension that adds org unit filtering
    /// </summary>
    public abstract class FilteredDetailListSource : DetailListSource
    {

        #region things
        /// <summary>
        /// Unlike FilteredListSource, these have no defaults and stay null unless set.
        /// </summary>
        private string _NWCGID;
        private string _Level1ID;
        private string _Level2ID;
        private string _Level3ID;
        private string _Level4ID;
        private string _Level5ID;

        public string StateNWCGID
        {
            set { _NWCGID = value; }
        }
        public string OrgLevel1ID
        {
            set { _Level1ID = value; }
        }
        public string OrgLevel2ID
        {
            set { _Level2ID = value; }
        }
        public string OrgLevel3ID
        {
            set { _Level3ID = value; }
        }
        public string OrgLevel4ID
        {
            set { _Level4ID = value; }
        }
        public string OrgLevel5ID
        {
            set { _Level5ID = value; }
        }

        #endregion
        protected override List<Parameter> SetParameters()
        {
            List<Parameter> paramList = new List<Parameter>();
            // The master key comes first, followed by the state id and the five org levels in the
            // same order as FilteredListSource.
            paramList.Add(SetParam(this.MyMasterKeyParameter, DbType.Int32, ParameterDirection.Input, this.MasterKey));
            paramList.Add(SetParam("@StateNWCGID", DbType.Int32, ParameterDirection.Input, _NWCGID));
            paramList.Add(SetParam("@OrgLevel1ID", DbType.Int32, ParameterDirection.Input, _Level1ID));
            paramList.Add(SetParam("@OrgLevel2ID", DbType.Int32, ParameterDirection.Input, _Level2ID));
            paramList.Add(SetParam("@OrgLevel3ID", DbType.Int32, ParameterDirection.Input, _Level3ID));
            paramList.Add(SetParam("@OrgLevel4ID", DbType.Int32, ParameterDirection.Input, _Level4ID));
            paramList.Add(SetParam("@OrgLevel5ID", DbType.Int32, ParameterDirection.Input, _Level5ID));
            return paramList;
        }
    }
}
