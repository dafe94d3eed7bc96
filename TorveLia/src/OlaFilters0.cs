/*
 * Supplies organization filter rows for a detail list, taking them from one of two sources. When
 * RoleID is "1", the rows come from the attached OrgFiltersObj at the level given by MyOrgLevel.
 * Otherwise a query named "FETCH" plus that level runs against the "OlaFilters" source with the
 * parameters from SetParameters, and a full org name is added to each row. GetDataView sorts the
 * rows by Abbreviation, and GetOptionView also hides the row whose OrgID is '1'.
 */
using System.Data;
using System.Collections.Generic;

using LORNEVO;

namespace TorveLia
{
    public class OlaFilters0 : DetailListSource
    {
        #region Variables

        private string _RoleID;
        private OrgFilters _OrgFiltersObj;
        private string _StateNWCGID;
        private string _OrgLevel1ID;
        private string _OrgLevel2ID;
        private string _OrgLevel3ID;
        private string _OrgLevel4ID;
        #endregion

        #region Initialization

        protected override string MySourceName
        {
            get { return "OlaFilters"; }
        }

        protected override string MyKeyColumn
        {
            get { return null; }
        }

        protected override string MyMasterKeyParameter
        {
            get { return "@UserID"; }
        }

        /// <summary>
        /// The level here is 0, and it does two jobs: it picks the level asked of OrgFiltersObj,
        /// and it forms the query name, so level 0 gives "FETCH0". A subclass can override it to
        /// serve another level.
        /// </summary>
        protected virtual int MyOrgLevel
        {
            get { return 0; }
        }

        #endregion
        #region Properties

        public string RoleID
        {
            get { return _RoleID; }
            set { _RoleID = value; }
        }

        public OrgFilters OrgFiltersObj
        {
            get { return _OrgFiltersObj; }
            set { _OrgFiltersObj = value; }
        }

        public string StateNWCGID
        {
            get { return _StateNWCGID; }
            set { _StateNWCGID = value; }
        }

        public string OrgLevel1ID
        {
            get { return _OrgLevel1ID; }
            set { _OrgLevel1ID = value; }
        }

        public string OrgLevel2ID
        {
            get { return _OrgLevel2ID; }
            set { _OrgLevel2ID = value; }
        }

        public string OrgLevel3ID
        {
            get { return _OrgLevel3ID; }
            set { _OrgLevel3ID = value; }
        }

        public string OrgLevel4ID
        {
            get { return _OrgLevel4ID; }
            set { _OrgLevel4ID = value; }
        }
        #endregion
        #region Methods

        protected override DataTable FetchDataTable()
        {
            DataTable _Table;

            // RoleID is compared as text, so OrgFiltersObj must be set before this branch runs or
            // the call below fails.
            if (RoleID == "1")
            {
                _Table = OrgFiltersObj.GetOrgFiltersTable(MyOrgLevel);
            }
            else
            {
                // Get OlaFilters info from database
                List<SelraLin.Parameter> P = SetParameters();
                PassData _Pass = new PassData();
                DataSet _ResultsSet = _Pass.GetData("FETCH" + MyOrgLevel.ToString(), MySourceName, P);

                // Only the first table of the returned set is used.
                _Table = _ResultsSet.Tables[0];
                AddFullOrgName(_Table);
            }

            return _Table;
        }

        public override DataView GetDataView()
        {
            DataView _Results = GetDataTable().DefaultView;
            _Results.Sort = "Abbreviation ASC";
            return _Results;
        }

        public DataView GetOptionView()
        {
            DataView _Results = GetDataView();
            // The filter is set on the table's DefaultView itself, not on a copy, so it stays on
            // that view after this call.
            _Results.RowFilter = "OrgID <> '1'";
            _Results.Sort = "Abbreviation ASC";
            return _Results;
        }

        #endregion

    }
}
