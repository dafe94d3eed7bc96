using System.Data;

namespace TorveLia
{
    /// <summary>
    /// The persons of the chosen orgs, keyed by PersonID, with FullNameTag added.
    /// </summary>
    public class IqsPersons : FilteredListSource
    {
        protected override string MySourceName { get { return "IqsPersons"; } }
        protected override string MyKeyColumn { get { return "PersonID"; } }

        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();
            AddFullNameTag(dt);
            return dt;
        }

        public string FullNameTag(string id) { return GetItemPropertyValue(id, "FullNameTag"); }
    }
}
