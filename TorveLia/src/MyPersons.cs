using System.Data;

namespace TorveLia
{
    /// <summary>
    /// The persons of the user's orgs shown on the home page, keyed by PersonID, with the name and
    /// org path columns the grid filters on.
    /// </summary>
    public class MyPersons : FilteredListSource
    {
        protected override string MySourceName { get { return "MyPersons"; } }
        protected override string MyKeyColumn { get { return "PersonID"; } }

        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();
            AddFullName(dt);
            AddFullNameTag(dt);
            AddOrgPath(dt);
            AddShortOrgPath(dt);
            return dt;
        }
    }
}
