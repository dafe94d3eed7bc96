namespace TorveLia
{
    /// <summary>
    /// The persons of the user's orgs shown on the home page, keyed by PersonID.
    /// </summary>
    public class MyPersons : FilteredListSource
    {
        protected override string MySourceName { get { return "MyPersons"; } }
        protected override string MyKeyColumn { get { return "PersonID"; } }
    }
}
