/*
 * Compares catalog job-to-course prerequisite lines with the local list from the inherited
 * GetDataTable and appends change rows to a table the caller supplies. Both sides are keyed by job
 * code, job hazard, course code and course hazard, upper-cased and joined with '|'. Matches check
 * prereq type and standard, and catalog lines with no local match become Add rows. Local lines the
 * catalog lacks become Delete rows when their standard is "National". Added and altered lines are
 * queued in lstModify for ApplyChanges, which must follow CheckDifferences on the same instance.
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
    public class SyncPrereqCourses : ListSource
    {
        protected override string MySourceName { get { return "AllPrereqCourses"; } }
        protected override string MyKeyColumn { get { return "JobPrereqCourseID"; } }

        /// <summary>
        /// Raw catalog lines queued for ApplyChanges. Nothing clears this list, so a second
        /// CheckDifferences call queues the lines again.
        /// </summary>
        List<string> lstModify = new List<string>();
        List<string> lstDelete = new List<string>();

        /// <summary>
        /// Returns the dtchg it was given, with rows appended. A repeated key on either side makes
        /// Dictionary.Add throw and stops the comparison.
        /// </summary>
        internal DataTable CheckDifferences(List<string> lstCatPrereqs, DataTable dtchg)
        {
            DataTable dtloc = GetDataTable();
            Dictionary<string, DataRow> dictLoc = new Dictionary<string, DataRow>();
            Dictionary<string, string[]> dictCat = new Dictionary<string, string[]>();

            foreach (DataRow dr in dtloc.Rows)
            {
                string drkey = dr["JobCode"].ToString().ToUpper() + "|" + dr["JobHazardCode"].ToString().ToUpper() + "|"
                                + dr["CourseCode"].ToString().ToUpper() + "|" + dr["CourseHazardCode"].ToString().ToUpper();
                dictLoc.Add(drkey, dr);
            }
            foreach (string proj in lstCatPrereqs)
            {
                // Turning '\r' into a tab keeps a trailing carriage return out of the standard
                // code in field 5.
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
                // Rebuilds the same key as the first pass. A local row counts as extra only when
                // dictCat, now holding every catalog line, lacks that key.
                string drkey = dr["JobCode"].ToString().ToUpper() + "|" + dr["JobHazardCode"].ToString().ToUpper() + "|"
                               + dr["CourseCode"].ToString().ToUpper() + "|" + dr["CourseHazardCode"].ToString().ToUpper();
                if (!dictCat.ContainsKey(drkey))
                {
                    HandleExtra(dr, dtchg);
                }
            }
            return dtchg;
        }

        /// <summary>
        /// Each of the two compared columns adds its own Alter row when it differs, so a line whose
        /// type and standard both changed produces two rows. The comparison is exact and
        /// case-sensitive, so "r" against "R" counts as a change even though the key matched
        /// ignoring case.
        /// </summary>
        private bool HandleMatch(string[] row, DataRow drloc, DataTable dtchg)
        {
            bool ret = false;
            // These are the only columns that isn't in the key...
            if (drloc["PrereqTypeCode"].ToString() != row[4])
            {
                // ChangeId is the current row count, for example 5 when dtchg already holds five
                // rows, so ids keep counting across rows other syncs appended.
                DataRow drchg = dtchg.NewRow();
                // "ChangeId", "ChangeType", "TableID", "TableName", "ItemID", "ItemDescription", "UpdateDescription", "Dependencies");
                drchg["ChangeId"] = dtchg.Rows.Count;
                drchg["ChangeType"] = "Alter";
                drchg["TableID"] = "PC";
                drchg["TableName"] = "Prereq Course";
                drchg["ItemDescription"] = row[0] + " - " + row[1] + " has prereq " + row[2] + " - " + row[3];
                drchg["UpdateDescription"] = "Prereq Type to " + row[4];
                dtchg.Rows.Add(drchg);
                ret = true;
            }
            if (drloc["StandardCode"].ToString() != row[5])
            {
                // Same numbering as above; if the first block already added a row, this one gets
                // the next id.
                DataRow drchg = dtchg.NewRow();
                // "ChangeId", "ChangeType", "TableID", "TableName", "ItemID", "ItemDescription", "UpdateDescription", "Dependencies");
                drchg["ChangeId"] = dtchg.Rows.Count;
                drchg["ChangeType"] = "Alter";
                drchg["TableID"] = "PC";
                drchg["TableName"] = "Prereq Course";
                drchg["ItemDescription"] = row[0] + " - " + row[1] + " has prereq " + row[2] + " - " + row[3];
                drchg["UpdateDescription"] = "Standard to " + row[5];
                dtchg.Rows.Add(drchg);
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Add rows leave UpdateDescription, ItemID and Dependencies unset. The caller queues the
        /// line for MODIFY.
        /// </summary>
        private void HandleAdd(string[] row, DataTable dtchg)
        {
            DataRow drchg = dtchg.NewRow();
            // "ChangeId", "ChangeType", "TableID", "TableName", "ItemID", "ItemDescription", "UpdateDescription", "Dependencies");
            drchg["ChangeId"] = dtchg.Rows.Count;
            drchg["ChangeType"] = "Add";
            drchg["TableID"] = "PC";
            drchg["TableName"] = "Prereq Course";
            // JobCode	JobHazardCode	CourseCode	CourseHazardCode	PrereqTypeCode	StandardCode
            drchg["ItemDescription"] = row[0] + " - " + row[1] + " has prereq " + row[2] + " - " + row[3];
            dtchg.Rows.Add(drchg);
        }
        /// <summary>
        /// Only local rows whose StandardCode is exactly "National" are reported. The row takes
        /// JobPrereqCourseID as ItemID and 0 dependencies, and nothing is removed here.
        /// </summary>
        private void HandleExtra(DataRow drloc, DataTable dtchg)
        {
            if (drloc["StandardCode"].ToString() == "National")
            {
                DataRow drchg = dtchg.NewRow();
                // "ChangeId", "ChangeType", "TableID", "TableName", "ItemID", "ItemDescription", "UpdateDescription", "Dependencies");
                drchg["ChangeId"] = dtchg.Rows.Count;
                drchg["ChangeType"] = "Delete";
                drchg["TableName"] = "Prereq Course";
                drchg["ItemID"] = drloc["JobPrereqCourseID"];
                drchg["ItemDescription"] = drloc["JobCode"] + " - " + drloc["JobHazardCode"] + " has prereq " + drloc["CourseCode"] + " - " + drloc["CourseHazardCode"];
                drchg["Dependencies"] = 0;
                dtchg.Rows.Add(drchg);
            }
        }
        /// <summary>
        /// Re-splits each queued line and sends one MODIFY on JobPrereqCourse per line, for added
        /// and altered prerequisites alike.
        /// </summary>
        internal void ApplyChanges()
        {
            foreach (string proj in lstModify)
            {
                string[] projarray = proj.Replace('\r', '\t').Split('\t');
                List<Parameter> plist = SetModifyParameters(projarray);
                PassData pd = new PassData();
                pd.UpdateData("MODIFY", "JobPrereqCourse", plist);
            }
        }
        /// <summary>
        /// Six input string parameters in catalog field order; no output parameters are added.
        /// </summary>
        private List<Parameter> SetModifyParameters(string[] row)
        {
            List<Parameter> param = new List<Parameter>();
            param.Add(SetParam("@JobCode", DbType.String, ParameterDirection.Input, row[0]));
            param.Add(SetParam("@JobHazardCode", DbType.String, ParameterDirection.Input, row[1]));
            param.Add(SetParam("@CourseCode", DbType.String, ParameterDirection.Input, row[2]));
            param.Add(SetParam("@CourseHazardCode", DbType.String, ParameterDirection.Input, row[3]));
            param.Add(SetParam("@PrereqTypeCode", DbType.String, ParameterDirection.Input, row[4]));
            param.Add(SetParam("@StandardCode", DbType.String, ParameterDirection.Input, row[5]));

            return param;
        }
    }
}
