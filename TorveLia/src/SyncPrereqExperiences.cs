/*
 * Compares catalog job-to-experience prerequisite lines with the local list and appends change
 * rows to a table the caller supplies. The key joins job code, hazard, prereq group, prereq job
 * code and prereq hazard, upper-cased. The catalog key therefore takes field 5 before fields 2 and
 * 3 to line up with the local column order. Matches check experience type, group and standard, and
 * catalog lines with no local match become Add rows. Local "National" lines the catalog lacks
 * become Delete rows. Added and altered lines are queued for ApplyChanges, which sends them as
 * MODIFY calls on JobPrereqExperience.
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
    public class SyncPrereqExperiences : ListSource
    {
        protected override string MySourceName { get { return "AllPrereqExperiences"; } }
        protected override string MyKeyColumn { get { return "JobPrereqExperienceID"; } }

        /// <summary>
        /// Raw catalog lines queued for ApplyChanges. Nothing clears this list, so a second
        /// CheckDifferences call queues the lines again.
        /// </summary>
        List<string> lstModify = new List<string>();
        List<string> lstDelete = new List<string>();

        /// <summary>
        /// Returns the dtchg it was given, with rows appended. A repeated key on either side makes
        /// Dictionary.Add throw.
        /// </summary>
        internal DataTable CheckDifferences(List<string> lstCatPrereqs, DataTable dtchg)
        {
            DataTable dtloc = GetDataTable();
            Dictionary<string, DataRow> dictLoc = new Dictionary<string, DataRow>();
            Dictionary<string, string[]> dictCat = new Dictionary<string, string[]>();

            foreach (DataRow dr in dtloc.Rows)
            {
                string drkey = dr["JobCode"].ToString().ToUpper() + "|" + dr["HazardCode"].ToString().ToUpper() + "|" + dr["PrereqGroup"].ToString().ToUpper() + "|"
                                + dr["PrereqJobCode"].ToString().ToUpper() + "|" + dr["PrereqHazardCode"].ToString().ToUpper();
                dictLoc.Add(drkey, dr);
            }
            foreach (string proj in lstCatPrereqs)
            {
                // Turning '\r' into a tab keeps a trailing carriage return out of the standard
                // code in field 6.
                string[] projarray = proj.Replace('\r', '\t').Split('\t');
                // For example, fields "J1","H","P2","PH","T","3","S" give key "J1|H|3|P2|PH". That
                // is the same order as the local key built from JobCode, HazardCode, PrereqGroup,
                // PrereqJobCode and PrereqHazardCode.
                string key = projarray[0].ToUpper() + "|" + projarray[1].ToUpper() + "|" + projarray[5].ToUpper() + "|"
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
                // Same key as the first pass. A local row is extra only when no catalog line in
                // the completed dictCat carries it.
                string drkey = dr["JobCode"].ToString().ToUpper() + "|" + dr["HazardCode"].ToString().ToUpper() + "|" + dr["PrereqGroup"].ToString().ToUpper() + "|"
                               + dr["PrereqJobCode"].ToString().ToUpper() + "|" + dr["PrereqHazardCode"].ToString().ToUpper();
                if (!dictCat.ContainsKey(drkey))
                {
                    HandleExtra(dr, dtchg);
                }
            }
            return dtchg;
        }

        /// <summary>
        /// Each differing column adds its own Alter row, and the method returns true if any did.
        /// PrereqGroup is part of the case-insensitive key, so its check fires only when the two
        /// values differ in letter case alone.
        /// </summary>
        private bool HandleMatch(string[] row, DataRow drloc, DataTable dtchg)
        {
            bool ret = false;
            // These are the only columns that isn't in the key...
            if (drloc["ExperienceTypeCode"].ToString() != row[4])
            {
                DataRow drchg = AddUpdateRow(dtchg, row);
                drchg["UpdateDescription"] = "Experience Type to " + row[4];
                ret = true;
            }
            if (drloc["PrereqGroup"].ToString() != row[5])
            {
                DataRow drchg = AddUpdateRow(dtchg, row);
                drchg["UpdateDescription"] = "Prereq Group to " + row[5];
                ret = true;
            }
            if (drloc["StandardCode"].ToString() != row[6])
            {
                DataRow drchg = AddUpdateRow(dtchg, row);
                drchg["UpdateDescription"] = "Standard to " + row[6];
                ret = true;
            }
            return ret;
        }
        /// <summary>
        /// Overwrites the "Alter" set by AddUpdateRow with "Add"; no UpdateDescription is set.
        /// </summary>
        private void HandleAdd(string[] row, DataTable dtchg)
        {
            DataRow drchg = AddUpdateRow(dtchg, row);
            drchg["ChangeType"] = "Add";
            // JobCode	HazardCode	PrereqJobCode	PrereqHazardCode	ExperienceTypeCode	PrereqGroup	StandardCode
            //   0          1               2               3                  4               5           6
        }
        /// <summary>
        /// ChangeId continues from dtchg's current row count. ItemDescription appends the group in
        /// brackets, for example "J1 - H has prereq P2 - PH (3)".
        /// </summary>
        private DataRow AddUpdateRow(DataTable dtchg, string[] row)
        {
            DataRow drchg = dtchg.NewRow();
            // "ChangeId", "ChangeType", "TableID", "TableName", "ItemID", "ItemDescription", "UpdateDescription", "Dependencies");
            drchg["ChangeId"] = dtchg.Rows.Count;
            drchg["ChangeType"] = "Alter";
            drchg["TableID"] = "PE";
            drchg["TableName"] = "Prereq Experience";
            // JobCode	HazardCode	PrereqJobCode	PrereqHazardCode	ExperienceTypeCode	PrereqGroup	StandardCode
            //   0          1               2               3                  4               5           6
            drchg["ItemDescription"] = row[0] + " - " + row[1] + " has prereq " + row[2] + " - " + row[3] + " (" + row[5] + ")";

            dtchg.Rows.Add(drchg);
            return drchg;
        }
        /// <summary>
        /// Only local rows whose StandardCode is exactly "National" are reported. The row takes
        /// JobPrereqExperienceID as ItemID and 0 dependencies, and nothing is removed here.
        /// </summary>
        private void HandleExtra(DataRow drloc, DataTable dtchg)
        {
            if (drloc["StandardCode"].ToString() == "National")
            {
                DataRow drchg = dtchg.NewRow();
                // "ChangeId", "ChangeType", "TableID", "TableName", "ItemID", "ItemDescription", "UpdateDescription", "Dependencies");
                drchg["ChangeId"] = dtchg.Rows.Count;
                drchg["ChangeType"] = "Delete";
                drchg["TableName"] = "Prereq Experience";
                drchg["ItemID"] = drloc["JobPrereqExperienceID"];
                drchg["ItemDescription"] = drloc["JobCode"] + " - " + drloc["HazardCode"] + " has prereq " + drloc["PrereqJobCode"] + " - " + drloc["PrereqHazardCode"] + " (" + drloc["PrereqGroup"] + ")";
                drchg["Dependencies"] = 0;
                dtchg.Rows.Add(drchg);
            }
        }
        /// <summary>
        /// Re-splits each queued line and sends one MODIFY on JobPrereqExperience per line.
        /// </summary>
        internal void ApplyChanges()
        {
            foreach (string proj in lstModify)
            {
                string[] projarray = proj.Replace('\r', '\t').Split('\t');
                List<Parameter> plist = SetModifyParameters(projarray);
                PassData pd = new PassData();
                pd.UpdateData("MODIFY", "JobPrereqExperience", plist);
            }
        }
        /// <summary>
        /// PrereqGroup is passed as Int32 while the other six fields are strings; no output
        /// parameters are added.
        /// </summary>
        private List<Parameter> SetModifyParameters(string[] row)
        {
            List<Parameter> param = new List<Parameter>();
            param.Add(SetParam("@JobCode", DbType.String, ParameterDirection.Input, row[0]));
            param.Add(SetParam("@HazardCode", DbType.String, ParameterDirection.Input, row[1]));
            param.Add(SetParam("@PrereqJobCode", DbType.String, ParameterDirection.Input, row[2]));
            param.Add(SetParam("@PrereqHazardCode", DbType.String, ParameterDirection.Input, row[3]));
            param.Add(SetParam("@ExperienceTypeCode", DbType.String, ParameterDirection.Input, row[4]));
            param.Add(SetParam("@PrereqGroup", DbType.Int32, ParameterDirection.Input, row[5]));
            param.Add(SetParam("@StandardCode", DbType.String, ParameterDirection.Input, row[6]));
 
            return param;
        }
    }
}
