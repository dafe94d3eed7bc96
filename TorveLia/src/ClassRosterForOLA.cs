/*
 * Supplies the roster rows for one scheduled course, keyed by TrainingID and filtered through the
 * @ScheduledCourseID master parameter, then runs two extra helper passes over the fetched table
 * before returning it.
 */
using System.Data;


namespace TorveLia {
    public class ClassRosterForOLA : FilteredDetailListSource {
        protected override string MySourceName {
            get { return "ClassRosterForOLA"; }
        }
        protected override string MyKeyColumn {
            get { return "TrainingID"; }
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
    }
}
