/*
 * Loads and edits workforce-need, qualified-person and course data by overriding the source name,
 * key column, parameters and fetched table of base list and editor classes. Needs sends a state id
 * and five organisation-level ids as filter parameters and clamps negative need counts to zero.
 * Need builds the parameters for saving one need and copies its values into a cached row. The
 * three person lists fetch the people tied to one need and pass the table through the same two
 * helpers. Courses adds combined display columns, supplies filtered or sorted views and offers
 * lookups by course id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SelraLin;

namespace TorveLia
{
    public class Needs : ListSource
    {
        /// <summary>
        /// Filter values held as text; each is passed as an Int32 parameter by SetParameters, and
        /// one left unset stays null.
        /// </summary>
        private string _NWCGID;
        private string _Level1ID;
        private string _Level2ID;
        private string _Level3ID;
        private string _Level4ID;
        private string _Level5ID;

        protected override string MySourceName
        {
            get { return "WorkForceNeeds"; }
        }

        protected override string MyKeyColumn
        {
            get { return "WorkForceNeedID"; }
        }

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

        /// <summary>
        /// Every row must hold integer text in Q1Needs and QNeeds, since int.Parse fails on an
        /// empty or non-numeric cell. A value of -3 is stored as 0, while 5 is kept.
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            DataTable table = base.FetchDataTable();
            for (int i = 0; i < table.Rows.Count; i += 1)
            {
                if (int.Parse(table.Rows[i]["Q1Needs"].ToString()) < 0)
                    table.Rows[i]["Q1Needs"] = 0;

                if (int.Parse(table.Rows[i]["QNeeds"].ToString()) < 0)
                    table.Rows[i]["QNeeds"] = 0;
            }
            return table;
        }

        protected override List<Parameter> SetParameters()
        {
            List<Parameter> paramList = new List<Parameter>();
            // All six filters are always sent, in this order, whether or not their setters were
            // called.
            paramList.Add(SetParam("@StateNWCGID", DbType.Int32, ParameterDirection.Input, _NWCGID));
            paramList.Add(SetParam("@OrgLevel1ID", DbType.Int32, ParameterDirection.Input, _Level1ID));
            paramList.Add(SetParam("@OrgLevel2ID", DbType.Int32, ParameterDirection.Input, _Level2ID));
            paramList.Add(SetParam("@OrgLevel3ID", DbType.Int32, ParameterDirection.Input, _Level3ID));
            paramList.Add(SetParam("@OrgLevel4ID", DbType.Int32, ParameterDirection.Input, _Level4ID));
            paramList.Add(SetParam("@OrgLevel5ID", DbType.Int32, ParameterDirection.Input, _Level5ID));
            return paramList;

        }
    }

    public class Need : ItemEditor
    {
        private string _StateNWCGID;
        private string _OrgLevel1ID;
        private string _OrgLevel2ID;
        private string _OrgLevel3ID;
        private string _OrgLevel4ID;
        private string _OrgLevel5ID;
        private string _JobID;
        private Jobs _Jobs;
        private string _TotalNeeds;
        private string _Comments;

        protected override string MySourceName
        {
            get { return "WorkForceNeeds"; }
        }

        protected override string MyIDParameter
        {
            get { return "@WorkForceNeedID"; }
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

        public string JobID
        {
            set { _JobID = value; }
        }

        public Jobs JobsObj
        {
            set { _Jobs = value; }
        }

        public string TotalNeeds
        {
            get { return _TotalNeeds; }
            set { _TotalNeeds = value; }
        }

        public string Comments
        {
            set { _Comments = value; }
        }

        protected override List<Parameter> SetUpdateParameters()
        {
            List<Parameter> paramList = new List<Parameter>();
            paramList.Add(SetParam("@WorkForceNeedID", DbType.Int32, ParameterDirection.Input, _ItemID));
            paramList.Add(SetParam("@StateNWCGID", DbType.Int32, ParameterDirection.Input, _StateNWCGID));
            paramList.Add(SetParam("@OrgLevel1ID", DbType.Int32, ParameterDirection.Input, _OrgLevel1ID));
            paramList.Add(SetParam("@OrgLevel2ID", DbType.Int32, ParameterDirection.Input, _OrgLevel2ID));
            paramList.Add(SetParam("@OrgLevel3ID", DbType.Int32, ParameterDirection.Input, _OrgLevel3ID));
            paramList.Add(SetParam("@OrgLevel4ID", DbType.Int32, ParameterDirection.Input, _OrgLevel4ID));
            paramList.Add(SetParam("@OrgLevel5ID", DbType.Int32, ParameterDirection.Input, _OrgLevel5ID));
            paramList.Add(SetParam("@JobID", DbType.Int32, ParameterDirection.Input, _JobID));
            paramList.Add(SetParam("@TotalNeeds", DbType.Int32, ParameterDirection.Input, _TotalNeeds));
            // @Comments is added only when Comments was set, so a null value sends no parameter at
            // all.
            if (_Comments != null)
                paramList.Add(SetParam("@Comments", DbType.String, ParameterDirection.Input, _Comments));
            // The two output parameters carry the stored procedure's result code and message,
            // which is at most 100 characters long.
            paramList.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            paramList.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return paramList;
        }

        /// <summary>
        /// Writes the edited values into an existing cached row. JobsObj must be set first, because
        /// the job title is looked up through it. Comments is left as it is when unset.
        /// </summary>
        public override void FillRow(DataRow row)
        {
            row["JobID"] = _JobID;
            row["JobHazardFunctionTitle"] = _Jobs.JobHazardFunctionTitle(_JobID);
            row["TotalNeeds"] = _TotalNeeds;
            if (_Comments != null)
                row["Comments"] = _Comments;
        }
    }

    public class QualifiedPersons : FilteredDetailListSource
    {
        protected override string MySourceName
        {
            get { return "QualifiedPersons"; }
        }

        protected override string MyKeyColumn
        {
            get { return "PersonID"; }
        }

        protected override string MyMasterKeyParameter
        {
            get { return "@WorkForceNeedID"; }
        }

        /// <summary>
        /// Passes the fetched table through AddFullNameTag and AddShortOrgPath before it is handed
        /// out.
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            DataTable table = base.FetchDataTable();
            AddFullNameTag(table);
            AddShortOrgPath(table);
            return table;
        }
    }

    public class TraineesForJob : FilteredDetailListSource
    {
        protected override string MySourceName
        {
            get { return "TraineesForJob"; }
        }

        protected override string MyKeyColumn
        {
            get { return "PersonID"; }
        }

        protected override string MyMasterKeyParameter
        {
            get { return "@WorkForceNeedID"; }
        }

        protected override DataTable FetchDataTable()
        {
            DataTable table = base.FetchDataTable();
            AddFullNameTag(table);
            AddShortOrgPath(table);
            return table;
        }
    }

    public class PersonsWithTarget : FilteredDetailListSource
    {
        protected override string MySourceName
        {
            get { return "PersonsWithTarget"; }
        }

        protected override string MyKeyColumn
        {
            get { return "PersonID"; }
        }

        protected override string MyMasterKeyParameter
        {
            get { return "@WorkForceNeedID"; }
        }

        protected override DataTable FetchDataTable()
        {
            DataTable table = base.FetchDataTable();
            AddFullNameTag(table);
            AddShortOrgPath(table);
            return table;
        }
    }
    
	public class Courses : ListSource
	{
		protected override string MySourceName
		{
			get {return "Courses";}
		}

		protected override string MyKeyColumn
		{
			get {return "CourseID";}
		}

        /// <summary>
        /// Adds two display columns. For CourseCode "S-130", HazardAbbr "W" and Title "Basic",
        /// CourseHazardTitle becomes "S-130 - W - Basic". With an inactive date,
        /// CourseHazardTitleDate adds that date in short form in brackets.
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            DataTable table = base.FetchDataTable();
            table.Columns.Add("CourseHazardTitle", typeof(string));
            table.Columns.Add("CourseHazardTitleDate", typeof(string));
            string tempDate;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                table.Rows[i]["CourseHazardTitle"] = table.Rows[i]["CourseCode"] + " - " +
                                            table.Rows[i]["HazardAbbr"] + " - " +
                                            table.Rows[i]["Title"];
                // A DBNull date turns into "" here, so rows without an inactive date take the else
                // branch. A non-empty value must be a DateTime for the cast to work.
                if (table.Rows[i]["InactiveDate"].ToString() != "")
                {
                    tempDate = ((DateTime)table.Rows[i]["InactiveDate"]).ToShortDateString();
                    table.Rows[i]["CourseHazardTitleDate"] = table.Rows[i]["CourseHazardTitle"] + " (" + tempDate + ")";
                }
                else
                {
                    table.Rows[i]["CourseHazardTitleDate"] = table.Rows[i]["CourseHazardTitle"];
                }
            }

            return table;
        }

        /// <summary>
        /// AsDataView gives a new view on each call, so this filter and sort leave the table's
        /// DefaultView alone. A course counts as active when it has no inactive date or one later
        /// than today. Today is written as a short date string in the current culture.
        /// </summary>
        public DataView ActiveDataView()
        {
            DataView view = GetDataTable().AsDataView();
            view.RowFilter = "InactiveDate IS NULL OR InactiveDate > '" + DateTime.Now.ToShortDateString() + "'";
            view.Sort = "CourseCode ASC";
            return view;
        }

		/// <summary>
		/// Sorts the table's shared DefaultView, so any other code that reads DefaultView sees this
		/// sort as well.
		/// </summary>
		public DataView SortedDataView()
		{
			DataView view = GetDataTable().DefaultView;
			view.Sort = "CourseCode ASC";
			return view;
		}

        public DataView RefresherDataView()
        {
            DataView view = GetDataTable().AsDataView();
            view.RowFilter = "IsRefresher = true";
            view.Sort = "CourseCode ASC";
            return view;
        }
		
		public string CourseCode(string id)
		{
			return GetItemPropertyValue(id, "CourseCode");
		}

		public string HazardAbbr(string id)
		{
			return GetItemPropertyValue(id, "HazardAbbr");
		}

		public string Title(string id)
		{
			return GetItemPropertyValue(id, "Title");
		}

        public string CourseHazardTitle(string id)
        {
            return GetItemPropertyValue(id, "CourseHazardTitle");
        }

		public string IsRefresher(string id)
		{
			return GetItemPropertyValue(id, "IsRefresher");
		}

		public string RefresherPeriod(string id)
		{
			return GetItemPropertyValue(id, "RefresherPeriod");
		}

        /// <summary>
        /// Puts id straight into a Select filter, so it must be numeric text. An id that matches no
        /// row leaves selected empty, and indexing it throws. An empty Hours cell returns 0, and
        /// "2.5" returns 2.5.
        /// </summary>
        public double Hours(string id)
        {
            string sFind;
            DataRow[] selected;

            sFind = "CourseID = " + id;
            selected = GetDataTable().Select(sFind);
            DataRow row = selected[0];

            if (row["Hours"].ToString() == "")
            {
                return 0;
            }
            return double.Parse(row["Hours"].ToString());
        }
    }
}
