/*
 * Lists candidate people for a scheduled course, keyed by PersonID, and lets a caller drop a
 * person from the table that GetDataTable returns.
 */
using System.Data;
using System.Collections.Generic;


namespace TorveLia {
    public class PossibleStudents: FilteredDetailListSource {
        protected override string MySourceName {
            get { return "PossibleStudents"; }
        }
        protected override string MyKeyColumn {
            get { return "PersonID"; }
        }
        protected override string MyMasterKeyParameter {
            get { return "@ScheduledCourseID"; }
        }
        protected override DataTable FetchDataTable() {
            DataTable table = base.FetchDataTable();

            AddFullNameTag(table);
            AddShortOrgPath(table);
            return table;
        }

        public void RemoveFromList(string id) {
            DataTable table = GetDataTable();
            string filter = "PersonID = " + id;
            DataRow[] filteredRows= table.Select(filter);
            // Select gathers the rows first, so removing them does not change the collection being
            // looped over. Every row with that PersonID is removed, and if none is found nothing
            // changes.
            foreach (DataRow row in filteredRows) table.Rows.Remove(row);
        }
    }
}
