using System.Data;

namespace TorveLia
{
    /// <summary>
    /// Fitness records of the persons of the chosen orgs, keyed by FitnessID, with FullNameTag added.
    /// </summary>
    public class Fitnesses : FilteredListSource
    {
        protected override string MySourceName { get { return "Fitnesses"; } }
        protected override string MyKeyColumn { get { return "FitnessID"; } }

        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();
            AddFullNameTag(dt);
            return dt;
        }
    }
}
