/*
 * Compares catalog job lines, keyed by job code and hazard, with the local jobs list. It appends
 * one change row per differing field to a change table the caller supplies. Local dates are first
 * rendered as short-date strings in extra columns so they compare as text with the catalog fields.
 * Added and altered catalog lines go into lstModify, which ApplyChanges replays as MODIFY calls on
 * Jobs, so CheckDifferences must run first on the same instance. Local jobs absent from the
 * catalog are only reported with their dependency count and never queued.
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
    public class SyncJobs : BaseObject
    {
        /// <summary>
        /// Raw catalog lines awaiting ApplyChanges. Each added or altered job appears once, even
        /// when several of its fields changed.
        /// </summary>
        List<string> lstModify = new List<string>();

        internal DataTable CheckDifferences(List<string> lstCatJobs, DataTable dtchg)
        {
            Jobs lb = new Jobs();
            DataTable dtloc = lb.GetDataTable();
            // DateTime.ToShortDateString uses the current culture, so catalog dates must be
            // written in that same short format to match.
            dtloc.Columns.Add("ActiveDateString", typeof(string));
            dtloc.Columns.Add("InactiveDateString", typeof(string));

            Dictionary<string, DataRow> dictLoc = new Dictionary<string, DataRow>();
            Dictionary<string, string[]> dictCat = new Dictionary<string, string[]>();

            foreach (DataRow dr in dtloc.Rows)
            {
                // A null date reads as "" and leaves the string column null. That column also
                // reads as "", so the date matches an empty catalog field.
                if (dr["ActiveDate"].ToString() != "")
                {
                    dr["ActiveDateString"] = ((DateTime)dr["ActiveDate"]).ToShortDateString();
                }
                if (dr["InactiveDate"].ToString() != "")
                {
                    dr["InactiveDateString"] = ((DateTime)dr["InactiveDate"]).ToShortDateString();
                }
                // The upper-cased "JobCode|HazardAbbr" key matches ignoring case. Dictionary.Add
                // throws on a repeated key from either side.
                string drkey = dr["JobCode"].ToString().ToUpper() + "|" + dr["HazardAbbr"].ToString().ToUpper();
                dictLoc.Add(drkey, dr);
            }
            foreach (string proj in lstCatJobs)
            {
                // Fields are 0 job code, 1 hazard, 2 title, 3 fitness, 4 cert period, 5 function,
                // 6 active date, 7 inactive date and 8 standard. Replacing '\r' with a tab keeps a
                // trailing carriage return out of field 8.
                string[] projarray = proj.Replace('\r', '\t').Split('\t');
                string key = projarray[0].ToUpper() + "|" + projarray[1].ToUpper();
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
                string drkey = dr["JobCode"].ToString().ToUpper() + "|" + dr["HazardAbbr"].ToString().ToUpper();
                if (!dictCat.ContainsKey(drkey))
                {
                    HandleExtra(dr, dtchg);
                }
            }
            return dtchg;
        }

        /// <summary>
        /// Each differing column adds its own Alter row, so a job whose title and standard both
        /// changed yields two rows, but the method still returns true only once. All comparisons
        /// are exact and case-sensitive text.
        /// </summary>
        private bool HandleMatch(string[] row, DataRow drloc, DataTable dtchg)
        {
            bool ret = false;

            if (drloc["Title"].ToString() != row[2])
            {
                DataRow drchg = AddUpdateRow(dtchg, row);
                drchg["UpdateDescription"] = "Title to " + row[2];
                ret = true;
            }
            if (drloc["FitnessAbbr"].ToString() != row[3])
            {
                DataRow drchg = AddUpdateRow(dtchg, row);
                drchg["UpdateDescription"] = "Fitness Level to " + row[3];
                ret = true;
            }
            // CertPeriod is compared as text, so a local 12 matches "12" but not "012".
            if (drloc["CertPeriod"].ToString() != row[4])
            {
                DataRow drchg = AddUpdateRow(dtchg, row);
                drchg["UpdateDescription"] = "Certification Period to " + row[4];
                ret = true;
            }
            if (drloc["FunctionalAbbr"].ToString() != row[5])
            {
                DataRow drchg = AddUpdateRow(dtchg, row);
                drchg["UpdateDescription"] = "Function to " + row[5];
                ret = true;
            }
            if (drloc["ActiveDateString"].ToString() != row[6])
            {
                DataRow drchg = AddUpdateRow(dtchg, row);
                drchg["UpdateDescription"] = "Active Date to " + row[6];
                ret = true;
            }
            if (drloc["InactiveDateString"].ToString() != row[7])
            {
                DataRow drchg = AddUpdateRow(dtchg, row);
                drchg["UpdateDescription"] = "Inactive Date to " + row[7];
                ret = true;
            }
            if (drloc["StandardAbbr"].ToString() != row[8])
            {
                DataRow drchg = AddUpdateRow(dtchg, row);
                drchg["UpdateDescription"] = "Standard to " + row[8];
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Reuses AddUpdateRow, then overwrites its "Alter" with "Add"; no UpdateDescription is
        /// set.
        /// </summary>
        private void HandleAdd(string[] row, DataTable dtchg)
        {
            DataRow drchg = AddUpdateRow(dtchg, row);
            drchg["ChangeType"] = "Add";
        }

        /// <summary>
        /// ChangeId is the row count before adding, so ids continue from whatever dtchg already
        /// holds. ItemDescription joins code, hazard and title from the catalog line.
        /// </summary>
        private DataRow AddUpdateRow(DataTable dtchg, string[] row)
        {
            DataRow drchg = dtchg.NewRow();
            // "ChangeId", "ChangeType", "TableID", "TableName", "ItemID", "ItemDescription", "UpdateDescription", "Dependencies");
            drchg["ChangeId"] = dtchg.Rows.Count;
            drchg["ChangeType"] = "Alter";
            drchg["TableID"] = "J";
            drchg["TableName"] = "Job";
            drchg["ItemDescription"] = row[0] + " - " + row[1] + " - " + row[2];
            dtchg.Rows.Add(drchg);
            return drchg;
        }
        /// <summary>
        /// Only jobs with StandardAbbr exactly "National" are reported, and as "Extra" rather than
        /// "Delete". A DependencyList with Category "Jobs" and the JobID supplies the Dependencies
        /// count shown with the row.
        /// </summary>
        private void HandleExtra(DataRow drloc, DataTable dtchg)
        {
            if (drloc["StandardAbbr"].ToString() == "National")
            {
                DependencyList dl = new DependencyList();
                dl.Category = "Jobs";
                dl.ItemID = drloc["JobID"].ToString();
                DataRow drchg = dtchg.NewRow();
                // "ChangeId", "ChangeType", "TableID", "TableName", "ItemID", "ItemDescription", "UpdateDescription", "Dependencies");
                drchg["ChangeId"] = dtchg.Rows.Count;
                drchg["ChangeType"] = "Extra";
                drchg["TableName"] = "Job";
                drchg["ItemID"] = drloc["JobID"];
                drchg["ItemDescription"] = drloc["JobCode"] + " - " + drloc["HazardAbbr"] + " - " + drloc["Title"];
                drchg["UpdateDescription"] = "Extra Job found; no action will be taken.";
                drchg["Dependencies"] = dl.DependencyCount;
                dtchg.Rows.Add(drchg);
            }
        }
        /// <summary>
        /// Re-splits each queued line as CheckDifferences did and sends one MODIFY on Jobs per
        /// line.
        /// </summary>
        internal void ApplyChanges()
        {
            foreach (string proj in lstModify)
            {
                string[] projarray = proj.Replace('\r', '\t').Split('\t');
                List<Parameter> plist = SetModifyParameters(projarray);
                PassData pd = new PassData();
                pd.UpdateData("MODIFY", "Jobs", plist);
            }
        }
        private List<Parameter> SetModifyParameters(string[] row)
        {
            List<Parameter> param = new List<Parameter>();
            param.Add(SetParam("@JobCode", DbType.String, ParameterDirection.Input, row[0]));
            param.Add(SetParam("@HazardCode", DbType.String, ParameterDirection.Input, row[1]));
            param.Add(SetParam("@Title", DbType.String, ParameterDirection.Input, row[2]));
            param.Add(SetParam("@FitnessCode", DbType.String, ParameterDirection.Input, row[3]));
            if (row[4] != "") param.Add(SetParam("@CertPeriod", DbType.Int32, ParameterDirection.Input, row[4]));
            param.Add(SetParam("@FunctionCode", DbType.String, ParameterDirection.Input, row[5]));
            if (row[6] != "") param.Add(SetParam("@ActiveDate", DbType.DateTime, ParameterDirection.Input, row[6]));
            if (row[7] != "") param.Add(SetParam("@InactiveDate", DbType.DateTime, ParameterDirection.Input, row[7]));
            param.Add(SetParam("@StandardCode", DbType.String, ParameterDirection.Input, row[8]));
            param.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            param.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));
            return param;
        }

    }
}
