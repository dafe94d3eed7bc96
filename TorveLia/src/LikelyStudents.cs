/*
 * Lists people linked to a scheduled course and flags each row Selected when its ScheduledCourseID
 * equals its ScheduledTrainingID. Status reports the same comparison for a single person as
 * "Roster" or "Planned".
 */
using System;
using System.Data;


namespace TorveLia {
    public class LikelyStudents : FilteredDetailListSource {
        protected override string MySourceName {
            get { return "LikelyStudents"; }
        }
        protected override string MyKeyColumn {
            get { return "TrainingID"; }
        }
        protected override string MyMasterKeyParameter {
            get { return "@ScheduledCourseID"; }
        }
        public override DataTable GetGridDataTable() {
            DataTable table = base.GetGridDataTable();
            for (int j = 0; j < table.Rows.Count; j++) {
                // Both values are compared as strings, so 12 and 12 set Selected to true; two
                // DBNull values both become empty strings and also count as a match.
                if (table.Rows[j]["ScheduledCourseID"].ToString() == table.Rows[j]["ScheduledTrainingID"].ToString()) {
                    table.Rows[j]["Selected"] = true;
                    continue;
                }
                table.Rows[j]["Selected"] = false;
            }
            return table;
        }
        protected override DataTable FetchDataTable() {
            DataTable table = base.FetchDataTable();

            // The Selected column starts empty here; only GetGridDataTable fills it.
            table.Columns.Add("Selected", typeof(Boolean));

            AddFullNameTag(table);
            AddShortOrgPath(table);
            return table;
        }
        public string Status(string id) {
            // id is placed into the filter expression without quotes, so it must be a numeric
            // PersonID. Only the first matching row decides the result, and no match returns an
            // empty string.
            string filter = "PersonID = " + id;
            DataRow[] filteredRows = GetDataTable().Select(filter);
            if (filteredRows.Length > 0) {
                if (filteredRows[0]["ScheduledCourseID"].ToString() == filteredRows[0]["ScheduledTrainingID"].ToString()) {
                    return "Roster";
                } else {
                    return "Planned";
                }
            }
            return "";
        }
    }
}
