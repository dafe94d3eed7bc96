/*
 * Compares the catalog's job currency lines, each tab-separated, with the local records from the
 * inherited GetDataTable. It writes one change row per difference into a change table the caller
 * supplies. CheckDifferences builds case-insensitive keys for both sides. Matches go to
 * HandleMatch, catalog lines with no local record go to HandleAdd, and local rows the catalog
 * lacks go to HandleExtra. Added and altered catalog lines are remembered in lstModify, which
 * ApplyChanges later replays as MODIFY calls, so CheckDifferences must run first on the same
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;

using TorveLia;
using SelraLin;
using LORNEVO;

namespace TorveLia
{
    public class SyncCurrencies : ListSource
    {
        protected override string MySourceName { get { return "AllCurrencies"; } }
        protected override string MyKeyColumn { get { return "JobCurrencyID"; } }

        /// <summary>
        /// Raw catalog lines queued by CheckDifferences for ApplyChanges. Nothing clears this list,
        /// so a second CheckDifferences call on the same instance queues the lines again.
        /// </summary>
        List<string> lstModify = new List<string>();
        List<string> lstDelete = new List<string>();

        /// <summary>
        /// Key fields are upper-cased and joined with '|', so "ab","x","cd","y" and
        /// "AB","X","CD","Y" both give "AB|X|CD|Y" and count as the same currency. Dictionary.Add
        /// throws on a repeated key, so two local rows or two catalog lines with the same four
        /// codes stop the comparison. The method returns the same dtchg it was given, with rows
        /// appended.
        /// </summary>
        internal DataTable CheckDifferences(List<string> lstCatCurrencies, DataTable dtchg)
        {
            DataTable dtloc = GetDataTable();
            Dictionary<string, DataRow> dictLoc = new Dictionary<string, DataRow>();
            Dictionary<string, string[]> dictCat = new Dictionary<string, string[]>();

            foreach (DataRow dr in dtloc.Rows)
            {
                string drkey = dr["MaintainedJobCode"].ToString().ToUpper() + "|" + dr["MaintainedHazardCode"].ToString().ToUpper() + "|"
                                + dr["MaintainingJobCode"].ToString().ToUpper() + "|" + dr["MaintainingHazardCode"].ToString().ToUpper();
                dictLoc.Add(drkey, dr);
            }
            foreach (string proj in lstCatCurrencies)
            {
                // Turning '\r' into a tab makes a trailing carriage return its own empty field, so
                // row[4] holds the standard code without it. Fields 0 to 3 form the key.
                string[] projarray = proj.Replace('\r', '\t').Split('\t');
                string key = projarray[0].ToUpper() + "|" + projarray[1].ToUpper() + "|"
                                + projarray[2].ToUpper() + "|" + projarray[3].ToUpper();
                dictCat.Add(key, projarray);
                if (dictLoc.ContainsKey(key))
                {
                    if (HandleMatch(projarray, dictLoc[key], dtchg))
                    {
                        lstModify.Add(proj);
                    }
                }
                else
                {
                    HandleAdd(projarray, dtchg);
                    lstModify.Add(proj);
                }
            }
            //Now check dictLoc for things that don't exist in the Master
            foreach (DataRow dr in dtloc.Rows)
            {
                string drkey = dr["MaintainedJobCode"].ToString().ToUpper() + "|" + dr["MaintainedHazardCode"].ToString().ToUpper() + "|"
                               + dr["MaintainingJobCode"].ToString().ToUpper() + "|" + dr["MaintainingHazardCode"].ToString().ToUpper();
                if (!dictCat.ContainsKey(drkey))
                {
                    HandleExtra(dr, dtchg);
                }
            }
            return dtchg;
        }

        /// <summary>
        /// The key matched ignoring case, but this comparison is exact and case-sensitive. A local
        /// "national" against catalog "National" still yields an Alter row and a true result, which
        /// queues the line for MODIFY.
        /// </summary>
        private bool HandleMatch(string[] row, DataRow drloc, DataTable dtchg)
        {
            // This is the only column that isn't in the key...
            bool ret = false;
            if (drloc["StandardCode"].ToString() != row[4])
            {
                // ChangeId takes the row count before the new row is added. Ids run 0, 1, 2 when
                // dtchg starts empty, and continue from the existing count when it already holds
                // rows from another sync.
                DataRow drchg = dtchg.NewRow();
                // "ChangeId", "ChangeType", "TableID", "TableName", "ItemID", "ItemDescription", "UpdateDescription", "Dependencies");
                drchg["ChangeId"] = dtchg.Rows.Count;
                drchg["ChangeType"] = "Alter";
                drchg["TableID"] = "JC";
                drchg["TableName"] = "Job Currency";
                drchg["ItemDescription"] = row[0] + " - " + row[1] + " is maintained by " + row[2] + " - " + row[3];
                drchg["UpdateDescription"] = "Standard to " + row[4];
                dtchg.Rows.Add(drchg);
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Add rows carry no UpdateDescription or ItemID. CheckDifferences queues the catalog line
        /// for MODIFY right after this call.
        /// </summary>
        private void HandleAdd(string[] row, DataTable dtchg)
        {
            DataRow drchg = dtchg.NewRow();
            // "ChangeId", "ChangeType", "TableID", "TableName", "ItemID", "ItemDescription", "UpdateDescription", "Dependencies");
            drchg["ChangeId"] = dtchg.Rows.Count;
            drchg["ChangeType"] = "Add";
            drchg["TableID"] = "JC";
            drchg["TableName"] = "Job Currency";
            drchg["ItemDescription"] = row[0] + " - " + row[1] + " is maintained by " + row[2] + " - " + row[3];
            dtchg.Rows.Add(drchg);
        }
        /// <summary>
        /// Only local rows whose StandardCode is exactly "National" are reported; other extras
        /// produce no change row. The row carries the local JobCurrencyID as ItemID and a
        /// Dependencies count of 0, and nothing here removes the record.
        /// </summary>
        private void HandleExtra(DataRow drloc, DataTable dtchg)
        {
            if (drloc["StandardCode"].ToString() == "National")
            {
                DataRow drchg = dtchg.NewRow();
                // "ChangeId", "ChangeType", "TableID", "TableName", "ItemID", "ItemDescription", "UpdateDescription", "Dependencies");
                drchg["ChangeId"] = dtchg.Rows.Count;
                drchg["ChangeType"] = "Delete";
                drchg["TableName"] = "Job Currency";
                drchg["ItemID"] = drloc["JobCurrencyID"];
                drchg["ItemDescription"] = drloc["MaintainedJobCode"] + " - " + drloc["MaintainedHazardCode"] + "  is maintained by  " + drloc["MaintainingJobCode"] + " - " + drloc["MaintainingHazardCode"];
                drchg["Dependencies"] = 0;
                dtchg.Rows.Add(drchg);
            }
        }
        /// <summary>
        /// Re-splits each queued line the same way CheckDifferences did. It sends one MODIFY on
        /// JobCurrencies per line, covering both added and altered currencies.
        /// </summary>
        internal void ApplyChanges()
        {
            foreach (string proj in lstModify)
            {
                string[] projarray = proj.Replace('\r', '\t').Split('\t');
                List<Parameter> plist = SetModifyParameters(projarray);
                PassData pd = new PassData();
                pd.UpdateData("MODIFY", "JobCurrencies", plist);
            }
        }
        /// <summary>
        /// Parameters follow catalog field order 0 to 4, all as input strings; no output parameters
        /// are added.
        /// </summary>
        private List<Parameter> SetModifyParameters(string[] row)
        {
            List<Parameter> param = new List<Parameter>();
            param.Add(SetParam("@MaintainedJobCode", DbType.String, ParameterDirection.Input, row[0]));
            param.Add(SetParam("@MaintainedHazardCode", DbType.String, ParameterDirection.Input, row[1]));
            param.Add(SetParam("@MaintainingJobCode", DbType.String, ParameterDirection.Input, row[2]));
            param.Add(SetParam("@MaintainingHazardCode", DbType.String, ParameterDirection.Input, row[3]));
            param.Add(SetParam("@StandardCode", DbType.String, ParameterDirection.Input, row[4]));

            return param;
        }
    }
}
