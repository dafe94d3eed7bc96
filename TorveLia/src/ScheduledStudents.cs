/*
 * Supplies enrolled-student rows for a scheduled course, keyed by TrainingID, and offers lookups
 * by id. The date, score and comments getters go through the base item getters. The name and
 * contact getters read through GetOutsideStudentPropertyValue instead. UpdateDataTable is
 * overridden with an empty body, so editor changes are ignored here.
 */
using System.Data;

namespace TorveLia {
    public class ScheduledStudents : DetailListSource {
        protected override string MySourceName {
            get { return "ScheduledStudents"; }
        }
        protected override string MyKeyColumn {
            get { return "TrainingID"; }
        }
        protected override string MyMasterKeyParameter {
            get { return "@ScheduledCourseID"; }
        }
        protected override DataTable FetchDataTable() {
            DataTable table = base.FetchDataTable();

            // Unlike the other sources, this one also calls AddFullName, before AddFullNameTag.
            AddFullName(table);
            AddFullNameTag(table);
            AddShortOrgPath(table);
            return table;
        }
        /// <summary>
        /// CompletedDate goes through the date getter, while Score and Comments use the plain
        /// property getter with the same id.
        /// </summary>
        public string CompletedDate(string id) { return GetItemDateValue(id, "CompletedDate"); }
        public string Score(string id) { return GetItemPropertyValue(id, "Score"); }
        public string Comments(string id) { return GetItemPropertyValue(id, "Comments"); }
        public string LastName(string id) { return GetOutsideStudentPropertyValue(id, "LastName"); }
        public string FirstName(string id) { return GetOutsideStudentPropertyValue(id, "FirstName"); }
        public string MiddleName(string id) { return GetOutsideStudentPropertyValue(id, "MiddleName"); }
        public string Email(string id) { return GetOutsideStudentPropertyValue(id, "Email"); }
        public string Phone(string id) { return GetOutsideStudentPropertyValue(id, "Phone"); }
        public string AgencyID(string id) { return GetOutsideStudentPropertyValue(id, "AgencyID"); }
        public string JobTitle(string id) { return GetOutsideStudentPropertyValue(id, "JobTitle"); }

        public string GetOutsideStudentPropertyValue(string id, string fld) {
            // Only rows whose TrainingID is -2 qualify, and id is placed into the filter without
            // quotes, so it must be numeric. The field from the first match is returned as a
            // string, or null when no row matches.
            string filter = "TrainingID = -2 AND PersonID = " + id;
            DataRow[] rows = GetDataTable().Select(filter);
            if (rows.Length > 0) {
                DataRow SourceRow = rows[0];
                return SourceRow[fld].ToString();
            }
            return null;
        }
        public override void UpdateDataTable(ItemEditor ed) {

        }
    }
}
